// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>How the host solves a tool center point for a robot (what may change, what is allowed).</summary>
    public class Settings
    {
        public bool IsUnreachableAllowed { get; set; }
        public bool IsJointTurnChangeAllowed { get; set; }
        public bool IsOutsideJointLimitsAllowed { get; set; }
        public bool IsConfigurationChangeAllowed { get; set; }
        public int OriginalConfiguration { get; set; }
        public int[] OriginalJointTurns { get; private set; }

        /// <summary>Keeps the joint turns the controller has now.</summary>
        public void SetUpJointTurns(IRobotController controller)
        {
            var turns = new int[controller.Joints.Count];
            for (int i = 0; i < turns.Length; i++)
            {
                turns[i] = controller.CalculateJointTurn(controller.Joints[i].Value);
            }

            this.OriginalJointTurns = turns;
        }
    }
}
