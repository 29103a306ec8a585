/*
 * Holds a double as a Double token; Write emits round-trip text with a dot decimal separator.
 */
namespace XPlugin.Data.Json
{
	public class JDouble : JValue
	{
		double value;

		public JDouble(double value) : base(JType.Double)
		{
			this.value = value;
		}

		public override object Value
		{
			get { return value; }
		}

		public override void Write(JsonWriter writer)
		{
			writer.Write(value);
		}
	}
}
