/*
 * Tells a channel details update instruction whether its source is an I/O channel or an instance
 * module.
 */
namespace BelneVel.WorkVisual.Trace.Config.DataContracts.Enums
{
    public enum UpdateChannelDetailsSourceType
    {
        None,
        IoChannel,
        InstanceModule
    }
}
