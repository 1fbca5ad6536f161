/*
 * Build step that runs every post processor of every extension over the platform model of one
 * controller. A map from each post processor to its extension is built once and sets both the
 * weight and the order of runs. Each run is logged in its own bracket and executes directly or
 * through TheApplication.Synchronize, depending on the extension's calling mode. Cancellations
 * pass through unchanged; other failures are rethrown as they are for built-in extensions and
 * wrapped in PlugInException otherwise.
 */
namespace BelneVel.CodeGeneration
{
 using System;
 using System.Collections.Generic;
 using System.Linq;
 using BelneVel.Atoms;
 using BelneVel.Atoms.Device;
 using BelneVel.AtomsServices.Interfaces;
 using BelneVel.AtomsServices.Interfaces.CodeGeneration;
 using BelneVel.CodeGeneration.PlugIn;
 using BelneVel.CodeGeneration.Contracts;
 using BelneVel.CodeGeneration.Properties;
 using BelneVel.AFApplicationCore;
 using BelneVel.CoreUtil.Logging;

 public class PostProcessorsStep : CodeGeneratorsStep
 {
  ICommandProvider commandProvider;
  private Dictionary<IPostProcessor<IPlatformModel>, IPlugInSource> postProcessors;

  public PostProcessorsStep(IServiceProvider serviceProvider, ExtensionManager extensionManager,
    IBaseQueries baseQueries, IDeviceController controller)
    : base(serviceProvider, extensionManager, baseQueries)
  {
    Controller = controller;
  }

  public ICommandProvider CommandProvider
  {
    get
    {
      return commandProvider ??
             (commandProvider = ServiceProvider.GetService(typeof(ICommandProvider)) as ICommandProvider);
    }
  }

  public IDeviceController Controller { get; private set; }

  public override string Message => Resources.PostProcessorHeader;

  /// <summary>
  /// One unit per post processor: two extensions with 2 and 3 post processors give 5.
  /// </summary>
  public override int PrecentualWeight => PostProcessors.Count;

  public override string Title => Resources.PostProcessorHeader;

  private Dictionary<IPostProcessor<IPlatformModel>, IPlugInSource> PostProcessors
  {
    get
    {
      if (postProcessors == null)
      {
        postProcessors = new Dictionary<IPostProcessor<IPlatformModel>, IPlugInSource>();
        foreach (var extension in ExtensionManager.Extensions)
        {
          foreach (var postProcessor in extension.PostProcessors)
          {
            // Dictionary.Add throws if the same post processor instance is listed twice, by one
            // extension or by two.
            postProcessors.Add(postProcessor, extension);
          }
        }
      }
      return postProcessors;
    }
  }

  /// <summary>
  /// Must be set before Run, since each post processor run opens a bracket on it.
  /// </summary>
  public IOutputWindow Logger { get; set; }

  public override void Run(IBuildRun buildRun)
  {
    // A controller without a model in the context is skipped.
    if (Context.Contains(Controller))
    {
      var model = Context.Get<IPlatformModel>(Controller);
      this.RunPostProcessors<IDeviceController>(model, buildRun);
    }
  }

  public override string ToString()
  {
    return "Run post processors";
  }

  private bool IsSafetyPostProcessor(IPlugInSource extension)
  {
    // Compared by exact runtime type name, not by type.
    if (extension.GetType().Name.Equals("SafetyExtensionWorkVisual"))
    {
      return true;
    }
    return false;
  }

  private void RunPostProcessors(IPostProcessor<IPlatformModel> postProcessor, IPlatformModel model, Type type)
  {
    var currentExtension = PostProcessors[postProcessor];
    // Run passes IDeviceController as the type, so this skip applies only to callers passing
    // ICell.
    if (IsSafetyPostProcessor(currentExtension) && type == typeof(ICell))
    {
      return;
    }
    using (Logger.CreateBracket(GetPostProcessorText(postProcessor)))
    {
      postProcessor.PostProcess(model);
    }
  }
  private string GetPostProcessorText(IPostProcessor<IPlatformModel> postProcessor)
  {
    var traceInfo = postProcessor as ITraceInfo;
    if (traceInfo != null)
    {
      return traceInfo.ProgressText;
    }
    return postProcessor.ToString();
  }
  private void RunPostProcessors<T>(IPlatformModel model, IBuildRun buildRun) where T : INamedDomainObject
  {
   IPlugInSource currentExtension = null;
   try
   {
    foreach (var postProcessorInfo in PostProcessors)
    {
     buildRun.EnterNextStep(this.Title, null);
     currentExtension = postProcessorInfo.Value;
     // Cancellation is checked before and after each post processor.
     buildRun.SafeCancelPoint();
     switch (this.ExtensionManager.GetMode(currentExtension))
     {
      case CallingMode.Async:
       this.RunPostProcessors(postProcessorInfo.Key, model, typeof(T));
       break;

      case CallingMode.Sync:
       TheApplication.Synchronize(new Action<IPostProcessor<IPlatformModel>, IPlatformModel, Type>(this.RunPostProcessors), postProcessorInfo.Key, model, typeof(T));
       break;

      default:
       throw new ArgumentOutOfRangeException();
     }
     buildRun.SafeCancelPoint();
    }
   }
   catch (CancelException)
   {
    // Cancellation, including RuleValidationException which derives from CancelException, is
    // rethrown without wrapping.
    throw;
   }
   catch (Exception e)
   {
    if (this.IsBuildInExtenion(currentExtension))
    {
     throw;
    }
    
    // currentExtension holds the extension that was running when the failure happened, or null if
    // the failure came before the first one.
    throw new BelneVel.AtomsServices.Interfaces.CodeGeneration.PlugInException(currentExtension == null ? "null" : currentExtension.GetType().Name, e);
   }
  }
 }
}
