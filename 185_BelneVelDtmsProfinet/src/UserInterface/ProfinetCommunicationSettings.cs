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
        private IDtmEditField stationName;
        private IDtmEditField numberOfIos;
        private IDtmEditField numberOfSafeIos;
        private IDtmComboBox profiSafeMode;
        private IDtmCheckBox useDeviceStack;
        private IDtmCheckBox diagnosticAlarmActive;
        private IDtmCheckBox nestedAlarmActive;
        private IDtmCheckBox enableBusErrorBit;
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
            var communicationDtm = (ProfinetCommunicationDtm)dtm;

            stationName.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.StationName));
            numberOfIos.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.NumberOfIOs));
            numberOfSafeIos.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.NumberOfSafeIOs));
            profiSafeMode.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.ProfiSafeMode));
            useDeviceStack.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.UseDeviceStack));
            diagnosticAlarmActive.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.DiagnosticAlarmActive));
            nestedAlarmActive.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.NestedAlarmActive));

            enableBusErrorBit.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.EnableBusErrorBit));
            indexBusError.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.IndexBusError));
            invertBusErrorBit.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.InvertBusErrorBit));
            enableDiagnosticAlarmBit.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.EnableDiagnosticAlarmBit));
            indexDiagnosticAlarm.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.IndexDiagnosticAlarm));
            invertDiagnosticAlarmBit.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.InvertDiagnosticAlarmBit));
            enableMaintenanceDemandBit.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.EnableMaintenanceDemandBit));
            indexMaintenanceDemand.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.IndexMaintenanceDemand));
            invertMaintenanceDemandBit.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.InvertMaintenanceDemandBit));
            enableMaintenanceRequestBit.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.EnableMaintenanceRequestBit));
            indexMaintenanceRequest.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.IndexMaintenanceRequest));
            invertMaintenanceRequestBit.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.InvertMaintenanceRequestBit));

            enableProfiEnergy.SetReference(communicationDtm, nameof(ProfinetCommunicationDtm.EnableProfiEnergy));
        }

        protected override void DetachFromDtm()
        {
        }

        /// <summary>
        /// Creates the tabs: controller settings, diagnostic status bits and PROFIenergy.
        /// </summary>
        protected override void InitializeFields()
        {
            var settingsTab = CreateTab("Communication_Ui_Settings");
            settingsTab.Create<IDtmCaption>("Topology_UI_NetworkSettings");
            stationName = settingsTab.Create<IDtmEditField>("Topology_UI_NetworkSettings_NameOfMaster");
            numberOfIos = settingsTab.Create<IDtmEditField>("Communication_Ui_NumberOfIos");
            settingsTab.Create<IDtmCaption>("Communication_Ui_ProfiSafeConfiguration");
            profiSafeMode = settingsTab.Create<IDtmComboBox>("Communication_Ui_ProfiSafeConfiguration");
            profiSafeMode.SetValues(new object[]
            {
                ProfiSafeMode.None, ProfiSafeMode.On, ProfiSafeMode.Input, ProfiSafeMode.Output, ProfiSafeMode.Both,
                ProfiSafeMode.Profisafe58, ProfiSafeMode.Profisafe16,
                ProfiSafeMode.OnlySafetyTimeAdress58, ProfiSafeMode.OnlySafetyTimeAdress16,
            });
            numberOfSafeIos = settingsTab.Create<IDtmEditField>("Communication_Ui_NumberOfIos");
            useDeviceStack = settingsTab.Create<IDtmCheckBox>("Communication_Ui_UseDeviceStack");
            diagnosticAlarmActive = settingsTab.Create<IDtmCheckBox>("DiagnosticAlarmActive");
            nestedAlarmActive = settingsTab.Create<IDtmCheckBox>("NestedAlarmActive");

            var diagnosticsTab = CreateTab("ProfinetDiagnosticSettings");
            diagnosticsTab.Create<IDtmCaption>("ProfinetDiagnosticsBitSignalName");
            CreateStatusBitFields(diagnosticsTab, "CommDtm_Ui_State", out enableBusErrorBit, out indexBusError, out invertBusErrorBit);
            CreateStatusBitFields(diagnosticsTab, "ProfinetDiagnosticsDiagnosticAlarmBit", out enableDiagnosticAlarmBit, out indexDiagnosticAlarm, out invertDiagnosticAlarmBit);
            CreateStatusBitFields(diagnosticsTab, "Profinet_AlarmSeverity_MaintenanceDemanded", out enableMaintenanceDemandBit, out indexMaintenanceDemand, out invertMaintenanceDemandBit);
            CreateStatusBitFields(diagnosticsTab, "Profinet_AlarmSeverity_MaintenanceRequired", out enableMaintenanceRequestBit, out indexMaintenanceRequest, out invertMaintenanceRequestBit);

            var profiEnergyTab = CreateTab("ProfiEnergy");
            enableProfiEnergy = profiEnergyTab.Create<IDtmCheckBox>("ProfiEnergy_EnableProfiEnergy");
        }

        private static void CreateStatusBitFields(DtmTabPage tab, string caption, out IDtmCheckBox enable, out IDtmEditField index, out IDtmCheckBox invert)
        {
            tab.Create<IDtmCaption>(caption);
            enable = tab.Create<IDtmCheckBox>("ProfinetDiagnosticsEnableBit");
            index = tab.Create<IDtmEditField>("ProfinetDiagnosticsBitIndex");
            invert = tab.Create<IDtmCheckBox>("ProfinetDiagnosticsInvertBit");
        }
    }
}
