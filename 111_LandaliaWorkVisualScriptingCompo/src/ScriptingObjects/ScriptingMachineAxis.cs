/*
 * Wraps a kinematic node as a machine axis. The master drive and the list of drives are wrapped
 * once in the constructor, so later changes to the node's drives are not reflected. DisplayName is
 * read live from the node on each call.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using Landalia.WorkVisual.Scripting;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingMachineAxis : ScriptingObject, IScriptingMachineAxis
    {
        private readonly IKinematicNode node;

        public ScriptingMachineAxis([NotNull] IContainer container, [CanBeNull] object originalObject)
            : base(container, originalObject)
        {
            node = (IKinematicNode) OriginalObject;
            MasterDrive = new ScriptingDrive(container, node.MasterDrive);
            Drives = new List<IScriptingDrive>(node.GetDrives().Select(d => new ScriptingDrive(container, d)));
        }

        #region Implementation of IScriptingMachineAxis

        public string DisplayName
        {
            get { return node.DisplayName; }
        }

        public IEnumerable<IScriptingDrive> Drives { get; }

        public IScriptingDrive MasterDrive { get; }

        #endregion
    }
}
