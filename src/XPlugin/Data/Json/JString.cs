/*
 * Holds a string as a String token; Write quotes and escapes it, or writes null for null.
 */
namespace XPlugin.Data.Json
{
	public class JString : JValue
	{
		string value;

		public JString(string value) : base(JType.String)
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
