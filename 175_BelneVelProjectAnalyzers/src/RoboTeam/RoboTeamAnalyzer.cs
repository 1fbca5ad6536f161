using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalyzers.RoboTeam
{
    /// <summary>
    /// This analyzer checks if the <see cref="IActiveDevice"/> is a <see cref="IKinematicMachine"/> and that there are no issues if the name
    /// of a geometric Tcp and frame reference is to long.
    /// </summary>
    public class RoboTeamAnalyzer : AnalyzerBase<IActiveDevice>
    {
        /// <summary>
        /// The limit is shared by tool and base names. A 23-character name is reported, and the
        /// rename keeps its first 20 characters.
        /// </summary>
        private const int MaxNameOfToolBase = 20;

        /// <inheritdoc />
        public override IEnumerable<AnalyzerResult> Analyze(IActiveDevice objectToAnalyse)
        {
            // Get the machine - if it is not a kinematic machine an empty result is returned
            IKinematicMachine machine = objectToAnalyse as IKinematicMachine;
            if (machine == null)
            {
                yield break;
            }

            // Tool names are checked on every node of the machine, not only on its flange.
            var tcps = machine.GetAllTcpsOfAllNodes();

            foreach (var tcp in tcps)
            {
                var name = tcp.DefaultName();

                // RoboTeam does not allow Tcp names longer than the maximum length
                if (name.Length > MaxNameOfToolBase)
                {
                    // The result key is the machine name plus a suffix, so each machine reports at
                    // most one key per kind.
                    yield return AnalyzerResult.Error(
                        this,
                        machine.Name + "#TcpNameTooLong",
                        string.Format(RoboTeamResources.ToolNameTooLong, name),
                        this.ComputeNameSolutions(tcp));
                }
            }

            foreach (var frame in machine.GetUserVisibleFrameReferences())
            {
                var name = frame.GeometricFrame.DefaultName();

                // RoboTeam does not allow base names longer than the maximum length
                if (name.Length > MaxNameOfToolBase)
                {
                    // This key spells "ToLong" and differs in wording from the Tcp key, so
                    // anything matching on keys must use this exact text.
                    yield return AnalyzerResult.Error(
                        this,
                        machine.Name + "#BaseNameToLong",
                        string.Format(RoboTeamResources.BaseNameTooLong, name),
                        this.ComputeNameSolutions(frame.GeometricFrame));
                }
            }
        }

        /// <summary>
        /// Compute name solutions.
        /// </summary>
        /// <param name="domainObject">The domain object to rename.</param>
        /// <returns>Solutions.</returns>
        private Solution[] ComputeNameSolutions(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject)
        {
            var retVar = new List<Solution>();

            // The name must have at least 20 characters, or Substring throws. The callers pass
            // only names longer than the limit.
            var proposedName = domainObject.DefaultName().Substring(0, MaxNameOfToolBase);

            retVar.Add(
                new Solution(
                    string.Format(RoboTeamResources.RenameElementTo, proposedName),
                    _ =>
                    {
                        domainObject.SetDefaultName(proposedName);
                        // Unlike the fixes in Extensions, this action returns true.
                        return true;
                    },
                    domainObject));
            return retVar.ToArray();
        }
    }
}
