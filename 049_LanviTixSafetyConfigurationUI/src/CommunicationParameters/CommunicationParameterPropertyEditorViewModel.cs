/*
 * Backs a MEF-exported property editor for the communication parameters of one controller at a
 * time. SetActiveObjects takes the controller id from a selected designator and fills the
 * properties from the safety-id, CIP Safety and safety-network app services. Editing a property
 * writes it back to the matching service for that controller. Change events from those services
 * flow back in, are filtered by controller id, and apply either the DTO value or a validated
 * value. While controllerId is null, edits stay local and events are ignored. SNN date and time
 * are stored in date form and shown through the SNN converters according to SnnInputMethod.
 */
using JetBrains.Annotations;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.UI.Overview;
using LanviTix.Utils.LockConditions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.UI.CommunicationParameters
{
    [Export(typeof(IPropertyEditor))]
    public class CommunicationParameterPropertyEditorViewModel : InputErrorAware, IPropertyEditor
    {
        readonly ICipSafetyAppService cipSafetyAppService;
        readonly ISafetyIdsAppService safetyIdAppService;
        readonly ISafetyNetworkAppService safetyNetworkAppService;
        string cipSafetyChecksum;
        DateTime cipSafetyTimeStamp;
        /// <summary>
        /// Holds the id of the controller being edited, or null when none is active. Every setter
        /// checks it before writing to a service, and every event handler checks it before
        /// accepting an event.
        /// </summary>
        string controllerId;
        uint safetyIdEtherCat;
        uint safetyIdProfiNet;
        string safetyNetworkIpAddress;
        /// <summary>
        /// SNN date and time are kept in the form ConvertBack yields, which is the Date-mode text.
        /// The public getters derive the decimal or hexadecimal text from these fields on each
        /// read.
        /// </summary>
        string safetyNetworkSnnDate;
        string safetyNetworkSnnTime;
        SafetyNetworkSnnInputMethod snnInputMethod;

        /// <summary>
        /// The constructor only subscribes to service, application and tracker events.
        /// controllerTracker is not stored, so the ControllerRemoved subscription is its only use.
        /// No data is loaded until SetActiveObjects receives a designator.
        /// </summary>
        [ImportingConstructor]
        public CommunicationParameterPropertyEditorViewModel([Import] IOverviewViewModel overviewViewModel,
                                                             [Import] IApplication application,
                                                             [Import] ISafetyIdsAppService safetyIdAppService,
                                                             [Import] ISafetyNetworkAppService safetyNetworkAppService,
                                                             [Import] ICipSafetyAppService cipSafetyAppService,
                                                             [Import] IDeviceControllerTracker controllerTracker)
        {
            OverviewViewModel = overviewViewModel;
            this.safetyIdAppService = safetyIdAppService;
            this.safetyNetworkAppService = safetyNetworkAppService;
            this.cipSafetyAppService = cipSafetyAppService;

            this.safetyIdAppService.SafetyIdEtherCatChanged += AppService_SafetyIdEtherCatChanged;
            this.safetyIdAppService.SafetyIdProfiNetChanged += AppService_SafetyIdProfiNetChanged;

            this.safetyNetworkAppService.SafetyNetworkIpAddressChanged += AppService_SafetyNetworkIpAddressChanged;
            this.safetyNetworkAppService.SafetyNetworkSnnChanged += AppService_SafetyNetworkSnnChanged;

            application.LayoutSaved += Application_LayoutSaved;
            controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;
        }

        public void Initialize()
        {
            // Required method for IPropertyEditor, intentionally not implemented here.
        }

        public bool CanHandle(object obj)
        {
            // Accepts only objects implementing ICommunicationParametersDesignator;
            // SetActiveObjects repeats the same type test.
            return obj is ICommunicationParametersDesignator;
        }

        public void SortProperties(SortOrder sortOrder)
        {
            // Required method for IPropertyEditor, intentionally not implemented here.
        }

        public void SetFilter(string filterText)
        {
            // Required method for IPropertyEditor, intentionally not implemented here.
        }

        [UsedImplicitly]
        public bool TranslateRotateVisibility { get; set; }

        public void SetActiveObjects(object item, IList<INamed> items)
        {
            // Selecting a designator switches the editor to its controller. controllerId is set
            // first because SetupSafetyData reads all three services by it, and the setters it
            // triggers write back under it; the overview context follows. Any other item ends the
            // controller context through Cleanup.
            if (item is ICommunicationParametersDesignator communicationParametersDesignator)
            {
                controllerId = communicationParametersDesignator.ControllerId;

                SetupSafetyData();
                OverviewViewModel.SetControllerContext(controllerId);
            }
            else
            {
                Cleanup();
            }
        }

        [UsedImplicitly]
        public bool DefinesName { get { return true; } }

        /// <summary>
        /// Checksum and timestamp have private setters and are only filled from the CIP Safety DTO,
        /// during setup and after each layout save.
        /// </summary>
        [UsedImplicitly]
        public string CipSafetyChecksum
        {
            get => cipSafetyChecksum;
            private set
            {
                if (Equals(cipSafetyChecksum, value))
                {
                    return;
                }
                cipSafetyChecksum = value;
                NotifyOfPropertyChange(() => CipSafetyChecksum);
            }
        }

        [UsedImplicitly]
        public DateTime CipSafetyTimeStamp
        {
            get => cipSafetyTimeStamp;
            private set
            {
                if (Equals(cipSafetyTimeStamp, value))
                {
                    return;
                }
                cipSafetyTimeStamp = value;
                NotifyOfPropertyChange(() => CipSafetyTimeStamp);
            }
        }

        public IOverviewViewModel OverviewViewModel { get; }

        [UsedImplicitly]
        public uint SafetyIdEtherCat
        {
            get => safetyIdEtherCat;
            set
            {
                // The early return on an equal value means a value echoed back by
                // SafetyIdEtherCatChanged is not written to the service again. With controllerId
                // null, the new value is only kept and shown.
                if (Equals(safetyIdEtherCat, value))
                {
                    return;
                }
                safetyIdEtherCat = value;
                if (controllerId != null)
                {
                    safetyIdAppService.SetSafetyIdEtherCat(safetyIdEtherCat, controllerId);
                }
                NotifyOfPropertyChange(() => SafetyIdEtherCat);
                // SafetyIdEtherCatHex is derived from this value, so it is notified as well.
                NotifyOfPropertyChange(() => SafetyIdEtherCatHex);
            }
        }

        [UsedImplicitly]
        public string SafetyIdEtherCatHex => SafetyIdEtherCat.ToString("X");

        [UsedImplicitly]
        public uint SafetyIdProfiNet
        {
            get => safetyIdProfiNet;
            set
            {
                if (Equals(safetyIdProfiNet, value))
                {
                    return;
                }
                safetyIdProfiNet = value;
                if (controllerId != null)
                {
                    safetyIdAppService.SetSafetyIdProfiNet(safetyIdProfiNet, controllerId);
                }
                NotifyOfPropertyChange(() => SafetyIdProfiNet);
            }
        }

        [UsedImplicitly]
        public string SafetyNetworkIpAddress
        {
            get => safetyNetworkIpAddress;
            set
            {
                if (Equals(safetyNetworkIpAddress, value))
                {
                    return;
                }
                safetyNetworkIpAddress = value;
                if (controllerId != null)
                {
                    safetyNetworkAppService.SetSafetyNetworkIpAddress(safetyNetworkIpAddress, controllerId);
                }
                NotifyOfPropertyChange(() => SafetyNetworkIpAddress);
            }
        }

        [UsedImplicitly]
        public string SafetyNetworkSnnDate
        {
            // The getter renders the stored date form for the current SnnInputMethod, e.g.
            // "1972-01-11" reads as "10" in Decimal and as "A" in Hexadecimal.
            get => SnnDateConverter.Convert(safetyNetworkSnnDate, SnnInputMethod);
            set
            {
                // Input in the current mode is turned back into date form before it is compared
                // and stored, e.g. "10" in Decimal becomes "1972-01-11". Non-numeric input in
                // Decimal or Hexadecimal mode makes uint.Parse throw before any state changes.
                string date = SnnDateConverter.ConvertBack(value, SnnInputMethod);
                if (Equals(safetyNetworkSnnDate, date))
                {
                    return;
                }
                safetyNetworkSnnDate = date;
                if (controllerId != null)
                {
                    safetyNetworkAppService.SetSafetyNetworkSnnDate(safetyNetworkSnnDate, controllerId);
                }
                NotifyOfPropertyChange(() => SafetyNetworkSnnDate);
            }
        }

        [UsedImplicitly]
        public string SafetyNetworkSnnTime
        {
            get => SnnTimeConverter.Convert(safetyNetworkSnnTime, SnnInputMethod);
            set
            {
                // Follows the same pattern as the date, e.g. "1500" entered in Decimal is stored
                // as "00:00:01.500", which is the form SetSafetyNetworkSnnTime receives.
                string time = SnnTimeConverter.ConvertBack(value, SnnInputMethod);
                if (Equals(safetyNetworkSnnTime, time))
                {
                    return;
                }
                safetyNetworkSnnTime = time;
                if (controllerId != null)
                {
                    safetyNetworkAppService.SetSafetyNetworkSnnTime(safetyNetworkSnnTime, controllerId);
                }
                NotifyOfPropertyChange(() => SafetyNetworkSnnTime);
            }
        }

        [UsedImplicitly]
        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        [UsedImplicitly]
        public SafetyNetworkSnnInputMethod SnnInputMethod
        {
            get => snnInputMethod;
            set
            {
                if (Equals(snnInputMethod, value))
                {
                    return;
                }
                // Switching the mode changes no stored value, only how SNN date and time are
                // rendered. Both are therefore notified, so bound views re-read them in the new
                // format.
                snnInputMethod = value;
                NotifyOfPropertyChange(() => SnnInputMethod);
                NotifyOfPropertyChange(() => SafetyNetworkSnnDate);
                NotifyOfPropertyChange(() => SafetyNetworkSnnTime);
            }
        }

        void Application_LayoutSaved(object sender, EventArgs e)
        {
            // On each layout save, the CIP Safety checksum and timestamp are read again for the
            // current controller. Nothing is read while no controller is active.
            if (controllerId != null)
            {
                ISafetyPeripheryCipSafetyDto safetyPeripheryCipSafetyDto = cipSafetyAppService.GetCipSafetyDto(controllerId);
                CipSafetyChecksum = safetyPeripheryCipSafetyDto.Checksum;
                CipSafetyTimeStamp = safetyPeripheryCipSafetyDto.Timestamp;
            }
        }

        void AppService_SafetyIdEtherCatChanged(object sender, PeripheryDataEventArgs e)
        {
            // Events for other controllers, or events arriving while no controller is active, are
            // ignored.
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // The new value is read from the sender, which must be the safety-ids DTO; any other
            // sender is ignored.
            if (!(sender is ISafetyPeripherySafetyIdsDto safetyPeripherySafetyIdsDto))
            {
                return;
            }

            // Without validation info, the DTO's value is taken directly. Otherwise, the property
            // name and the FSoE id validation result are passed to CheckValidationResult, and then
            // the validated value is applied. Applying it goes through the setter, which writes to
            // the service only if the value differs from the one shown.
            if (e.SafetyIdValidationInfo == null)
            {
                SafetyIdEtherCat = safetyPeripherySafetyIdsDto.EtherCatSafetyId;
            }
            else
            {
                CheckValidationResult(nameof(SafetyIdEtherCat), e.SafetyIdValidationInfo.FsoeIdValidation);
                SafetyIdEtherCat = e.SafetyIdValidationInfo.FsoeIdValidation.ValidatedValue;
            }
        }

        void AppService_SafetyIdProfiNetChanged(object sender, PeripheryDataEventArgs e)
        {
            // Uses the same filtering and validation flow as the EtherCAT handler, but with the
            // ProfiNet id and its Profisafe validation result.
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            if (!(sender is ISafetyPeripherySafetyIdsDto safetyPeripherySafetyIdsDto))
            {
                return;
            }

            if (e.SafetyIdValidationInfo == null)
            {
                SafetyIdProfiNet = safetyPeripherySafetyIdsDto.ProfiNetSafetyId;
            }
            else
            {
                CheckValidationResult(nameof(SafetyIdProfiNet), e.SafetyIdValidationInfo.ProfisafeIdValidation);
                SafetyIdProfiNet = e.SafetyIdValidationInfo.ProfisafeIdValidation.ValidatedValue;
            }
        }

        void AppService_SafetyNetworkIpAddressChanged(object sender, PeripheryDataEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Same flow as the safety-id handlers, except the sender must be a safety-network DTO.
            if (!(sender is ISafetyPeripherySafetyNetworkDto safetyPeripherySafetyNetworkDto))
            {
                return;
            }

            // This branch checks and reads SafetyNetworkDataValidationInfo.
            if (e.SafetyNetworkDataValidationInfo == null)
            {
                SafetyNetworkIpAddress = safetyPeripherySafetyNetworkDto.IpAddress;
            }
            else
            {
                CheckValidationResult(nameof(SafetyNetworkIpAddress), e.SafetyNetworkDataValidationInfo.IpAddressValidation);
                SafetyNetworkIpAddress = e.SafetyNetworkDataValidationInfo.IpAddressValidation.ValidatedValue;
            }
        }

        void AppService_SafetyNetworkSnnChanged(object sender, PeripheryDataEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            if (!(sender is ISafetyPeripherySafetyNetworkDto safetyPeripherySafetyNetworkDto))
            {
                return;
            }

            if (e.SafetyNetworkDataValidationInfo == null)
            {
                // The stored date-form values are first converted into the current mode, because
                // the setters run ConvertBack with that mode. For example, in Decimal "1972-01-11"
                // becomes "10" and is turned back into "1972-01-11", so the round trip stores the
                // same string in any mode.
                SafetyNetworkSnnDate = SnnDateConverter.Convert(safetyPeripherySafetyNetworkDto.SnnDate, SnnInputMethod);
                SafetyNetworkSnnTime = SnnTimeConverter.Convert(safetyPeripherySafetyNetworkDto.SnnTime, SnnInputMethod);
            }
            else
            {
                // Both validation results are reported before either value is applied.
                CheckValidationResult(nameof(SafetyNetworkSnnDate), e.SafetyNetworkDataValidationInfo.SnnDateValidation);
                CheckValidationResult(nameof(SafetyNetworkSnnTime), e.SafetyNetworkDataValidationInfo.SnnTimeValidation);
                SafetyNetworkSnnDate = SnnDateConverter.Convert(e.SafetyNetworkDataValidationInfo.SnnDateValidation.ValidatedValue, SnnInputMethod);
                SafetyNetworkSnnTime = SnnTimeConverter.Convert(e.SafetyNetworkDataValidationInfo.SnnTimeValidation.ValidatedValue, SnnInputMethod);
            }
        }

        void Cleanup()
        {
            // RestoreValidValues runs while controllerId still names the outgoing controller. The
            // id is then cleared so later edits and service events no longer reach that
            // controller, and the overview drops its controller context.
            RestoreValidValues();
            controllerId = null;
            OverviewViewModel.ClearControllerContext();
        }

        void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }
            // Only the id is cleared. The displayed values and the overview context stay, but
            // edits are no longer written and incoming events no longer match.
            controllerId = null;
        }

        void SetupSafetyData()
        {
            // Because controllerId is already set, each assignment here whose value differs from
            // the one shown before is written back to the service for this controller, using the
            // value just read from it.
            ISafetyPeripherySafetyIdsDto safetyPeripherySafetyIdsDto = safetyIdAppService.GetSafetyIdsDto(controllerId);
            SafetyIdProfiNet = safetyPeripherySafetyIdsDto.ProfiNetSafetyId;
            SafetyIdEtherCat = safetyPeripherySafetyIdsDto.EtherCatSafetyId;

            ISafetyPeripheryCipSafetyDto safetyPeripheryCipSafetyDto = cipSafetyAppService.GetCipSafetyDto(controllerId);
            CipSafetyChecksum = safetyPeripheryCipSafetyDto.Checksum;
            CipSafetyTimeStamp = safetyPeripheryCipSafetyDto.Timestamp;

            ISafetyPeripherySafetyNetworkDto safetyPeripherySafetyNetworkDto = safetyNetworkAppService.GetSafetyNetworkDto(controllerId);
            // The input method is reset to Date first, so ConvertBack parses date and time in
            // their stored Date form.
            SnnInputMethod = SafetyNetworkSnnInputMethod.Date;
            // In Decimal or Hexadecimal mode, uint.Parse of a date string such as "1972-01-11"
            // would throw a FormatException. The previously chosen mode is not restored, so each
            // newly selected controller starts in Date mode.
            SafetyNetworkSnnDate = safetyPeripherySafetyNetworkDto.SnnDate;
            SafetyNetworkSnnTime = safetyPeripherySafetyNetworkDto.SnnTime;
            SafetyNetworkIpAddress = safetyPeripherySafetyNetworkDto.IpAddress;
        }
    }
}
