using System.Collections.Generic;
using Landalia.WorkVisual.Scripting.MadaConfiguration.CellConfiguration;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// Interface for scripting cell configuration.
    /// Supports the creation of motion relations (e.g., coupling master-slave machines),
    /// and querying existing motion relations for a given machine.
    /// </summary>
    public interface IScriptingCellConfiguration
    {
        /// <summary>
        /// Attaches a slave device to the flange of a master machine.
        /// </summary>
        /// <param name="master">The master machine to which the slave will be attached.</param>
        /// <param name="slave">The slave device that will be attached to the master.</param>
        /// <returns>
        /// A <see cref="IScriptingMotionRelation"/> object representing the created attachment between the master and slave.
        /// </returns>
        IScriptingMotionRelation AttachToFlange(IScriptingMachine master, IScriptingDevice slave);

        /// <summary>
        /// Couples the master and slave machines mathematically, so that the slave moves relative to the master.
        /// </summary>
        /// <param name="master">The master machine.</param>
        /// <param name="slave">The slave machine to be coupled with the master.</param>
        /// <returns>
        /// A <see cref="IScriptingMotionRelation"/> representing the created mathematical coupling.
        /// </returns>
        IScriptingMotionRelation CoupleMathematically(IScriptingMachine master, IScriptingMachine slave);

        /// <summary>
        /// Creates a motion relation of the specified type between a master machine and a slave device.
        /// </summary>
        /// <param name="master">The master machine.</param>
        /// <param name="slave">The slave device.</param>
        /// <param name="relationType">
        /// The type of relation to establish (e.g., <see cref="ScriptingMotionRelationType.AttachToFlange"/> for physical attachment,
        /// or <see cref="ScriptingMotionRelationType.CoupledMathemtically"/> for kinematic coupling).
        /// </param>
        /// <returns>A <see cref="IScriptingMotionRelation"/> instance representing the created relationship.</returns>
        IScriptingMotionRelation CreateMotionRelation(IScriptingMachine master, IScriptingDevice slave, ScriptingMotionRelationType relationType);

        /// <summary>
        /// Retrieves the motion relation between the given master and slave, if one exists.
        /// </summary>
        /// <param name="master">The master machine to check.</param>
        /// <param name="slave">The slave device to check.</param>
        /// <returns>
        /// An instance of <see cref="IScriptingMotionRelation"/> if a relation exists; otherwise, <c>null</c>.
        /// </returns>
        IScriptingMotionRelation GetMotionRelation(IScriptingMachine master, IScriptingDevice slave);

        /// <summary>
        /// Retrieves all motion relations associated with a specified machine, including:
        /// <list type="bullet">
        ///   <item><description>Devices attached to the machine's flange</description></item>
        ///   <item><description>Slaves that are mathematically coupled to the machine</description></item>
        /// </list>
        /// </summary>
        /// <param name="machine">The machine whose motion relationships should be retrieved.</param>
        /// <returns>
        /// An enumerable of <see cref="IScriptingMotionRelation"/> instances representing all associated motion relations.
        /// </returns>
        IEnumerable<IScriptingMotionRelation> GetMotionRelations(IScriptingMachine machine);
    }
}
