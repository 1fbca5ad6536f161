namespace BelneVel.RoboTeam.CodeGeneration.ControllerModel
{
    /// <summary>
    /// The controller's place in the robots network and its system bus addresses.
    /// </summary>
    public class NetworkConfiguration
    {
        public bool IsNetworkMember { get; set; }

        public bool IsTimeMaster { get; set; }

        public string NonRealTimeAddress { get; set; }

        public string RealTimeAddress { get; set; }
    }
}
