namespace Landalia.Trace.Core.Model;

/// <summary>
/// Index is stored as given; nothing here checks it against the record value arrays.
/// </summary>
public record ChannelConfiguration(int Index, string ChannelGroupName, string ComponentName, string ChannelName, string Unit, bool IsHidden);
