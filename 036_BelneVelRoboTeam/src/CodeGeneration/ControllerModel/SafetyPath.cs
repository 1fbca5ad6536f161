using System.Collections.Generic;
using System.Linq;

namespace BelneVel.RoboTeam.CodeGeneration.ControllerModel
{
    /// <summary>
    /// A path along safety master/slave relations, from its start node to its end node (both included).
    /// </summary>
    public class SafetyPath
    {
        private readonly List<Controller> path;

        public SafetyPath(IEnumerable<Controller> path)
        {
            this.path = path.ToList();
        }

        public IEnumerable<Controller> CompletePath
        {
            get { return path; }
        }

        public Controller EndNode
        {
            get { return path[path.Count - 1]; }
        }

        public Controller StartNode
        {
            get { return path[0]; }
        }
    }
}
