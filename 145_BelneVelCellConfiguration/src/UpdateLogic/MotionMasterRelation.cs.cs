/*
 * Records which motion master paths a motion slave path is bound to; both properties are publicly
 * settable, and the parameterless constructor leaves them null until assigned.
 */
using System.Collections.Generic;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    public class MotionMasterRelation
    {
        public MotionMasterRelation()
        {
        }

        public MotionMasterRelation(string motionSlavePath, IList<string> motionMasterPathes)
        {
            this.MotionSlavePath = motionSlavePath;
            this.MotionMasterPathes = motionMasterPathes;
        }

        public string MotionSlavePath { get; set; }

        public IList<string> MotionMasterPathes { get; set; }

        /// <summary>
        /// Prints the number of masters, not their paths: three entries give "MotionMasters: 3",
        /// and a null list gives "MotionMasters: null".
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "MotionSlave: {0}, MotionMasters: {1}",
                this.MotionSlavePath,
                this.MotionMasterPathes == null ? "null" : this.MotionMasterPathes.Count.ToString());
        }
    }
}
