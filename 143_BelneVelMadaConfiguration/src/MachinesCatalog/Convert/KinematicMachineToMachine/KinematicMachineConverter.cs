/*
 * Converts a kinematic machine domain object, with its stored properties and kinematic node tree,
 * into the machine configuration model: a Machine with one MachineVariant and its transformations,
 * axes, common, robot or external-kinematic properties and supply requirements. The usual path is
 * ToMachine(bool), which creates an in-memory files catalog builder, then ToMachine(builder,
 * imageProvider), then ToMachineVariant(builder), which fans out to ToCommonProperties,
 * ToTransformation or ToTransformations, ToExternalKinematicProperties or ToRobotProperties, and
 * one ToAxis per node. Typed parameters are read through wrappers built on a properties accessor
 * and DummyRightsManager.Instance. Missing optional properties become null or an Undefined enum
 * member, and sub-objects that end up equal to an empty instance are returned as null. Several raw
 * string properties under Mada\Model paths hold base64-encoded protobuf messages. Referenced files
 * are registered in the shared files catalog builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Google.Protobuf;
using Landalia.Logging;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Files.AxisData;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.KinematicMachineServices;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Interfaces.LinearUnit;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parameters.LinearUnit;
using AxesWorkspace = Landalia.MachineConfig.Model.AxesWorkspace;
using LoadData = Landalia.MachineConfig.Model.LoadData;
using Frame = Landalia.MachineConfig.Model.Frame;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine
{
  public static class KinematicMachineConverter
  {
    #region Constants

    /// <summary>
    /// Default frame name for GetBaseFrame and GetBaseGeometricFrame. When the requested name
    /// equals this value, the lookup uses the IsFlangeBase flag instead of matching the display
    /// name.
    /// </summary>
    private const string FlangeBaseName = "Flange Base";

    #endregion

    #region Fields

    /// <summary>
    /// Shared by all calls. ToMachineVariant uses it to log the voltage at debug level and to warn
    /// when the orientation falls back to Custom.
    /// </summary>
    private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(KinematicMachineConverter));

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the machine parameters object from a specified WoV machine.
    /// </summary>
    /// <param name="wovMachine">A WoV machine.</param>
    /// <returns>An <see cref="IKinematicMachineParametersKrc"/> object.</returns>
    public static IKinematicMachineParametersKrc GetMachineParameters(this IKinematicMachine wovMachine)
    {
      // A new parameter wrapper is built on every call. Each converter that needs machine
      // parameters calls this again instead of receiving one shared instance.
      // ToLinearUnitConfiguration and ToLinearUnitMetadata use other wrapper types over the same
      // accessor.
      return new KinematicMachineParametersKrc(wovMachine.GetPropertiesAccessor(), DummyRightsManager.Instance, null);
    }

    /// <summary>
    /// Gets properties accessor for the given domain object.
    /// </summary>
    /// <param name="domainObject">The domain object.</param>
    /// <returns>The properties accessor.</returns>
    public static IPropertiesAccessor GetPropertiesAccessor(this INamedDomainObject domainObject)
    {
      // The accessor pairs the object with the object store taken from the object's own services,
      // so the object must be able to supply an IObjectStore.
      return new PropertiesAccessor(domainObject, domainObject.GetService<IObjectStore>());
    }

    /// <summary>
    /// Converts MadaConfiguration.KinematicMachine to Landalia.MachineConfig.Model.MachineCommonProperties.
    /// </summary>
    /// <param name="wovMachine">KinematicMachine to be converted</param>
    /// <param name="filesCatalogBuilder">Optional files catalog builder to be used in conversion.</param>
    /// <returns>MachineCommonProperties object.</returns>
    public static MachineCommonProperties ToCommonProperties(this IKinematicMachine wovMachine, IFilesCatalogBuilder filesCatalogBuilder)
    {
      var wovProperties = wovMachine.GetMachineParameters();

      // ToNullableValue turns a property that does not exist into null, so the model keeps "not
      // set" apart from false.
      var commonProperties = new MachineCommonProperties
      {
        RampStopApproved = wovProperties.RampStopApproved.ToNullableValue(),
        RampStopCustomerApproved = wovProperties.RampStopCustomerApproved.ToNullableValue(),
        UseDynamicModel = wovProperties.UseDynamicModel.ToNullableValue()
      };
      // PreferredRdc is read from the raw property tree, not through the typed wrapper. Its value
      // is cast to string, and a null, empty or whitespace value leaves the model field unset.
      if (wovMachine.PropertiesRoot.TryGetProperty("PreferredRdc", out var preferredRdc))
      {
        if (!string.IsNullOrWhiteSpace((string)preferredRdc.Value))
        {
          commonProperties.PreferredRdc = (string)preferredRdc.Value;
        }
      }

      // The value is cast to a sequence of strings and appended. If the property is absent, the
      // list keeps its initial contents.
      if (wovMachine.PropertiesRoot.TryGetProperty("AdditionalComponents", out var additionalComponents))
      {
        commonProperties.AdditionalComponents.AddRange((IEnumerable<string>)additionalComponents.Value);
      }

      // When a supply file name exists, this dereferences filesCatalogBuilder, so the builder must
      // be non-null in that case. The result is null when no supply field is set.
      commonProperties.SupplyRequirements = wovMachine.ToMachineSupplyRequirements(filesCatalogBuilder);

      return commonProperties;
    }

    /// <summary>
    /// Converts a WOV machine to an <see cref="ExternalKinematicProperties"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <returns>An <see cref="ExternalKinematicProperties"/> object.</returns>
    public static ExternalKinematicProperties ToExternalKinematicProperties(this IKinematicMachine wovMachine)
    {
      var wovProperties = wovMachine.GetMachineParameters();

      var externalProperties = new ExternalKinematicProperties
      {
        TrafoDisabled = wovProperties.TrafoDisabled.ToNullableValue(),
        BrkDelEx = wovProperties.BrkDelEx.ToNullableValue(),
        LinearUnitMetadata = wovMachine.ToLinearUnitMetadata(),
        LinearUnitConfiguration = wovMachine.ToLinearUnitConfiguration()
      };

      // The null-conditional operator yields null when the machine has no default endnode, and the
      // check below then skips the position logic.
      var baseEndnode = wovMachine.GetDefaultEndnode()?.GeometricStates;

      // Only the first geometric state and its first frame reference are inspected. Without them,
      // PreferredPosition keeps its default.
      if (baseEndnode != null && baseEndnode.Count > 0 && baseEndnode[0].FrameReferences.Count > 0)
      {
        // Every compatible type is visited and no loop exits early, so the last match wins. For
        // example, types [Tool, RobRoot] end as Ceiling, and a type list with neither identifier
        // leaves the default.
        foreach (var compatType in baseEndnode[0].FrameReferences[0].CompatibleTypes)
        {
          if (compatType.Identifier == "Tool")
          {
            externalProperties.PreferredPosition = PreferredPosition.Floor;
          }
          else if (compatType.Identifier == "RobRoot")
          {
            externalProperties.PreferredPosition = PreferredPosition.Ceiling;
          }
        }
      }

      return externalProperties;
    }

    /// <summary>
    /// Extracts <see cref="AxisTransformation"/> from <see cref="IKinematicMachine"/>.
    /// </summary>
    /// <param name="wovMachine">The machine</param>
    /// <returns>The transformation frames</returns>
    public static IEnumerable<AxisTransformation> ToExternalKinematicTransformationFrames(
      this IKinematicMachine wovMachine)
    {
      // Uses every kinematic node of the machine, in the order of KinematicNodes.
      return wovMachine.KinematicNodes.ToExternalKinematicTransformationFrames();
    }

    /// <summary>
    /// Extracts <see cref="AxisTransformation"/> from <see cref="IPhysicalObject"/>.
    /// </summary>
    /// <param name="nodes">The physical objects</param>
    /// <returns>The transformation frames</returns>
    public static IEnumerable<AxisTransformation> ToExternalKinematicTransformationFrames(
      this IEnumerable<IKinematicNode> nodes)
    {
      // Takes the offset of each node's first geometric state, so every node needs at least one
      // geometric state. The iterator is lazy and only runs when the caller enumerates it.
      foreach (var frame in nodes.Select(node => node.GeometricStates[0].Offset.ToFrame()))
      {
        yield return new AxisTransformation
        {
          X = frame.X,
          Y = frame.Y,
          Z = frame.Z,
          A = frame.A,
          B = frame.B,
          C = frame.C
        };
      }
    }

    /// <summary>
    /// Converts MadaConfiguration.WovMachine to Landalia.MachineConfig.Model.LinearUnitConfiguration.
    /// </summary>
    /// <param name="wovMachine">WovMachine to be converted</param>
    /// <returns>LinearUnitConfiguration object.</returns>
    public static LinearUnitConfiguration ToLinearUnitConfiguration(this IKinematicMachine wovMachine)
    {
      // Reads through the external-kinematic parameter wrapper instead of the one
      // GetMachineParameters builds, because pedestal, robot and tender data come from it.
      var wovProperties = new ExternalKinematicMachineParameters(wovMachine.GetPropertiesAccessor(),
        DummyRightsManager.Instance, null);
      var unitConfiguration = new LinearUnitConfiguration();
      // Series, height and weight are copied only when a pedestal exists. Otherwise they keep
      // their defaults, which the empty check at the end relies on.
      if (wovProperties.Pedestal.Exists)
      {
        var pedestal = wovProperties.Pedestal.Value;
        unitConfiguration.Series = pedestal.Series;
        unitConfiguration.PedestalHeight = pedestal.Height;
        unitConfiguration.PedestalWeight = pedestal.Weight;
      }

      if (wovProperties.Robot.Exists)
      {
        unitConfiguration.RobotLoadWeight = wovProperties.Robot.Value.LoadWeight;
      }

      // Adds one LinearUnitTender per configured tender. Missing load weight or weight values
      // become null, and float values are widened to double.
      foreach (var tenderConfig in wovProperties.Tenders.Tenders)
      {
        var tender = new LinearUnitTender { LoadWeight = tenderConfig.LoadWeight.ToNullableDoubleValue(), Weight = tenderConfig.Weight.ToNullableDoubleValue() };
        unitConfiguration.Tenders.Add(tender);
      }

      // If nothing was filled in, the result equals a freshly built instance and null is returned,
      // so callers see no linear unit configuration instead of an empty one.
      return unitConfiguration.Equals(new LinearUnitConfiguration()) ? null : unitConfiguration;
    }

    /// <summary>
    /// Converts MadaConfiguration.WovMachine to Landalia.MachineConfig.Model.LinearUnitMetadata.
    /// </summary>
    /// <param name="wovMachine">WovMachine to be converted</param>
    /// <returns>LinearUnitMetadata object.</returns>
    public static LinearUnitMetadata ToLinearUnitMetadata(this IKinematicMachine wovMachine)
    {
      // Metadata comes from the configuration proposal wrapper. Its carriage weights are floats
      // that are widened to nullable doubles.
      var wovMetadata = new LinearUnitConfigurationProposal(wovMachine.GetPropertiesAccessor(), DummyRightsManager.Instance, null);
      var metadata = new LinearUnitMetadata
      {
        CarriageWeight = wovMetadata.CarriageWeight.ToNullableDoubleValue(),
        SupportsCarriageRotation = wovMetadata.SupportsCarriageRotation.ToNullableValue(),
        TenderCarriageWeight = wovMetadata.TenderCarriageWeight.ToNullableDoubleValue()
      };

      // Builds a nested structure: each variation holds pedestals, and each pedestal holds
      // positions. Only positions whose property exists are copied, through ToEnumerable.
      foreach (var wovVariation in wovMetadata.Variations)
      {
        var variation = new LinearUnitVariation
        {
          Name = wovVariation.Name.ToNullableValue(),
          Series = wovVariation.Series.ToNullableValue()
        };
        foreach (var wovPedestal in wovVariation.Pedestals)
        {
          var pedestal = new LinearUnitPedestal { Height = wovPedestal.Height.ToNullableValue(), Weight = wovPedestal.Weight.ToNullableDoubleValue() };
          pedestal.Positions.AddRange(wovPedestal.Positions.ToEnumerable());
          variation.Pedestals.Add(pedestal);
        }

        metadata.Variations.Add(variation);
      }

      // Same empty check as in ToLinearUnitConfiguration: metadata without any field or variation
      // becomes null.
      return metadata.Equals(new LinearUnitMetadata()) ? null : metadata;
    }

    /// <summary>
    /// Converts a WOV machine to a <see cref="Machine"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <param name="includeResource">Pass <c>true</c> to include resources (images, XTQ files) in the result.
    /// Otherwise <c>false</c>.</param>
    /// <returns>A <see cref="Machine"/> object.</returns>
    public static Machine ToMachine(this IKinematicMachine wovMachine, bool includeResource)
    {
      // Passes a null image provider through to the overload that creates the files catalog
      // builder.
      return wovMachine.ToMachine(null, includeResource);
    }

    /// <summary>
    /// Converts a WOV machine to a <see cref="Machine"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <param name="imageProvider">An image provider.</param>
    /// <param name="includeResource">Pass <c>true</c> to include resources (images, XTQ files) in the result.
    /// Otherwise <c>false</c>.</param>
    /// <returns>A <see cref="Machine"/> object.</returns>
    public static Machine ToMachine(this IKinematicMachine wovMachine, IImageProvider imageProvider, bool includeResource)
    {
      // The in-memory builder lives only inside this using block. ToMachineWithResources is called
      // inside the block while the builder still exists. When includeResource is false, anything
      // registered in the builder is dropped with it.
      using (var filesCatalogBuilder = new MemoryFilesCatalogBuilder(new List<FileData>()))
      {
        var model = wovMachine.ToMachine(filesCatalogBuilder, imageProvider);
        return includeResource ? model.ToMachineWithResources(filesCatalogBuilder) : model;
      }
    }

    /// <summary>
    /// Converts a WOV machine to a <see cref="Machine"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <param name="filesCatalogBuilder">A files catalog builder.</param>
    /// <param name="imageProvider">An image provider.</param>
    /// <returns>A <see cref="Machine"/> object.</returns>
    public static Machine ToMachine(this IKinematicMachine wovMachine, IFilesCatalogBuilder filesCatalogBuilder, IImageProvider imageProvider)
    {
      // The same name is also used for the variant in ToMachineVariant.
      var name = KinematicMachineExtension.GetName(wovMachine);
      var model = new Machine { Name = name };

      // A null display name becomes an empty string, so the model never receives null here.
      model.DisplayName = wovMachine.DisplayName ?? string.Empty;
      model.Type = wovMachine.GetMachineType();
      model.ProductInfo = wovMachine.GetMachineProductInfo();
      model.ProductMetadata = wovMachine.GetMachineProductMetadata(imageProvider, filesCatalogBuilder);

      // The pattern match assigns only when the stored value is a non-null string. Otherwise
      // MachineVersion keeps its default.
      if (wovMachine.PropertiesRoot.GetValue<string>(@"Mada\Model\MachineVersion") is string machineVersion)
      {
        model.MachineVersion = machineVersion;
      }

      // Exactly one variant is added. ToMachineVariant(imageProvider, bool) relies on this when it
      // takes First().
      var variant = wovMachine.ToMachineVariant(filesCatalogBuilder);
      model.Variants.Add(variant);

      return model;
    }

    /// <summary>
    /// Converts a WOV machine to a <see cref="MachineSupplyRequirements"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <param name="filesCatalogBuilder">Files catalog builder.</param>
    /// <returns>A <see cref="MachineSupplyRequirements"/> object.</returns>
    public static MachineSupplyRequirements ToMachineSupplyRequirements(this IKinematicMachine wovMachine, IFilesCatalogBuilder filesCatalogBuilder)
    {
      var wovMachineProperties = wovMachine.GetMachineParameters();
      var supplyRequirements = new MachineSupplyRequirements
      {
        RequiredBallastResistorPack = wovMachineProperties.RequiredBallastResistorPack.ToNullableValue(),
        ClockingVoltage = wovMachineProperties.ClockingVoltage.ToNullableValue(),
        RequiredIntermediateCircuitVoltage = wovMachineProperties.RequiredIntermediateCircuitVoltage.ToNullableValue(),
        SupplyType = wovMachineProperties.SupplyType.ToNullableValue()
      };
      // The repository is looked up even when neither file name exists. It is used only inside the
      // two branches below.
      var repository = ExternalFilesUtilities.GetExternalFilesRepository(wovMachine.GetService<IObjectStore>(), wovMachine);
      if (wovMachineProperties.SupplyFileName.Exists)
      {
        // The supply file and the supply servo file are both looked up in the same folder. For
        // example, a file name a.xml resolves to Mada\Model\SupplyServo\a.xml, and the bare file
        // name is the catalog entry's name.
        var file = repository.GetFile($@"Mada\Model\SupplyServo\{wovMachineProperties.SupplyFileName.Value}");
        // The builder receives the file's OpenRead method, not an opened stream, so no stream is
        // opened here.
        supplyRequirements.SupplyFile = filesCatalogBuilder.Add(wovMachineProperties.SupplyFileName.Value, file.OpenRead);
      }

      if (wovMachineProperties.SupplyServoFileName.Exists)
      {
        var file = repository.GetFile($@"Mada\Model\SupplyServo\{wovMachineProperties.SupplyServoFileName.Value}");
        supplyRequirements.SupplyServoFile = filesCatalogBuilder.Add(wovMachineProperties.SupplyServoFileName.Value, file.OpenRead);
      }

      // Returns null when no voltage, pack, supply type or file was set, keeping optional supply
      // data out of the model.
      return supplyRequirements.Equals(new MachineSupplyRequirements()) ? null : supplyRequirements;
    }

    /// <summary>
    /// Converts a WOV machine to a <see cref="MachineVariant"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <param name="includeResources">Pass <c>true</c> to include resources (images, XTQ files) in the result.
    /// Otherwise <c>false</c>.</param>
    /// <returns>A <see cref="MachineVariant"/> object.</returns>
    public static MachineVariant ToMachineVariant(this IKinematicMachine wovMachine, bool includeResources)
    {
      // Same as ToMachine(bool), but only the single variant is returned.
      return wovMachine.ToMachineVariant(null, includeResources);
    }

    /// <summary>
    /// Converts a WOV machine to a <see cref="MachineVariant"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <param name="imageProvider">An image provider.</param>
    /// <param name="includeResources">Pass <c>true</c> to include resources (images, XTQ files) in the result.
    /// Otherwise <c>false</c>.</param>
    /// <returns>A <see cref="MachineVariant"/> object.</returns>
    public static MachineVariant ToMachineVariant(this IKinematicMachine wovMachine, IImageProvider imageProvider, bool includeResources)
    {
      // Builds a whole Machine, including the optional resource step, and then discards everything
      // but its one variant.
      var model = wovMachine.ToMachine(imageProvider, includeResources);
      return model.Variants.First();
    }

    /// <summary>
    /// Converts a WOV machine to a <see cref="MachineVariant"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <returns>Converted entity.</returns>
    /// <exception cref="InvalidOperationException">Unexpected value.</exception>
    public static MachineVariant ToMachineVariant(this IKinematicMachine wovMachine, IFilesCatalogBuilder filesCatalogBuilder)
    {
      var wovProperties = wovMachine.GetMachineParameters();
      // The voltage is converted once for the log line and converted again below for the variant
      // field.
      var supplyVoltage = wovProperties.SupplyVoltage.ToModelSupplyVoltage();
      Logger.Debug("Processing machine {0} with voltage {1}.", KinematicMachineExtension.GetName(wovMachine), supplyVoltage);

      // Experimental is true only when the property exists and is set. A missing property means
      // false.
      var variant = new MachineVariant
      {
        Name = KinematicMachineExtension.GetName(wovMachine),
        VariantDisplayName = wovMachine.DisplayName ?? string.Empty,
        ControllerGeneration = KinematicMachineExtension.GetControllerGeneration(wovMachine).ToControllerGeneration(),
        FirmwareType = KinematicMachineExtension.GetFirmwareType(wovMachine).ToFirmwareType(),
        FirmwareVersion = KinematicMachineExtension.GetFirmwareVersion(wovMachine),
        SupplyVoltage = wovProperties.SupplyVoltage.ToModelSupplyVoltage(),
        Experimental = wovProperties.IsExperimental.Exists && wovProperties.IsExperimental.Value
      };

      // Same rule as the machine version: only a non-null string is copied.
      if (wovMachine.PropertiesRoot.GetValue<string>(@"Mada\Model\VariantVersion") is string variantVersion)
      {
        variant.VariantVersion = variantVersion;
      }

      // An explicit orientation is parsed by enum name. Without one, robots fall back to Custom
      // with a warning, while an external kinematic keeps the model default.
      if (wovProperties.MachineOrientation.Exists)
      {
        variant.Orientation = wovProperties.MachineOrientation.Value.ToMachineMontageOrientation();
      }
      else if (wovMachine.GetMachineType() != MachineType.ExternalKinematic)
      {
        variant.Orientation = MachineMountingOrientation.Custom;

        Logger.Warn("Orientation not set for kinematic {0}. Custom is assumed.", wovMachine.AbsolutePath());
      }

      // Multi-trafo machines go through ToTransformations, which throws for any machine type other
      // than ExternalKinematic. The first entry becomes the main transformation, so at least one
      // end node is needed, and an empty list would make the index throw.
      if (!wovMachine.IsMultiTrafoKinematic())
      {
        // I    Single trafo robot -> set root frame and model file name
        variant.Transformation = wovMachine.ToTransformation();
      }
      else
      {
        // Multi trafo robot:
        // II   set root frame and model file name of first trafo
        // III  set additional transformation to define the additional trafos
        var transformations = wovMachine.ToTransformations();
        variant.Transformation = transformations[0];
        variant.AdditionalTransformations.AddRange(transformations.Skip(1));
      }

      var dynTransformation = wovMachine.PropertiesRoot.GetValue<string>(@"Mada\Model\DynamicTransformation");
      // The stored string is a base64-encoded protobuf DynamicTransformationDescription. A null or
      // empty string gives null.
      variant.DynamicTransformation = !string.IsNullOrEmpty(dynTransformation) ? DynamicTransformationDescription.Parser.ParseFrom(ByteString.FromBase64(dynTransformation)) : null;

      // Common properties are always set. After that, exactly one of ExternalKinematicProperties
      // or RobotProperties is filled, chosen by machine type.
      variant.CommonProperties = wovMachine.ToCommonProperties(filesCatalogBuilder);
      if (wovMachine.GetMachineType() == MachineType.ExternalKinematic)
      {
        variant.ExternalKinematicProperties = wovMachine.ToExternalKinematicProperties();
      }
      else
      {
        variant.RobotProperties = wovMachine.ToRobotProperties(filesCatalogBuilder);
      }

      // One axis per kinematic node, in KinematicNodes order. The 1-based AxisSequence values in
      // ToTransformations refer to this same order.
      foreach (var node in wovMachine.KinematicNodes)
      {
        variant.Axes.Add(node.ToAxis(filesCatalogBuilder));
      }

      return variant;
    }

    /// <summary>
    /// Converts a WOV machine to a <see cref="RobotProperties"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <param name="filesCatalogBuilder">Files catalog builder</param>
    /// <returns>A <see cref="RobotProperties"/> object.</returns>
    public static RobotProperties ToRobotProperties(this IKinematicMachine wovMachine, IFilesCatalogBuilder filesCatalogBuilder)
    {
      var wovProperties = wovMachine.GetMachineParameters();
      var properties = new RobotProperties();

      // A null, empty or whitespace trafo name is stored as null.
      string trafoName = wovMachine.GetTrafoName(false);
      properties.TrafoName = !string.IsNullOrWhiteSpace(trafoName) ? trafoName : null;

      // The assignments below map parameters one to one. Missing scalar values become null,
      // missing enum values become an Undefined member, and missing frames or composite values
      // become null. Enum values outside the known cases throw ArgumentOutOfRangeException.
      properties.ActiveKarMask = wovProperties.ActiveKarMask.ToNullableValue();
      properties.RedVelCpc = wovProperties.RedVelCpc.ToNullableValue();
      properties.TechMax = wovProperties.TechMax.ToNullableValue();
      properties.VelCpT1 = wovProperties.VelCpT1.ToNullableValue();
      properties.SpeedLimitTeachMode = wovProperties.SpeedLimitTeachMode.ToNullableValue();
      properties.RedJusUeb = wovProperties.RedJusUeb.ToNullableValue();
      properties.RedAccDyn = wovProperties.RedAccDyn.ToNullableValue();
      properties.IndividualMames = wovProperties.IndividualMames.ToIndividualMames();
      properties.KinematicClass = wovProperties.KinematicClass.ToKinematicClass();
      properties.RedAccCpc = wovProperties.RedAccCpc.ToNullableValue();
      properties.AccMa = wovProperties.AccMa.ToCp();
      properties.VelMa = wovProperties.VelMa.ToCp();
      // The JerkCp and JerkOri parameters land in fields with different names: the path and
      // orientation jerk maxima.
      properties.MaximumJerkPathAcceleration = wovProperties.JerkCp.ToNullableValue();
      properties.MaximumJerkOrientationAcceleration = wovProperties.JerkOri.ToNullableValue();
      properties.RedT1 = wovProperties.RedT1.ToNullableValue();
      properties.DefFltPtp = wovProperties.DefFltPtp.ToNullableValue();
      properties.DefFltCp = wovProperties.DefFltCp.ToNullableValue();
      properties.DefOvJog = wovProperties.DefOvJog.ToNullableValue();
      properties.BrkMode = wovProperties.BrkMode.ToNullableValue();
      properties.BrkDelPro = wovProperties.BrkDelPro.ToNullableValue();
      properties.BrkDelCom = wovProperties.BrkDelCom.ToNullableValue();
      properties.GeartorqMon = wovProperties.GeartorqMon.ToNullableValue();
      properties.AccActMa = wovProperties.AccActMa.ToNullableValue();
      properties.VelActMa = wovProperties.VelActMa.ToNullableValue();
      properties.DisWrp1 = wovProperties.DisWrp1.ToNullableValue();
      properties.DisWrp2 = wovProperties.DisWrp2.ToNullableValue();
      properties.OriCheck = wovProperties.OriCheck.ToNullableValue();
      properties.Tiroro = wovProperties.Tiroro.ToFrame();
      properties.Tx3P3 = wovProperties.Tx3p3.ToFrame();
      properties.Tflwp = wovProperties.Tflwp.ToFrame();
      properties.InPosCar = wovProperties.InPosCar.ToNullableValue();
      properties.InPosOri = wovProperties.InPosOri.ToNullableValue();
      properties.LengthA = wovProperties.LengthA.ToNullableValue();
      properties.LengthB = wovProperties.LengthB.ToNullableValue();
      properties.Dh4 = wovProperties.Dh4.ToDHart();
      properties.Dh5 = wovProperties.Dh5.ToDHart();
      properties.WarmupTime = wovProperties.WarmupTime.ToNullableValue();
      properties.WarmupRedVel = wovProperties.WarmupRedVel.ToNullableValue();
      properties.CooldownTime = wovProperties.CooldownTime.ToNullableValue();
      properties.WarmupSlewRate = wovProperties.WarmupSlewRate.ToNullableValue();
      properties.WarmupCurrLimit = wovProperties.WarmupCurrLimit.ToNullableValue();
      properties.WarmupMinFac = wovProperties.WarmupMinFac.ToNullableValue();
      properties.StTolTime = wovProperties.StTolTime.ToNullableValue();
      properties.TcSym = wovProperties.TcSym.ToNullableValue();
      properties.AccCarTool = wovProperties.AccCarTool.ToFrame();
      properties.AccCarLimit = wovProperties.AccCarLimit.ToAccCar();
      properties.AccCarStop = wovProperties.AccCarStop.ToNullableValue();
      properties.TmConVel = wovProperties.TmConVel.ToNullableValue();
      properties.AccOv = wovProperties.AccOv.ToCp();
      properties.IllegalSpeed = wovProperties.IllegalSpeed.ToNullableValue();
      properties.MonitorIllegalSpeed = wovProperties.MonitorIllegalSpeed.ToNullableValue();
      properties.InStillMa = wovProperties.InStillMa.ToNullableValue();
      properties.VelEncCo = wovProperties.VelEncCo.ToNullableValue();
      properties.TlComVal = wovProperties.TlComVal.ToNullableValue();
      properties.EmstopTime = wovProperties.EmstopTime.ToNullableValue();
      properties.SrTimeN = wovProperties.SrTimeN.ToNullableValue();
      properties.SrMaxTool = wovProperties.SrMaxTool.ToMaxTool();
      properties.A4Parallel = wovProperties.A4Parallel.ToA4Parallel();
      // Both lists are appended with only the entries present. AxisSequence skips properties that
      // do not exist, and workspaces are each converted with ToAxesWorkspace.
      properties.AxisSequence.AddRange(wovProperties.AxisSequence.ToEnumerable());
      properties.AxesWorkspaces.AddRange(wovProperties.AxesWorkspaces.ToEnumerable());

      // These three helpers also get the files catalog builder, so the builder must be valid for
      // robot machines too.
      properties.SetRobCorData(wovMachine, filesCatalogBuilder);
      properties.SetControlData(wovMachine, filesCatalogBuilder);
      properties.SetMotionDriverData(wovMachine, filesCatalogBuilder);

      // A missing LDP value becomes an empty string, and blank data is skipped. Otherwise the text
      // is stored as a catalog file named LDP.xml, encoded as UTF-8 with a byte order mark.
      var ldp = wovProperties.LdpData.ToNullableValue() ?? string.Empty;
      if (!string.IsNullOrWhiteSpace(ldp))
      {
        properties.LoadData = filesCatalogBuilder.Add("LDP.xml", ldp.GetUtf8Bytes(true));
      }

      if (wovProperties.MachineMontageVariants.Exists)
      {
        // Null when the floor, ceiling and wall names are all blank.
        properties.OtherOrientations = wovProperties.MachineMontageVariants.Value.ToMachineMontageOrientationNames();
      }

      if (wovProperties.DeltaWorkspace.Exists)
      {
        properties.DeltaWorkspace = wovProperties.DeltaWorkspace.Value.ToMachineDeltaWorkspace();
      }

      if (wovProperties.DenavitHartenbergParameters.Exists)
      {
        properties.DhParameters = wovProperties.DenavitHartenbergParameters.Value.ToMachineDenavitHartenbergParameters();
      }

      // The first node group supplies the main axis model and the second the wrist axis model.
      // With fewer groups, the matching field keeps its default, and groups beyond the second are
      // ignored.
      if (wovMachine.KinematicNodeGroups.Count >= 1)
      {
        var nodeGroupParameters = new KinematicNodeGroupParametersKrc(wovMachine.KinematicNodeGroups[0].GetPropertiesAccessor(), DummyRightsManager.Instance, null);
        properties.MainAxisModelType = nodeGroupParameters.MainAxisModel.ToMainAxisModelType();
      }

      if (wovMachine.KinematicNodeGroups.Count >= 2)
      {
        var nodeGroupParameters = new KinematicNodeGroupParametersKrc(wovMachine.KinematicNodeGroups[1].GetPropertiesAccessor(), DummyRightsManager.Instance, null);
        properties.WristAxisModelType = nodeGroupParameters.WristAxisModel.ToWristAxisModelType();
      }

      properties.SingulPos1 = wovProperties.SingulPos1.ToNullableValue();
      properties.SingulPos2 = wovProperties.SingulPos2.ToNullableValue();
      properties.SingulPos3 = wovProperties.SingulPos3.ToNullableValue();

      // Populate Eko
      var eko = wovMachine.PropertiesRoot.GetValue<string>(@"Mada\Model\Eko");
      // Same base64 protobuf pattern as the dynamic transformation. A null or empty string leaves
      // EkoProperties null.
      properties.EkoProperties = !string.IsNullOrEmpty(eko) ? EkoProperties.Parser.ParseFrom(ByteString.FromBase64(eko)) : null;

      // Populate MotionMode
      var motionMode = wovMachine.PropertiesRoot.GetValue<string>(@"Mada\Model\MotionModes");
      properties.MotionModes = !string.IsNullOrEmpty(motionMode) ? MotionModes.Parser.ParseFrom(ByteString.FromBase64(motionMode)) : null;

      // An unknown or missing counterbalancing string yields Unspecified instead of an error.
      properties.CounterbalancingType = wovMachine.GetCounterBalancingyType();
      properties.DefaultFlangeLoadData = wovMachine.GetDefaultFlangeLoadData();
      properties.StaticRigidBody = wovMachine.GetStaticRigidBody();

      // Null when no platform data exists. Otherwise the platform is parsed from XML, and
      // DynamicData is only created then.
      var platform = wovProperties.GetPlatform();
      if (platform != null)
      {
        properties.DynamicData = new MachineDynamicData { Platform = platform };
      }

      return properties;
    }

    /// <summary>
    /// Converts a WOV machine to a <see cref="MachineTransformation"/> object.
    /// </summary>
    /// <param name="wovMachine">A WOV machine.</param>
    /// <returns>A <see cref="MachineTransformation"/> object.</returns>
    public static MachineTransformation ToTransformation(this IKinematicMachine wovMachine)
    {
      var trafo = wovMachine.PropertiesRoot.GetValue<string>(@"Mada\Model\Transformation");
      // Create transformation
      // Explanation:
      // This statement decides whether a robot set in the viewer will override an existing robot with the same name in the catalog
      // On one hand check whether the robot is from catalog (old robot), description = null or empty.
      // On the other hand check whether robot is set from(valuable) viewer
      // New robot from viewer is settled by two cases:
      // 1. a new robot with such name doesn't exist in catalog. In this case new robot add to the description, then trafo != null.
      // 2. a robot with such name exits in catalog. It set to default and overrides trafo = null
      // In the case a robot is submitted by viewer, the xml description is null or empty
      var transformation = !string.IsNullOrEmpty(trafo) ? MachineTransformation.Parser.ParseFrom(ByteString.FromBase64(trafo)) : new MachineTransformation();

      // Transfer to description
      var root = wovMachine.GeometricStates[0].Offset.ToFrame();
      if (!root.Equals(new Frame()))
      {
        transformation.Root = root;
      }

      // External kinematic specific
      if (wovMachine.GetMachineType() == MachineType.ExternalKinematic)
      {
        // For an external kinematic, any axes from the decoded transformation are replaced by one
        // frame per kinematic node.
        transformation.Axes.Clear();
        transformation.Axes.AddRange(wovMachine.ToExternalKinematicTransformationFrames());

        // The flange and measurement pin come from the last node only. With no nodes, both keep
        // what the decoded transformation held.
        var lastNode = wovMachine.KinematicNodes.LastOrDefault();
        if (lastNode != null)
        {
          BelneVel.Atoms.Kinematic.Frame? offset = lastNode.GetBaseFrame();
          if (offset.HasValue)
          {
            transformation.Flange = offset.Value.ToFrame();
          }

          var measurementPinTcp = lastNode.GetMeasurementPinTcp();
          // The measurement pin is set explicitly to null when the last node has none, overwriting
          // any decoded value.
          transformation.MeasurementPin = measurementPinTcp != null ? measurementPinTcp.Offset.ToFrame() : null;
        }
      }

      // Returns null when nothing was decoded or derived, so single-trafo variants without data
      // carry no transformation.
      if (!transformation.Equals(new MachineTransformation()))
      {
        return transformation;
      }

      return null;
    }

    /// <summary>
    /// Gets all transformations of a multi trafo machine.
    /// </summary>
    /// <param name="wovMachine">A multi trafo machine.</param>
    /// <returns>A list of transformations.</returns>
    public static IList<MachineTransformation> ToTransformations(this IKinematicMachine wovMachine)
    {
      // Only ExternalKinematic machines are accepted. Every other type throws
      // InvalidOperationException, which ToMachineVariant lets propagate.
      if (wovMachine.GetMachineType() != MachineType.ExternalKinematic)
      {
        throw new InvalidOperationException("Multi trafo robots not supported.");
      }

      var result = new List<MachineTransformation>();
      var endNodes = wovMachine.GetEndNodes();
      var allNodes = wovMachine.KinematicNodes;
      // Each end node yields one transformation. Its axes are the node chain from
      // GetPreviousNodesAndSelf, its flange is the end node's flange base, and its measurement pin
      // is the end node's own.
      foreach (var kinematic in endNodes)
      {
        var transformation = new MachineTransformation();
        // Add base frames of previous physical objects
        var previousNodes = kinematic.GetPreviousNodesAndSelf();

        transformation.Axes.AddRange(previousNodes.ToExternalKinematicTransformationFrames());

        var offset = kinematic.GetBaseFrame();
        if (offset.HasValue)
        {
          transformation.Flange = offset.Value.ToFrame();
        }

        var measurementPinTcp = kinematic.GetMeasurementPinTcp();
        transformation.MeasurementPin = measurementPinTcp != null ? measurementPinTcp.Offset.ToFrame() : null;

        transformation.MultiTransformationData = new MultiTransformationData();
        transformation.MultiTransformationData.NamePostfix = kinematic.GetTransformationNamePostfix();
        // Each chain node is stored as its 1-based position in the machine's node list. For
        // example, with nodes n0..n3, a chain n0, n1, n3 gives the sequence 1, 2, 4.
        transformation.MultiTransformationData.AxisSequence.AddRange(previousNodes.Select(n => allNodes.IndexOf(n) + 1));
        result.Add(transformation);
      }

      return result;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Float values are widened to double. Like the overloads below, a property that does not exist
    /// gives null.
    /// </summary>
    internal static double? ToNullableDoubleValue(this IProperty<float> prop)
    {
      return prop.Exists ? prop.Value : null;
    }

    internal static int? ToNullableValue(this IProperty<int> prop)
    {
      return prop.Exists ? prop.Value : null;
    }

    internal static uint? ToNullableValue(this IProperty<uint> prop)
    {
      return prop.Exists ? prop.Value : null;
    }

    internal static string ToNullableValue(this IProperty<string> prop)
    {
      return prop.Exists ? prop.Value : null;
    }

    internal static double? ToNullableValue(this IProperty<double> prop)
    {
      return prop.Exists ? prop.Value : null;
    }

    internal static bool? ToNullableValue(this IProperty<bool> prop)
    {
      return prop.Exists ? prop.Value : null;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Null when the node has no matching geometric frame. Otherwise it is that frame's offset.
    /// </summary>
    private static BelneVel.Atoms.Kinematic.Frame? GetBaseFrame(this IKinematicNode node, string name = FlangeBaseName)
    {
      return node.GetBaseGeometricFrame(name)?.Offset;
    }

    /// <summary>
    /// The default name is resolved by the IsFlangeBase flag, so a frame marked as flange base is
    /// found whatever its display name. Any other name must match DisplayName exactly, and the
    /// first match wins.
    /// </summary>
    private static IGeometricFrame GetBaseGeometricFrame(this IKinematicNode node, string name = FlangeBaseName)
    {
      if (name == FlangeBaseName)
      {
        return node.GeometricFrames.FirstOrDefault(t => t.IsFlangeBase());
      }

      return node.GeometricFrames.FirstOrDefault(gf => gf.DisplayName == name);
    }

    private static CounterbalancingType GetCounterBalancingyType(this IKinematicMachine wovMachine)
    {
      var counterBalancingType = wovMachine.PropertiesRoot.GetValue<string>(@"Mada\Model\CounterbalancingType");

      // Parsing ignores case. An empty string, or text that names no member, yields Unspecified
      // instead of throwing.
      return string.IsNullOrEmpty(counterBalancingType) || !Enum.TryParse(counterBalancingType, true, out CounterbalancingType counterbalancingType)
               ? CounterbalancingType.Unspecified
               : counterbalancingType;
    }

    /// <summary>
    /// The stored value is a base64 protobuf LoadData. An empty or missing string returns null.
    /// </summary>
    private static LoadData GetDefaultFlangeLoadData(this IKinematicMachine wovMachine)
    {
      var defaultFlangeLoadData = wovMachine.PropertiesRoot.GetValue<string>(@"Mada\Model\DefaultFlangeLoadData");

      if (string.IsNullOrEmpty(defaultFlangeLoadData))
      {
        return null;
      }

      return LoadData.Parser.ParseFrom(ByteString.FromBase64(defaultFlangeLoadData));
    }

    /// <summary>
    /// Same decoding as GetDefaultFlangeLoadData, read from the StaticRigidBody path.
    /// </summary>
    private static LoadData GetStaticRigidBody(this IKinematicMachine wovMachine)
    {
      var staticRigidBody = wovMachine.PropertiesRoot.GetValue<string>(@"Mada\Model\StaticRigidBody");

      if (string.IsNullOrEmpty(staticRigidBody))
      {
        return null;
      }

      return LoadData.Parser.ParseFrom(ByteString.FromBase64(staticRigidBody));
    }

    private static IGeometricTcp GetMeasurementPinTcp(this IKinematicNode node)
    {
      // Returns the first tool TCP flagged as a measurement pin, or null.
      return node.ToolsTcp.FirstOrDefault(t => t.IsMeasurementPin());
    }

    private static Platform GetPlatform(this IKinematicMachineParametersKrc parameters)
    {
      if (parameters == null || !parameters.DynamicModelPlatformData.Exists)
      {
        return null;
      }

      // Malformed XML makes XElement.Parse throw, and the exception reaches ToRobotProperties.
      return new PlatformElement(XElement.Parse(parameters.DynamicModelPlatformData.Value)).ToPlatform();
    }

    private static byte[] GetUtf8Bytes(this string value, bool withBom)
    {
      var raw = Encoding.UTF8.GetBytes(value);
      // With withBom set, the UTF-8 preamble from Encoding.UTF8.GetPreamble is placed before the
      // encoded text. Otherwise the raw bytes are returned.
      return withBom ? Encoding.UTF8.GetPreamble().Concat(raw).ToArray() : raw;
    }

    private static A4Parallel ToA4Parallel(this IProperty<BelneVel.MadaConfiguration.KrcTypes.A4Parallel> prop)
    {
      // A missing property maps to Undefined. Any value besides the three handled cases throws
      // ArgumentOutOfRangeException.
      if (!prop.Exists)
      {
        return A4Parallel.Undefined;
      }

      switch (prop.Value)
      {
        case BelneVel.MadaConfiguration.KrcTypes.A4Parallel.NotParallel:
          return A4Parallel.A4ParallelInactive;
        case BelneVel.MadaConfiguration.KrcTypes.A4Parallel.Parallel:
          return A4Parallel.A4ParallelActive;
        case BelneVel.MadaConfiguration.KrcTypes.A4Parallel.SpecialKinematic:
          return A4Parallel.SpecialKinematic;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private static AccCar ToAccCar(this IProperty<BelneVel.MadaConfiguration.KrcTypes.AccCar> prop)
    {
      if (!prop.Exists)
      {
        return null;
      }

      // All six components and the ABS value are copied directly. A missing property gives null.
      return new AccCar { X = prop.Value.X, Y = prop.Value.Y, Z = prop.Value.Z, A = prop.Value.A, B = prop.Value.B, C = prop.Value.C, Abs = prop.Value.ABS };
    }

    private static AxesWorkspace ToAxesWorkspace(this IAxesWorkspace value)
    {
      // Name and workspace number may be null, and a missing mode becomes BoxMode.Undefined.
      return new AxesWorkspace { Name = value.Name.ToNullableValue(), WorkspaceNumber = value.WorkspaceNumber.ToNullableValue(), Mode = value.Mode.ToBoxMode() };
    }

    private static BoxMode ToBoxMode(this IProperty<BelneVel.MadaConfiguration.KrcTypes.BoxMode> prop)
    {
      // A missing mode maps to Undefined. Each of the five known modes maps to its counterpart,
      // and any other value throws.
      if (!prop.Exists)
      {
        return BoxMode.Undefined;
      }

      switch (prop.Value)
      {
        case BelneVel.MadaConfiguration.KrcTypes.BoxMode.Off:
          return BoxMode.Off;
        case BelneVel.MadaConfiguration.KrcTypes.BoxMode.Inside:
          return BoxMode.Inside;
        case BelneVel.MadaConfiguration.KrcTypes.BoxMode.Outside:
          return BoxMode.Outside;
        case BelneVel.MadaConfiguration.KrcTypes.BoxMode.InsideSop:
          return BoxMode.InsideStop;
        case BelneVel.MadaConfiguration.KrcTypes.BoxMode.OutsideStop:
          return BoxMode.OutsideStop;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private static Cp ToCp(this IProperty<BelneVel.MadaConfiguration.KrcTypes.CP> prop)
    {
      if (!prop.Exists)
      {
        return null;
      }

      // The three components are copied. A missing property gives null.
      return new Cp { CpValue = prop.Value.Cp, Ori1 = prop.Value.Ori1, Ori2 = prop.Value.Ori2 };
    }

    private static DHart ToDHart(this IProperty<BelneVel.MadaConfiguration.KrcTypes.DHart> prop)
    {
      if (!prop.Exists)
      {
        return null;
      }

      return new DHart { A = prop.Value.A, D = prop.Value.D, Alpha = prop.Value.Alpha };
    }

    private static IEnumerable<T> ToEnumerable<T>(this IPropertiesList<IProperty<T>> propertiesList)
    {
      // Only entries whose property exists are yielded, so the result can be shorter than the
      // source list.
      return from property in propertiesList where property.Exists select property.Value;
    }

    private static IEnumerable<AxesWorkspace> ToEnumerable(this IPropertiesNodeList<IAxesWorkspace> propertiesList)
    {
      // Lazy: each workspace is converted only when the caller's AddRange enumerates it.
      foreach (var property in propertiesList)
      {
        yield return property.ToAxesWorkspace();
      }
    }

    private static Frame ToFrame(this IProperty<BelneVel.Atoms.Kinematic.Frame> prop)
    {
      // A missing frame property gives null instead of a zero frame.
      return prop.Exists ? prop.Value.ToFrame() : null;
    }

    private static Frame ToFrame(this BelneVel.Atoms.Kinematic.Frame value)
    {
      // Copies the three positions and three angles one to one into the model frame.
      return new Frame { X = value.X, Y = value.Y, Z = value.Z, A = value.A, B = value.B, C = value.C };
    }

    private static IndividualMames ToIndividualMames(this IProperty<BelneVel.MadaConfiguration.KrcTypes.IndividualMames> prop)
    {
      if (!prop.Exists)
      {
        // A missing property gives Undefined. NONE, RDC and HD are mapped, and any other value
        // throws with the value attached.
        return IndividualMames.Undefined;
      }

      var value = prop.Value;
      switch (value)
      {
        case BelneVel.MadaConfiguration.KrcTypes.IndividualMames.NONE:
          return IndividualMames.None;
        case BelneVel.MadaConfiguration.KrcTypes.IndividualMames.RDC:
          return IndividualMames.Rdc;
        case BelneVel.MadaConfiguration.KrcTypes.IndividualMames.HD:
          return IndividualMames.Hd;
        default:
          throw new ArgumentOutOfRangeException(nameof(value), value, null);
      }
    }

    private static KinematicClass ToKinematicClass(this IProperty<BelneVel.MadaConfiguration.KrcTypes.KinematicClass> prop)
    {
      if (!prop.Exists)
      {
        // A missing property gives Undefined. The five known classes map by hand, with DELTA_KIN
        // becoming Delta, and any other value throws.
        return KinematicClass.Undefined;
      }

      var kinematicClass = prop.Value;
      switch (kinematicClass)
      {
        case BelneVel.MadaConfiguration.KrcTypes.KinematicClass.STANDARD:
          return KinematicClass.Standard;
        case BelneVel.MadaConfiguration.KrcTypes.KinematicClass.SPECIAL:
          return KinematicClass.Special;
        case BelneVel.MadaConfiguration.KrcTypes.KinematicClass.TEST:
          return KinematicClass.Test;
        case BelneVel.MadaConfiguration.KrcTypes.KinematicClass.NONE:
          return KinematicClass.None;
        case BelneVel.MadaConfiguration.KrcTypes.KinematicClass.DELTA_KIN:
          return KinematicClass.Delta;
        default:
          throw new ArgumentOutOfRangeException(nameof(kinematicClass), kinematicClass, null);
      }
    }

    private static MachineMountingOrientation ToMachineMontageOrientation(this string value)
    {
      // Enum.Parse is case-sensitive here. A string that names no orientation throws
      // ArgumentException before the switch runs.
      switch ((KrcTypes.MachineOrientation)Enum.Parse(typeof(KrcTypes.MachineOrientation), value))
      {
        case KrcTypes.MachineOrientation.Custom:
          return MachineMountingOrientation.Custom;
        case KrcTypes.MachineOrientation.Floor:
          return MachineMountingOrientation.Floor;
        case KrcTypes.MachineOrientation.Ceiling:
          return MachineMountingOrientation.Ceiling;
        case KrcTypes.MachineOrientation.Wall:
          return MachineMountingOrientation.Wall;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private static MachineMountingOrientationNames ToMachineMontageOrientationNames(this KrcTypes.MachineMontageVariantsInfo value)
    {
      // If all three names are blank, there are no other orientations and null is returned.
      if (string.IsNullOrWhiteSpace(value.Floor) &&
        string.IsNullOrWhiteSpace(value.Ceiling) &&
        string.IsNullOrWhiteSpace(value.Wall))
      {
        return null;
      }

      // Each orientation name is copied only when it is non-blank, so blank entries stay unset.
      var result = new MachineMountingOrientationNames();
      if (!string.IsNullOrWhiteSpace(value.Floor))
      {
        result.Floor = value.Floor;
      }

      if (!string.IsNullOrWhiteSpace(value.Ceiling))
      {
        result.Ceiling = value.Ceiling;
      }

      if (!string.IsNullOrWhiteSpace(value.Wall))
      {
        result.Wall = value.Wall;
      }

      return result;
    }

    private static DeltaWorkspace ToMachineDeltaWorkspace(this BelneVel.MadaConfiguration.KrcTypes.DeltaWorkspace value)
    {
      // Unlike the other enum mappers, an unmatched switch value becomes Undefined instead of
      // throwing.
      DeltaWorkspaceMode ToDeltaWorkspaceMode(KrcTypes.OnOffSwitch candidate)
      {
        switch (candidate)
        {
          case KrcTypes.OnOffSwitch.On:
            return DeltaWorkspaceMode.On;
          case KrcTypes.OnOffSwitch.Off:
            return DeltaWorkspaceMode.Off;
          default:
            return DeltaWorkspaceMode.Undefined;
        }
      }

      return new DeltaWorkspace { R1 = value.R1, R2 = value.R2, Z1 = value.Z1, Z2 = value.Z2, Z3 = value.Z3, Mode = ToDeltaWorkspaceMode(value.Mode) };
    }

    private static DenavitHartenbergParameters ToMachineDenavitHartenbergParameters(this string value)
    {
      // The string is a base64 protobuf message. A null input returns null.
      var serialized = value != null ? DenavitHartenbergParameters.Parser.ParseFrom(ByteString.FromBase64(value)) : null;
      if (serialized == null)
      {
        return null;
      }

      // A new message is built, and each repeated field is filled by adding all items from the
      // decoded message through collection initializers.
      return new DenavitHartenbergParameters
      {
        A = { serialized.A },
        Alpha = { serialized.Alpha },
        D = { serialized.D },
        Eldh = { serialized.Eldh },
        Pdh1Ro = { serialized.Pdh1Ro },
        Pwpdhn = { serialized.Pwpdhn },
        Rdh1Ro = { serialized.Rdh1Ro },
        Rwpdhn = { serialized.Rwpdhn },
        Theta = { serialized.Theta }
      };
    }

    private static Landalia.MachineConfig.Model.MainAxisModelType ToMainAxisModelType(this IProperty<BelneVel.AtomsServices.KinematicMachineServices.MainAxisModelType> prop)
    {
      if (!prop.Exists)
      {
        return Landalia.MachineConfig.Model.MainAxisModelType.UNKNOWN;
      }

      // Maps by member name, ignoring case. A source name with no matching target member throws
      // ArgumentException.
      return (Landalia.MachineConfig.Model.MainAxisModelType)Enum.Parse(typeof(Landalia.MachineConfig.Model.MainAxisModelType), prop.Value.ToString(), true);
    }

    private static MaxTool ToMaxTool(this IProperty<BelneVel.MadaConfiguration.KrcTypes.MaxTool> prop)
    {
      if (!prop.Exists)
      {
        return null;
      }

      // All six load and tool values are copied. A missing property gives null.
      return new MaxTool
      {
        LoadCmR = prop.Value.LoadCmR,
        LoadCmZ = prop.Value.LoadCmZ,
        LoadJ = prop.Value.LoadJ,
        LoadM = prop.Value.LoadM,
        ToolR = prop.Value.ToolR,
        ToolZ = prop.Value.ToolZ
      };
    }

    private static Landalia.MachineConfig.Model.WristAxisModelType ToWristAxisModelType(this IProperty<BelneVel.AtomsServices.KinematicMachineServices.WristAxisModelType> prop)
    {
      if (!prop.Exists)
      {
        return Landalia.MachineConfig.Model.WristAxisModelType.UNKNOWN;
      }

      // Each value is mapped explicitly, not by name as in ToMainAxisModelType. For example,
      // WHH1_800_NH_2 becomes WHH1_800_3. Unlisted values throw.
      switch (prop.Value)
      {
        case BelneVel.AtomsServices.KinematicMachineServices.WristAxisModelType.Whh2_650:
          return Landalia.MachineConfig.Model.WristAxisModelType.WHH2_650;
        case BelneVel.AtomsServices.KinematicMachineServices.WristAxisModelType.WHH1_800:
          return Landalia.MachineConfig.Model.WristAxisModelType.WHH1_800;
        case BelneVel.AtomsServices.KinematicMachineServices.WristAxisModelType.WHH1_800_NH:
          return Landalia.MachineConfig.Model.WristAxisModelType.WHH1_800_NH;
        case BelneVel.AtomsServices.KinematicMachineServices.WristAxisModelType.WHH1_350:
          return Landalia.MachineConfig.Model.WristAxisModelType.WHH1_350;
        case BelneVel.AtomsServices.KinematicMachineServices.WristAxisModelType.WHH1_350_NH:
          return Landalia.MachineConfig.Model.WristAxisModelType.WHH1_350_NH;
        case BelneVel.AtomsServices.KinematicMachineServices.WristAxisModelType.WHH1_800_NH_2:
          return Landalia.MachineConfig.Model.WristAxisModelType.WHH1_800_3;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    #endregion
  }
}
