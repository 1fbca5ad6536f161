namespace BelneVel.Diagnostics.LogViewer
{
    /// <summary>
    /// The connection of a <see cref="MessageCollector"/> to the controller's monitoring service: whether it is
    /// connected, and else why not.
    /// </summary>
    public class ConnectionChangedEventHandlerArgs
    {
        public ConnectionChangedEventHandlerArgs(bool connected, ErrorClassification errorClass)
        {
            Connected = connected;
            ErrorClass = errorClass;
        }

        public bool Connected { get; private set; }

        public ErrorClassification ErrorClass { get; private set; }
    }
}
