namespace BelneVel.RuntimeTools.RobotExchange.Interfaces
{
    /// <summary>
    /// The user's own robot exchange settings.
    /// </summary>
    public interface IRobotExchangeUserConfig
    {
        string LastActiveRobotCatalogFullName { get; set; }

        void WriteConfiguration();
    }
}
