using System.Collections.Generic;

namespace LanviTix.Utils.LockConditions
{
    /// <summary>
    ///     Is an implementation of the composition pattern to compose several conditions.
    ///     Only when all conditions say this object is locked, we consider this object to be locked.
    /// </summary>
    public class AndComposedLockCondition : LockConditionComposition
    {
        public AndComposedLockCondition(IList<ILockCondition> lockConditions)
            : base(lockConditions)
        {
        }

        /// <summary>
        /// Returns true only when every inner condition is locked, and an empty list yields true.
        /// Every condition is queried without short-circuit, so each IsLocked getter runs.
        /// </summary>
        public override bool IsLocked
        {
            get
            {
                var isLocked = true;
                foreach (var lockCondition in LockConditions)
                {
                    isLocked &= lockCondition.IsLocked;
                }

                return isLocked;
            }
        }
    }
}
