namespace XPlugin.Data.Json
{
	/// <summary>
	/// Base of every JSON token. A token without a value (JNull, JNone) answers null, and OptValue
	/// gives the fallback.
	/// </summary>
	public abstract class JToken
	{
		public JType Type { get; private set; }
		public string Name;

		protected JToken(JType type)
		{
			Type = type;
		}

		public virtual object AsValue()
		{
			return null;
		}

		public virtual object GetValue()
		{
			return null;
		}

		public virtual object OptValue(object def)
		{
			return def;
		}

		public abstract void Write(JsonWriter writer);
	}
}
