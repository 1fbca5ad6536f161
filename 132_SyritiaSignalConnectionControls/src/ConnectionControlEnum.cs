namespace Syritia.SignalConnection.Controls
{
    /// <summary>
    /// The part of the connection tool that has the focus.
    /// </summary>
    public enum ConnectionControlEnum
    {
        None,
        Source,
        Target,
        Left,
        Right,
        SignalViewLeft,
        SignalViewRight,
        SignalConnections,
        OutputTree,
        InputList,
        Connections
    }
}
