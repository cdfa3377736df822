/*
 * Declares a delegate type taking one ThreadData and returning nothing.
 */
namespace CompilerGenerated {
	delegate void ThreadDataHandler(ThreadData data);
}
