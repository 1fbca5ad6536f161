/*
 * Extends ControllerConnection with a numeric offset set once by the full constructor; the
 * parameterless constructor leaves Offset at 0.0, since the property has no setter.
 */
namespace BelneVel.CellConfiguration.UpdateLogic
{
    public class ExternalOffsetDriverControllerConnection : ControllerConnection
    {
        public ExternalOffsetDriverControllerConnection()
        {
        }

        public ExternalOffsetDriverControllerConnection(string connectionId, string connectionPath, string sinkPath, string sourcePath, double offset)
            : base(connectionId, connectionPath, sinkPath, sourcePath)
        {
            this.Offset = offset;
        }

        public double Offset { get; }
    }
}
