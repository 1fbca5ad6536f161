/*
 * Xml is pinned to 0, then Dat and Ini follow as 1 and 2.
 */
namespace BelneVel.MadaConfiguration.Parsing
{
	public enum FileType
	{
		Xml = 0,
		Dat,
		Ini
	}
}
