using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Provides access to the variables of all modules of a KRL model.
    /// </summary>
    public interface IModelVariables
    {
        /// <summary>
        /// Root entry point to variable access across every module of one model.
        /// </summary>
        IKrlModel Model { get; }

        /// <summary>
        /// hintPath must not be null.
        /// </summary>
        IModuleVariables GetModuleVariables([NotNull] string hintPath);

        IModuleVariables GetModuleVariables([NotNull] IKrlModule module);

        IEnumerable<IModuleVariables> GetModuleVariables();

        /// <summary>
        /// Lets a caller check first instead of asking for variables of an unsupported path.
        /// </summary>
        bool CanProvideVariablesFor(string hintPath);

        bool CanProvideVariablesFor(IKrlModule module);

        IKrlSource GetSource([NotNull] IKrlModule module);

        /// <summary>
        /// Groups changes across modules so they are committed or reverted together.
        /// </summary>
        ITransaction CreateTransaction();
    }
}
