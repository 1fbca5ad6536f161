/*
 * Opens a project file in an object store taken from the store manager, finds the local device
 * controller in the project's first cell, copies controllers into new catalogs, and closes or
 * deletes the project. The objectStore field is the state all of these share:
 * OpenWithFreeObjectStore sets it and Close clears it. Open (or GetLocalDeviceController, which
 * calls it) must therefore run before CreateCatalogCopy or any controller lookup. Delete closes
 * the store first and then removes the opened file together with its project-extension sibling.
 */
namespace BelneVel.WorkVisualCommonUI.OnlineAccess
{
  using System;
  using System.IO;
  using System.Linq;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;
  using Atoms;
  using Atoms.Device;
  using AtomsServices;
  using AtomsServices.Commands;
  using CoreUtil.ExceptionHandling;
  using CoreUtil.Logging;
  using JetBrains.Annotations;
  using Icon = System.Drawing.Icon;

  /// <summary>
  /// implementation project handling.
  /// </summary>
  public class ProjectHandling : IProjectHandling
  {
    /// <summary>
    /// Static, so it is shared by every instance: two callers cannot both pick the same free store
    /// between its IsOpen check and the Solution.Open call that makes it busy.
    /// </summary>
    private static readonly object lockObject = new object();

    private IOutputWindow logger;

    /// <summary>
    /// Null until Open runs. Close sets it back to null, but only when its solution was open.
    /// </summary>
    private IObjectStore objectStore;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectHandling"/> class.
    /// </summary>
    /// <param name="storeManager">The store manager.</param>
    /// <param name="logger">The logger.</param>
    public ProjectHandling(IObjectStoreManager storeManager, IOutputWindow logger)
    {
      this.Logger = logger;
      this.StoreManager = storeManager;
    }

    /// <summary>
    /// Gets or sets the logger.
    /// </summary>
    /// <value>
    /// The logger.
    /// </value>
    public IOutputWindow Logger
    {
      // If null was passed to the constructor, the shared OutputWindow instance is created on
      // first use and kept.
      get => this.logger ?? (this.logger = OutputWindow.GetInstance());
      set => this.logger = value;
    }

    /// <inheritdoc />
    public IObjectStore ObjectStore => this.objectStore;

    /// <summary>
    /// Gets or sets the store manager.
    /// </summary>
    /// <value>
    /// The store manager.
    /// </value>
    public IObjectStoreManager StoreManager { get; set; }

    /// <summary>
    /// Gets or sets the project file.
    /// </summary>
    /// <value>
    /// The project file.
    /// </value>
    protected FileInfo ProjectFile { get; private set; }

    /// <inheritdoc />
    public void Close()
    {
      // When the solution is already closed, the store reference stays set, and the next Open can
      // reuse it.
      if (this.objectStore != null && this.objectStore.Solution != null && this.objectStore.Solution.IsOpen)
      {
        this.objectStore.Solution.Close();
        this.objectStore = null;
      }
    }

    /// <summary>
    /// Create a copy of a contoller in a new catalog.
    /// </summary>
    /// <param name="localDeviceController">source of the copy.</param>
    /// <returns>
    /// controller copy.
    /// </returns>
    public IDeviceController CreateCatalogCopy(IDeviceController localDeviceController)
    {
      // Open has to be called first, because the copy needs an open solution.
      if (this.objectStore == null)
      {
        throw new InvalidOperationException("objectStore can not be null");
      }

      // A fresh GUID name gives each copy its own catalog, so repeated copies of one controller do
      // not collide.
      var newCatalog = this.objectStore.Solution.CreateCatalog(Guid.NewGuid().ToString(), CatalogMode.VersioningOff);
      IDeviceController clonedDeviceController;
      // The add and the component property copy run inside one transaction, which EndUpdate ends
      // only after both steps have finished.
      using (var transaction = new OsTrans(this.objectStore, "AddControllerToCatalog"))
      {
        clonedDeviceController = (IDeviceController)newCatalog.Add((IObject)localDeviceController);
        this.CopyControllerComponentProperties(localDeviceController, clonedDeviceController);
        transaction.EndUpdate();
      }

      // External directories are copied after the transaction has ended and the clone exists in
      // the new catalog.
      ExternalFilesUtilities.CopyDirectoriesFromCatalog(localDeviceController, clonedDeviceController);
      return clonedDeviceController;
    }

    private void CopyControllerComponentProperties(IDeviceController sourceController, IDeviceController targetController)
    {
      // Components are matched by position, so the clone must list its components in the same
      // order as the source.
      for (int i = 0; i < sourceController.ControllerComponents.Count; i++)
      {
        var sourceComponent = sourceController.ControllerComponents[i];
        var targetComponent = targetController.ControllerComponents[i];
        this.CopyName(sourceComponent, targetComponent);
        this.CopyIcon(sourceComponent, targetComponent);
      }
    }

    private void CopyName(IControllerComponent sourceComponent, IControllerComponent targetComponent)
    {
      targetComponent.SetDefaultName(sourceComponent.DefaultName());
    }

    private void CopyIcon(IControllerComponent original, IControllerComponent newObject)
    {
      // The icon is copied only when all three checks pass: a common resource service exists, the
      // name ends in ".ico" in any case, and the value is an Icon. For example, "Base.ICO" is
      // copied, but "base.png" is skipped.
      if (DomainObjectsHelper.CommonResourceService == null)
      {
        return;
      }

      object value = DefaultImageAttribute.GetValue(original);
      string imageName = DefaultImageAttribute.GetName(original);
      if (imageName == null || !imageName.EndsWith(".ico", StringComparison.InvariantCultureIgnoreCase))
      {
        return;
      }

      if (!(value is Icon icon))
      {
        return;
      }

      newObject.Image = new ImageItem(icon, imageName);
    }

    /// <inheritdoc />
    public virtual void Delete()
    {
      if (this.ProjectFile != null && this.ProjectFile.Exists)
      {
        // Read before Close, because Close nulls objectStore. When no store is set, ".wvs" is
        // used.
        string projectExtension = this.objectStore != null ? this.objectStore.Configuration.ProjectExtension : ".wvs";
        this.Close();
        this.ProjectFile.Delete();
        // For example, a downloaded "x.acz" also removes "x.wvs" next to it. If the file already
        // has that extension, it was just deleted, so File.Exists is false.
        string projectDirectory = Path.ChangeExtension(this.ProjectFile.FullName, projectExtension);
        if (File.Exists(projectDirectory))
        {
          File.Delete(projectDirectory);
        }
      }
    }

    /// <summary>
    /// Gets the local device controller by opening the project file.
    /// </summary>
    /// <param name="projectFile">The project file.</param>
    /// <returns>The local device controller.</returns>
    public IDeviceController GetLocalDeviceController(FileInfo projectFile)
    {
      this.Logger.Info("Extracting local device controller in {0}", projectFile.FullName);
      this.Open(projectFile);
      return this.GetController();
    }

    /// <summary>
    /// Opens the specified projectFile.
    /// </summary>
    /// <param name="projectFile">The projectFile.</param>
    /// <exception cref="ArgumentNullException">projectFile.</exception>
    /// <exception cref="LocalizableException">If the project file does not exist.</exception>
    public void Open([NotNull] FileInfo projectFile)
    {
      if (projectFile == null)
      {
        throw new ArgumentNullException(nameof(projectFile));
      }

      if (!projectFile.Exists)
      {
        // The message arguments carry the full path so the localized text can name the missing
        // file.
        throw new LocalizableException(new MessageInfo(ExceptionSource.System, 815) { MessageKey = "ProjectNotFound", Message = $"Project {projectFile.FullName} was not found", MessageResource = "BelneVel.ToolBaseManagement.Properties.Resources", MessageArguments = new System.Collections.Generic.List<string> { projectFile.FullName } });
      }

      // Stored before the store is opened, so Delete can still remove the file if opening fails.
      this.ProjectFile = projectFile;
      this.OpenWithFreeObjectStore(projectFile);
    }

    private IDeviceController GetController()
    {
      // GetWorkingCell returns null when the solution is not open, and the null is passed on to
      // the caller.
      ICell cell = this.GetWorkingCell();
      if (cell == null)
      {
        return null;
      }

      this.Logger.Info("Found cell {0} with id {1}", cell.DisplayName, cell.Identifier);
      var devices = cell.DeviceControllers;
      this.Logger.Info("Cell contains {0} controllers", devices.Count);
      foreach (var device in devices)
      {
        this.Logger.Info("   {0}", device.DisplayName);
      }

      return this.GetLocalDeviceController(cell);
    }

    private IDeviceController GetLocalDeviceController(ICell cell)
    {
      if (cell == null)
      {
        return null;
      }

      // The stored local device id is matched case-insensitively. With no id or no match, a cell
      // holding exactly one controller yields that controller. Two controllers and no id give
      // null.
      string localDeviceId = SolutionMetadataManager.GetExtendedInfoField(this.objectStore.Solution, SolutionMetadataManager.PredefinedFields.LocalDeviceId);
      var deviceControllers = cell.DeviceControllers;
      IDeviceController localDevice = null;
      if (!string.IsNullOrEmpty(localDeviceId))
      {
        localDevice = deviceControllers.FirstOrDefault(dc => string.Equals(dc.Identifier, localDeviceId, StringComparison.InvariantCultureIgnoreCase));
      }

      if (localDevice == null && deviceControllers.Count == 1)
      {
        localDevice = deviceControllers[0];
      }

      return localDevice;
    }

    private ICell GetWorkingCell()
    {
      if (!this.objectStore.Solution.IsOpen)
      {
        return null;
      }

      System.Collections.Generic.IEnumerator<ICell> cells = null;
      if (this.objectStore.Solution.WorkingProject != null)
      {
        // The working project is preferred, and the working catalog is searched only when there is
        // no working project.
        cells = this.objectStore.Solution.WorkingProject.Select<ICell>(true).GetEnumerator();
      }
      else if (this.objectStore.Solution.WorkingCatalog != null)
      {
        cells = this.objectStore.Solution.WorkingCatalog.Select<ICell>(true).GetEnumerator();
      }

      // Only the first cell found is used, and no cell gives null.
      if (cells != null && cells.MoveNext() && cells.Current != null)
      {
        return cells.Current;
      }

      return null;
    }

    private void OpenWithFreeObjectStore(FileInfo projectFile)
    {
      lock (ProjectHandling.lockObject)
      {
        // Takes the first store whose solution is not open.
        foreach (var store in this.StoreManager.Services)
        {
          if (!store.Solution.IsOpen)
          {
            this.objectStore = store;
            break;
          }
        }

        // Create runs only when no free store was found and no store is left over from an earlier
        // Open.
        if (this.objectStore == null)
        {
          this.objectStore = this.StoreManager.Create();
        }

        // Opened while still holding the lock, so the chosen store already counts as busy when the
        // next caller scans.
        this.objectStore.Solution.Open(projectFile.FullName);
      }
    }
  }
}
