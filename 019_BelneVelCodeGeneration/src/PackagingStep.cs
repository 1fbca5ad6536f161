/*
 * Build step that packages each controller's project. For every controller and platform-model pair
 * in the build context, it saves and deploys the solution for that controller into a file. It then
 * adds that file to a deployment package built from the model's profile project.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AtomsServices;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.CodeGeneration.Properties;
using BelneVel.DeploymentPackage;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.CodeGeneration
{
  public class PackagingStep : IBuildStep
  {
    public PackagingStep(IReadOnlyList<IDeviceController> controllers, IAtomsServices atomsServices,
      IObjectStore objectStore)
    {
      Controllers = controllers;
      AtomsServices = atomsServices;
      ObjectStore = objectStore;
    }
    public BuildContext Context { get; set; }

    public string Message => Resources.PakagingMessage;

    /// <summary>
    /// Ten per controller, matching the 10 passed to EnterNextStep for each pair; three controllers
    /// give 30.
    /// </summary>
    public int PrecentualWeight => Controllers.Count * 10;

    public string Title => Resources.PakagingHeader;

    private IAtomsServices AtomsServices { get; set; }

    private IReadOnlyList<IDeviceController> Controllers { get; set; }
    private IObjectStore ObjectStore { get; set; }
    public void Run(IBuildRun buildRun)
    {
      foreach (var pair in Context.Pairs<IDeviceController, IPlatformModel>())
      {
        var controller = pair.Key;
        var model = pair.Value;
        var target = new SolutionTarget();
        buildRun.EnterNextStep(null, string.Format(Resources.CreatingPackageForMessage, controller.DefaultName()),
          10);
        // The solution is built and deployed before the identifier check, so a controller skipped
        // below still has its solution saved and deployed.
        var result = target.Build(ObjectStore, controller.Identifier);
        // An empty controller or cell identifier skips only this controller, so it gets no package
        // while later controllers are still packaged.
        if (string.IsNullOrEmpty(controller.Identifier) || string.IsNullOrEmpty(AtomsServices.TheCell.Identifier))
        {
          continue;
        }
        var info = new DeviceInfo(controller.Identifier, AtomsServices.TheCell.Identifier);
        // The builder is disposed right after its single item is added.
        using (var builder = ProjectPackageBuilder.Create(model.Profile.Project, info))
        {
          builder.AddItem(result.TargetPath, result.DeploymentDescription);
        }
      }
    }
    public override string ToString()
    {
      return "Package results";
    }
  }
}
