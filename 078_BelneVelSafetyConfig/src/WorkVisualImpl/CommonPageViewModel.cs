/*
 * Presents a safety project's common data as bindable properties: the project version, worksheet
 * CRC, last-modified stamp and activation code as display strings, plus the CIP Safety SNN date,
 * time, IP address and input method when the controller firmware supports them. The constructor
 * reads the prime view model's project data, SCID data, common data and firmware version once and
 * fills the display properties. It then subscribes to the data objects' change events, so each
 * handler re-formats one value and raises PropertyChanged through that property's setter. Dispose
 * detaches those handlers; until it is called, the data objects' events keep referencing this
 * instance.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Scid;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.ValueData;
using BelneVel.SafetyConfig.Interfaces;


namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// View model class to support binding to common property values
    /// </summary>
    [ExcludeFromAutomaticTest]
    public sealed class CommonPageViewModel : PropertyChangedNotifier, IDisposable
    {
        /// <summary>
        /// Minimum controller firmware version for UseActivationCode. The comparison uses
        /// System.Version, so "8.5.9" is below it while "8.6", "8.6.0" and "8.10" meet it, because
        /// components compare as numbers and a defined build of 0 ranks above an undefined one.
        /// </summary>
        private readonly Version activationCodeUsage = new Version("8.6");
        private string activationCodeFormatted;
        private string activationCodeReversed;
        private string activationCodeChangedDateFormatted;
        private string activationCodeChangedTimeFormatted;
        private bool disposed;
        private string lastModifiedFormatted;
        /// <summary>
        /// Data sources captured in SetupViewModel; this instance listens to their change events
        /// until Dispose.
        /// </summary>
        private IGeneralProjectData safetyConfigData;
        private IScidData scidData;
        private int version;
        private string worksheetCrcFormatted;
        private SnnDateValueData cipSafetySnnDate;
        private SnnTimeValueData cipSafetySnnTime;
        private CipSafetyIpValueData cipSafetyIpAddress;
        /// <summary>
        /// Set only during setup, when the firmware passes the CIP Safety check, and no
        /// PropertyChanged is raised for it.
        /// </summary>
        private bool cipSafetyVisibility;
        private CipSafetySnnInputMethod snnSelectedInputMethod;

        /// <summary>
        /// Creates an instance of Class CommonPageViewModel.
        /// </summary>
        /// <param name="primeVm">Prime view model.</param>
        public CommonPageViewModel(ISafetyConfigBaseVM primeVm)
        {
            // PrimeVm must be assigned before SetupViewModel runs, because setup reads the project
            // data, SCID data, common data and firmware version through it.
            this.PrimeVm = primeVm;
            SetupViewModel();
        }

        /// <summary>
        /// Releases the resources controlled by this instance.
        /// </summary>
        /// <remarks>
        /// This method supports the .NET Framework infrastructure and is not intended to be called from any user code.
        /// </remarks>
        public void Dispose()
        {
            // A second call returns here, so the handlers are detached at most once.
            if (this.disposed)
            {
                return;
            }

            // Removing the handlers drops the references the data objects' events hold to this
            // instance, so it stops receiving updates and can be collected.
            if (this.safetyConfigData != null)
            {
                this.safetyConfigData.VersionChanged -= this.UpdateVersion;
                this.safetyConfigData.WorksheetCrcChanged -= this.UpdateWorksheetCrc;
                this.safetyConfigData.LastModifiedChanged -= this.UpdateLastModified;
                this.safetyConfigData.ActivationCodeChanged -= this.UpdateActivationCode;
                this.scidData.ActivationCodeChangedDateChanged -= this.UpdateActivationCodeChangedDate;
                this.scidData.ActivationCodeChangedTimeChanged -= this.UpdateActivationCodeChangedTime;
            }

            this.disposed = true;
        }

        /// <summary>
        /// Gets a string representation of the activation code.
        /// </summary>
        [XmlIgnore]
        public string ActivationCodeFormatted
        {
            get { return this.activationCodeFormatted; }
            private set
            {
                // Every assignment raises PropertyChanged, even when the string is unchanged; the
                // other private setters below follow the same pattern.
                this.activationCodeFormatted = value;
                this.FirePropertyChanged(nameof(this.ActivationCodeFormatted));
            }
        }

        /// <summary>
        /// Gets a string representation of the reversed activation code.
        /// </summary>
        [XmlIgnore]
        public string ActivationCodeReversed
        {
            get { return this.activationCodeReversed; }
            private set
            {
                this.activationCodeReversed = value;
                this.FirePropertyChanged(nameof(this.ActivationCodeReversed));
            }
        }

        /// <summary>
        /// Gets a string representation of when the maching project was last modified.
        /// </summary>
        [XmlIgnore]
        public string LastModifiedFormatted
        {
            get { return this.lastModifiedFormatted; }
            private set
            {
                this.lastModifiedFormatted = value;
                this.FirePropertyChanged(nameof(this.LastModifiedFormatted));
            }
        }

        /// <summary>
        /// Gets the predecessor view model.
        /// </summary>
        public ISafetyConfigBaseVM PrimeVm { get; }

        /// <summary>
        /// Gets a value indicating whether to use activation code
        /// </summary>
        [XmlIgnore]
        public bool UseActivationCode { get; private set; }

        /// <summary>
        /// Gets the project version.
        /// </summary>
        [XmlIgnore]
        public int Version
        {
            get { return this.version; }
            private set
            {
                this.version = value;
                this.FirePropertyChanged(nameof(this.Version));
            }
        }

        /// <summary>
        /// Gets the checksum for safety worksheet
        /// </summary>
        [XmlIgnore]
        public string WorksheetCrcFormatted
        {
            get { return this.worksheetCrcFormatted; }
            private set
            {
                this.worksheetCrcFormatted = value;
                this.FirePropertyChanged(nameof(this.WorksheetCrcFormatted));
            }
        }

        /// <summary>
        /// Gets the snn date.
        /// </summary>
        public SnnDateValueData CipSafetySnnDate
        {
            get
            {
                return this.cipSafetySnnDate;
            }

            private set
            {
                this.cipSafetySnnDate = value;
                this.FirePropertyChanged(nameof(this.CipSafetySnnDate));
            }
        }

        /// <summary>
        /// Gets the snn time.
        /// </summary>
        public SnnTimeValueData CipSafetySnnTime
        {
            get
            {
                return this.cipSafetySnnTime;
            }

            private set
            {
                this.cipSafetySnnTime = value;
                this.FirePropertyChanged(nameof(this.CipSafetySnnTime));
            }
        }

        /// <summary>
        /// Gets the cipSafety IP address.
        /// </summary>
        public CipSafetyIpValueData CipSafetyIpAddress
        {
            get
            {
                return this.cipSafetyIpAddress;
            }

            private set
            {
                this.cipSafetyIpAddress = value;
                this.FirePropertyChanged(nameof(this.CipSafetyIpAddress));
            }
        }

        /// <summary>
        /// Gets or sets the SnnSelectedInputMethod
        /// </summary>
        public CipSafetySnnInputMethod SnnSelectedInputMethod
        {
            get
            {
                return this.snnSelectedInputMethod;
            }

            set
            {
                // Equal values return early, so no notification is raised and the date and time
                // objects are left alone; a first assignment of the enum's default value therefore
                // never reaches them.
                if (value == this.snnSelectedInputMethod)
                {
                    return;
                }

                this.snnSelectedInputMethod = value;
                // The SNN date and time objects both follow the chosen method. They must already
                // be assigned, which SetupViewModel does only when the firmware passes the CIP
                // Safety check.
                this.CipSafetySnnDate.InputMethod = value;
                this.CipSafetySnnTime.InputMethod = value;
                this.FirePropertyChanged(nameof(this.SnnSelectedInputMethod));
            }
        }

        /// <summary>
        /// Gets a string representation of when the cipSafety activaion code is changed.
        /// </summary>
        [XmlIgnore]
        public string ActivationCodeChangedDateFormatted
        {
            get { return this.activationCodeChangedDateFormatted; }
            private set
            {
                this.activationCodeChangedDateFormatted = value;
                this.FirePropertyChanged(nameof(this.ActivationCodeChangedDateFormatted));
            }
        }

        /// <summary>
        /// Gets a string representation of when the cipSafety activaion time is changed.
        /// </summary>
        [XmlIgnore]
        public string ActivationCodeChangedTimeFormatted
        {
            get { return this.activationCodeChangedTimeFormatted; }
            private set
            {
                this.activationCodeChangedTimeFormatted = value;
                this.FirePropertyChanged(nameof(this.ActivationCodeChangedTimeFormatted));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the cipSafety is visible.
        /// </summary>
        public bool CipSafetyVisibility
        {
            get
            {
                return this.cipSafetyVisibility;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the prime view model has no project data. A
        /// firmware version string that System.Version cannot parse also throws here, before any
        /// event is subscribed.
        /// </summary>
        private void SetupViewModel()
        {
            ISafetyConfigData safetyData = this.PrimeVm.ProjectData;
            if (safetyData == null)
            {
                throw new InvalidOperationException("PrimeVm either unreachable or in undefined state.");
            }

            Version controllerVersion = new Version(this.PrimeVm.DeviceController.FirmwareVersion);
            this.safetyConfigData = safetyData;
            this.scidData = this.PrimeVm.ScidData;
            // Initial values are set before subscribing, so the properties start with current
            // values and later changes arrive through the Update handlers.
            this.Version = this.safetyConfigData.Version;
            this.WorksheetCrcFormatted = this.FormatNumberToHex(this.safetyConfigData.WorksheetCrc);
            this.LastModifiedFormatted = FormatDateTime(this.safetyConfigData.LastModified);
            this.ActivationCodeFormatted = this.FormatNumberToHex(this.safetyConfigData.ActivationCode);
            this.ActivationCodeReversed = this.FormatNumberToReversedHex(this.safetyConfigData.ActivationCode);
            this.ActivationCodeChangedDateFormatted = CipSafetyHelpers.GetDateForCipSafety(this.scidData.ActivationCodeChangedDate);
            this.ActivationCodeChangedTimeFormatted = CipSafetyHelpers.GetTimeSpanFromMilliseconds(this.scidData.ActivationCodeChangedTime);
            this.UseActivationCode = controllerVersion >= this.activationCodeUsage;

            this.safetyConfigData.VersionChanged += this.UpdateVersion;
            this.safetyConfigData.WorksheetCrcChanged += this.UpdateWorksheetCrc;
            this.safetyConfigData.LastModifiedChanged += this.UpdateLastModified;
            this.safetyConfigData.ActivationCodeChanged += this.UpdateActivationCode;
            this.scidData.ActivationCodeChangedDateChanged += this.UpdateActivationCodeChangedDate;
            this.scidData.ActivationCodeChangedTimeChanged += this.UpdateActivationCodeChangedTime;

            // The firmware string is parsed again for the CIP Safety check. When the check fails,
            // the SNN date, time and IP properties stay null and CipSafetyVisibility stays false.
            if (CipSafetyHelpers.CheckVersionForCipSafety(new Version(this.PrimeVm.DeviceController.FirmwareVersion)))
            {
                // The cast requires CommonData to implement ICommonSafetyDataInternal; if it does
                // not, InvalidCastException escapes from the constructor.
                ICommonSafetyDataInternal commonData = (ICommonSafetyDataInternal)this.PrimeVm.CommonData;
                this.cipSafetyVisibility = true;
                this.CipSafetySnnDate = commonData.CipSafetySnnDate;
                this.CipSafetySnnTime = commonData.CipSafetySnnTime;
                this.CipSafetyIpAddress = commonData.CipSafetyIpAddress;
                // This is assigned after date and time because the setter writes the input method
                // into both objects.
                this.SnnSelectedInputMethod = commonData.CipSafetySnnInputMethod;
                // Both change flags are cleared on the shared date and time objects after the
                // input method has been written into them.
                commonData.CipSafetySnnDate.ValueHasChanged = false;
                commonData.CipSafetySnnTime.ValueHasChanged = false;
            }
        }

        /// <summary>
        /// Builds two lines. The short date ("d") comes first, then the short time ("t") placed
        /// into the localized "Time" resource. That resource is used as a composite format string
        /// and so needs a {0} placeholder. Both parts use CultureSwitch.CurrentCulture.
        /// </summary>
        private static string FormatDateTime(DateTime dateTime)
        {
            string format = ResourceAccess.GetMessage("Time");
            string time = string.Format(CultureSwitch.CurrentCulture, format, dateTime.ToString("t", CultureSwitch.CurrentCulture));
            return string.Format(CultureSwitch.CurrentCulture, "{0}\n{1}", dateTime.ToString("d", CultureSwitch.CurrentCulture), time);
        }

        /// <summary>
        /// BitConverter.GetBytes returns the bytes in machine order, least significant first on
        /// little-endian hardware. For 0x12345678 the bytes are 78 56 34 12, which are passed on in
        /// that order, and the resulting text is upper-cased.
        /// </summary>
        private string FormatNumberToHex(uint convertee)
        {
            return SCHelpers.ConvertToHexString(BitConverter.GetBytes(convertee)).ToUpperInvariant();
        }

        /// <summary>
        /// Reversing the same bytes puts the most significant first on little-endian hardware, so
        /// 0x12345678 is passed as 12 34 56 78. This result is not upper-cased.
        /// </summary>
        private string FormatNumberToReversedHex(uint input)
        {
            byte[] value = Enumerable.Reverse(BitConverter.GetBytes(input)).ToArray();
            return SCHelpers.ConvertToHexString(value);
        }

        /// <summary>
        /// Handlers run on the thread that raises the data event, and because they assign through
        /// the setters, each update raises PropertyChanged.
        /// </summary>
        private void UpdateVersion(object eventSender, EventArgs<int> args)
        {
            this.Version = args.Value;
        }

        private void UpdateWorksheetCrc(object eventSender, EventArgs<uint> args)
        {
            this.WorksheetCrcFormatted = this.FormatNumberToHex(args.Value);
        }

        private void UpdateLastModified(object eventSender, EventArgs<System.DateTime> args)
        {
            this.LastModifiedFormatted = FormatDateTime(args.Value);
        }

        /// <summary>
        /// Both activation code forms are refreshed from the same value so they stay in step.
        /// </summary>
        private void UpdateActivationCode(object eventSender, EventArgs<uint> args)
        {
            this.ActivationCodeFormatted = this.FormatNumberToHex(args.Value);
            this.ActivationCodeReversed = this.FormatNumberToReversedHex(args.Value);
        }

        /// <summary>
        /// The date arrives as a ushort and is formatted by the same helper used during setup.
        /// </summary>
        private void UpdateActivationCodeChangedDate(object eventSender, EventArgs<ushort> args)
        {
            this.ActivationCodeChangedDateFormatted = CipSafetyHelpers.GetDateForCipSafety(args.Value);
        }

        /// <summary>
        /// The time arrives as milliseconds in a uint and is formatted the same way as during
        /// setup.
        /// </summary>
        private void UpdateActivationCodeChangedTime(object eventSender, EventArgs<uint> args)
        {
            this.ActivationCodeChangedTimeFormatted = CipSafetyHelpers.GetTimeSpanFromMilliseconds(args.Value);
        }
    }
}
