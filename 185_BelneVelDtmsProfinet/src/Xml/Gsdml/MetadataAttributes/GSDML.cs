/*
 * Lists GSDML versions with values 0 to 8 in declared order, so V2_25 sorts between V2_2 and V2_3.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes
{
    public enum GSDML
    {
        V1_0,
        V2_0,
        V2_1,
        V2_2,
        V2_25,
        V2_3,
        V2_31,
        V2_32,
        V2_33
    }
}
