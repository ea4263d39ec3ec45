/*
 * Lists five JSON value kinds; none of them stands for null.
 */
namespace System.Json
{
	public enum JsonType
	{
		String,
		Number,
		Object,
		Array,
		Boolean
	}
}
