/*
 * The base for scalar JSON tokens: each subclass supplies Value, which ToString prints and
 * AsValue, GetValue and OptValue return.
 */
namespace XPlugin.Data.Json
{
	public abstract class JValue : JToken
	{
		public abstract object Value { get; }

		protected JValue(JType type) : base(type)
		{
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		public override object AsValue()
		{
			return Value;
		}

		public override object GetValue()
		{
			return Value;
		}

		/// <summary>
		/// The default is ignored, because a scalar always has a value.
		/// </summary>
		public override object OptValue(object def)
		{
			return Value;
		}

		/// <summary>
		/// These implicit conversions wrap a plain value in its token class, so JValue v = 5 builds
		/// a JInt.
		/// </summary>
		public static implicit operator JValue(bool value)
		{
			return new JBool(value);
		}

		public static implicit operator JValue(int value)
		{
			return new JInt(value);
		}

		public static implicit operator JValue(long value)
		{
			return new JLong(value);
		}

		public static implicit operator JValue(float value)
		{
			return new JFloat(value);
		}

		public static implicit operator JValue(double value)
		{
			return new JDouble(value);
		}

		public static implicit operator JValue(string value)
		{
			return new JString(value);
		}
	}
}
