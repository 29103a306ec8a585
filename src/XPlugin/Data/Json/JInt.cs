/*
 * Holds an int as an Int token; Write casts it to long for JsonWriter's integer overload.
 */
namespace XPlugin.Data.Json
{
	public class JInt : JValue
	{
		int value;

		public JInt(int value) : base(JType.Int)
		{
			this.value = value;
		}

		public override object Value
		{
			get { return value; }
		}

		public override void Write(JsonWriter writer)
		{
			writer.Write((long)value);
		}
	}
}
