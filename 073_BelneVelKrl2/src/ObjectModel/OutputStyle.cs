/*
 * Picks a single numeric base for output; this is not a flags enum, and Hex (0) is the default
 * value.
 */
namespace BelneVel.Krl2.ObjectModel
{
	public enum OutputStyle
	{
		Hex = 0,

		Decimal = 1,

        Binary = 2
	}   
}
