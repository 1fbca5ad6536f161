namespace BelneVel.ToolBaseManagement.Properties
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    [CompilerGenerated, DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.ToolBaseManagement.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string A
        {
            get
            {
                return ResourceManager.GetString("A", resourceCulture);
            }
        }

        public static string AddBaseHeader
        {
            get
            {
                return ResourceManager.GetString("AddBaseHeader", resourceCulture);
            }
        }

        public static string AddExternalOffsetDriverHeader
        {
            get
            {
                return ResourceManager.GetString("AddExternalOffsetDriverHeader", resourceCulture);
            }
        }

        public static string AddExternalOffsetDriverToolTip
        {
            get
            {
                return ResourceManager.GetString("AddExternalOffsetDriverToolTip", resourceCulture);
            }
        }

        public static string AddFrameReferenceToolTip
        {
            get
            {
                return ResourceManager.GetString("AddFrameReferenceToolTip", resourceCulture);
            }
        }

        public static string AddGeometricFrameToolTip
        {
            get
            {
                return ResourceManager.GetString("AddGeometricFrameToolTip", resourceCulture);
            }
        }

        public static string AdditionalLoadData
        {
            get
            {
                return ResourceManager.GetString("AdditionalLoadData", resourceCulture);
            }
        }

        public static string AdditionalLoadDataDescription
        {
            get
            {
                return ResourceManager.GetString("AdditionalLoadDataDescription", resourceCulture);
            }
        }

        public static string AddPhysicalObjectToCellHeader
        {
            get
            {
                return ResourceManager.GetString("AddPhysicalObjectToCellHeader", resourceCulture);
            }
        }

        public static string AddPhysicalObjectToCellToolTip
        {
            get
            {
                return ResourceManager.GetString("AddPhysicalObjectToCellToolTip", resourceCulture);
            }
        }

        public static string AddTcpHeader
        {
            get
            {
                return ResourceManager.GetString("AddTcpHeader", resourceCulture);
            }
        }

        public static string AddTcpReferenceToolTip
        {
            get
            {
                return ResourceManager.GetString("AddTcpReferenceToolTip", resourceCulture);
            }
        }

        public static string AddToolHeader
        {
            get
            {
                return ResourceManager.GetString("AddToolHeader", resourceCulture);
            }
        }

        public static string AddToolTcpToolTip
        {
            get
            {
                return ResourceManager.GetString("AddToolTcpToolTip", resourceCulture);
            }
        }

        public static string AdjustAllKrlUsages
        {
            get
            {
                return ResourceManager.GetString("AdjustAllKrlUsages", resourceCulture);
            }
        }

        public static string AdjustAllKrlUsagesQuestion
        {
            get
            {
                return ResourceManager.GetString("AdjustAllKrlUsagesQuestion", resourceCulture);
            }
        }

        public static string All
        {
            get
            {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }

        public static string AxisAtNode
        {
            get
            {
                return ResourceManager.GetString("AxisAtNode", resourceCulture);
            }
        }

        public static string AxisOfMachine
        {
            get
            {
                return ResourceManager.GetString("AxisOfMachine", resourceCulture);
            }
        }

        public static string B
        {
            get
            {
                return ResourceManager.GetString("B", resourceCulture);
            }
        }

        public static string Base
        {
            get
            {
                return ResourceManager.GetString("Base", resourceCulture);
            }
        }

        public static string BaseDataForMachine
        {
            get
            {
                return ResourceManager.GetString("BaseDataForMachine", resourceCulture);
            }
        }

        public static string BaseOnMachineNotSupported
        {
            get
            {
                return ResourceManager.GetString("BaseOnMachineNotSupported", resourceCulture);
            }
        }

        public static string BaseRemovementDetected
        {
            get
            {
                return ResourceManager.GetString("BaseRemovementDetected", resourceCulture);
            }
        }

        public static string Bases
        {
            get
            {
                return ResourceManager.GetString("Bases", resourceCulture);
            }
        }

        public static string BaseWillBeAdded
        {
            get
            {
                return ResourceManager.GetString("BaseWillBeAdded", resourceCulture);
            }
        }

        public static string BaseWillBeChanged
        {
            get
            {
                return ResourceManager.GetString("BaseWillBeChanged", resourceCulture);
            }
        }

        public static string BaseWillBeDeleted
        {
            get
            {
                return ResourceManager.GetString("BaseWillBeDeleted", resourceCulture);
            }
        }

        public static string C
        {
            get
            {
                return ResourceManager.GetString("C", resourceCulture);
            }
        }

        public static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string ComputedLoadDataChangedDescription
        {
            get
            {
                return ResourceManager.GetString("ComputedLoadDataChangedDescription", resourceCulture);
            }
        }

        public static string ComputedLoadDataChangedTitle
        {
            get
            {
                return ResourceManager.GetString("ComputedLoadDataChangedTitle", resourceCulture);
            }
        }

        public static string ConfigDatMissing
        {
            get
            {
                return ResourceManager.GetString("ConfigDatMissing", resourceCulture);
            }
        }

        public static string ConnectedFrameReferences
        {
            get
            {
                return ResourceManager.GetString("ConnectedFrameReferences", resourceCulture);
            }
        }

        public static string ControllerIsSavingProject
        {
            get
            {
                return ResourceManager.GetString("ControllerIsSavingProject", resourceCulture);
            }
        }

        public static string ConvertToBase
        {
            get
            {
                return ResourceManager.GetString("ConvertToBase", resourceCulture);
            }
        }

        public static string ConvertToExternalTool
        {
            get
            {
                return ResourceManager.GetString("ConvertToExternalTool", resourceCulture);
            }
        }

        public static string ConvertToLinkedBase
        {
            get
            {
                return ResourceManager.GetString("ConvertToLinkedBase", resourceCulture);
            }
        }

        public static string ConvertToTool
        {
            get
            {
                return ResourceManager.GetString("ConvertToTool", resourceCulture);
            }
        }

        public static string ConvertToWorkPiece
        {
            get
            {
                return ResourceManager.GetString("ConvertToWorkPiece", resourceCulture);
            }
        }

        public static string CopyMeasurementData
        {
            get
            {
                return ResourceManager.GetString("CopyMeasurementData", resourceCulture);
            }
        }

        public static string deg
        {
            get
            {
                return ResourceManager.GetString("deg", resourceCulture);
            }
        }

        public static string DeleteExternalOffsetDriverToolTip
        {
            get
            {
                return ResourceManager.GetString("DeleteExternalOffsetDriverToolTip", resourceCulture);
            }
        }

        public static string DeleteFrameReferenceToolTip
        {
            get
            {
                return ResourceManager.GetString("DeleteFrameReferenceToolTip", resourceCulture);
            }
        }

        public static string DeleteGeometricFrameObjectToolTip
        {
            get
            {
                return ResourceManager.GetString("DeleteGeometricFrameObjectToolTip", resourceCulture);
            }
        }

        public static string DeletePhysicalObjectToolTip
        {
            get
            {
                return ResourceManager.GetString("DeletePhysicalObjectToolTip", resourceCulture);
            }
        }

        public static string DeleteTcpReferenceToolTip
        {
            get
            {
                return ResourceManager.GetString("DeleteTcpReferenceToolTip", resourceCulture);
            }
        }

        public static string DeleteToolTcpToolTip
        {
            get
            {
                return ResourceManager.GetString("DeleteToolTcpToolTip", resourceCulture);
            }
        }

        public static string Details
        {
            get
            {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }

        public static string DownloadingProject
        {
            get
            {
                return ResourceManager.GetString("DownloadingProject", resourceCulture);
            }
        }

        public static string DuplicateBaseIndex
        {
            get
            {
                return ResourceManager.GetString("DuplicateBaseIndex", resourceCulture);
            }
        }

        public static string DuplicateToolIndex
        {
            get
            {
                return ResourceManager.GetString("DuplicateToolIndex", resourceCulture);
            }
        }

        public static string EditFrameReferenceHeader
        {
            get
            {
                return ResourceManager.GetString("EditFrameReferenceHeader", resourceCulture);
            }
        }

        public static string EditGeometricFrame
        {
            get
            {
                return ResourceManager.GetString("EditGeometricFrame", resourceCulture);
            }
        }

        public static string EditTcpHeader
        {
            get
            {
                return ResourceManager.GetString("EditTcpHeader", resourceCulture);
            }
        }

        public static string EditTcpReferenceHeader
        {
            get
            {
                return ResourceManager.GetString("EditTcpReferenceHeader", resourceCulture);
            }
        }

        public static string ElementsAreEqual
        {
            get
            {
                return ResourceManager.GetString("ElementsAreEqual", resourceCulture);
            }
        }

        public static string EoDriverErrorCreatingTempFile
        {
            get
            {
                return ResourceManager.GetString("EoDriverErrorCreatingTempFile", resourceCulture);
            }
        }

        public static string EoDriverErrorSavingSettings
        {
            get
            {
                return ResourceManager.GetString("EoDriverErrorSavingSettings", resourceCulture);
            }
        }

        public static string EoDriverErrorWritingDriverInstances
        {
            get
            {
                return ResourceManager.GetString("EoDriverErrorWritingDriverInstances", resourceCulture);
            }
        }

        public static string EoDriverInvalidUsageCodeGenerationFailed
        {
            get
            {
                return ResourceManager.GetString("EoDriverInvalidUsageCodeGenerationFailed", resourceCulture);
            }
        }

        public static string EODriverNone
        {
            get
            {
                return ResourceManager.GetString("EODriverNone", resourceCulture);
            }
        }

        public static string EODriverOffset
        {
            get
            {
                return ResourceManager.GetString("EODriverOffset", resourceCulture);
            }
        }

        public static string EODriverSelection
        {
            get
            {
                return ResourceManager.GetString("EODriverSelection", resourceCulture);
            }
        }

        public static string EOStaticUsage
        {
            get
            {
                return ResourceManager.GetString("EOStaticUsage", resourceCulture);
            }
        }

        public static System.Drawing.Icon ExternalAxis
        {
            get
            {
                return ((System.Drawing.Icon)(ResourceManager.GetObject("ExternalAxis", resourceCulture)));
            }
        }

        public static string ExternalOffsetDriverReference
        {
            get
            {
                return ResourceManager.GetString("ExternalOffsetDriverReference", resourceCulture);
            }
        }

        public static string ExternalOffsetDriverSidestepReset
        {
            get
            {
                return ResourceManager.GetString("ExternalOffsetDriverSidestepReset", resourceCulture);
            }
        }

        public static string ExternalOffsetDriversInCell
        {
            get
            {
                return ResourceManager.GetString("ExternalOffsetDriversInCell", resourceCulture);
            }
        }

        public static string ExternalTool
        {
            get
            {
                return ResourceManager.GetString("ExternalTool", resourceCulture);
            }
        }

        public static string ExtractingConfigDat
        {
            get
            {
                return ResourceManager.GetString("ExtractingConfigDat", resourceCulture);
            }
        }

        public static string FilterDisabledToolTip
        {
            get
            {
                return ResourceManager.GetString("FilterDisabledToolTip", resourceCulture);
            }
        }

        public static string FilterLabel
        {
            get
            {
                return ResourceManager.GetString("FilterLabel", resourceCulture);
            }
        }

        public static string FindUsages
        {
            get
            {
                return ResourceManager.GetString("FindUsages", resourceCulture);
            }
        }

        public static string FirmwareversionRequired
        {
            get
            {
                return ResourceManager.GetString("FirmwareversionRequired", resourceCulture);
            }
        }

        public static string Flange
        {
            get
            {
                return ResourceManager.GetString("Flange", resourceCulture);
            }
        }

        public static string GeometricFramesInCell
        {
            get
            {
                return ResourceManager.GetString("GeometricFramesInCell", resourceCulture);
            }
        }

        public static string IllegalInput
        {
            get
            {
                return ResourceManager.GetString("IllegalInput", resourceCulture);
            }
        }

        public static string ImportToolsAndBases
        {
            get
            {
                return ResourceManager.GetString("ImportToolsAndBases", resourceCulture);
            }
        }

        public static string InCell
        {
            get
            {
                return ResourceManager.GetString("InCell", resourceCulture);
            }
        }

        public static string Index
        {
            get
            {
                return ResourceManager.GetString("Index", resourceCulture);
            }
        }

        public static string InputNotInRange
        {
            get
            {
                return ResourceManager.GetString("InputNotInRange", resourceCulture);
            }
        }

        public static string InvalidBasesCountValue
        {
            get
            {
                return ResourceManager.GetString("InvalidBasesCountValue", resourceCulture);
            }
        }

        public static string InvalidExternalOffsetDriverUsage
        {
            get
            {
                return ResourceManager.GetString("InvalidExternalOffsetDriverUsage", resourceCulture);
            }
        }

        public static string InvalidToolBaseNameLength
        {
            get
            {
                return ResourceManager.GetString("InvalidToolBaseNameLength", resourceCulture);
            }
        }

        public static string InvalidToolsCountValue
        {
            get
            {
                return ResourceManager.GetString("InvalidToolsCountValue", resourceCulture);
            }
        }

        public static string JX
        {
            get
            {
                return ResourceManager.GetString("JX", resourceCulture);
            }
        }

        public static string JY
        {
            get
            {
                return ResourceManager.GetString("JY", resourceCulture);
            }
        }

        public static string JZ
        {
            get
            {
                return ResourceManager.GetString("JZ", resourceCulture);
            }
        }

        public static string kg
        {
            get
            {
                return ResourceManager.GetString("kg", resourceCulture);
            }
        }

        public static string kgm2
        {
            get
            {
                return ResourceManager.GetString("kgm2", resourceCulture);
            }
        }

        public static string BelneVel_OpenToolBaseManagementCommand
        {
            get
            {
                return ResourceManager.GetString("BelneVel.OpenToolBaseManagementCommand", resourceCulture);
            }
        }

        public static string BelneVel_OpenToolBaseManagementCommand_ToolTip
        {
            get
            {
                return ResourceManager.GetString("BelneVel.OpenToolBaseManagementCommand.ToolTip", resourceCulture);
            }
        }

        public static string LastAxis
        {
            get
            {
                return ResourceManager.GetString("LastAxis", resourceCulture);
            }
        }

        public static string Ldc
        {
            get
            {
                return ResourceManager.GetString("Ldc", resourceCulture);
            }
        }

        public static string Load
        {
            get
            {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }

        public static string LoadDataCheckNone
        {
            get
            {
                return ResourceManager.GetString("LoadDataCheckNone", resourceCulture);
            }
        }

        public static string LoadDataCheckStopRobot
        {
            get
            {
                return ResourceManager.GetString("LoadDataCheckStopRobot", resourceCulture);
            }
        }

        public static string LoadDataCheckWarning
        {
            get
            {
                return ResourceManager.GetString("LoadDataCheckWarning", resourceCulture);
            }
        }

        public static string LoadDataDetermination
        {
            get
            {
                return ResourceManager.GetString("LoadDataDetermination", resourceCulture);
            }
        }

        public static string LoadDataDeterminationMode
        {
            get
            {
                return ResourceManager.GetString("LoadDataDeterminationMode", resourceCulture);
            }
        }

        public static string Machine
        {
            get
            {
                return ResourceManager.GetString("Machine", resourceCulture);
            }
        }

        public static string MachineRemovementDetected
        {
            get
            {
                return ResourceManager.GetString("MachineRemovementDetected", resourceCulture);
            }
        }

        public static string Mass
        {
            get
            {
                return ResourceManager.GetString("Mass", resourceCulture);
            }
        }

        public static string MaxToolsCount
        {
            get
            {
                return ResourceManager.GetString("MaxToolsCount", resourceCulture);
            }
        }

        public static string Measurement
        {
            get
            {
                return ResourceManager.GetString("Measurement", resourceCulture);
            }
        }

        public static string MinimumVersionIs83
        {
            get
            {
                return ResourceManager.GetString("MinimumVersionIs83", resourceCulture);
            }
        }

        public static string mm
        {
            get
            {
                return ResourceManager.GetString("mm", resourceCulture);
            }
        }

        public static string Name
        {
            get
            {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string NameContainsInvalidCharacters
        {
            get
            {
                return ResourceManager.GetString("NameContainsInvalidCharacters", resourceCulture);
            }
        }

        public static string NameIsNotUnique
        {
            get
            {
                return ResourceManager.GetString("NameIsNotUnique", resourceCulture);
            }
        }

        public static string NoActiveProject
        {
            get
            {
                return ResourceManager.GetString("NoActiveProject", resourceCulture);
            }
        }

        public static string NoAvailableData
        {
            get
            {
                return ResourceManager.GetString("NoAvailableData", resourceCulture);
            }
        }

        public static string NoConnectedFrameReferences
        {
            get
            {
                return ResourceManager.GetString("NoConnectedFrameReferences", resourceCulture);
            }
        }

        public static string NoElementAvailable
        {
            get
            {
                return ResourceManager.GetString("NoElementAvailable", resourceCulture);
            }
        }

        public static string NoKinematicNode
        {
            get
            {
                return ResourceManager.GetString("NoKinematicNode", resourceCulture);
            }
        }

        public static string NoName
        {
            get
            {
                return ResourceManager.GetString("NoName", resourceCulture);
            }
        }

        public static string None
        {
            get
            {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        public static string NoParent
        {
            get
            {
                return ResourceManager.GetString("NoParent", resourceCulture);
            }
        }

        public static string NoRobotInController
        {
            get
            {
                return ResourceManager.GetString("NoRobotInController", resourceCulture);
            }
        }

        public static string NoRobotNoBackToModel
        {
            get
            {
                return ResourceManager.GetString("NoRobotNoBackToModel", resourceCulture);
            }
        }

        public static string Object
        {
            get
            {
                return ResourceManager.GetString("Object", resourceCulture);
            }
        }

        public static string Ok
        {
            get
            {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }

        public static string OpenToolBaseManagement
        {
            get
            {
                return ResourceManager.GetString("OpenToolBaseManagement", resourceCulture);
            }
        }

        public static string Overload
        {
            get
            {
                return ResourceManager.GetString("Overload", resourceCulture);
            }
        }

        public static string PasteMeasurementData
        {
            get
            {
                return ResourceManager.GetString("PasteMeasurementData", resourceCulture);
            }
        }

        public static string Percent
        {
            get
            {
                return ResourceManager.GetString("Percent", resourceCulture);
            }
        }

        public static string PhysicalObjectDefaultName
        {
            get
            {
                return ResourceManager.GetString("PhysicalObjectDefaultName", resourceCulture);
            }
        }

        public static string PhysicalObjectInCell
        {
            get
            {
                return ResourceManager.GetString("PhysicalObjectInCell", resourceCulture);
            }
        }

        public static string PhysicalObjectsAndExternalOffsetDriversInCell
        {
            get
            {
                return ResourceManager.GetString("PhysicalObjectsAndExternalOffsetDriversInCell", resourceCulture);
            }
        }

        public static string PhysicalObjectsInCell
        {
            get
            {
                return ResourceManager.GetString("PhysicalObjectsInCell", resourceCulture);
            }
        }

        public static string PointOfInterest
        {
            get
            {
                return ResourceManager.GetString("PointOfInterest", resourceCulture);
            }
        }

        public static string RemoteBackToModel
        {
            get
            {
                return ResourceManager.GetString("RemoteBackToModel", resourceCulture);
            }
        }

        public static string RemoveInvalidExternalOffsetDriverUsages
        {
            get
            {
                return ResourceManager.GetString("RemoveInvalidExternalOffsetDriverUsages", resourceCulture);
            }
        }

        public static string SelectMachineTitle
        {
            get
            {
                return ResourceManager.GetString("SelectMachineTitle", resourceCulture);
            }
        }

        public static string SetIndexesAutomatically
        {
            get
            {
                return ResourceManager.GetString("SetIndexesAutomatically", resourceCulture);
            }
        }

        public static string Sidestep
        {
            get
            {
                return ResourceManager.GetString("Sidestep", resourceCulture);
            }
        }

        public static string SidestepDistance
        {
            get
            {
                return ResourceManager.GetString("SidestepDistance", resourceCulture);
            }
        }

        public static string SourceProject
        {
            get
            {
                return ResourceManager.GetString("SourceProject", resourceCulture);
            }
        }

        public static string StaticEoDriver
        {
            get
            {
                return ResourceManager.GetString("StaticEoDriver", resourceCulture);
            }
        }

        public static System.Drawing.Icon StaticExternalOffsetDriver
        {
            get
            {
                return ((System.Drawing.Icon)(ResourceManager.GetObject("StaticExternalOffsetDriver", resourceCulture)));
            }
        }

        public static string StopCodeCompletionOnToolBaseReset
        {
            get
            {
                return ResourceManager.GetString("StopCodeCompletionOnToolBaseReset", resourceCulture);
            }
        }

        public static string StringContainsNouns
        {
            get
            {
                return ResourceManager.GetString("StringContainsNouns", resourceCulture);
            }
        }

        public static string SuppressDeleteItemMessageText
        {
            get
            {
                return ResourceManager.GetString("SuppressDeleteItemMessageText", resourceCulture);
            }
        }

        public static string SWEBarrier
        {
            get
            {
                return ResourceManager.GetString("SWEBarrier", resourceCulture);
            }
        }

        public static string TargetNotAvailable
        {
            get
            {
                return ResourceManager.GetString("TargetNotAvailable", resourceCulture);
            }
        }

        public static string TargetProject
        {
            get
            {
                return ResourceManager.GetString("TargetProject", resourceCulture);
            }
        }

        public static string Tool
        {
            get
            {
                return ResourceManager.GetString("Tool", resourceCulture);
            }
        }

        public static string ToolAtAxisOfMachine
        {
            get
            {
                return ResourceManager.GetString("ToolAtAxisOfMachine", resourceCulture);
            }
        }

        public static string ToolBaseImportFailedControllerNotFoundOrNotSelected
        {
            get
            {
                return ResourceManager.GetString("ToolBaseImportFailedControllerNotFoundOrNotSelected", resourceCulture);
            }
        }

        public static string ToolBaseImportWasCanceled
        {
            get
            {
                return ResourceManager.GetString("ToolBaseImportWasCanceled", resourceCulture);
            }
        }

        public static System.Drawing.Icon toolbasemanagement
        {
            get
            {
                return ((System.Drawing.Icon)(ResourceManager.GetObject("toolbasemanagement", resourceCulture)));
            }
        }

        public static string ToolBaseManagement_BackToModel_ToolTip
        {
            get
            {
                return ResourceManager.GetString("ToolBaseManagement.BackToModel.ToolTip", resourceCulture);
            }
        }

        public static string ToolBaseManagement_RemoteBackToModel_ToolTip
        {
            get
            {
                return ResourceManager.GetString("ToolBaseManagement.RemoteBackToModel.ToolTip", resourceCulture);
            }
        }

        public static string ToolBaseManagementComponent
        {
            get
            {
                return ResourceManager.GetString("ToolBaseManagementComponent", resourceCulture);
            }
        }

        public static string ToolBaseManagementComponentFinished
        {
            get
            {
                return ResourceManager.GetString("ToolBaseManagementComponentFinished", resourceCulture);
            }
        }

        public static string ToolBaseManagementComponentStart
        {
            get
            {
                return ResourceManager.GetString("ToolBaseManagementComponentStart", resourceCulture);
            }
        }

        public static string ToolBaseManagementView
        {
            get
            {
                return ResourceManager.GetString("ToolBaseManagementView", resourceCulture);
            }
        }

        public static string ToolBaseMergeDescription
        {
            get
            {
                return ResourceManager.GetString("ToolBaseMergeDescription", resourceCulture);
            }
        }

        public static string ToolBaseTitel
        {
            get
            {
                return ResourceManager.GetString("ToolBaseTitel", resourceCulture);
            }
        }

        public static string ToolDataForMachine
        {
            get
            {
                return ResourceManager.GetString("ToolDataForMachine", resourceCulture);
            }
        }

        public static string ToolNumberIsNotValid
        {
            get
            {
                return ResourceManager.GetString("ToolNumberIsNotValid", resourceCulture);
            }
        }

        public static string ToolParanthesesMachine
        {
            get
            {
                return ResourceManager.GetString("ToolParanthesesMachine", resourceCulture);
            }
        }

        public static string ToolRemovementDetected
        {
            get
            {
                return ResourceManager.GetString("ToolRemovementDetected", resourceCulture);
            }
        }

        public static string Tools
        {
            get
            {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }

        public static string ToolsAndBases
        {
            get
            {
                return ResourceManager.GetString("ToolsAndBases", resourceCulture);
            }
        }

        public static string ToolsAndBasesImported
        {
            get
            {
                return ResourceManager.GetString("ToolsAndBasesImported", resourceCulture);
            }
        }

        public static string ToolsAndBasesImportedController
        {
            get
            {
                return ResourceManager.GetString("ToolsAndBasesImportedController", resourceCulture);
            }
        }

        public static string ToolTcpsInCell
        {
            get
            {
                return ResourceManager.GetString("ToolTcpsInCell", resourceCulture);
            }
        }

        public static string ToolWillBeAdded
        {
            get
            {
                return ResourceManager.GetString("ToolWillBeAdded", resourceCulture);
            }
        }

        public static string ToolWillBeChanged
        {
            get
            {
                return ResourceManager.GetString("ToolWillBeChanged", resourceCulture);
            }
        }

        public static string ToolWillBeDeleted
        {
            get
            {
                return ResourceManager.GetString("ToolWillBeDeleted", resourceCulture);
            }
        }

        public static string Transformation
        {
            get
            {
                return ResourceManager.GetString("Transformation", resourceCulture);
            }
        }

        public static string TrimReferenceName
        {
            get
            {
                return ResourceManager.GetString("TrimReferenceName", resourceCulture);
            }
        }

        public static string UnassignedBaseIndex
        {
            get
            {
                return ResourceManager.GetString("UnassignedBaseIndex", resourceCulture);
            }
        }

        public static string UnassignedToolIndex
        {
            get
            {
                return ResourceManager.GetString("UnassignedToolIndex", resourceCulture);
            }
        }

        public static string UnassignedToolsBasesWithControllerName
        {
            get
            {
                return ResourceManager.GetString("UnassignedToolsBasesWithControllerName", resourceCulture);
            }
        }

        public static string UndefindeLoadData
        {
            get
            {
                return ResourceManager.GetString("UndefindeLoadData", resourceCulture);
            }
        }

        public static string Underload
        {
            get
            {
                return ResourceManager.GetString("Underload", resourceCulture);
            }
        }

        public static string UnknonwErrorInBackToModel
        {
            get
            {
                return ResourceManager.GetString("UnknonwErrorInBackToModel", resourceCulture);
            }
        }

        public static string ValueMustBeDouble
        {
            get
            {
                return ResourceManager.GetString("ValueMustBeDouble", resourceCulture);
            }
        }

        public static string ValueMustBeInt
        {
            get
            {
                return ResourceManager.GetString("ValueMustBeInt", resourceCulture);
            }
        }

        public static string ValueMustNotBeEmpty
        {
            get
            {
                return ResourceManager.GetString("ValueMustNotBeEmpty", resourceCulture);
            }
        }

        public static string WorkPiece
        {
            get
            {
                return ResourceManager.GetString("WorkPiece", resourceCulture);
            }
        }

        public static string X
        {
            get
            {
                return ResourceManager.GetString("X", resourceCulture);
            }
        }

        public static string Y
        {
            get
            {
                return ResourceManager.GetString("Y", resourceCulture);
            }
        }

        public static string Z
        {
            get
            {
                return ResourceManager.GetString("Z", resourceCulture);
            }
        }
    }
}
