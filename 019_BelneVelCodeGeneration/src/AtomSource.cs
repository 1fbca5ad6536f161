/*
 * Answers queries about cells, the controllers that run jobs, and the jobs and products per
 * controller, from a cache filled once on the first query by walking every cell, product and job
 * the base queries return. GetCellFor, GetJobsFor, GetMachines and GetProductsFor call
 * CheckedInitialization first, and GetUnrecognizedDevices reaches the cache through GetMachines.
 * Once filled, the cache is never rebuilt, so results reflect the model as it was at the first
 * query for the life of this instance. GetProfileFor does not touch the cache; it builds a
 * transformation profile for one controller and publishes the base queries into it.
 */
namespace BelneVel.CodeGeneration
{
  using System;
  using System.Collections.Generic;

  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.Product;
  using BelneVel.DeploymentPackage;

  /// <summary>
  /// Provides some caching for the stuff transfered from baseQueries.
  /// The transformation uses some really extensive nested loops and compares.
  /// To speed up the transformation with have to do some caching.
  /// </summary>
  public class AtomSource : IAtomSource 
  {
    private readonly IBaseQueries baseQueries;
    /// <summary>
    /// Null until the first query; IsInitialized tests it, so CheckedInitialization assigns all
    /// four caches together.
    /// </summary>
    private Dictionary<IDeviceController, ICell> deviceToCell;
    /// <summary>
    /// Controllers that execute at least one job, in first-seen order and without duplicates.
    /// </summary>
    private List<IDeviceController> machines;
    private Dictionary<IDeviceController, IList<IJob>> robotToJobs;
    /// <summary>
    /// A product is added once per job, so a product with two jobs on the same controller appears
    /// twice in that controller's list.
    /// </summary>
    private Dictionary<IDeviceController, IList<IProduct>> robotToProducts;

    [CLSCompliant(false)]
    public AtomSource(IBaseQueries baseQueries)
    {
      this.baseQueries = baseQueries;
    }

    private bool IsInitialized
    {
      get
      {
        return this.deviceToCell != null;
      }
    }

    public ICell GetCellFor(IDeviceController device)
    {
      this.CheckedInitialization();
      // Returns null for a controller that is in no cell; a controller listed in several cells
      // maps to the last cell visited.
      if (!this.deviceToCell.ContainsKey(device))
      {
        return null;
      }

      return this.deviceToCell[device];
    }

    public IList<IJob> GetJobsFor(IDeviceController machine)
    {
      this.CheckedInitialization();

      // The indexer throws KeyNotFoundException for a controller that runs no job, that is, one
      // not returned by GetMachines.
      return this.robotToJobs[machine];
    }

    public IEnumerable<IDeviceController> GetMachines()
    {
      this.CheckedInitialization();

      return this.machines;
    }

    public IList<IProduct> GetProductsFor(IDeviceController machine)
    {
      this.CheckedInitialization();

      return this.robotToProducts[machine];
    }

    [CLSCompliant(false)]
    public ITransformationProfile GetProfileFor(IDeviceController controller)
    {
      // This property set specific environmental influences
      var profileSpecificEnvironment = new UpdatableProfileSpecificEnvironment(); 

      // Reads the solution from the object store service; its connection string and metadata feed
      // the project info. An empty firmware version or controller type on the controller falls
      // back to a fixed default in the initializer below.
      var solution = (this.baseQueries.GetService(typeof(Syritia.ObjectStore.IObjectStore)) as Syritia.ObjectStore.IObjectStore).Solution;

      // Initialize the profile
      var profile = new TransformationProfile(profileSpecificEnvironment)
      {
        Project = ProjectAccess.Instance.CreatetProjectInfo(
          solution.ConnectionString,
          ((Syritia.Components.ISolutionInfoService)solution).GetMetadata(solution.ConnectionString)),
        TargetDevice = controller,
        ControllerVersion = string.IsNullOrEmpty(controller.FirmwareVersion) ? "5.5" : controller.FirmwareVersion,
        ControllerType = string.IsNullOrEmpty(controller.ControllerType) ? "KRC2" : controller.ControllerType,
        Strategy = this.baseQueries.GetStrategy(),
      };
      // Clears the path on the newly created project info, so the profile carries no project path.
      profile.Project.Path = null;

      // Stores the base queries inside the profile under BaseQueriesProvider's key, so code
      // holding only the profile can get them back with GetFrom.
      new BaseQueriesProvider().Publish(this.baseQueries, profile);

      return profile;
    }
    
    public IEnumerable<IDeviceController> GetUnrecognizedDevices()
    {
      List<IDeviceController> unrecognizedDevices = new List<IDeviceController>();
      // Walks the cells directly and compares each controller with GetMachines using ==; an
      // unrecognized controller listed in two cells is reported once per cell.
      foreach (ICell cell in this.baseQueries.Select<ICell>())
      {
        foreach (IDeviceController devController in cell.DeviceControllers)
        {
          // Check if the controller was recognized.
          bool recognized = false;
          foreach (IDeviceController machine in this.GetMachines())
          {
            if (devController == machine)
            {
              recognized = true;
            }
          }

          // If the controller wasn't recognized add it to the 
          // list of unrecognized controllers.
          if (!recognized)
          {
            unrecognizedDevices.Add(devController);
          }
        }
      }
      return unrecognizedDevices;
    }

    private void CheckedInitialization()
    {
      if (this.IsInitialized)
      {
        return;
      }

      this.robotToProducts = new Dictionary<IDeviceController, IList<IProduct>>();
      this.robotToJobs = new Dictionary<IDeviceController, IList<IJob>>();
      this.deviceToCell = new Dictionary<IDeviceController, ICell>();
      this.machines = new List<IDeviceController>();

      // Example: a cell with product P whose jobs J1 and J2 both run on controller R yields
      // machines [R], products[R] = [P, P] and jobs[R] = [J1, J2].
      foreach (ICell cell in this.baseQueries.Select<ICell>())
      {
        foreach (IDeviceController devController in cell.DeviceControllers)
        {
          this.deviceToCell[devController] = cell;
        }

        foreach (IProduct product in cell.Products)
        {
          foreach (IJob job in product.Jobs)
          {
            // Jobs without an execution resource or controller are left out, so their controller
            // does not become a machine through them.
            if (job.ExecutionResource == null || job.ExecutionResource.Controller == null)
            {
              continue;
            }

            IDeviceController deviceController = job.ExecutionResource.Controller;
            if (!this.machines.Contains(deviceController))
            {
              this.machines.Add(deviceController);
            }

            // The product and job lists are created together, which keeps both dictionaries keyed
            // by the same controllers as the machines list.
            if (!this.robotToProducts.ContainsKey(deviceController))
            {
              this.robotToProducts.Add(deviceController, new List<IProduct>());
              this.robotToJobs.Add(deviceController, new List<IJob>());
            }

            this.robotToProducts[deviceController].Add(product);
            this.robotToJobs[deviceController].Add(job);
          }
        }
      }
    }
  }
}
