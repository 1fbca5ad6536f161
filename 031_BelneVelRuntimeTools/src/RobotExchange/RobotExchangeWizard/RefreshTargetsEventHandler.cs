namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard
{
    /// <summary>
    /// Handles the end of a search of the target controllers.
    /// </summary>
    public delegate void RefreshTargetsEventHandler(object sender, RefreshTargetsEventArgs args);
}
