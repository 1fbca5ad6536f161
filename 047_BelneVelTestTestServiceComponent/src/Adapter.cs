/*
 * Two enums naming adapter kinds and fieldbus types; a Fieldbus defaults to Unknown (0).
 */
namespace BelneVel.Test.TestServiceComponent
{
    public enum Adapters
    {
        KRC_IO,
        KRC_Signals,
        FDT,
        Multiprog
    }

    public enum Fieldbus
	{
		Unknown,
		Profinet,
		Ethercat,
		Interbus,
        Virtual
	}
}
