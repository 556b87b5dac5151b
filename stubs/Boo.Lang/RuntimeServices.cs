// Stand-in for Boo's runtime services (Boo.Lang.Runtime.RuntimeServices): the dynamic operators
// that converted UnityScript calls on untyped values.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Equality of two untyped values: numbers by value, else Equals.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null)
			{
				UnityEngine.Object ul = lhs as UnityEngine.Object, ur = rhs as UnityEngine.Object;
				if (ul != null || ur != null) return ul == ur;
				return lhs == rhs;
			}
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		/// <summary>Untyped +: numbers add, anything with a string joins as text.</summary>
		public static object op_Addition(object lhs, object rhs)
		{
			if (lhs is string || rhs is string) return Convert.ToString(lhs) + Convert.ToString(rhs);
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				if (lhs is double || rhs is double || lhs is float || rhs is float) return Convert.ToSingle(lhs) + Convert.ToSingle(rhs);
				return Convert.ToInt32(lhs) + Convert.ToInt32(rhs);
			}
			throw new InvalidOperationException("Operator + cannot be applied to " + lhs + " and " + rhs);
		}

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + Convert.ToString(rhs); }
		public static string op_Addition(object lhs, string rhs) { return Convert.ToString(lhs) + rhs; }

		/// <summary>Converts a value to the type asked for, as an implicit cast would.</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot convert " + value.GetType() + " to " + toType);
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is UnityEngine.Object) return (UnityEngine.Object)value;
			if (IsNumber(value)) return Convert.ToDouble(value) != 0.0;
			if (value is string) return ((string)value).Length != 0;
			return true;
		}

		static bool IsNumber(object v)
		{
			return v is int || v is float || v is double || v is long || v is short || v is byte || v is uint || v is decimal;
		}
	}
}
