/*
 * Immutable description of one channel by index, group, component, name and unit, with flags for
 * hiding it and showing a measure line.
 */
namespace Landalia.Trace.Core.Model;

public record ChannelConfiguration(int Index, string ChannelGroupName, string ComponentName, string ChannelName, string Unit, bool IsHidden, bool IsShowMeasureLine)
{
    /// <summary>
    /// Always leaves IsHidden false.
    /// </summary>
    public ChannelConfiguration(int index, string channelGroupName, string componentName, string channelName, string unit, bool isShowMeasureLine = false)
        : this(index, channelGroupName, componentName, channelName, unit, false, isShowMeasureLine)
    {
    }
}
