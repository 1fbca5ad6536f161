/*
 * Describes one semaphore link by name, master flag and priority; all three are publicly settable,
 * and the parameterless constructor leaves them null, false and 0.
 */
namespace BelneVel.CellConfiguration.UpdateLogic
{
    public class SemaphoreConnection
    {
        public SemaphoreConnection()
        {
        }

        public SemaphoreConnection(string semaphoreName, bool isMaster, int priority)
        {
            this.SemaphoreName = semaphoreName;
            this.IsMaster = isMaster;
            this.Priority = priority;
        }

        public bool IsMaster { get; set; }

        public int Priority { get; set; }

        public string SemaphoreName { get; set; }

        /// <summary>
        /// For example, ("S1", true, 2) prints "SemaphoreName: S1, IsMaster: True, Priority: 2".
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "SemaphoreName: {0}, IsMaster: {1}, Priority: {2}",
                this.SemaphoreName,
                this.IsMaster,
                this.Priority);
        }
    }
}
