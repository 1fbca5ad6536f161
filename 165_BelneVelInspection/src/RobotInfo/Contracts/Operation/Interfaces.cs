using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl2.Contracts;
using System.Collections.Generic;

namespace BelneVel.Inspection.RobotInfo.Contracts.Operation
{
  /// <summary>
  /// Interface for accessing the current external variables necessary to generate the inspection report.
  /// </summary>
  public interface IConfigDatDataProvider
  {
    IKrlDatModel ConfigDatModel { get; }

    Frame GetBaseData(int baseNumber);

    string GetBaseIdentifier(int baseNumber);

    /// <summary>
    /// NotNull: implementations return empty text rather than null, and callers need no null check.
    /// </summary>
    [NotNull]
    string GetBaseName(int baseNumber);

    int GetBasesSize();

    /// <summary>
    /// NotNull, like the base name.
    /// </summary>
    [NotNull]
    string GetBaseType(int baseNumber);

    int GetMachineFrameDat(int baseNumber);

    int GetMachineToolDat(int toolNumber);

    int GetMaxMachines();

    string GetToolBaseChecksum();

    Frame GetToolData(int toolNumber);

    /// <summary>
    /// May return null, unlike the tool name and type.
    /// </summary>
    [CanBeNull]
    string GetToolIdentifier(int toolNumber);

    LoadData GetToolLoadData(int toolNumber);

    /// <summary>
    /// NotNull: never null, even when no name is set.
    /// </summary>
    [NotNull]
    string GetToolName(int toolNumber);

    int GetToolsSize();

    IEnumerable<string> GetAdditionalLoadDataInstances();

    AdditionalLoadDataInformation GetAdditionalLoadData(string instance);

    /// <summary>
    /// NotNull, like the tool name.
    /// </summary>
    [NotNull]
    string GetToolType(int toolNumber);
  }

  /// <summary>
  /// Interface of XSL Transformation for Robot Configuration.
  /// </summary>
  public interface IDataProvider<out TResult>
  {
    /// <summary>
    /// Covariant, so an IDataProvider&lt;Derived&gt; can stand where an IDataProvider&lt;Base&gt;
    /// is expected.
    /// </summary>
    TResult GetData();
  }

  /// <summary>
  /// Defines a path provider interface.
  /// </summary>
  public interface IPathProvider
  {
    string GetSafeDevDescrDirectoryPath();
  }

  public interface IResourceManagerWrapper
  {
    object GetObject(string resourceKey);

    string GetString(string resourceKey);
  }

  /// <summary>
  /// Provide information for Robot Info
  /// </summary>
  public interface IRobotInfoDataProvider
  {
    RobotInfoData ProvideRobotInfoData(IObjectStore objectStore, IFileAccess fileAccess, IKrlModelManager krlModelManager,
      IContainer runTimeContainer, IDeviceController deviceController, ProjectInfo projectInfo);
  }

  /// <summary>
  /// Provide information, if any external symbol are used for a certain tool base.
  /// </summary>
  public interface IToolBaseUsageProvider
  {
    bool HasToolBaseAnyUsage(int toolBaseIndex, string symbolName);
  }
}
