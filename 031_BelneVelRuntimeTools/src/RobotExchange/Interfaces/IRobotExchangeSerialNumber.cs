namespace BelneVel.RuntimeTools.RobotExchange.Interfaces
{
    /// <summary>
    /// Finds the robot that belongs to a serial number.
    /// </summary>
    public interface IRobotExchangeSerialNumber
    {
        string GetExchangeRobot(string serieNummer);
    }
}
