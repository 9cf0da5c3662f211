// Stand-in for Boo's runtime (Boo.Lang), which UnityScript's compiled scripts call: only what the scripts use.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang
{
	public class Hash : Hashtable
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// A string plus any value, as the scripts build their texts.
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);
		}

		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value);
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			return Equals(lhs, rhs);
		}
	}
}
