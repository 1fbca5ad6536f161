/*
 * Builds a kinematic machine object in the object store from a full catalog machine variant.
 * MachineConverter is the entry point: it checks that the variant carries its resources, sets up
 * an access-rights manager and the variant's files catalog, and hands over to MachineCreator.
 * MachineCreator creates the domain object inside a transaction, then fills it step by step. It
 * sets the icon, base and product data, metadata images, common variant properties and the Mada
 * parameter import, then controller and firmware settings, and finally imports access rights. If
 * any step throws, the transaction is rolled back and the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Model;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.AccessRightImporter;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine.Atomizers;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine
{
  using AtomsServices;

  public static class MachineConverter
  {
    /// <summary>
    /// Requires the full variant, because icons, images and other files are read from the files
    /// catalog held in Resources.
    /// </summary>
    public static IKinematicMachine ToKinematicMachine(this MachineVariant machine, IObjectStore objectStore)
    {
      if (machine.Resources == null)
      {
        throw new ArgumentException("Full machine variant is required. Resources are missing.", nameof(machine));
      }

      ISyritiaComponentFramework framework = objectStore.GetService<ISyritiaComponentFramework>();
      AccessRightsManager accessRightsManager = new AccessRightsManager(objectStore, framework);

      IFilesCatalog filesCatalog = machine.Resources.GetFilesCatalog();
      var converter = new MachineCreator(objectStore, filesCatalog, accessRightsManager);
      return converter.TransformKinematicMachine(machine.Resources.MachineInfo, machine);
    }
  }
}

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine
{
  using Syritia.ObjectStore.DomainObjects;

  using Google.Protobuf;

  using BelneVel.AtomsServices;
  using BelneVel.AtomsServices.AccessRights;

  /// <summary>
  /// Fills a newly created IKinematicMachine from catalog data. Its three dependencies are shared
  /// by every step, so one instance can serve repeated conversions against the same store and
  /// catalog.
  /// </summary>
  public class MachineCreator
  {
    private readonly IAccessRightsManager accessRightsManager;

    /// <summary>
    /// Source of icon, image and other file content, looked up by file-reference id.
    /// </summary>
    private readonly IFilesCatalog filesCatalog;

    private readonly IObjectStore objectStore;

    public MachineCreator(IObjectStore objectStore, IFilesCatalog filesCatalog, IAccessRightsManager accessRightsManager)
    {
      this.objectStore = objectStore;
      this.filesCatalog = filesCatalog;
      this.accessRightsManager = accessRightsManager;
    }

    /// <summary>
    /// Runs the property steps in a fixed order and ends with the access-rights import, after every
    /// property has been written. A null argument or missing ProductInfo throws before anything is
    /// changed on the machine.
    /// </summary>
    public void SetMachineProperties(MachineInformation machine, IKinematicMachine kinematicMachine, MachineVariant machineVariant)
    {
      if (machine == null)
      {
        throw new ArgumentNullException(nameof(machine));
      }

      if (kinematicMachine == null)
      {
        throw new ArgumentNullException(nameof(kinematicMachine));
      }

      if (machineVariant == null)
      {
        throw new ArgumentNullException(nameof(machineVariant));
      }

      if (machine.ProductInfo == null)
      {
        throw new ArgumentException("ProductInfo is null in machine");
      }

      ImageItem imageItem = this.GetMachineIcon(machine);
      // The icon is optional; when it cannot be loaded, the machine's existing image is left
      // unchanged.
      if (imageItem != null && imageItem.Image != null)
      {
        kinematicMachine.Image = imageItem;
      }

      SetBaseProperties(machine, kinematicMachine);
      SetProductInfos(machine.ProductInfo, kinematicMachine);
      SetProductMetadata(machine.ProductMetadata, kinematicMachine);
      SetVariantCommonProperties(kinematicMachine, machineVariant.CommonProperties);
      SetVariantProperties(kinematicMachine, machine, machineVariant);

      kinematicMachine.SetControllerGeneration(machineVariant.ControllerGeneration.ToControllerGenerationType());
      kinematicMachine.SetFirmwareType(machineVariant.FirmwareType.ToControllerFirmwareType());

      kinematicMachine.SetFirmwareVersion(machineVariant.FirmwareVersion);

      var parametersFactory = new ParametersFactory(PropertiesAccessorFactory.GetInstance(objectStore), this.accessRightsManager);
      // A fresh parameters factory and importer factory are built for each call, both using the
      // accessor for this store.
      var importerFactory = new AccessRightImporterFactory(new ProtoEnvironmentContext(), parametersFactory, this.accessRightsManager, PropertiesAccessorFactory.GetInstance(objectStore));
      var accessRightImporter = importerFactory.GetImporter(kinematicMachine);
      accessRightImporter.ImportAccessRights();
    }

    public IKinematicMachine TransformKinematicMachine(MachineInformation source, MachineVariant machineVariant)
    {
      // The flag from StartTransactionIf is passed to both CommitTransaction and
      // RollbackTransaction, so both act on the same decision made at the start.
      bool createTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("CreateMachine");
      try
      {
        // Path separators in the machine name are replaced with underscores before the name is
        // used for the domain object. For example, "KR 10/2" becomes "KR 10_2".
        var kinematicMachine = (IKinematicMachine)objectStore.DomainObjectManager.CreateDomainObject(typeof(IKinematicMachine), source.Name.Replace('/', '_').Replace('\\', '_'));
        SetMachineProperties(source, kinematicMachine, machineVariant);
        objectStore.CurrentTransactionDomain.CommitTransaction(createTransaction);

        return kinematicMachine;
      }
      catch (Exception)
      {
        // Rolling back on any exception keeps a half-filled machine out of the store; the original
        // exception is rethrown unchanged.
        objectStore.CurrentTransactionDomain.RollbackTransaction(createTransaction);
        throw;
      }
    }

    internal static void SetBaseProperties(MachineInformation machine, IKinematicMachine kinematicMachine)
    {
      // An unparseable MachineVersion is skipped and leaves the machine's version as it was. The
      // raw string is stored separately later in SetVariantProperties.
      if (Version.TryParse(machine.MachineVersion, out Version machineVersion))
      {
        kinematicMachine.Version = machineVersion;
      }

      kinematicMachine.DisplayName = machine.DisplayName;
      kinematicMachine.ProductName = machine.Name;

      switch (machine.Type)
      {
        case MachineType.Robot:
          kinematicMachine.KinematikType = KinematicTypeEnum.Robot;
          break;
        case MachineType.ExternalKinematic:
          kinematicMachine.KinematikType = KinematicTypeEnum.ExternalKinematic;
          break;
        default:
          throw new InvalidOperationException("Could not convert machine '" + machine.Name + "' to IKinematicMachine because KinematikType is neither Robot nor ExternalKinematic.");
      }
    }

    internal static void SetProductInfos(MachineProductInfo productInfo, IKinematicMachine kinematicMachine)
    {
      if (productInfo == null)
      {
        throw new ArgumentNullException(nameof(productInfo));
      }

      string vendor = productInfo.Vendor;
      // One specific catalog vendor string is replaced with a fixed vendor name before it is
      // stored; SetVariantProperties applies the same substitution.
      if (vendor == "LANDALIA")
      {
        vendor = "BelneVel GmbH";
      }

      if (!string.IsNullOrEmpty(vendor))
      {
        kinematicMachine.Vendor = vendor;
      }

      if (!string.IsNullOrEmpty(productInfo.ArticleNumber))
      {
        kinematicMachine.SerialNumber = productInfo.ArticleNumber;
      }

      // Numeric values are stored only when positive, and text values only when not blank, so zero
      // or empty catalog fields leave no property behind.
      if (productInfo.Payload > 0)
      {
        kinematicMachine.PropertiesRoot.SetValue("Payload", productInfo.Payload);
      }

      if (productInfo.Range > 0)
      {
        kinematicMachine.PropertiesRoot.SetValue("Range", productInfo.Range);
      }

      if (!string.IsNullOrWhiteSpace(productInfo.Series))
      {
        kinematicMachine.PropertiesRoot.SetValue("Series", productInfo.Series);
      }

      if (!string.IsNullOrWhiteSpace(productInfo.Category))
      {
        kinematicMachine.PropertiesRoot.SetValue("Category", productInfo.Category);
      }

      if (!string.IsNullOrWhiteSpace(productInfo.Family))
      {
        // Family is stored under the key "ProductFamily", not "Family".
        kinematicMachine.PropertiesRoot.SetValue("ProductFamily", productInfo.Family);
      }

      if (!string.IsNullOrWhiteSpace(productInfo.OptionGroup))
      {
        kinematicMachine.PropertiesRoot.SetValue("OptionGroup", productInfo.OptionGroup);
      }

      if (!string.IsNullOrWhiteSpace(productInfo.Option))
      {
        kinematicMachine.PropertiesRoot.SetValue("Option", productInfo.Option);
      }

      if (productInfo.Weight > 0)
      {
        kinematicMachine.PropertiesRoot.SetValue("Weight", productInfo.Weight);
      }

      // Environments is the only value written with no guard, so the collection must not be null
      // when this runs.
      kinematicMachine.PropertiesRoot.SetValue("Environments", productInfo.Environments.ToArray());
    }

    private void SetProductMetadata(MachineProductMetadata productMetadata, IKinematicMachine kinematicMachine)
    {
      // With no metadata or no images, nothing is written and the images property is left as it
      // was.
      if (productMetadata == null || productMetadata.Images.Count == 0)
      {
        return;
      }

      string[] imagesArray = new string[productMetadata.Images.Count];
      for (var i = 0; i < imagesArray.Length; i++)
      {
        FileReference imageReference = productMetadata.Images[i];
        FileData imageFileData = this.filesCatalog.GetFile(imageReference.Id);
        // Each referenced file is serialized through protobuf and Base64-encoded. The array keeps
        // the same order as the metadata's image list.
        imagesArray[i] = imageFileData.ToByteString().ToBase64();
      }

      kinematicMachine.PropertiesRoot.SetValue("Mada\\Model\\Images", imagesArray);
    }

    /// <summary>
    /// The common properties object must not be null. Each entry is created only when it has
    /// content: a null PreferredRdc, or AdditionalComponents that is null or empty, is skipped.
    /// </summary>
    internal static void SetVariantCommonProperties(IKinematicMachine kinematicMachine, MachineCommonProperties machineVariantCommon)
    {
      var properties = kinematicMachine.PropertiesRoot;
      if (machineVariantCommon.PreferredRdc != null)
      {
        BelneVel.Atoms.PropertiesNodeExtensions.CreateProperty(properties, "PreferredRdc", machineVariantCommon.PreferredRdc);
      }

      if ((machineVariantCommon.AdditionalComponents?.Any() ?? false))
      {
        BelneVel.Atoms.PropertiesNodeExtensions.CreateProperty(properties, "AdditionalComponents", machineVariantCommon.AdditionalComponents.ToArray());
      }
    }

    internal void SetVariantProperties(IKinematicMachine kinematicMachine, MachineInformation machine, MachineVariant machineVariant)
    {
      string vendor = machine.ProductInfo.Vendor;
      if (vendor == "LANDALIA")
      {
        vendor = "BelneVel GmbH";
      }

      // The mapped vendor name goes into the import context under "MachineVendor".
      var context = new ContextInfo
      {
        { "MachineVendor", vendor }
      };

      var parameterFactory = new ParametersFactory(PropertiesAccessorFactory.GetInstance(objectStore), this.accessRightsManager);

      // Machine is set in the initializer because ImportMada writes into that machine.
      var converter = new KinematicMachineProtomizer(parameterFactory, machine, machineVariant, this.filesCatalog, this.accessRightsManager, this.objectStore)
      {
        Machine = kinematicMachine
      };

      converter.ImportMada(context);

      // Both version strings are written after the Mada import, so these values are the last ones
      // stored under those keys.
      if (machineVariant.VariantVersion != null)
      {
        kinematicMachine.PropertiesRoot.SetValue("Mada\\Model\\VariantVersion", machineVariant.VariantVersion);
      }

      if (machine.MachineVersion != null)
      {
        kinematicMachine.PropertiesRoot.SetValue("Mada\\Model\\MachineVersion", machine.MachineVersion);
      }
    }

    private ImageItem GetMachineIcon(MachineInformation machine)
    {
      // Returns null when there is no icon reference or the file is absent, which
      // SetMachineProperties treats as "keep the current image".
      string icon = machine.ProductMetadata?.Icon?.Id;
      if (string.IsNullOrEmpty(icon) || !this.filesCatalog.Exists(icon))
      {
        return null;
      }

      using (var iconSrcStream = this.filesCatalog.Open(icon))
      using (var iconMemStream = new MemoryStream())
      {
        iconSrcStream.CopyTo(iconMemStream);
        // The copy leaves the position at the end, so the stream is rewound before Icon reads it.
        // The icon id plus ".ico" becomes the image's file name.
        iconMemStream.Seek(0, SeekOrigin.Begin);

        return new ImageItem(new Icon(iconMemStream), icon + ".ico");
      }
    }
  }
}
