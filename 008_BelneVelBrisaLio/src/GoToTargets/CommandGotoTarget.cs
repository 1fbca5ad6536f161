/*
 * Wraps a command as a go-to target that loads its icon lazily from a resource service, shows the
 * assigned device controller's name as a subtitle, and runs the command with that controller.
 * Controller is set from within the assembly before Execute; disposing releases the cached icon
 * and drops the command info and resource service.
 */
namespace BelneVel.BrisaLio.GoToTargets
{
    using System;
    using Syritia.Components;
    using Syritia.UIFramework;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.GoTo;
    using System.Drawing;
    using BelneVel.BrisaLio;
    #region Class CommandGotoTarget
    public class CommandGotoTarget : GotoTarget, IDisposable
    {
        #region Constructors
        public CommandGotoTarget(string displayName, CommandInfo commandInfo, ICommonResourceService2 commonResourceService2)
            : base(displayName, displayName)
        {
            this.CommandInfo = commandInfo;
            this.ResourceService = commonResourceService2;
        }
        #endregion
        #region Properties

        public override object Icon
        {
            // The icon is fetched on first read and cached in the icon field, which Dispose later
            // disposes.
            get { return this.icon ?? (this.icon = this.ResourceService.GetIcon(this.CommandInfo.IconName)); }
        }

        public override string SubTitle
        {
            get
            {
                // With no controller there is no subtitle; a controller named "Pump 2" gives " -
                // Pump 2".
                if (this.Controller!=null)
                    return String.Format(" - {0}",this.Controller.DisplayName);
                return null;
            }
        }

        /// <summary>
        /// Only code in this assembly can set it, and only this class reads it, through SubTitle
        /// and Execute.
        /// </summary>
        internal IDeviceController Controller
        {
            private get;
            set;
        }

        private CommandInfo CommandInfo
        {
            get;
            set;
        }

        private ICommonResourceService2 ResourceService
        {
            get;
            set;
        }
        #endregion
        #region Methods

        public void Execute()
        {
            // The first argument is null, and the controller, even if null, is the single element
            // of the argument array.
            CommandInfo.Command.Execute(null,new object[]{Controller});
        }
        #endregion
        #region Class IDisposable Implementation

        private bool disposed;
        private System.Drawing.Icon icon;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.icon != null)
                    {
                        this.icon.Dispose();
                    }

                    this.CommandInfo = null;
                    this.ResourceService = null;
                }
            }
            // Set on every call, so later calls skip the release.
            this.disposed = true;
        }
        #endregion
    }
    #endregion
}
