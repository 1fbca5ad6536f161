/*
 * Adds a manual stop to the kplan termination condition. Once terminate has been called, eval
 * reports true on every later check; until then it defers to the base condition built with the
 * given maximum seconds.
 */
using LANDALIA.klib.kplan;

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    class PlannerTerminationConditionWrapper : PlannerTerminationCondition
    {
        private bool _terminate = false;
        public PlannerTerminationConditionWrapper(double maxSeconds) : base(maxSeconds)
        {
        }

        public override bool eval()
        {
            if (_terminate)
            {
                return true;
            }
            return base.eval();
        }

        public void terminate()
        {
            _terminate = true;
        }

        public bool terminated()
        {
            return _terminate;
        }
    }
}
