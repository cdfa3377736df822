/*
 * Wraps a ThreadDataHandler so it can serve as a ParameterizedThreadStart thread entry point.
 */
namespace CompilerGenerated {
	using System;
    using System.Threading;

    [Serializable]
    sealed class ThreadDataAdapter {
        public ThreadDataAdapter(ThreadDataHandler from) => Handler = from;

        protected ThreadDataHandler Handler;
        /// <summary>
        /// An argument that isn't a ThreadData reaches the handler as null instead of throwing.
        /// </summary>
        public void Invoke(object message) => Handler(message as ThreadData);
        public static ParameterizedThreadStart Adapt(ThreadDataHandler from) => new ParameterizedThreadStart(new ThreadDataAdapter(from).Invoke);
    }
}
