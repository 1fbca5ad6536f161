/*
 * Wraps a kinematic machine drive for scripts and exposes only its display name. The original
 * object is cast to IDrive at construction, so a non-null object that is not a drive throws
 * InvalidCastException there.
 */
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingDrive : ScriptingObject, IScriptingDrive
    {
        private readonly IDrive drive;

        public ScriptingDrive([NotNull] IContainer container, [CanBeNull] object originalObject)
            : base(container, originalObject)
        {
            drive = (IDrive) originalObject;
        }

        #region Implementation of IScriptingDrive

        public string DisplayName
        {
            get { return drive.DisplayName; }
        }

        #endregion
    }
}
