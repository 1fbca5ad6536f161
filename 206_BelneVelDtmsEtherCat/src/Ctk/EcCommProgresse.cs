using Syritia.Fdt.Container.TopologyScan.States;
using EcCore;
using System;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    internal class EcEsiFinder : IEcEsiFinder
    {
        private EcCommunicationDtm commDtm;

        public EcEsiFinder(EcCommunicationDtm commDtm)
        {
            this.commDtm = commDtm;
        }

        /// <summary>
        /// The file lookup depends only on vendor ID, product code and revision number.
        /// </summary>
        public string GetEsiFileName(EcDevice device, uint vendorId, uint productCode, uint revisionNo)
        {
            return this.commDtm.GetEsiFileName(vendorId, productCode, revisionNo);
        }
    }

    /// <summary>
    /// Implements the DTM scan progress.
    /// </summary>
    internal class EcCommProgress : IScanState
    {
        #region Attributes

        /// <summary>
        /// The Ecat communication DTM.
        /// </summary>
        private EcCommunicationDtm commDtm;

        /// <summary>
        /// The last progress notification.
        /// </summary>
        private DateTime lastUpdate;

        /// <summary>
        /// The last progress percentage.
        /// </summary>
        private short lastPercentage = 0;

        #endregion Attributes

        #region Properties

        public Syritia.Fdt.Container.TopologyScanState TopologyScanStateValue { get; set; }

        #endregion Properties

        #region Constructors

        public EcCommProgress(EcCommunicationDtm commDtm)
        {
            this.commDtm = commDtm;
            // Starting the clock at construction means no progress is shown until more than three
            // seconds after the scan state is created.
            this.lastUpdate = DateTime.Now;
            this.lastPercentage = 0;
        }

        #endregion Constructors

        #region Public Methods

        public void ReportProgress(short percentage)
        {
            // return if already reported
            if (this.lastPercentage >= percentage)
            {
                return;
            }

            DateTime now = DateTime.Now;

            // return if last update less than 3 seconds time distance to avoid GUI overload
            if ((now - this.lastUpdate).TotalSeconds > 3)
            {
                // show message in topology DTM status controls
                commDtm.GetDtm().NotifyGuiError("ecat_NotifyError", "", string.Format("Capture ... {0:P}", percentage / 100.0));

                // Updated only when a message is shown, so a skipped value can still be shown by a
                // later report.
                this.lastPercentage = percentage;
                this.lastUpdate = now;
            }
        }

        #endregion Public Methods
    }
}
