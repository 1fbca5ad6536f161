using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace BelneVel.CatalogEditor.Properties
{
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
  [DebuggerNonUserCode]
  public class Resources
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
        {
          var manager = new ResourceManager("BelneVel.CatalogEditor.Properties.Resources", typeof (Resources).Assembly);
          resourceMan = manager;
        }
        return resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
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

    public static string ApplyButton
    {
      get
      {
        return ResourceManager.GetString(nameof (ApplyButton), resourceCulture);
      }
    }

    public static string ApplyForAllMachines
    {
      get
      {
        return ResourceManager.GetString(nameof (ApplyForAllMachines), resourceCulture);
      }
    }

    public static string CancelButton
    {
      get
      {
        return ResourceManager.GetString(nameof (CancelButton), resourceCulture);
      }
    }

    public static string CatalogEditor_OpenEditorCommand
    {
      get
      {
        return ResourceManager.GetString(nameof (CatalogEditor_OpenEditorCommand), resourceCulture);
      }
    }

    public static string ControllerGeneration
    {
      get
      {
        return ResourceManager.GetString(nameof (ControllerGeneration), resourceCulture);
      }
    }

    public static Icon DefaultMachine
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (DefaultMachine), resourceCulture);
      }
    }

    public static string DisplayName
    {
      get
      {
        return ResourceManager.GetString(nameof (DisplayName), resourceCulture);
      }
    }

    public static string EditorCaption
    {
      get
      {
        return ResourceManager.GetString(nameof (EditorCaption), resourceCulture);
      }
    }

    public static string EditorCaption1
    {
      get
      {
        return ResourceManager.GetString(nameof (EditorCaption1), resourceCulture);
      }
    }

    public static Icon EditorIcon
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (EditorIcon), resourceCulture);
      }
    }

    public static string ExternalKinematic
    {
      get
      {
        return ResourceManager.GetString(nameof (ExternalKinematic), resourceCulture);
      }
    }

    public static string FirmwareType
    {
      get
      {
        return ResourceManager.GetString(nameof (FirmwareType), resourceCulture);
      }
    }

    public static string FirmwareVersion
    {
      get
      {
        return ResourceManager.GetString(nameof (FirmwareVersion), resourceCulture);
      }
    }

    public static string KinematicMachine1Node
    {
      get
      {
        return ResourceManager.GetString(nameof (KinematicMachine1Node), resourceCulture);
      }
    }

    public static string KinematicMachine2Nodes
    {
      get
      {
        return ResourceManager.GetString(nameof (KinematicMachine2Nodes), resourceCulture);
      }
    }

    public static string KinematicMachine3Nodes
    {
      get
      {
        return ResourceManager.GetString(nameof (KinematicMachine3Nodes), resourceCulture);
      }
    }

    public static string KMC3Axis
    {
      get
      {
        return ResourceManager.GetString(nameof (KMC3Axis), resourceCulture);
      }
    }

    public static string KMC4Axis
    {
      get
      {
        return ResourceManager.GetString(nameof (KMC4Axis), resourceCulture);
      }
    }

    public static string KMC5Axis
    {
      get
      {
        return ResourceManager.GetString(nameof (KMC5Axis), resourceCulture);
      }
    }

    public static string KMC6Axis
    {
      get
      {
        return ResourceManager.GetString(nameof (KMC6Axis), resourceCulture);
      }
    }

    public static string MainAxisModel
    {
      get
      {
        return ResourceManager.GetString(nameof (MainAxisModel), resourceCulture);
      }
    }

    public static Icon OptionDescription
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (OptionDescription), resourceCulture);
      }
    }

    public static string OptionDescriptionTitle
    {
      get
      {
        return ResourceManager.GetString(nameof (OptionDescriptionTitle), resourceCulture);
      }
    }

    public static string Process_OptionsPageCategory
    {
      get
      {
        return ResourceManager.GetString(nameof (Process_OptionsPageCategory), resourceCulture);
      }
    }

    public static string Process_OptionsPageDisplayName
    {
      get
      {
        return ResourceManager.GetString(nameof (Process_OptionsPageDisplayName), resourceCulture);
      }
    }

    public static string Process_TemplatesDisplayName
    {
      get
      {
        return ResourceManager.GetString(nameof (Process_TemplatesDisplayName), resourceCulture);
      }
    }

    public static string Process_TreeDisplayName
    {
      get
      {
        return ResourceManager.GetString(nameof (Process_TreeDisplayName), resourceCulture);
      }
    }

    public static string PropertiesOf
    {
      get
      {
        return ResourceManager.GetString(nameof (PropertiesOf), resourceCulture);
      }
    }

    public static string SetMachineCompatibilityTitle
    {
      get
      {
        return ResourceManager.GetString(nameof (SetMachineCompatibilityTitle), resourceCulture);
      }
    }

    public static string SignalDeclarationTitle
    {
      get
      {
        return ResourceManager.GetString(nameof (SignalDeclarationTitle), resourceCulture);
      }
    }

    public static Icon TreeActiveDevice
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeActiveDevice), resourceCulture);
      }
    }

    public static Icon TreeBase
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeBase), resourceCulture);
      }
    }

    public static Icon TreeCommandSubroutineDescription
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeCommandSubroutineDescription), resourceCulture);
      }
    }

    public static Icon TreeDeviceInterface
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeDeviceInterface), resourceCulture);
      }
    }

    public static Icon TreeDeviceInterfaceRef
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeDeviceInterfaceRef), resourceCulture);
      }
    }

    public static Icon TreeExternalFile
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeExternalFile), resourceCulture);
      }
    }

    public static Icon TreeFolder
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeFolder), resourceCulture);
      }
    }

    public static Icon TreeFolderBases
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeFolderBases), resourceCulture);
      }
    }

    public static Icon TreeFolderCommandSubroutineDescriptions
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeFolderCommandSubroutineDescriptions), resourceCulture);
      }
    }

    public static Icon TreeFolderDeviceInterfaces
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeFolderDeviceInterfaces), resourceCulture);
      }
    }

    public static Icon TreeFolderExternalFiles
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeFolderExternalFiles), resourceCulture);
      }
    }

    public static Icon TreeFolderKinematicStructure
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeFolderKinematicStructure), resourceCulture);
      }
    }

    public static Icon TreeFolderMadaStructure
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeFolderMadaStructure), resourceCulture);
      }
    }

    public static Icon TreeFolderParameterDescriptions
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeFolderParameterDescriptions), resourceCulture);
      }
    }

    public static Icon TreeFolderTcps
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeFolderTcps), resourceCulture);
      }
    }

    public static Icon TreeKinematicDrive
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeKinematicDrive), resourceCulture);
      }
    }

    public static Icon TreeKinematicMachine
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeKinematicMachine), resourceCulture);
      }
    }

    public static Icon TreeKinematicNode
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeKinematicNode), resourceCulture);
      }
    }

    public static Icon TreeKinematikMotor
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeKinematikMotor), resourceCulture);
      }
    }

    public static Icon TreeKinematikServo
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeKinematikServo), resourceCulture);
      }
    }

    public static Icon TreeParameterDescription
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeParameterDescription), resourceCulture);
      }
    }

    public static Icon TreePhysicalObject
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreePhysicalObject), resourceCulture);
      }
    }

    public static Icon TreeTCP
    {
      get
      {
        return (Icon) ResourceManager.GetObject(nameof (TreeTCP), resourceCulture);
      }
    }

    public static string TxtActiveDevice
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtActiveDevice), resourceCulture);
      }
    }

    public static string TxtAllFilesFilter
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtAllFilesFilter), resourceCulture);
      }
    }

    public static string TxtAxis
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtAxis), resourceCulture);
      }
    }

    public static string TxtBase
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtBase), resourceCulture);
      }
    }

    public static string TxtCatalogReadOnly
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtCatalogReadOnly), resourceCulture);
      }
    }

    public static string TxtCommandSubroutineDescription
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtCommandSubroutineDescription), resourceCulture);
      }
    }

    public static string TxtCopy
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtCopy), resourceCulture);
      }
    }

    public static string TxtDeviceInterface
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtDeviceInterface), resourceCulture);
      }
    }

    public static string TxtDrive
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtDrive), resourceCulture);
      }
    }

    public static string TxtErrorClosingCatalog
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtErrorClosingCatalog), resourceCulture);
      }
    }

    public static string TxtErrorClosingEditorWindow
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtErrorClosingEditorWindow), resourceCulture);
      }
    }

    public static string TxtErrorCreatingObject
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtErrorCreatingObject), resourceCulture);
      }
    }

    public static string TxtErrorInitializingBasicClasses
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtErrorInitializingBasicClasses), resourceCulture);
      }
    }

    public static string TxtErrorLoadingCatalog
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtErrorLoadingCatalog), resourceCulture);
      }
    }

    public static string TxtErrorReactingOnDatabaseChange
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtErrorReactingOnDatabaseChange), resourceCulture);
      }
    }

    public static string TxtErrorRetrievingBaseService
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtErrorRetrievingBaseService), resourceCulture);
      }
    }

    public static string TxtErrorRetrievingEssentialService
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtErrorRetrievingEssentialService), resourceCulture);
      }
    }

    public static string TxtErrorSettingFocusOfEditorWindow
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtErrorSettingFocusOfEditorWindow), resourceCulture);
      }
    }

    public static string TxtExternalFile
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtExternalFile), resourceCulture);
      }
    }

    public static string TxtExternalFiles
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtExternalFiles), resourceCulture);
      }
    }

    public static string TxtExternalKinematikKRC4V82
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtExternalKinematikKRC4V82), resourceCulture);
      }
    }

    public static string TxtFieldNotEmpty
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFieldNotEmpty), resourceCulture);
      }
    }

    public static string TxtFile
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFile), resourceCulture);
      }
    }

    public static string TxtFileNotExisting
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFileNotExisting), resourceCulture);
      }
    }

    public static string TxtFiles
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFiles), resourceCulture);
      }
    }

    public static string TxtFolder
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFolder), resourceCulture);
      }
    }

    public static string TxtFolderBases
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFolderBases), resourceCulture);
      }
    }

    public static string TxtFolderCommandSubroutineDescriptions
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFolderCommandSubroutineDescriptions), resourceCulture);
      }
    }

    public static string TxtFolderDeviceInterfaces
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFolderDeviceInterfaces), resourceCulture);
      }
    }

    public static string TxtFolderKinematicStructure
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFolderKinematicStructure), resourceCulture);
      }
    }

    public static string TxtFolderMadaStructure
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFolderMadaStructure), resourceCulture);
      }
    }

    public static string TxtFolderParameterDescriptions
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFolderParameterDescriptions), resourceCulture);
      }
    }

    public static string TxtFolderSignals
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFolderSignals), resourceCulture);
      }
    }

    public static string TxtFolderTcps
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtFolderTcps), resourceCulture);
      }
    }

    public static string TxtJoint
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtJoint), resourceCulture);
      }
    }

    public static string TxtKinematicMachine
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtKinematicMachine), resourceCulture);
      }
    }

    public static string TxtKinematicMachine1Node
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtKinematicMachine1Node), resourceCulture);
      }
    }

    public static string TxtKinematicMachine2Node
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtKinematicMachine2Node), resourceCulture);
      }
    }

    public static string TxtKinematicMachine3Node
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtKinematicMachine3Node), resourceCulture);
      }
    }

    public static string TxtKinematicNode
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtKinematicNode), resourceCulture);
      }
    }

    public static string TxtKinematikMachineKRC4V82
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtKinematikMachineKRC4V82), resourceCulture);
      }
    }

    public static string TxtMadasNotFound
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtMadasNotFound), resourceCulture);
      }
    }

    public static string TxtMotor
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtMotor), resourceCulture);
      }
    }

    public static string TxtMustBeEcatPath
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtMustBeEcatPath), resourceCulture);
      }
    }

    public static string TxtNewActiveDevice
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNewActiveDevice), resourceCulture);
      }
    }

    public static string TxtNewBase
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNewBase), resourceCulture);
      }
    }

    public static string TxtNewDeviceInterface
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNewDeviceInterface), resourceCulture);
      }
    }

    public static string TxtNewFolder
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNewFolder), resourceCulture);
      }
    }

    public static string TxtNewPhysicalObject
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNewPhysicalObject), resourceCulture);
      }
    }

    public static string TxtNewTcp
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNewTcp), resourceCulture);
      }
    }

    public static string TxtNoAccessToVcm
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNoAccessToVcm), resourceCulture);
      }
    }

    public static string TxtNoEcatPath
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNoEcatPath), resourceCulture);
      }
    }

    public static string TxtNoSupportedCadFormat
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNoSupportedCadFormat), resourceCulture);
      }
    }

    public static string TxtNoValidPath
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNoValidPath), resourceCulture);
      }
    }

    public static string TxtNoValidVcm
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNoValidVcm), resourceCulture);
      }
    }

    public static string TxtNoVcmComponent
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtNoVcmComponent), resourceCulture);
      }
    }

    public static string TxtOption
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtOption), resourceCulture);
      }
    }

    public static string TxtParameterDescription
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtParameterDescription), resourceCulture);
      }
    }

    public static string TxtPhysicalObject
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtPhysicalObject), resourceCulture);
      }
    }

    public static string TxtServo
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtServo), resourceCulture);
      }
    }

    public static string TxtSignal
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtSignal), resourceCulture);
      }
    }

    public static string TxtSignalGroup
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtSignalGroup), resourceCulture);
      }
    }

    public static string TxtSubroutineParameterDescription
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtSubroutineParameterDescription), resourceCulture);
      }
    }

    public static string TxtTcp
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtTcp), resourceCulture);
      }
    }

    public static string TxtTemplateComponentsGroup
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtTemplateComponentsGroup), resourceCulture);
      }
    }

    public static string TxtTemplateIOGroup
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtTemplateIOGroup), resourceCulture);
      }
    }

    public static string TxtTemplateMiscGroup
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtTemplateMiscGroup), resourceCulture);
      }
    }

    public static string TxtTemplatePartsGroup
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtTemplatePartsGroup), resourceCulture);
      }
    }

    public static string TxtValueMustBeNumber
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtValueMustBeNumber), resourceCulture);
      }
    }

    public static string TxtValueMustGreaterZero
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtValueMustGreaterZero), resourceCulture);
      }
    }

    public static string TxtValueNotLessZero
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtValueNotLessZero), resourceCulture);
      }
    }

    public static string TxtValueZeroNotZero
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtValueZeroNotZero), resourceCulture);
      }
    }

    public static string TxtVcmParameterId
    {
      get
      {
        return ResourceManager.GetString(nameof (TxtVcmParameterId), resourceCulture);
      }
    }

    public static string WristAxisModel
    {
      get
      {
        return ResourceManager.GetString(nameof (WristAxisModel), resourceCulture);
      }
    }
  }
}
