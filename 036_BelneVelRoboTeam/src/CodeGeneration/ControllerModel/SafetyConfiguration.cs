using System.Collections.Generic;

namespace BelneVel.RoboTeam.CodeGeneration.ControllerModel
{
    /// <summary>
    /// The controller's safety relations: its safety id, its safety master, its slaves and the safety paths
    /// from it to the other controllers.
    /// </summary>
    public class SafetyConfiguration
    {
        public SafetyConfiguration()
        {
            Slaves = new List<Controller>();
            SafetyPaths = new List<SafetyPath>();
        }

        public int SafetyId { get; set; }

        public Controller Master { get; set; }

        public IList<Controller> Slaves { get; private set; }

        public IList<SafetyPath> SafetyPaths { get; private set; }
    }
}
