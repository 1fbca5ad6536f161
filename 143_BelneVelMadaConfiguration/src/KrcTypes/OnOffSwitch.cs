/*
 * On is 0, so default(OnOffSwitch) is On, not Off.
 */
namespace BelneVel.MadaConfiguration.KrcTypes
{
	public enum OnOffSwitch
	{
		On,
		Off
	}
}
