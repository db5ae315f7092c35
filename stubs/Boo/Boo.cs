// Stand-in for the Boo runtime (Boo.Lang, Boo.Lang.Runtime) that code converted from UnityScript calls.
using System;
using System.Collections;

namespace Boo.Lang
{
	// A Hashtable, built with collection initializers.
	public class Hash : Hashtable
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// The value as toType: unchanged when it already is one, converted when both are convertible.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType);
			return value;
		}

		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			return Equals(lhs, rhs);
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(int lhs, string rhs)
		{
			return lhs + rhs;
		}
	}
}
