namespace BelneVel.DeploymentPackage.Installer.Implementation
{
  using System;
  using System.Collections.Generic;
  using BelneVel.Atoms.Device;
  using BelneVel.Contracts;
  using BelneVel.Contracts.DeviceInfoService;

  /// <summary>
  /// Base implementation of the IFileContainer interface.
  /// </summary>
  public abstract class FileContainerBase : IFileContainer
  {
    /// <summary>
    /// Gets the display name.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets the project info.
    /// </summary>
    public ProjectInfo ProjectInfo { get; set; }

    /// <summary>
    /// Gets a value indicating wheter the package installer is already disposed.
    /// </summary>
    protected bool IsDisposed { get; private set; }

    /// <summary>
    /// Gets a list of options that are part of the option package.
    /// </summary>
    /// <returns>List of option descriptions.</returns>
    public virtual IEnumerable<IOptionDescription> GetOptions()
    {
      // Returns a new empty list on each call unless overridden.
      return new List<IOptionDescription>();
    }

    /// <summary>
    /// Checks the compatibility of the given KOP file with a device.
    /// </summary>
    /// <param name="deviceInfo">
    /// The device info.
    /// </param>
    public abstract void CheckCompatibility(FullDeviceInfo deviceInfo);

    /// <summary>
    /// Checks the compatibility of the given KOP file with a device.
    /// </summary>
    /// <param name="deviceInfo">
    /// The device info.
    /// </param>
    /// <param name="factorySetup">
    /// Indicates whether the told setup is a factory setup.
    /// </param>
    public abstract void CheckCompatibility(FullDeviceInfo deviceInfo, bool factorySetup);

    /// <summary>
    /// Gets a file of the option package which can be installed.
    /// </summary>
    /// <param name="index">The index of the file.</param>
    /// <param name="rootPath">The path where the the file must be installed.</param>
    /// <returns>File information.</returns>
    public abstract System.IO.FileInfo GetFile(int index, string rootPath);

    /// <summary>
    /// Gets a list of files of the option package which can be installed.
    /// </summary>
    /// <param name="withSolution">if set to <c>true</c> [with solution].</param>
    /// <returns>
    /// List of file information.
    /// </returns>
    public abstract IEnumerable<PackageElementInfo> GetFileList(bool withSolution);

    /// <summary>
    /// Checks whether Container is complete or not.
    /// </summary>
    /// <returns>A value indicating whether container is complete or not.</returns>
    public abstract bool IsComplete();

    /// <summary>
    /// Validates the container.
    /// </summary>
    /// <param name="projectInfo">The project info.</param>
    /// <returns>
    /// A value indicating whether the options can be parsed .
    /// </returns>
    public abstract bool ValidateContainer(ProjectInfo projectInfo);

    /// <summary>
    /// Sets the activation date.
    /// </summary>
    /// <returns>
    /// Collection of all activation data.
    /// </returns>
    public virtual DateTime SetActivationDate()
    {
      // Returns the current local time and stores nothing.
      return DateTime.Now;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
    /// </param>
    protected abstract void Dispose(bool disposing);

    /// <summary>
    /// <see cref="M:System.IDisposable.Dispose"/>
    /// </summary>
    public void Dispose()
    {
      // IsDisposed is set only after Dispose(true) returns. If that call throws, the flag stays
      // false and finalization is not suppressed.
      this.Dispose(true);
      this.IsDisposed = true;
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="FileContainerBase" /> class. Finalizes this object.
    /// </summary>
    ~FileContainerBase()
    {
      // Passes false, so overrides must not touch managed objects on this path.
      this.Dispose(false);
    }
  }
}
