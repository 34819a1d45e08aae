// Stand-in for the Boo and UnityScript runtime helpers (Boo.Lang.Runtime.RuntimeServices,
// UnityScript.Lang.UnityRuntimeServices) that the scripts converted from UnityScript call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			return Equals(lhs, rhs);
		}

		public static object Coerce(object value, System.Type toType) { return System.Convert.ChangeType(value, toType); }
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static System.Collections.IEnumerator GetEnumerator(object obj) { return ((System.Collections.IEnumerable)obj).GetEnumerator(); }

		// Writes a value back into a value-type collection: nothing to do here.
		public static void Update(System.Collections.IEnumerator e, object value) { }
	}
}
