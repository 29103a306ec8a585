/*
 * Holds a long as a Long token; Write emits its digits in the invariant culture.
 */
namespace XPlugin.Data.Json
{
	public class JLong : JValue
	{
		long value;

		public JLong(long value) : base(JType.Long)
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
