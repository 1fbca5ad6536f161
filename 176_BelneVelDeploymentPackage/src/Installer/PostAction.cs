/*
 * Base for post-installation actions. Every constructor clears Action and ActionParameter on the
 * element's manifest and stores IgnoreOnReboot. Compensate does nothing, and IsReboot is false
 * unless a subclass overrides it.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    using System;

    /// <summary>
    ///     PostAction is the base class for all Post-Installation-Actions
    /// </summary>
    [Serializable]
    public abstract class PostAction : InstallAction
    {

        /// <summary>
        /// Forwards with global set to false.
        /// </summary>
        protected PostAction(PackageElementInfo elementInfo, string name, string args, int sequence, bool ignoreOnReboot)
        : this(elementInfo, name, args, sequence, ignoreOnReboot, false)
        {
        }

        protected PostAction(PackageElementInfo elementInfo, string name, string args, int sequence, bool ignoreOnReboot, bool global)
        : base(elementInfo, name, args, sequence, global)
        {
            // Cleared on the manifest of the ElementInfo the base stores, so anything reading
            // those fields afterwards sees null.
            ElementInfo.Manifest.Action = null;
            ElementInfo.Manifest.ActionParameter = null;

            IgnoreOnReboot = ignoreOnReboot;
        }

        protected PostAction(PackageElementInfo elementInfo, string name, string args, int sequence, bool ignoreOnReboot, int insideOrder, bool global)
        : base(elementInfo, name, args, sequence, insideOrder, global)
        {
            ElementInfo.Manifest.Action = null;
            ElementInfo.Manifest.ActionParameter = null;

            IgnoreOnReboot = ignoreOnReboot;
        }
        #region override virtual methods

        /// <summary>
        /// Set once by the constructor and not writable from outside this class.
        /// </summary>
        public bool IgnoreOnReboot { get; private set; }

        /// <summary>
        ///     Gets a Value indicating whether the action causes a reboot.
        /// </summary>
        public virtual bool IsReboot { get { return false; }}

        #endregion

        // no compensate for PostActions
        public override void Compensate()
        {
        }
    }
}
