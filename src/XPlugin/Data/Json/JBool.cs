/*
 * Holds a bool as a Bool token; Value boxes it, and Write emits true or false.
 */
namespace XPlugin.Data.Json
{
	public class JBool : JValue
	{
		bool value;

		public JBool(bool value) : base(JType.Bool)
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
