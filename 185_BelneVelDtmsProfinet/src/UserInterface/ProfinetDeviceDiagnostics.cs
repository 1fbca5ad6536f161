using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.UserInterface.Diagnostics;

namespace BelneVel.Dtms.Profinet.UserInterface
{
    /// <summary>
    /// Implementation of UI extension for a device DTM
    /// </summary>
    [FunctionAttribute(Common.FdtStandardFunction.Diagnosis, States = DtmStates.Online,
        MultipleCallsAllowed = true)]
    [ToolboxItem(false)]
    [Guid("8F62A169-14D6-45db-B57C-84714FAA5906")]
    [ComVisible(true)]
    public class ProfinetDeviceDiagnostics : DtmUserInterfaceBase
    {
        #region Members

        private IoControl ioControl;
        private IDtmTabPage ioTab;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the DTM can be closed by the Container.
        /// </summary>
        protected override bool CanClose => true;

        #endregion

        #region Methods

        /// <summary>
        /// Attaches the User Interface extension to its DTM.
        /// </summary>
        /// <param name="dtm"> The DTM to which to attach the User Interface extension. </param>
        protected override void AttachToDtm(IDtmBase dtm)
        {
        }

        /// <summary>
        /// Detaches the User Interface extension from its DTM.
        /// </summary>
        protected override void DetachFromDtm()
        {
        }

        /// <summary>
        /// Initializes the DTM User Interface.
        /// </summary>
        protected override void InitializeFields()
        {
            // Only the IO tab is wanted here, so the base class's default buttons are hidden.
            HideDefaultButtons = true;

            // The tab has to exist before the IoControl can be created inside it, and the control
            // fills the whole tab.
            ioTab = CreateTab("DeviceDtm_Ios");
            ioControl = ioTab.Create<IoControl>(null, DockStyle.Fill);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor of the DTM UI
        /// </summary>
        public ProfinetDeviceDiagnostics()
        {
        }

        #endregion
    }
}
