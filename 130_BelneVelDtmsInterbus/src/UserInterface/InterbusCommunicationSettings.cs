using System.Collections.Generic;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.Dtms.Interbus.UserInterface
{
    /// <summary>
    /// The fixed Guid is the COM identity the hosting tool uses to find this page, so changing it
    /// breaks existing registrations.
    /// </summary>
    [Guid("FC96782A-CFE6-4be6-83B6-6312DA9F42AB"),
     ComVisible(true),
     Function(FdtStandardFunction.Configuration)]
    public class InterbusCommunicationSettings : DtmUserInterfaceBase
    {
        #region Members

        /// <summary>
        /// Built lazily by WatchdogValues, because Owner must be available to localize the strings.
        /// </summary>
        private Dictionary<object, string> watchdogValues;

        #endregion

        #region Properties

        private InterbusCommunicationDtm CommunicationDtm { get; set; }

        /// <summary>
        /// Keys are the stored watchdog codes and values are display texts. Code 0 turns the
        /// watchdog off, and codes 7 to 1 double the time, from 16.384 ms × 2^0 for 7 up to 16.384
        /// ms × 2^6 = 1048.576 ms for 1.
        /// </summary>
        private Dictionary<object, string> WatchdogValues
        {
            get
            {
                if (this.watchdogValues == null)
                {
                    // Init Watchdog ComboBox with choices
                    // Some of these values are copied from the hostcontrol software. Every value is 16.384ms * 2^n (n starting with 0). 
                    this.watchdogValues = new Dictionary<object, string>();
                    // Dictionary.Add throws on a duplicate key, so each code may appear only once.
                    this.watchdogValues.Add(0, Owner.GetLocalizedString("UI_WatchdogOff"));
                    // The displayed figure is rounded to one decimal; the exact time 16.384 ms is
                    // kept in the inline comment.
                    this.watchdogValues.Add(7, string.Format(Owner.CurrentCulture, "{0} ms", 16.4 /* 16.384 */));
                    this.watchdogValues.Add(6, string.Format(Owner.CurrentCulture, "{0} ms", 32.8 /* 32.768 */));
                    this.watchdogValues.Add(5, string.Format(Owner.CurrentCulture, "{0} ms", 65.5 /* 65.536 */));
                    this.watchdogValues.Add(4, string.Format(Owner.CurrentCulture, "{0} ms", 131.1 /* 131.072 */));
                    this.watchdogValues.Add(3, string.Format(Owner.CurrentCulture, "{0} ms", 262.1 /* 262.144 */));
                    this.watchdogValues.Add(2, string.Format(Owner.CurrentCulture, "{0} ms", 524.3 /* 524.288 */));
                    // The largest setting is code 1, that is 16.384 × 64 = 1048.576 ms, shown as
                    // 1048.6 ms.
                    this.watchdogValues.Add(1, string.Format(Owner.CurrentCulture, "{0} ms", 1048.6 /* 1048.576 */));
                }

                return this.watchdogValues;
            }
        }

        #endregion

        #region UI Controls

        #region Common Settings page

        /// <summary>
        /// Gets or sets the common settings page.
        /// </summary>
        /// <value>The common settings page.</value>
        private IDtmTabPage CommonSettingsPage { get; set; }

        /// <summary>
        /// Gets or sets the interbus boardnumber.
        /// </summary>
        /// <value>The interbus boardnumber.</value>
        private IDtmEditField InterbusBoardnumber { get; set; }

        /// <summary>
        /// Gets or sets the interbus external start.
        /// </summary>
        /// <value>The interbus external start.</value>
        private IDtmCheckBox InterbusExternStart { get; set; }

        /// <summary>
        /// Gets or sets the interbus reset.
        /// </summary>
        /// <value>The interbus reset.</value>
        private IDtmCheckBox InterbusReset { get; set; }

        /// <summary>
        /// Gets or sets the interbus watchdog.
        /// </summary>
        /// <value>The interbus watchdog.</value>
        private IDtmComboBox InterbusWatchdog { get; set; }

        /// <summary>
        /// Gets or sets the interbus err clear MPM out.
        /// </summary>
        /// <value>The interbus err clear MPM out.</value>
        private IDtmCheckBox InterbusErrClearMpmOut { get; set; }

        /// <summary>
        /// Gets or sets the interbus err auto quit pf.
        /// </summary>
        /// <value>The interbus err auto quit pf.</value>
        private IDtmCheckBox InterbusErrAutoQuitPf { get; set; }

        #endregion

        #region Master Settings page

        /// <summary>
        /// Gets or sets the master settings page.
        /// </summary>
        /// <value>The master settings page.</value>
        private IDtmTabPage MasterSettingsPage { get; set; }

        /// <summary>
        /// Gets or sets the remote ip.
        /// </summary>
        /// <value>The remote ip.</value>
        private IDtmEditField RemoteIp { get; set; }

        /// <summary>
        /// Gets or sets the interbus master used.
        /// </summary>
        /// <value>The interbus master used.</value>
        private IDtmCheckBox InterbusMasterUsed { get; set; }

        /// <summary>
        /// Gets or sets the interbus continue with warn.
        /// </summary>
        /// <value>The interbus continue with warn.</value>
        private IDtmCheckBox InterbusContinueWithWarn { get; set; }

        /// <summary>
        /// Gets or sets the interbus swap master bytes.
        /// </summary>
        /// <value>The interbus swap master bytes.</value>
        private IDtmCheckBox InterbusSwapMasterBytes { get; set; }

        /// <summary>
        /// Gets or sets the interbus autorestart.
        /// </summary>
        /// <value>The interbus autorestart.</value>
        private IDtmEditField InterbusAutorestart { get; set; }

        #endregion

        #region Slave Settings page

        /// <summary>
        /// Gets or sets the slave settings page.
        /// </summary>
        /// <value>The slave settings page.</value>
        private IDtmTabPage SlaveSettingsPage { get; set; }

        /// <summary>
        /// Gets or sets the interbus slave used.
        /// </summary>
        /// <value>The interbus slave used.</value>
        private IDtmCheckBox InterbusSlaveUsed { get; set; }

        /// <summary>
        /// Gets or sets the interbus slave id.
        /// </summary>
        /// <value>The interbus slave id.</value>
        private IDtmEditField InterbusSlaveId { get; set; }

        /// <summary>
        /// Gets or sets the interbus slave cr.
        /// </summary>
        /// <value>The interbus slave cr.</value>
        private IDtmEditField InterbusSlaveCr { get; set; }

        /// <summary>
        /// Gets or sets the interbus swap slave bytes.
        /// </summary>
        /// <value>The interbus swap slave bytes.</value>
        private IDtmCheckBox InterbusSwapSlaveBytes { get; set; }

        /// <summary>
        /// Gets or sets the interbus continue by err.
        /// </summary>
        /// <value>The interbus continue by err.</value>
        private IDtmCheckBox InterbusContinueByErr { get; set; }

        /// <summary>
        /// Gets or sets the interbus master2 slave ok bit.
        /// </summary>
        /// <value>The interbus master2 slave ok bit.</value>
        private IDtmEditField InterbusMaster2SlaveOkBit { get; set; }

        #endregion

        #region SVC Settings page

        /// <summary>
        /// Gets or sets the SVC settings page.
        /// </summary>
        /// <value>The SVC settings page.</value>
        private IDtmTabPage SVCSettingsPage { get; set; }

        /// <summary>
        /// Gets or sets the interbus command file.
        /// </summary>
        /// <value>The interbus command file.</value>
        private IDtmEditField InterbusCmdFile { get; set; }

        /// <summary>
        /// Gets or sets the interbus MSG delay.
        /// </summary>
        /// <value>The interbus MSG delay.</value>
        private IDtmEditField InterbusMsgDelay { get; set; }

        /// <summary>
        /// Gets or sets the interbus use block id.
        /// </summary>
        /// <value>The interbus use block id.</value>
        private IDtmCheckBox InterbusUseBlockId { get; set; }

        /// <summary>
        /// Gets or sets the interbus BRK ib err.
        /// </summary>
        /// <value>The interbus BRK ib err.</value>
        private IDtmCheckBox InterbusBrkIbErr { get; set; }

        /// <summary>
        /// Gets or sets the interbus timeout.
        /// </summary>
        /// <value>The interbus timeout.</value>
        private IDtmEditField InterbusTimeout { get; set; }

        /// <summary>
        /// Gets or sets the interbus baudrate.
        /// </summary>
        /// <value>The interbus baudrate.</value>
        private IDtmEditField InterbusBaudrate { get; set; }

        #endregion

        #region Diagnosis Settings page

        /// <summary>
        /// Gets or sets the diagnosis settings page.
        /// </summary>
        /// <value>The diagnosis settings page.</value>
        private IDtmTabPage DiagnosisSettingsPage { get; set; }

        /// <summary>
        /// Gets or sets the interbus dumpfile.
        /// </summary>
        /// <value>The interbus dumpfile.</value>
        private IDtmEditField InterbusDumpfile { get; set; }

        /// <summary>
        /// Gets or sets the interbus status.
        /// </summary>
        /// <value>The interbus status.</value>
        private IDtmEditField InterbusStatus { get; set; }

        /// <summary>
        /// Gets or sets the interbus parameter1.
        /// </summary>
        /// <value>The interbus parameter1.</value>
        private IDtmEditField InterbusParameter1 { get; set; }

        /// <summary>
        /// Gets or sets the interbus parameter2.
        /// </summary>
        /// <value>The interbus parameter2.</value>
        private IDtmEditField InterbusParameter2 { get; set; }

        /// <summary>
        /// Gets or sets the interbus slave status.
        /// </summary>
        /// <value>The interbus slave status.</value>
        private IDtmEditField InterbusSlaveStatus { get; set; }

        /// <summary>
        /// Gets or sets the interbus slave parameter.
        /// </summary>
        /// <value>The interbus slave parameter.</value>
        private IDtmEditField InterbusSlaveParameter { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Creates the tabs and controls in display order; the bindings to the DTM are added later
        /// in AttachToDtm.
        /// </summary>
        protected override void InitializeFields()
        {
            // Common Settings
            this.CommonSettingsPage = this.CreateTab("UI_CommonSettings");
            this.InterbusBoardnumber = this.CommonSettingsPage.Create<IDtmEditField>("UI_InterbusBoardnumber");
            this.InterbusExternStart = this.CommonSettingsPage.Create<IDtmCheckBox>("UI_InterbusExternStart");
            this.InterbusReset = this.CommonSettingsPage.Create<IDtmCheckBox>("UI_InterbusReset");
            this.InterbusWatchdog = this.CommonSettingsPage.Create<IDtmComboBox>("UI_InterbusWatchdog");
            this.InterbusErrClearMpmOut = this.CommonSettingsPage.Create<IDtmCheckBox>("UI_InterbusErrClearMpmOut");
            this.InterbusErrAutoQuitPf = this.CommonSettingsPage.Create<IDtmCheckBox>("UI_InterbusErrAutoQuitPf");

            // Master Settings
            this.MasterSettingsPage = this.CreateTab("UI_MasterSettings");
            this.RemoteIp = this.MasterSettingsPage.Create<IDtmEditField>("UI_IP");
            // Entry is checked against the IP address pattern, but only when ValidateData runs,
            // which EnableValidators arranges on each change.
            this.RemoteIp.Regex = RegularExpressions.IpAddress;
            this.InterbusMasterUsed = this.MasterSettingsPage.Create<IDtmCheckBox>("UI_InterbusMasterUsed");
            this.InterbusContinueWithWarn = this.MasterSettingsPage.Create<IDtmCheckBox>("UI_InterbusContinueWithWarn");
            this.InterbusSwapMasterBytes = this.MasterSettingsPage.Create<IDtmCheckBox>("UI_InterbusSwapMasterBytes");
            this.InterbusAutorestart = this.MasterSettingsPage.Create<IDtmEditField>("UI_InterbusAutorestart");

            // Slave Settings
            this.SlaveSettingsPage = this.CreateTab("UI_SlaveSettingsPage");
            this.InterbusSlaveUsed = this.SlaveSettingsPage.Create<IDtmCheckBox>("UI_InterbusSlaveUsed");
            this.InterbusSlaveId = this.SlaveSettingsPage.Create<IDtmEditField>("UI_InterbusSlaveId");
            // Slave ids are limited to the hexadecimal pattern named HexadecimalNumberLength4.
            this.InterbusSlaveId.Regex = RegularExpressions.HexadecimalNumberLength4;
            this.InterbusSlaveCr = this.SlaveSettingsPage.Create<IDtmEditField>("UI_InterbusSlaveCr");
            this.InterbusSwapSlaveBytes = this.SlaveSettingsPage.Create<IDtmCheckBox>("UI_InterbusSwapSlaveBytes");
            this.InterbusContinueByErr = this.SlaveSettingsPage.Create<IDtmCheckBox>("UI_InterbusContinueByErr");
            this.InterbusMaster2SlaveOkBit = this.SlaveSettingsPage.Create<IDtmEditField>("UI_InterbusMaster2SlaveOkBit");

            // SVC settings
            this.SVCSettingsPage = this.CreateTab("UI_SVCSettingsPage");
            this.InterbusCmdFile = this.SVCSettingsPage.Create<IDtmEditField>("UI_InterbusCmdFile");
            this.InterbusCmdFile.Regex = RegularExpressions.SvcFilename;
            // The second argument adds a unit label; values are shown in milliseconds, and baud
            // for the baudrate below.
            this.InterbusMsgDelay = this.SVCSettingsPage.Create<IDtmEditField>("UI_InterbusMsgDelay", "ms");
            this.InterbusUseBlockId = this.SVCSettingsPage.Create<IDtmCheckBox>("UI_InterbusUseBlockId");
            this.InterbusBrkIbErr = this.SVCSettingsPage.Create<IDtmCheckBox>("UI_InterbusBrkIbErr");
            this.InterbusTimeout = this.SVCSettingsPage.Create<IDtmEditField>("UI_InterbusTimeout", "ms");
            this.InterbusBaudrate = this.SVCSettingsPage.Create<IDtmEditField>("UI_InterbusBaudrate", "Bd");

            // Diagnosis
            this.DiagnosisSettingsPage = this.CreateTab("UI_DiagnosisSettingsPage");
            this.InterbusDumpfile = this.DiagnosisSettingsPage.Create<IDtmEditField>("UI_InterbusDumpfile");
            this.InterbusStatus = this.DiagnosisSettingsPage.Create<IDtmEditField>("UI_InterbusStatus");
            this.InterbusParameter1 = this.DiagnosisSettingsPage.Create<IDtmEditField>("UI_InterbusParameter1");
            this.InterbusParameter2 = this.DiagnosisSettingsPage.Create<IDtmEditField>("UI_InterbusParameter2");
            this.InterbusSlaveStatus = this.DiagnosisSettingsPage.Create<IDtmEditField>("UI_InterbusSlaveStatus");
            this.InterbusSlaveParameter = this.DiagnosisSettingsPage.Create<IDtmEditField>("UI_InterbusSlaveParameter");

        }

        /// <summary>Attach To Device Type Manager.</summary>
        protected override void AttachToDtm(Base.Base.IDtmBase dtm)
        {
            // The cast throws if this page is attached to any other DTM type, so it is meant only
            // for InterbusCommunicationDtm.
            this.CommunicationDtm = (InterbusCommunicationDtm)dtm;

            // Property names are passed as strings, so renaming a DTM property breaks the binding
            // with no compile error.
            this.InterbusBoardnumber.SetReference(dtm, "InterbusBoardnumber");
            this.InterbusExternStart.SetReference(dtm, "CmdConfigurationExternStart");
            this.InterbusReset.SetReference(dtm, "ConfigurationReset");
            this.InterbusWatchdog.SetReference(dtm, "ConfigurationWatchdog");
            this.InterbusErrClearMpmOut.SetReference(dtm, "ConfigurationErrClearMpmOut");
            this.InterbusErrAutoQuitPf.SetReference(dtm, "ConfigurationErrAutoQuitPf");

            this.RemoteIp.SetReference(dtm, "RemoteIp");
            this.InterbusMasterUsed.SetReference(dtm, "ConfigurationMasterUsed");
            this.InterbusContinueWithWarn.SetReference(dtm, "ConfigurationContinueWithWarn");
            this.InterbusSwapMasterBytes.SetReference(dtm, "ConfigurationSwapMasterBytes");
            this.InterbusAutorestart.SetReference(dtm, "TaskAutorestart");

            this.InterbusSlaveUsed.SetReference(dtm, "SlaveSlaveUsed");
            this.InterbusSlaveId.SetReference(dtm, "SlaveSlaveId");
            // Enabled is set after the slave-used checkbox is bound so it reflects the loaded
            // value; EnableControls keeps it in sync afterwards.
            this.InterbusSlaveId.Enabled = this.InterbusSlaveUsed.Value;
            this.InterbusSlaveCr.SetReference(dtm, "SlaveSlaveCr");
            this.InterbusSlaveCr.Enabled = this.InterbusSlaveUsed.Value;
            this.InterbusSwapSlaveBytes.SetReference(dtm, "SlaveSwapSlaveBytes");
            this.InterbusSwapSlaveBytes.Enabled = this.InterbusSlaveUsed.Value;
            this.InterbusContinueByErr.SetReference(dtm, "SlaveContinueByErr");
            this.InterbusContinueByErr.Enabled = this.InterbusSlaveUsed.Value;
            this.InterbusMaster2SlaveOkBit.SetReference(dtm, "SlaveMaster2SlaveOkBit");
            this.InterbusMaster2SlaveOkBit.Enabled = this.InterbusSlaveUsed.Value;

            this.InterbusCmdFile.SetReference(dtm, "CmdConfigurationCmdFile");
            this.InterbusMsgDelay.SetReference(dtm, "CmdConfigurationMsgDelay");
            this.InterbusUseBlockId.SetReference(dtm, "CmdConfigurationUseBlockId");
            this.InterbusBrkIbErr.SetReference(dtm, "CmdConfigurationBrkIbErr");
            this.InterbusTimeout.SetReference(dtm, "CmdConfigurationTimeout");
            this.InterbusBaudrate.SetReference(dtm, "CmdConfigurationBaudrate");

            this.InterbusDumpfile.SetReference(dtm, "ConfigurationDumpfile");
            this.InterbusStatus.SetReference(dtm, "DiagnosticRegistersStatus");
            this.InterbusParameter1.SetReference(dtm, "DiagnosticRegistersParameter1");
            this.InterbusParameter2.SetReference(dtm, "DiagnosticRegistersParameter2");
            this.InterbusSlaveStatus.SetReference(dtm, "DiagnosticRegistersSlaveStatus");
            this.InterbusSlaveParameter.SetReference(dtm, "DiagnosticRegistersSlaveParameter");

            // Must follow SetReference so the combo box maps the bound stored code to its display
            // text.
            this.InterbusWatchdog.SetValues(this.WatchdogValues);

            // Handlers are added on every attach, so a second attach to the same instance would
            // register them twice.
            this.EnableControls();
            this.EnableValidators();
        }

        private void EnableValidators()
        {

            // Each listed field is validated only after a user change, not when the loaded value
            // is first shown.
            this.InterbusSlaveId.OnChanged += (sender, e) => this.InterbusSlaveId.ValidateData();
            this.InterbusCmdFile.OnChanged += (sender, e) => this.InterbusCmdFile.ValidateData();
            this.RemoteIp.OnChanged += (sender, e) => this.RemoteIp.ValidateData();
        }

        private void EnableControls()
        {
            // Every slave field except the used checkbox follows its state, matching the initial
            // values set in AttachToDtm.
            this.InterbusSlaveUsed.OnChanged += (sender, e) =>
            {
                this.InterbusSlaveId.Enabled = this.InterbusSlaveUsed.Value;
                this.InterbusSlaveCr.Enabled = this.InterbusSlaveUsed.Value;
                this.InterbusSwapSlaveBytes.Enabled = this.InterbusSlaveUsed.Value;
                this.InterbusContinueByErr.Enabled = this.InterbusSlaveUsed.Value;
                this.InterbusMaster2SlaveOkBit.Enabled = this.InterbusSlaveUsed.Value;
            };
        }

        /// <summary>Detach from Device Type Manager.</summary>
        protected override void DetachFromDtm()
        { }
    }
}
