/*
 * Keys collected in an update result's Messages list; zero means NotSpecified.
 */
namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    public enum UpdateResultMessageKey
    {
        NotSpecified = 0,
        LandaliaConfigurationTypeNotUserSpecific,
        ErrorOnUpdateConfiguration      
    }
}
