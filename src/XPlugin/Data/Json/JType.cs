/*
 * Tags each token's kind; every JToken subclass passes its own value to the base constructor.
 */
namespace XPlugin.Data.Json
{
	public enum JType
	{
		None,
		Null,
		Bool,
		Int,
		Long,
		Float,
		Double,
		String
	}
}
