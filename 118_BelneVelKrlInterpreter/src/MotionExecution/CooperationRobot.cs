/*
 * Read-only description of one cooperating robot, holding its index, name, address and a metadata
 * dictionary, with a Clone that builds a new dictionary so clones do not share it.
 */
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    internal class CooperationRobot : ICooperationRobot, System.ICloneable
    {
        public CooperationRobot(int cooperationIndex, string robotName, string ipAddress, IDictionary<string, object> metadata)
        {
            CooperationIndex = cooperationIndex;
            RobotName = robotName;
            IpAddress = ipAddress;
            Metadata = metadata;
        }
        
        public int CooperationIndex { get; }

        public string RobotName { get; }

        public string IpAddress { get; }

        public IDictionary<string, object> Metadata { get; }

        public CooperationRobot Clone()
        {
            return new CooperationRobot(CooperationIndex, RobotName, IpAddress, CloneMetadata(Metadata));
        }

        private static IDictionary<string, object> CloneMetadata(IDictionary<string, object> metadata)
        {
            var result = new Dictionary<string, object>();
            foreach (var keyValuePair in metadata)
            {
                // Values that implement ICloneable are cloned; any other value, including null, is
                // put into the new dictionary as the same reference.
                var value = keyValuePair.Value is System.ICloneable cloneable ? cloneable.Clone() : keyValuePair.Value;
                result.Add(keyValuePair.Key, value);
            }
            return result;
        }

        /// <summary>
        /// The explicit interface version returns the typed Clone, so both calls produce the same
        /// kind of copy.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }
}
