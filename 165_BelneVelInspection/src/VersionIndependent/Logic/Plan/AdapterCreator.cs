/*
 * Wraps inspection plans in adapters and marks each step as installed or not. Create walks every
 * plan and step. A step counts as installed only when three checks pass: the function validator
 * accepts its function against the installed functions, its parameter definitions match the
 * installed function's, and its mapped parameters pass validation. Each plan adapter then
 * recomputes whether all its steps are installed and is marked clean before the list is returned.
 */
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using System;
using System.Collections.Generic;

namespace BelneVel.Inspection.VersionIndependent.Logic.Plan
{
  // ReSharper disable once UnusedType.Global
  public class AdapterCreator : IAdapterCreator
  {
    private readonly IInspectionFunctionValidator inspectionFunctionValidator;
    private readonly IParameterValidator parameterDefinitionsValidator;
    private readonly IInspectionLogger inspectionLogger;

    public AdapterCreator([NotNull] IInspectionFunctionValidator inspectionFunctionValidator, [NotNull] IParameterValidator parameterDefinitionsValidator, [NotNull] IInspectionLogger inspectionLogger)
    {
      if (inspectionFunctionValidator == null)
      {
        throw new ArgumentNullException(nameof(inspectionFunctionValidator));
      }

      if (parameterDefinitionsValidator == null)
      {
        throw new ArgumentNullException(nameof(parameterDefinitionsValidator));
      }

      if (inspectionLogger == null)
      {
        throw new ArgumentNullException(nameof(inspectionLogger));
      }

      this.inspectionFunctionValidator = inspectionFunctionValidator;
      this.parameterDefinitionsValidator = parameterDefinitionsValidator;
      this.inspectionLogger = inspectionLogger;
    }

    public List<InspectionPlanAdapter> Create(IEnumerable<InspectionPlan> inspectionPlans, IReadOnlyCollection<InspectionFunction> installedInspectionFunctions)
    {
      var inspectionPlanAdapters = new List<InspectionPlanAdapter>();

      foreach (var inspectionPlan in inspectionPlans)
      {
        var inspectionPlanAdapter = new InspectionPlanAdapter(inspectionPlan);

        // Step adapters are added in the plan's step order.
        foreach (var inspectionStep in inspectionPlan.InspectionSteps)
        {
          var readOnlyCollection = inspectionStep.MappedParameters;
          // Starts true, but both branches below overwrite it.
          var isInstalled = true;

          // Mapped parameters are checked only for a function that is installed and matches; any
          // other step is marked not installed without a warning.
          if (FunctionIsInstalled(inspectionStep, installedInspectionFunctions))
          {
            isInstalled = this.parameterDefinitionsValidator.ValidateMappedParameters(readOnlyCollection, inspectionStep.InspectionFunction);
            if (!isInstalled)
            {
              // One warning is logged for each step whose mapped parameters fail.
              this.inspectionLogger.WriteWarning("Not all parameter definitions are set or match the parameter count.");
            }
          }
          else
          {
            isInstalled = false;
          }

          var inspectionStepAdapter = new InspectionStepAdapter(inspectionStep, inspectionPlanAdapter, isInstalled);

          inspectionPlanAdapter.InspectionStepAdapters.Add(inspectionStepAdapter);
        }

        inspectionPlanAdapter.UpdateAreAllStepsInstalled();
        // Cleared after all steps are added and the flag recomputed, so a newly built adapter
        // reports no unsaved changes.
        inspectionPlanAdapter.IsDirty = false;
        inspectionPlanAdapters.Add(inspectionPlanAdapter);
      }

      return inspectionPlanAdapters;
    }

    /// <summary>
    /// Both the validator and the comparison of parameter definitions must pass; the comparison
    /// runs only if the validator passes.
    /// </summary>
    private bool FunctionIsInstalled(InspectionStep inspectionStep, IReadOnlyCollection<InspectionFunction> installedInspectionFunctions)
    {
      var inspectionFunctionToCheck = inspectionStep.InspectionFunction;
      var isValidFunction = this.inspectionFunctionValidator.ValidateInspectionFunction(inspectionFunctionToCheck, installedInspectionFunctions);

      var parameterDefinitionsMatch = false;
      if (isValidFunction)
      {
        var inspectionFunctionToCheckParameterCollection = inspectionFunctionToCheck.ParametersDefinitions;

        // First throws when no installed function has the same Identifier; with several matches,
        // the first one is compared.
        var installedInspectionFunction = System.Linq.Enumerable.First(installedInspectionFunctions, isf => isf.Identifier == inspectionFunctionToCheck.Identifier);
        var installedParameterDefinitions = installedInspectionFunction.ParametersDefinitions;

        parameterDefinitionsMatch = this.parameterDefinitionsValidator.ValidateParameterDefinitions(inspectionFunctionToCheckParameterCollection, installedParameterDefinitions);
      }

      return isValidFunction && parameterDefinitionsMatch;
    }
  }
}
