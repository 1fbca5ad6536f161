/*
 * Builds the configuration page of the PROFINET communication DTM and connects it to that DTM's
 * properties. InitializeFields creates three tabs and stores each input control in a field.
 * AttachToDtm then binds every field to the property of the same meaning by reflection. Bind calls
 * a method on each control, so InitializeFields must have run before AttachToDtm. The four
 * diagnostic status bits share one layout built by CreateStatusBitFields.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Enums;

namespace BelneVel.Dtms.Profinet.UserInterface
{
    /// <summary>
    /// Settings of the PROFINET controller (communication DTM): station name, the number of IOs and
    /// safe IOs, the PROFIsafe mode, the device stack, the alarm handling, the diagnostic status bits
    /// and PROFIenergy. The fields are bound to the DTM's properties and written to it on apply.
    /// </summary>
    [FunctionAttribute(FdtStandardFunction.Configuration)]
    [ToolboxItem(false)]
    [Guid("005365A0-AFC1-41F5-B8D1-4BE884A7E784")]
    [ComVisible(true)]
    public class ProfinetCommunicationSettings : DtmUserInterfaceBase
    {
        /// <summary>
        /// Each control field stays null until InitializeFields assigns it and is bound to one DTM
        /// property in AttachToDtm.
        /// </summary>
        private IDtmEditField stationName;
        private IDtmEditField numberOfIos;
        private IDtmEditField numberOfSafeIos;
        private IDtmComboBox profiSafeMode;
        private IDtmCheckBox useDeviceStack;
        private IDtmCheckBox diagnosticAlarmActive;
        private IDtmCheckBox nestedAlarmActive;
        private IDtmCheckBox enableBusErrorBit;
        /// <summary>
        /// Each status bit uses three controls (enable, index, invert), bound to the matching
        /// Enable…Bit, Index… and Invert…Bit properties.
        /// </summary>
        private IDtmEditField indexBusError;
        private IDtmCheckBox invertBusErrorBit;
        private IDtmCheckBox enableDiagnosticAlarmBit;
        private IDtmEditField indexDiagnosticAlarm;
        private IDtmCheckBox invertDiagnosticAlarmBit;
        private IDtmCheckBox enableMaintenanceDemandBit;
        private IDtmEditField indexMaintenanceDemand;
        private IDtmCheckBox invertMaintenanceDemandBit;
        private IDtmCheckBox enableMaintenanceRequestBit;
        private IDtmEditField indexMaintenanceRequest;
        private IDtmCheckBox invertMaintenanceRequestBit;
        private IDtmCheckBox enableProfiEnergy;

        /// <summary>
        /// Binds the fields to the communication DTM.
        /// </summary>
        protected override void AttachToDtm(IDtmBase dtm)
        {
            // The cast throws InvalidCastException when the page is attached to any other DTM
            // type, so this page only works with ProfinetCommunicationDtm.
            var communicationDtm = (ProfinetCommunicationDtm)dtm;

            // nameof keeps each property name checked at compile time, so renaming a DTM property
            // updates the string passed to the reflection lookup in Bind.
            Bind(stationName, communicationDtm, nameof(ProfinetCommunicationDtm.StationName));
            Bind(numberOfIos, communicationDtm, nameof(ProfinetCommunicationDtm.NumberOfIOs));
            Bind(numberOfSafeIos, communicationDtm, nameof(ProfinetCommunicationDtm.NumberOfSafeIOs));
            Bind(profiSafeMode, communicationDtm, nameof(ProfinetCommunicationDtm.ProfiSafeMode));
            Bind(useDeviceStack, communicationDtm, nameof(ProfinetCommunicationDtm.UseDeviceStack));
            Bind(diagnosticAlarmActive, communicationDtm, nameof(ProfinetCommunicationDtm.DiagnosticAlarmActive));
            Bind(nestedAlarmActive, communicationDtm, nameof(ProfinetCommunicationDtm.NestedAlarmActive));

            // The four status bits are bound in the same enable, index, invert pattern as
            // CreateStatusBitFields creates them.
            Bind(enableBusErrorBit, communicationDtm, nameof(ProfinetCommunicationDtm.EnableBusErrorBit));
            Bind(indexBusError, communicationDtm, nameof(ProfinetCommunicationDtm.IndexBusError));
            Bind(invertBusErrorBit, communicationDtm, nameof(ProfinetCommunicationDtm.InvertBusErrorBit));
            Bind(enableDiagnosticAlarmBit, communicationDtm, nameof(ProfinetCommunicationDtm.EnableDiagnosticAlarmBit));
            Bind(indexDiagnosticAlarm, communicationDtm, nameof(ProfinetCommunicationDtm.IndexDiagnosticAlarm));
            Bind(invertDiagnosticAlarmBit, communicationDtm, nameof(ProfinetCommunicationDtm.InvertDiagnosticAlarmBit));
            Bind(enableMaintenanceDemandBit, communicationDtm, nameof(ProfinetCommunicationDtm.EnableMaintenanceDemandBit));
            Bind(indexMaintenanceDemand, communicationDtm, nameof(ProfinetCommunicationDtm.IndexMaintenanceDemand));
            Bind(invertMaintenanceDemandBit, communicationDtm, nameof(ProfinetCommunicationDtm.InvertMaintenanceDemandBit));
            Bind(enableMaintenanceRequestBit, communicationDtm, nameof(ProfinetCommunicationDtm.EnableMaintenanceRequestBit));
            Bind(indexMaintenanceRequest, communicationDtm, nameof(ProfinetCommunicationDtm.IndexMaintenanceRequest));
            Bind(invertMaintenanceRequestBit, communicationDtm, nameof(ProfinetCommunicationDtm.InvertMaintenanceRequestBit));

            Bind(enableProfiEnergy, communicationDtm, nameof(ProfinetCommunicationDtm.EnableProfiEnergy));
        }

        protected override void DetachFromDtm()
        {
        }

        /// <summary>
        /// Creates the tabs: controller settings, diagnostic status bits and PROFIenergy.
        /// </summary>
        protected override void InitializeFields()
        {
            // Tab and control arguments are resource keys rather than display text, and controls
            // are created in the order they are meant to appear.
            var settingsTab = CreateTab("Communication_Ui_Settings");
            settingsTab.Create<IDtmCaption>("Topology_UI_NetworkSettings");
            stationName = settingsTab.Create<IDtmEditField>("Topology_UI_NetworkSettings_NameOfMaster");
            numberOfIos = settingsTab.Create<IDtmEditField>("Communication_Ui_NumberOfIos");
            settingsTab.Create<IDtmCaption>("Communication_Ui_ProfiSafeConfiguration");
            profiSafeMode = settingsTab.Create<IDtmComboBox>("Communication_Ui_ProfiSafeConfiguration");
            // The combo box offers exactly these ProfiSafeMode values in this order; a mode
            // missing here cannot be chosen on the page.
            profiSafeMode.SetValues(new object[]
            {
                ProfiSafeMode.None, ProfiSafeMode.On, ProfiSafeMode.Input, ProfiSafeMode.Output, ProfiSafeMode.Both,
                ProfiSafeMode.Profisafe58, ProfiSafeMode.Profisafe16,
                ProfiSafeMode.OnlySafetyTimeAdress58, ProfiSafeMode.OnlySafetyTimeAdress16,
            });
            // The safe IO count is created after the PROFIsafe mode selector, so it sits under the
            // PROFIsafe caption.
            numberOfSafeIos = settingsTab.Create<IDtmEditField>("Communication_Ui_NumberOfIos");
            useDeviceStack = settingsTab.Create<IDtmCheckBox>("Communication_Ui_UseDeviceStack");
            diagnosticAlarmActive = settingsTab.Create<IDtmCheckBox>("DiagnosticAlarmActive");
            nestedAlarmActive = settingsTab.Create<IDtmCheckBox>("NestedAlarmActive");

            var diagnosticsTab = CreateTab("ProfinetDiagnosticSettings");
            diagnosticsTab.Create<IDtmCaption>("ProfinetDiagnosticsBitSignalName");
            // Each call adds a caption and three controls and assigns them to the three fields
            // passed with out.
            CreateStatusBitFields(diagnosticsTab, "CommDtm_Ui_State", out enableBusErrorBit, out indexBusError, out invertBusErrorBit);
            CreateStatusBitFields(diagnosticsTab, "ProfinetDiagnosticsDiagnosticAlarmBit", out enableDiagnosticAlarmBit, out indexDiagnosticAlarm, out invertDiagnosticAlarmBit);
            CreateStatusBitFields(diagnosticsTab, "Profinet_AlarmSeverity_MaintenanceDemanded", out enableMaintenanceDemandBit, out indexMaintenanceDemand, out invertMaintenanceDemandBit);
            CreateStatusBitFields(diagnosticsTab, "Profinet_AlarmSeverity_MaintenanceRequired", out enableMaintenanceRequestBit, out indexMaintenanceRequest, out invertMaintenanceRequestBit);

            var profiEnergyTab = CreateTab("ProfiEnergy");
            enableProfiEnergy = profiEnergyTab.Create<IDtmCheckBox>("ProfiEnergy_EnableProfiEnergy");
        }

        /// <summary>
        /// GetProperty finds a public instance property by name, and SetReference ties the control
        /// to that property on this DTM instance.
        /// </summary>
        private static void Bind(IDtmControl control, ProfinetCommunicationDtm communicationDtm, string propertyName)
        {
            control.SetReference(communicationDtm, typeof(ProfinetCommunicationDtm).GetProperty(propertyName));
        }

        /// <summary>
        /// The caption key is the only thing that differs between status bits; the enable, index
        /// and invert controls reuse the same three resource keys for every bit.
        /// </summary>
        private static void CreateStatusBitFields(DtmTabPage tab, string caption, out IDtmCheckBox enable, out IDtmEditField index, out IDtmCheckBox invert)
        {
            tab.Create<IDtmCaption>(caption);
            enable = tab.Create<IDtmCheckBox>("ProfinetDiagnosticsEnableBit");
            index = tab.Create<IDtmEditField>("ProfinetDiagnosticsBitIndex");
            invert = tab.Create<IDtmCheckBox>("ProfinetDiagnosticsInvertBit");
        }
    }
}
