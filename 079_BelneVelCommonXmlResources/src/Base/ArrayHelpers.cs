/*
 * Joins a string array into one comma-separated string, or returns an empty string for null.
 */
namespace BelneVel.Common.XmlResources.Base
{
	internal static class ArrayHelpers
	{
		internal static string ArrayToString(string[] values)
		{
			return values == null ? string.Empty : string.Join(", ", values);
		}
	}
}
