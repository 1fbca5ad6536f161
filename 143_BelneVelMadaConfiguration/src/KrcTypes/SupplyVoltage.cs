namespace BelneVel.MadaConfiguration.KrcTypes
{
	/// <summary>
	/// Each value is the offset from 400 V. For example, SV480 = 480 - 400 = +80 and SV120 = 120 -
	/// 400 = -280. SV400 is 0, so it is the default value, and Undefined at -400 matches a 0 V
	/// offset.
	/// </summary>
	public enum SupplyVoltage
	{
		Undefined = -400,

		SV120 = -280,

		SV200 = -200,

		SV230 = -170,

		SV380 = -20,

		SV400 = 0,

		SV440 = +40,

		SV480 = +80,

		// Name used by the TreeViews code.
		NotSet = Undefined,

		// Name used by the import/export wizard.
		NotDefined = Undefined,
		// Name used by the machine-data analyzers (159).
		NA = Undefined,

		// Names used by the Projector's catalog export: the alternating and direct current supplies.
		None = Undefined,
		AC200 = SV200,
		AC400 = SV400,
		DC20 = 1020,
		DC40 = 1040,
		DC80 = 1080,
		DC170 = 1170,
		// Names used by the ObjectStoreMagic code (105); Any asks for every supply voltage.
		V230 = SV230,
		V380 = SV380,
		V400 = SV400,
		Any = Undefined,
	}
}
