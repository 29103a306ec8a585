/*
 * Holds a float as a Float token; Write uses JsonWriter's float overload and its round-trip text.
 */
namespace XPlugin.Data.Json
{
	public class JFloat : JValue
	{
		float value;

		public JFloat(float value) : base(JType.Float)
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
