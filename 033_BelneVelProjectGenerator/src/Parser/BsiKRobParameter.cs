/*
 * Holds the robot parts list read from a robot BSI file; the list starts empty.
 */
using System.Collections.Generic;

namespace BelneVel.ProjectGenerator.Parser
{
    public class BsiKRobParameter
    {
        public BsiKRobParameter()
        {
            this.RobotPartsList = new List<PartsListItem>();
        }

        public IList<PartsListItem> RobotPartsList { get; private set; }
    }
}
