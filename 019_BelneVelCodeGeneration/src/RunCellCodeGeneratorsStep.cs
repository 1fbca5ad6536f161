/*
 * Build step that runs the cell transformers of all extensions once on the cell, collecting output
 * in a fresh platform model. It then adds that model's build results to the platform model of each
 * cell controller present in the build context. Each extension with transformers gets a start
 * progress step and a finished progress step.
 */
using System;

namespace BelneVel.CodeGeneration
{
 using System.Linq;
 using BelneVel.Atoms;
 using BelneVel.CodeGeneration.Contracts;
 using BelneVel.CodeGeneration.PlugIn;
 using BelneVel.CodeGeneration.Properties;
 using BelneVel.AtomsServices.Interfaces.CodeGeneration;

 public class RunCellCodeGeneratorsStep : CodeGeneratorsStep
 {
  /// <summary>
  /// -1 marks the weight as not computed yet.
  /// </summary>
  private int weigth = -1;

  public RunCellCodeGeneratorsStep(IServiceProvider serviceProvider, ExtensionManager extensionManager, IBaseQueries baseQueries)
    : base(serviceProvider, extensionManager, baseQueries)
  {
  }

  public override int PrecentualWeight
  {
   get
   {
    if (weigth == -1)
    {
     weigth = 0;
     foreach (var factory in ExtensionManager.Extensions)
     {
      var transformers = factory.GetTransformer<ICell>();
      // Two units per cell transformer: extensions with 3 and 1 transformers give 8, computed once
      // and cached.
      weigth += transformers.Count * 2;
     }
    }
    return weigth;
   }
  }

  public override string Title
  {
   get
   {
    return Resources.RunCellCodegenerator;
   }
  }

  public override string Message
  {
   get
   {
    return Resources.RunCellCodegenerator;
   }
  }

  public override void Run(IBuildRun buildRun)
  {
   var cell = this.AtomsServices.TheCell;
   var result = RunCellTransformers(BaseQueries, cell, buildRun);
   // Controllers without a model in the context get none of the results.
   foreach (var controller in cell.DeviceControllers)
   {
    if (Context.Contains(controller))
    {
     Context.Get<IPlatformModel>(controller).AddBuildResults(result.BuildResults);
    }
   }
  }

  public override string ToString()
  {
    return "Run cell code generators";
  }

  private IPlatformModel RunCellTransformers(IBaseQueries baseQueries, ICell cell, IBuildRun buildRun)
  {
   var result = new PlatformModel { TransformationParameters = buildRun.Parameters };
   result.Profile = GetProfile(baseQueries, null);
   foreach (var extension in ExtensionManager.Extensions)
   {
    var extensionName = extension.GetType().Name;
    try
    {
     var transformers = extension.GetTransformer<ICell>().ToList();
     // Extensions without cell transformers get no progress steps.
     if (!transformers.Any())
     {
      // nothing to do for this plug in
      continue;
     }
     buildRun.EnterNextStep(
      Title,
      Translate(extensionName + "Start"));
     foreach (var transformer in transformers)
     {
            transformer.Process(cell, result);
     }
     buildRun.EnterNextStep(
      Title,
      Translate(extensionName + "Finished"));
    }
    catch (Exception e)
    {
      // The try also covers fetching transformers. Built-in extensions rethrow the original
      // exception, others are wrapped in PlugInException with the extension's type name, and the
      // remaining extensions do not run.
      if (IsBuildInExtenion(extension))
      {
        throw;
      }
      throw new PlugInException(extensionName, e);
    }
   }
   return result;
  }
 }
}
