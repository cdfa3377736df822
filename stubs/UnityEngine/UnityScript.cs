// A stand-in for the UnityScript and Boo runtimes that the scripts were compiled against, and for the engine
// namespaces that they name without using: only what the scripts call.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : ArrayList { }

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();
	}
}

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace UnityEngine.UI
{
	public class Text { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
