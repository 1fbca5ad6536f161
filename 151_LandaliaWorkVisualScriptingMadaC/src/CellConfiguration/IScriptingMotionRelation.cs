namespace Landalia.WorkVisual.Scripting.MadaConfiguration.CellConfiguration
{
    /// <summary>
    /// Interface for scripting motion relation.
    /// </summary>
    public interface IScriptingMotionRelation
    {
        /// <summary>
        /// Gets the master.
        /// </summary>
        /// <value>
        /// The master.
        /// </value>
        IScriptingMachine Master { get; }

        /// <summary>
        /// Gets the type of the relation.
        /// </summary>
        /// <value>
        /// The type of the relation.
        /// </value>
        ScriptingMotionRelationType RelationType { get; }

        /// <summary>
        /// Gets the slave.
        /// </summary>
        /// <value>
        /// The slave.
        /// </value>
        IScriptingDevice Slave { get; }

        /// <summary>
        /// Removes this motion relationship.
        /// </summary>
        void Remove();
    }

    /// <summary>
    /// Represents different relations between master and slave.
    /// </summary>
    public enum ScriptingMotionRelationType
    {
        /// <summary>
        /// Slave is attached to flange of master.
        /// </summary>
        AttachToFlange,

        /// <summary>
        /// Slave is coupled mathematically to master (moves just relative to master).
        /// </summary>
        CoupledMathemtically
    }
}
