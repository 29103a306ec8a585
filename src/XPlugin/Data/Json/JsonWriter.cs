/*
 * Builds JSON text in a StringBuilder. Each Write appends one scalar with no separators, and
 * ToString returns everything written so far.
 */
using System.Globalization;
using System.Text;

namespace XPlugin.Data.Json
{
	/// <summary>
	/// Collects JSON text; a null string is written as null, any other string quoted.
	/// </summary>
	public class JsonWriter
	{
		StringBuilder sb = new StringBuilder();

		public void Write(string value)
		{
			if (value == null)
			{
				sb.Append("null");
				return;
			}
			sb.Append('"');
			foreach (char c in value)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		public void Write(bool value)
		{
			sb.Append(value ? "true" : "false");
		}

		public void Write(long value)
		{
			sb.Append(value.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(float value)
		{
			// The "R" format with the invariant culture gives text that parses back to the same
			// float, always with a dot decimal separator.
			sb.Append(value.ToString("R", CultureInfo.InvariantCulture));
		}

		public void Write(double value)
		{
			sb.Append(value.ToString("R", CultureInfo.InvariantCulture));
		}

		public override string ToString()
		{
			return sb.ToString();
		}
	}
}
