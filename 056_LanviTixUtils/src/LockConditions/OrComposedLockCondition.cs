using System.Collections.Generic;

namespace LanviTix.Utils.LockConditions
{
    /// <summary>
    ///     Is an implementation of the composition pattern to compose several conditions.
    ///     Whenever one condition says this object is locked, we consider this object to be locked.
    /// </summary>
    public class OrComposedLockCondition : LockConditionComposition
    {
        public OrComposedLockCondition(IList<ILockCondition> lockConditions)
            : base(lockConditions)
        {
        }

        /// <summary>
        /// True when any inner condition is locked, and an empty list gives false. All conditions
        /// are evaluated without short-circuit.
        /// </summary>
        public override bool IsLocked
        {
            get
            {
                var isLocked = false;
                foreach (var lockCondition in LockConditions)
                {
                    isLocked |= lockCondition.IsLocked;
                }

                return isLocked;
            }
        }
    }
}
