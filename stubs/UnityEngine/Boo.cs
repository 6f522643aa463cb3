// Stand-in for the runtime of the decompiled UnityScript parts (Boo.Lang, UnityScript.Lang): the
// generator base classes the decompiled coroutines derive from and the helpers they call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Boo.Lang
{
	[Serializable]
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	[Serializable]
	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
	{
		protected int _state;
		protected T _current;
		public T Current { get { return _current; } }
		object IEnumerator.Current { get { return _current; } }
		public abstract bool MoveNext();
		public void Reset() { throw new NotSupportedException(); }
		public void Dispose() { }
		protected bool Yield(int state, T value) { _state = state; _current = value; return true; }
		protected bool YieldDefault(int state) { _state = state; _current = default(T); return true; }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs) return true;
			if (lhs == null || rhs == null) return false;
			if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
	}
}

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(this Array a) { return a.Length; }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
		public static int parseInt(float value) { return (int)value; }
		public static int parseInt(int value) { return value; }
		public static float parseFloat(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }
		public static float parseFloat(float value) { return value; }
		public static float parseFloat(int value) { return value; }
	}
}
