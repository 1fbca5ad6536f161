/*
 * Adapts inspection functions from three plug-in API versions (0.2.0, 1.0.0 and 1.1.0) to one
 * version-independent model, and builds executors that run them. The constructor looks up one
 * provider component per API version. On first use, each available component is pointed at the
 * resolved root folder and its functions are fetched. Each function is converted to an
 * InspectionFunction and wrapped, with can-validate and validate delegates bound to the original
 * plug-in object, in an InspectionStepExecutorContext. The contexts of all versions are merged,
 * reduced to one per identifier (highest API version first, then highest function version) and
 * cached with their messages. GetAllInspectionFunctions, IsInspectionFunctionInstalled and
 * CreateInspectionStepExecutor all read that single cached result, so loading happens once per
 * instance. Most loading and execution failures are logged and turned into localized messages
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Step;
using BelneVel.InspectionCore.VersionIndependent.Logic.Step;
using BelneVel.InspectionCore.VersionMapping.Contracts;
using ContractsApiV0_2_0 = BelneVel.InspectionFunctionApi.V0_2_0.Contracts;
using ContractsApiV100 = BelneVel.InspectionFunctionApi.V1_0_0.Contracts;
using ContractsApiV110 = BelneVel.InspectionFunctionApi.V1_1_0.Contracts;

namespace BelneVel.InspectionCore.VersionMapping
{
    /// <summary>
    /// Implements IInspectionFunctionProvider on top of up to three version-dependent provider
    /// components. State is filled lazily: the per-version raw lists and the merged context result
    /// are computed on the first request and then reused. One instance therefore reflects the
    /// installed functions as they were at that first call.
    /// </summary>
    public class InspectionFunctionProvider : IInspectionFunctionProvider
    {
        /// <summary>
        /// Provider component for API 0.2.0, looked up in the constructor. It is null when the
        /// component framework supplies nothing of the expected interface, and that API version is
        /// then skipped during loading.
        /// </summary>
        private readonly BelneVel.InspectionCore.VersionDependent.ApiV0_2_0.Contracts.IInspectionFunctionsProviderComponent apiV020InspectionFunctionProviderComponent;
        /// <summary>
        /// Provider component for API 1.0.0; null has the same meaning as for the 0.2.0 field.
        /// </summary>
        private readonly BelneVel.InspectionCore.VersionDependent.ApiV1_0_0.Contracts.IInspectionFunctionsProviderComponent apiV100InspectionFunctionProviderComponent;
        /// <summary>
        /// Provider component for API 1.1.0. If this and the other two are all null, loading yields
        /// no contexts and a single no-functions-available message.
        /// </summary>
        private readonly BelneVel.InspectionCore.VersionDependent.ApiV1_1_0.Contracts.IInspectionFunctionsProviderComponent apiV110InspectionFunctionProviderComponent;
        /// <summary>
        /// Supplies the inspection-function root path. It is asked once for each API version, when
        /// that version's raw list is first fetched.
        /// </summary>
        private readonly IFolderResolver folderResolver;
        /// <summary>
        /// Shared logger. Every can-validate and validate delegate built below also captures it.
        /// </summary>
        private readonly IInspectionLogger inspectionLogger;
        /// <summary>
        /// Lazily filled raw 0.2.0 list. Null means it has not been fetched yet, or that the
        /// component's provider returned null; in either case the cached getter fetches again.
        /// </summary>
        private IList<ContractsApiV0_2_0.InspectionFunction> apiV020VersionDependentInspectionFunctions;
        /// <summary>
        /// Lazily filled raw 1.0.0 list; it follows the same null rule as the 0.2.0 field.
        /// </summary>
        private IList<ContractsApiV100.InspectionFunction> apiV100VersionDependentInspectionFunctions;
        /// <summary>
        /// Lazily filled raw 1.1.0 list; it follows the same null rule as the 0.2.0 field.
        /// </summary>
        private IList<ContractsApiV110.InspectionFunction> apiV110VersionDependentInspectionFunctions;
        /// <summary>
        /// Cache behind GetAllInspectionFunctions. Once set, it is returned unchanged and is not
        /// rebuilt from the context cache.
        /// </summary>
        private InspectionFunctionLoadResult cachedUniqueInspectionFunctionLoadResult;
        /// <summary>
        /// Cache of the merged, de-duplicated contexts. Both public lookups and the function-list
        /// builder reach it through GetAllInspectionStepExecutorContexts.
        /// </summary>
        private InspectionStepExecutorContextLoadResult cachedUniqueInspectionStepExecutorContextLoadResult;

        /// <summary>
        /// Converts each 1.1.0 function into a version-independent context. A function whose
        /// conversion fails is left out and its error text goes into the result's Messages, so one
        /// bad plug-in shortens the list without stopping the load. A null or empty input returns
        /// an empty result with no messages. Example: three functions, one of which reports a
        /// severity name SeverityType lacks, yield two contexts and one message.
        /// </summary>
        private static InspectionStepExecutorContextLoadResult GetAllApi110InspectionStepExecutorContexts(
            [CanBeNull] IList<ContractsApiV110.InspectionFunction> apiV110VersionDependentInspectionFunctions,
            [NotNull] IInspectionLogger logger)
        {
            var inspectionStepExecutorContextLoadResult = new InspectionStepExecutorContextLoadResult();
            // Null and empty inputs are treated alike: both return the freshly created empty
            // result.
            if (apiV110VersionDependentInspectionFunctions == null ||
                !apiV110VersionDependentInspectionFunctions.Any())
            {
                return inspectionStepExecutorContextLoadResult;
            }

            foreach (var apiV110InspectionFunction in apiV110VersionDependentInspectionFunctions)
            {
                // The result's own Messages collection is passed in, so conversion errors are
                // recorded directly on the object this method returns.
                InspectionFunction versionIndependentInspectionFunction =
                    TryCreateVersionIndependentInspectionFunction(apiV110InspectionFunction,
                        inspectionStepExecutorContextLoadResult.Messages, logger);

                // Null means the conversion failed and its message is already recorded; no context
                // is built for that function.
                if (versionIndependentInspectionFunction != null)
                {
                    // The context holds both the converted description and delegates that call the
                    // original 1.1.0 object.
                    InspectionStepExecutorContext currentVersionIndependentInspectionStepExecutorContext =
                        CreateInspectionStepExecutorContext(apiV110InspectionFunction,
                            versionIndependentInspectionFunction, logger);

                    inspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts.Add(
                        currentVersionIndependentInspectionStepExecutorContext);
                }
            }

            return inspectionStepExecutorContextLoadResult;
        }

        /// <summary>
        /// Binds one 1.1.0 function to a context. The hash code of the assembly that defines the
        /// function's runtime type is computed once here and shared by the context and both
        /// delegates. The delegates write it onto each result once they know the step has a
        /// function.
        /// </summary>
        private static InspectionStepExecutorContext CreateInspectionStepExecutorContext(
            [NotNull] ContractsApiV110.InspectionFunction apiV110VersionDependentInspectionFunction,
            [NotNull] InspectionFunction versionIndependentInspectionFunction,
            [NotNull] IInspectionLogger logger)
        {
            // GetType() yields the concrete implementing type, so the assembly is the one
            // containing that class, not necessarily the one declaring the contract type.
            int versionDependentInspectionFunctionAssemblyHashCode = Assembly
                .GetAssembly(apiV110VersionDependentInspectionFunction.GetType())
                .GetHashCode();
            // Both delegates are closures over the same function instance, hash code and logger.
            // Nothing runs against the plug-in until a step invokes them.
            var canValidateFunction = CreateCanValidateFunction(apiV110VersionDependentInspectionFunction,
                versionDependentInspectionFunctionAssemblyHashCode, logger);
            var validateFunction = CreateValidateFunction(apiV110VersionDependentInspectionFunction,
                versionDependentInspectionFunctionAssemblyHashCode, logger);

            return new InspectionStepExecutorContext(versionIndependentInspectionFunction, canValidateFunction,
                validateFunction, versionDependentInspectionFunctionAssemblyHashCode, logger);
        }

        /// <summary>
        /// Builds the can-validate delegate for a 1.1.0 function. Each call creates a context from
        /// the given container, wraps it in the function's adapter and asks CanExecuteValidation,
        /// then copies the answer and the function's messages into an
        /// InspectionStepCanValidateResult. Unlike the validate delegate, it writes no configured
        /// parameter values into this context. The result starts with CanExecuteValidation false,
        /// so any path that never reaches the plug-in's answer reports that validation cannot run.
        /// </summary>
        private static Func<InspectionStep, IContainer, InspectionStepCanValidateResult> CreateCanValidateFunction(
            [NotNull] ContractsApiV110.InspectionFunction apiV110VersionDependentInspectionFunction,
            int versionDependentInspectionFunctionAssemblyHashCode,
            [NotNull] IInspectionLogger logger)
        {
            return (versionIndependentInspectionStep, container) =>
            {
                // These defaults make early exits and exceptions report false, with an empty list
                // that later steps only append to.
                var result = new InspectionStepCanValidateResult(versionIndependentInspectionStep)
                {
                    CanExecuteValidation = false,
                    LocalizedMessages = new List<string>()
                };

                try
                {
                    // A step without a version-independent function gets only the not-available
                    // message. The hash code stays unset and the plug-in is never called.
                    if (versionIndependentInspectionStep.InspectionFunction == null)
                    {
                        result.LocalizedMessages.Add(Properties.Resources.InspectionFunctionNotAvailableMessage);
                    }
                    else
                    {
                        // The hash code is recorded before the plug-in is called, so it stays on
                        // the result even if the call below throws.
                        result.VersionDependentInspectionFunctionAssemblyHashCode =
                            versionDependentInspectionFunctionAssemblyHashCode;
                        // A new plug-in context is created on every call; nothing from earlier
                        // calls of this delegate is reused.
                        var inspectionFunctionContextv110 =
                            apiV110VersionDependentInspectionFunction.CreateInspectionFunctionContext(container);
                        var inspectionFunctionContextAdapterV110 =
                            apiV110VersionDependentInspectionFunction
                                .CreateInspectionFunctionContextAdapter(inspectionFunctionContextv110);

                        // API 1.1.0 returns an object carrying both the flag and messages, while
                        // the 1.0.0 and 0.2.0 variants receive a bare bool.
                        ContractsApiV110.InspectionFunctionCanExecuteValidationResult v110CanExecuteValidationResult =
                            apiV110VersionDependentInspectionFunction.CanExecuteValidation(
                                inspectionFunctionContextAdapterV110);

                        // A null answer from the plug-in keeps CanExecuteValidation false and adds
                        // a dedicated error message instead of throwing.
                        if (v110CanExecuteValidationResult != null)
                        {
                            result.CanExecuteValidation = v110CanExecuteValidationResult.CanExecute;

                            // The message list is optional in the 1.1.0 answer; null adds nothing.
                            if (v110CanExecuteValidationResult.Messages != null)
                            {
                                result.LocalizedMessages.AddRange(v110CanExecuteValidationResult.Messages);
                            }
                        }
                        else
                        {
                            result.LocalizedMessages.Add(
                                Properties.Resources.CanExecuteValidationReturnsNoResultErrorMessage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The log names the plug-in function and includes the full exception text,
                    // while the step result only gets a localized generic message.
                    logger.WriteError(
                        $"The CanExecuteValidation method of inspection function '{apiV110VersionDependentInspectionFunction.Name}' could not be executed. The following error occurred: '{ex}'"
                    );
                    // CanExecuteValidation keeps whatever value it held when the exception
                    // occurred.
                    result.LocalizedMessages.Add(Properties.Resources.CanExecuteValidationCouldNotBeExecutedErrorMessage);
                }

                return result;
            };
        }

        /// <summary>
        /// Builds the validate delegate for a 1.1.0 function. Each call creates a context from the
        /// container, writes the step's configured parameter values into it, wraps it in the
        /// adapter, runs Validate and turns the outcome into an InspectionStepRunResult. A failure
        /// summary quotes the severity configured on the step, not the function's default severity.
        /// Exceptions raised inside the try block are logged and become a localized message, and
        /// Succeeded keeps its last assigned value.
        /// </summary>
        private static Func<InspectionStep, IContainer, InspectionStepRunResult> CreateValidateFunction(
            [NotNull] ContractsApiV110.InspectionFunction apiV110VersionDependentInspectionFunction,
            int versionDependentInspectionFunctionAssemblyHashCode,
            [NotNull] IInspectionLogger logger)
        {
            return (versionIndependentInspectionStep, container) =>
            {
                // The run result is labelled with the name of the step's function, and starts as
                // not succeeded with an empty message list.
                var result = new InspectionStepRunResult(
                    versionIndependentInspectionStep, versionIndependentInspectionStep.InspectionFunction.Name)
                {
                    Succeeded = false,
                    LocalizedMessages = new List<string>()
                };
                // Pre-built text that puts the generic failure message and the not-available
                // message on two lines. It is used only when no 1.1.0 function object was
                // captured.
                string inspectionFunctionAvailableErrorMsg = "{0}{1}{2}".FormatInvariant(
                    Properties.Resources.ValidationFailedMessage,
                    Environment.NewLine,
                    Properties.Resources.InspectionFunctionNotAvailableMessage);

                try
                {
                    // With no version-independent function, only the not-available message is
                    // added and the plug-in is not touched.
                    if (versionIndependentInspectionStep.InspectionFunction == null)
                    {
                        result.LocalizedMessages.Add(Properties.Resources.InspectionFunctionNotAvailableMessage);
                    }
                    else
                    {
                        // Severity is read from the step configuration before the plug-in runs. It
                        // is used only to word a failed result.
                        SeverityType v110ConfiguredSeverityType =
                            versionIndependentInspectionStep.InspectionStepConfiguration.SeverityType;

                        // This early return is inside the try block; the result carries the
                        // combined message and no assembly hash code.
                        if (apiV110VersionDependentInspectionFunction == null)
                        {
                            result.LocalizedMessages.Add(inspectionFunctionAvailableErrorMsg);
                            return result;
                        }

                        // The hash code is set before any plug-in call, so it remains on the
                        // result if a later call throws.
                        result.VersionDependentInspectionFunctionAssemblyHashCode =
                            versionDependentInspectionFunctionAssemblyHashCode;
                        var inspectionFunctionContextv110 =
                            apiV110VersionDependentInspectionFunction.CreateInspectionFunctionContext(container);

                        // Configured values are written into the context before the adapter is
                        // created from it and Validate runs. The plug-in is therefore invoked
                        // after the context has received the step's parameter values.
                        SetParameterValues(versionIndependentInspectionStep.MappedParameters,
                            inspectionFunctionContextv110);

                        var inspectionFunctionContextAdapterV110 =
                            apiV110VersionDependentInspectionFunction
                                .CreateInspectionFunctionContextAdapter(inspectionFunctionContextv110);

                        ContractsApiV110.InspectionFunctionValidationResult v110ValidationResult =
                            apiV110VersionDependentInspectionFunction.Validate(inspectionFunctionContextAdapterV110);

                        // Succeeded takes the plug-in's answer directly; the messages below only
                        // describe it.
                        result.Succeeded = v110ValidationResult.Succeeded;

                        if (v110ValidationResult.Succeeded)
                        {
                            result.LocalizedMessages.Add(Properties.Resources.ValidationSucceededMessage);
                        }
                        else
                        {
                            // Example: for a failed step configured as Warning, the line is the
                            // failed text, the severity label and the localized Warning name in
                            // single quotes, joined by spaces.
                            string localizedSeverity = GetLocalizedSeverity(v110ConfiguredSeverityType);
                            result.LocalizedMessages.Add("{0} {1} '{2}'".FormatInvariant(
                                Properties.Resources.ValidationFailedMessage,
                                Properties.Resources.SeverityMessage,
                                localizedSeverity));
                        }

                        // The plug-in's own messages follow the summary line, so once this point
                        // is reached the summary comes first in the list.
                        result.LocalizedMessages.AddRange(v110ValidationResult.Messages);
                    }
                }
                catch (Exception ex)
                {
                    // Here the function name comes from the step configuration, whereas the
                    // can-validate log uses the plug-in object's Name.
                    logger.WriteError(
                        $"The validation of inspection function '{versionIndependentInspectionStep.InspectionStepConfiguration.InspectionFunctionName}' could not be executed. The following error occurred: '{ex}'"
                    );
                    // Anything appended before the exception stays in the list, ahead of this
                    // message.
                    result.LocalizedMessages.Add(Properties.Resources.ValidationCouldNotBeExecutedErrorMessage);
                }

                return result;
            };
        }

        /// <summary>
        /// Copies configured values into a 1.1.0 context by matching each mapped parameter's
        /// Identifier against the context's parameter values. The first match wins. Mapped
        /// parameters without a match are ignored, and context parameters without a mapping keep
        /// their values from context creation. Example: mappings for identifiers A and C against
        /// context values A and B set only A; B is left as created and C is dropped. An empty
        /// mapping list changes nothing.
        /// </summary>
        private static void SetParameterValues(
            [NotNull] ReadOnlyCollection<MappedParameter> mappedParameters,
            [NotNull] ContractsApiV110.InspectionFunctionContextBase inspectionFunctionContextV110)
        {
            foreach (MappedParameter mappedParam in mappedParameters)
            {
                // This is a linear search for each mapped parameter, comparing identifiers with
                // ==.
                ContractsApiV110.InspectionFunctionParameterValue parameterValue =
                    inspectionFunctionContextV110.ParameterValues.FirstOrDefault(param =>
                        param.Parameter.Identifier == mappedParam.ParameterDefinition.Identifier);
                if (parameterValue != null)
                {
                    // The configured value is assigned as it is; no conversion to the parameter
                    // type happens here.
                    parameterValue.Value = mappedParam.ParameterConfiguration.Value;
                }
            }
        }

        /// <summary>
        /// Translates a 1.1.0 function into a version-independent InspectionFunction. It copies
        /// identity, description, both version numbers and default severity, and builds one
        /// ParameterDefinition per plug-in parameter. Any exception while reading or converting is
        /// logged and recorded in messagesToAddErrors as a localized message naming the function,
        /// and the method returns null so the caller can skip it.
        /// </summary>
        private static InspectionFunction TryCreateVersionIndependentInspectionFunction(
            [NotNull] ContractsApiV110.InspectionFunction apiV110VersionDependentInspectionFunction,
            [NotNull] ICollection<string> messagesToAddErrors,
            [NotNull] IInspectionLogger logger)
        {
            // This name is used in the error message when the failure happens before Name is read,
            // for example when the Id getter throws.
            string inspectionFunctionName = "unknown";
            try
            {
                Guid id = apiV110VersionDependentInspectionFunction.Id;
                inspectionFunctionName = apiV110VersionDependentInspectionFunction.Name;
                string description = apiV110VersionDependentInspectionFunction.Description;
                Version apiVersion = apiV110VersionDependentInspectionFunction.ApiVersion;
                Version version = apiV110VersionDependentInspectionFunction.Version;
                // The severity is converted by member name: DefaultSeverity.ToString() is parsed
                // as a SeverityType name. Members therefore match by name rather than numeric
                // value, and a name that SeverityType does not define throws and rejects the whole
                // function.
                SeverityType defaultSeverity =
                    (SeverityType) Enum.Parse(typeof(SeverityType),
                        apiV110VersionDependentInspectionFunction.DefaultSeverity.ToString());
                var inspectionFunction =
                    new InspectionFunction(id, inspectionFunctionName, description, apiVersion, version, defaultSeverity);

                // Parameters are copied in the order GetParameters yields them. A null sequence
                // makes the foreach throw, which the catch block handles.
                var parametersDefinition =
                    apiV110VersionDependentInspectionFunction.GetParameters();
                foreach (BelneVel.InspectionFunctionApi.V1_1_0.Contracts.InspectionFunctionParameter parameter in
                    parametersDefinition)
                {
                    var parameterDefinition =
                        new ParameterDefinition(parameter.Identifier, parameter.DisplayName, parameter.ParameterType,
                            parameter.DefaultValue,
                            parameter.Description);
                    // The definitions collection is filled after construction, and the object is
                    // returned only after every parameter has been copied.
                    inspectionFunction.ParametersDefinitions.Add(parameterDefinition);
                }

                return inspectionFunction;
            }
            catch (Exception ex)
            {
                logger.WriteError(
                    "Version independent inspection function could not be created. The following error occurred: '{0}'"
                        .FormatInvariant(ex)
                );
                // The resource text is formatted with the function name, or with "unknown" if the
                // name was never read.
                string inspectionFunctionErrorFormattedMessage =
                    Properties.Resources.CreateVersionIndependentInspectionFunctionErrorMessage.FormatInvariant(
                        inspectionFunctionName);
                messagesToAddErrors.Add(inspectionFunctionErrorFormattedMessage);
            }

            // Only reached after the catch block has run.
            return null;
        }

        /// <summary>
        /// Converts API 1.0.0 functions to contexts along the same path as the 1.1.0 variant:
        /// successes become contexts and failures become messages. Overload resolution selects the
        /// 1.0.0 helpers below from the static type of each list element.
        /// </summary>
        private static InspectionStepExecutorContextLoadResult GetAllApi100InspectionStepExecutorContexts(
            [CanBeNull] IList<ContractsApiV100.InspectionFunction> apiV100VersionDependentInspectionFunctions,
            [NotNull] IInspectionLogger logger)
        {
            var inspectionStepExecutorContextLoadResult = new InspectionStepExecutorContextLoadResult();
            if (apiV100VersionDependentInspectionFunctions == null ||
                !apiV100VersionDependentInspectionFunctions.Any())
            {
                return inspectionStepExecutorContextLoadResult;
            }

            foreach (var apiV100InspectionFunction in apiV100VersionDependentInspectionFunctions)
            {
                // Resolves to the ContractsApiV100 overload, which writes any conversion error
                // into this result's Messages.
                InspectionFunction versionIndependentInspectionFunction =
                    TryCreateVersionIndependentInspectionFunction(apiV100InspectionFunction,
                        inspectionStepExecutorContextLoadResult.Messages, logger);

                // A failed conversion has already been recorded as a message, so the function is
                // simply skipped.
                if (versionIndependentInspectionFunction != null)
                {
                    InspectionStepExecutorContext currentVersionIndependentInspectionStepExecutorContext =
                        CreateInspectionStepExecutorContext(apiV100InspectionFunction,
                            versionIndependentInspectionFunction, logger);

                    inspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts.Add(
                        currentVersionIndependentInspectionStepExecutorContext);
                }
            }

            return inspectionStepExecutorContextLoadResult;
        }

        /// <summary>
        /// Binds a 1.0.0 function to a context and shares its assembly hash code with both
        /// delegates. The context type is the same for every API version, so the merged list can
        /// mix versions.
        /// </summary>
        private static InspectionStepExecutorContext CreateInspectionStepExecutorContext(
            [NotNull] ContractsApiV100.InspectionFunction apiV100VersionDependentInspectionFunction,
            [NotNull] InspectionFunction versionIndependentInspectionFunction,
            [NotNull] IInspectionLogger logger)
        {
            // The hash code comes from the assembly of the concrete 1.0.0 implementation type.
            int versionDependentInspectionFunctionAssemblyHashCode = Assembly
                .GetAssembly(apiV100VersionDependentInspectionFunction.GetType())
                .GetHashCode();
            var canValidateFunction = CreateCanValidateFunction(apiV100VersionDependentInspectionFunction,
                versionDependentInspectionFunctionAssemblyHashCode, logger);
            var validateFunction = CreateValidateFunction(apiV100VersionDependentInspectionFunction,
                versionDependentInspectionFunctionAssemblyHashCode, logger);

            return new InspectionStepExecutorContext(versionIndependentInspectionFunction, canValidateFunction,
                validateFunction, versionDependentInspectionFunctionAssemblyHashCode, logger);
        }

        /// <summary>
        /// Builds the can-validate delegate for API 1.0.0. The plug-in answers with a bare bool, so
        /// the result never carries messages from the function itself, only the not-available and
        /// exception messages added here.
        /// </summary>
        private static Func<InspectionStep, IContainer, InspectionStepCanValidateResult> CreateCanValidateFunction(
            [NotNull] ContractsApiV100.InspectionFunction apiV100VersionDependentInspectionFunction,
            int versionDependentInspectionFunctionAssemblyHashCode,
            [NotNull] IInspectionLogger logger)
        {
            return (versionIndependentInspectionStep, container) =>
            {
                // The result starts as cannot-validate with an empty list, so the null-function
                // and exception paths report false.
                var result = new InspectionStepCanValidateResult(versionIndependentInspectionStep)
                {
                    CanExecuteValidation = false,
                    LocalizedMessages = new List<string>()
                };

                try
                {
                    // A step without a function gets only the not-available message, and the 1.0.0
                    // plug-in is not called.
                    if (versionIndependentInspectionStep.InspectionFunction == null)
                    {
                        result.LocalizedMessages.Add(Properties.Resources.InspectionFunctionNotAvailableMessage);
                    }
                    else
                    {
                        // The hash code is stamped before the plug-in is asked, so it survives a
                        // failure in the calls below.
                        result.VersionDependentInspectionFunctionAssemblyHashCode =
                            versionDependentInspectionFunctionAssemblyHashCode;
                        // A fresh context is built from the container on every call; no parameter
                        // values are written into it here.
                        var inspectionFunctionContextv100 =
                            apiV100VersionDependentInspectionFunction.CreateInspectionFunctionContext(
                                container);
                        var inspectionFunctionContextAdapterV100 =
                            apiV100VersionDependentInspectionFunction
                                .CreateInspectionFunctionContextAdapter(
                                    inspectionFunctionContextv100);

                        // The 1.0.0 answer is a plain bool, so unlike 1.1.0 there is no
                        // null-result case to handle.
                        bool v100CanExecuteValidationResult =
                            apiV100VersionDependentInspectionFunction.CanExecuteValidation(
                                inspectionFunctionContextAdapterV100);

                        result.CanExecuteValidation = v100CanExecuteValidationResult;
                    }
                }
                catch (Exception ex)
                {
                    // The full exception goes to the log under the plug-in's Name; the step result
                    // only gets the generic localized message.
                    logger.WriteError(
                        $"The CanExecuteValidation method of inspection function '{apiV100VersionDependentInspectionFunction.Name}' could not be executed. The following error occurred: '{ex}'"
                    );
                    result.LocalizedMessages.Add(Properties.Resources.CanExecuteValidationCouldNotBeExecutedErrorMessage);
                }

                return result;
            };
        }

        /// <summary>
        /// Builds the validate delegate for API 1.0.0. The sequence is context, parameter values,
        /// adapter, Validate, summary message, then plug-in messages, as in the 1.1.0 variant but
        /// with 1.0.0 contract types.
        /// </summary>
        private static Func<InspectionStep, IContainer, InspectionStepRunResult> CreateValidateFunction(
            [NotNull] ContractsApiV100.InspectionFunction apiV100VersionDependentInspectionFunction,
            int versionDependentInspectionFunctionAssemblyHashCode,
            [NotNull] IInspectionLogger logger)
        {
            return (versionIndependentInspectionStep, container) =>
            {
                // The result is labelled with the step's function name and defaults to failed with
                // an empty message list.
                var result = new InspectionStepRunResult(
                    versionIndependentInspectionStep, versionIndependentInspectionStep.InspectionFunction.Name)
                {
                    Succeeded = false,
                    LocalizedMessages = new List<string>()
                };
                // The combined failure and not-available text is added only when no 1.0.0 function
                // object is held by the closure.
                string inspectionFunctionAvailableErrorMsg = "{0}{1}{2}".FormatInvariant(
                    Properties.Resources.ValidationFailedMessage,
                    Environment.NewLine,
                    Properties.Resources.InspectionFunctionNotAvailableMessage);

                try
                {
                    // Missing version-independent function: the result gets only the not-available
                    // message, and no severity or plug-in lookup happens.
                    if (versionIndependentInspectionStep.InspectionFunction == null)
                    {
                        result.LocalizedMessages.Add(Properties.Resources.InspectionFunctionNotAvailableMessage);
                    }
                    else
                    {
                        // The step's configured severity, not the plug-in default, words a failed
                        // result below.
                        SeverityType v100ConfiguredSeverityType =
                            versionIndependentInspectionStep.InspectionStepConfiguration.SeverityType;

                        // Returns inside the try block without a hash code or plug-in call.
                        if (apiV100VersionDependentInspectionFunction == null)
                        {
                            result.LocalizedMessages.Add(inspectionFunctionAvailableErrorMsg);
                            return result;
                        }

                        // Recorded before the plug-in is used, so it stays on the result when a
                        // later call throws.
                        result.VersionDependentInspectionFunctionAssemblyHashCode =
                            versionDependentInspectionFunctionAssemblyHashCode;
                        var inspectionFunctionContextv100 =
                            apiV100VersionDependentInspectionFunction.CreateInspectionFunctionContext(
                                container);

                        // Values go into the 1.0.0 context before the adapter wraps it and
                        // Validate runs.
                        SetParameterValues(versionIndependentInspectionStep.MappedParameters,
                            inspectionFunctionContextv100);

                        var inspectionFunctionContextAdapterV100 =
                            apiV100VersionDependentInspectionFunction
                                .CreateInspectionFunctionContextAdapter(
                                    inspectionFunctionContextv100);

                        ContractsApiV100.InspectionFunctionValidationResult v100ValidationResult =
                            apiV100VersionDependentInspectionFunction.Validate(
                                inspectionFunctionContextAdapterV100);

                        // Succeeded comes straight from the plug-in's 1.0.0 validation result.
                        result.Succeeded = v100ValidationResult.Succeeded;

                        if (v100ValidationResult.Succeeded)
                        {
                            result.LocalizedMessages.Add(Properties.Resources.ValidationSucceededMessage);
                        }
                        else
                        {
                            // An undefined severity value produces the localized unknown text
                            // rather than an exception.
                            string localizedSeverity = GetLocalizedSeverity(v100ConfiguredSeverityType);
                            result.LocalizedMessages.Add("{0} {1} '{2}'".FormatInvariant(
                                Properties.Resources.ValidationFailedMessage,
                                Properties.Resources.SeverityMessage,
                                localizedSeverity));
                        }

                        // The function's own messages are appended after the summary line.
                        result.LocalizedMessages.AddRange(v100ValidationResult.Messages);
                    }
                }
                catch (Exception ex)
                {
                    // The log uses the function name stored in the step configuration and includes
                    // the full exception text.
                    logger.WriteError(
                        $"The validation of inspection function '{versionIndependentInspectionStep.InspectionStepConfiguration.InspectionFunctionName}' could not be executed. The following error occurred: '{ex}'"
                    );
                    // Earlier messages stay in the list, and Succeeded keeps its last assigned
                    // value.
                    result.LocalizedMessages.Add(Properties.Resources.ValidationCouldNotBeExecutedErrorMessage);
                }

                return result;
            };
        }

        /// <summary>
        /// Same matching as the 1.1.0 variant for a 1.0.0 context: for each mapped parameter, the
        /// first context value with an equal Identifier receives the configured value. Unmatched
        /// entries on either side are left alone.
        /// </summary>
        private static void SetParameterValues(
            [NotNull] ReadOnlyCollection<MappedParameter> mappedParameters,
            [NotNull] ContractsApiV100.InspectionFunctionContextBase inspectionFunctionContextV100)
        {
            foreach (MappedParameter mappedParam in mappedParameters)
            {
                // The search runs over the context's ParameterValues; a missing identifier yields
                // null and is skipped.
                ContractsApiV100.InspectionFunctionParameterValue parameterValue =
                    inspectionFunctionContextV100.ParameterValues.FirstOrDefault(param =>
                        param.Parameter.Identifier == mappedParam.ParameterDefinition.Identifier);
                if (parameterValue != null)
                {
                    // The configured value replaces whatever value the context was created with
                    // for that parameter.
                    parameterValue.Value = mappedParam.ParameterConfiguration.Value;
                }
            }
        }

        /// <summary>
        /// Translates a 1.0.0 function into the version-independent model, with the same fields,
        /// the same name-based severity conversion and the same failure handling as the 1.1.0
        /// variant. Failures are logged, added to messagesToAddErrors and answered with null.
        /// </summary>
        private static InspectionFunction TryCreateVersionIndependentInspectionFunction(
            [NotNull] ContractsApiV100.InspectionFunction apiV100VersionDependentInspectionFunction,
            [NotNull] ICollection<string> messagesToAddErrors,
            [NotNull] IInspectionLogger logger)
        {
            // Stays "unknown" in the error message if reading Id or Name throws.
            string inspectionFunctionName = "unknown";
            try
            {
                Guid id = apiV100VersionDependentInspectionFunction.Id;
                inspectionFunctionName = apiV100VersionDependentInspectionFunction.Name;
                string description = apiV100VersionDependentInspectionFunction.Description;
                Version apiVersion = apiV100VersionDependentInspectionFunction.ApiVersion;
                Version version = apiV100VersionDependentInspectionFunction.Version;
                // The ContractsApiV100 severity is mapped through its member name, so a name that
                // SeverityType lacks throws and lands in the catch block.
                SeverityType defaultSeverity =
                    (SeverityType) Enum.Parse(typeof(SeverityType),
                        apiV100VersionDependentInspectionFunction.DefaultSeverity.ToString());
                var inspectionFunction =
                    new InspectionFunction(id, inspectionFunctionName, description, apiVersion, version, defaultSeverity);

                var parametersDefinition =
                    apiV100VersionDependentInspectionFunction.GetParameters();
                // Every 1.0.0 parameter becomes a ParameterDefinition holding the identifier,
                // display name, type, default value and description.
                foreach (ContractsApiV100.InspectionFunctionParameter parameter in parametersDefinition)
                {
                    var parameterDefinition =
                        new ParameterDefinition(parameter.Identifier, parameter.DisplayName, parameter.ParameterType,
                            parameter.DefaultValue,
                            parameter.Description);
                    inspectionFunction.ParametersDefinitions.Add(parameterDefinition);
                }

                return inspectionFunction;
            }
            catch (Exception ex)
            {
                logger.WriteError(
                    "Version independent inspection function could not be created. The following error occurred: '{0}'"
                        .FormatInvariant(ex)
                );
                // The localized message names the function so that the load result shows which
                // plug-in was dropped.
                string inspectionFunctionErrorFormattedMessage =
                    Properties.Resources.CreateVersionIndependentInspectionFunctionErrorMessage.FormatInvariant(
                        inspectionFunctionName);
                messagesToAddErrors.Add(inspectionFunctionErrorFormattedMessage);
            }

            return null;
        }

        /// <summary>
        /// Converts API 0.2.0 functions to contexts: successes become contexts and failures become
        /// messages on the returned result. A null or empty list yields an empty result.
        /// </summary>
        private static InspectionStepExecutorContextLoadResult GetAllApi020InspectionStepExecutorContexts(
            [CanBeNull] IList<ContractsApiV0_2_0.InspectionFunction> apiV020VersionDependentInspectionFunctions,
            [NotNull] IInspectionLogger logger)
        {
            var inspectionStepExecutorContextLoadResult = new InspectionStepExecutorContextLoadResult();
            if (apiV020VersionDependentInspectionFunctions == null ||
                !apiV020VersionDependentInspectionFunctions.Any())
            {
                return inspectionStepExecutorContextLoadResult;
            }

            foreach (var apiV020InspectionFunction in apiV020VersionDependentInspectionFunctions)
            {
                // Resolves to the ContractsApiV0_2_0 overload, which writes conversion errors into
                // this result's Messages.
                InspectionFunction versionIndependentInspectionFunction =
                    TryCreateVersionIndependentInspectionFunction(apiV020InspectionFunction,
                        inspectionStepExecutorContextLoadResult.Messages, logger);

                // Functions that could not be converted produce no context.
                if (versionIndependentInspectionFunction != null)
                {
                    InspectionStepExecutorContext currentVersionIndependentInspectionStepExecutorContext =
                        CreateInspectionStepExecutorContext(apiV020InspectionFunction,
                            versionIndependentInspectionFunction, logger);

                    inspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts.Add(
                        currentVersionIndependentInspectionStepExecutorContext);
                }
            }

            return inspectionStepExecutorContextLoadResult;
        }

        /// <summary>
        /// Binds a 0.2.0 function to a context, sharing one assembly hash code between the context
        /// and both delegates.
        /// </summary>
        private static InspectionStepExecutorContext CreateInspectionStepExecutorContext(
            [NotNull] ContractsApiV0_2_0.InspectionFunction apiV020VersionDependentInspectionFunction,
            [NotNull] InspectionFunction versionIndependentInspectionFunction,
            [NotNull] IInspectionLogger logger)
        {
            // The assembly is found through the concrete runtime type of the 0.2.0 plug-in object.
            int versionDependentInspectionFunctionAssemblyHashCode = Assembly
                .GetAssembly(apiV020VersionDependentInspectionFunction.GetType())
                .GetHashCode();
            var canValidateFunction = CreateCanValidateFunction(apiV020VersionDependentInspectionFunction,
                versionDependentInspectionFunctionAssemblyHashCode, logger);
            var validateFunction = CreateValidateFunction(apiV020VersionDependentInspectionFunction,
                versionDependentInspectionFunctionAssemblyHashCode, logger);

            return new InspectionStepExecutorContext(versionIndependentInspectionFunction, canValidateFunction,
                validateFunction, versionDependentInspectionFunctionAssemblyHashCode, logger);
        }

        /// <summary>
        /// Builds the can-validate delegate for API 0.2.0. As with 1.0.0, the plug-in answers with
        /// a bool, so the only messages are the not-available and exception texts added here.
        /// </summary>
        private static Func<InspectionStep, IContainer, InspectionStepCanValidateResult> CreateCanValidateFunction(
            [NotNull] ContractsApiV0_2_0.InspectionFunction apiV020VersionDependentInspectionFunction,
            int versionDependentInspectionFunctionAssemblyHashCode,
            [NotNull] IInspectionLogger logger)
        {
            return (versionIndependentInspectionStep, container) =>
            {
                // Defaults to cannot-validate with an empty message list.
                var result = new InspectionStepCanValidateResult(versionIndependentInspectionStep)
                {
                    CanExecuteValidation = false,
                    LocalizedMessages = new List<string>()
                };

                try
                {
                    // Without a version-independent function, only the not-available message is
                    // added and the plug-in is not asked.
                    if (versionIndependentInspectionStep.InspectionFunction == null)
                    {
                        result.LocalizedMessages.Add(Properties.Resources.InspectionFunctionNotAvailableMessage);
                    }
                    else
                    {
                        // Set before the plug-in calls, so it is kept even if they throw.
                        result.VersionDependentInspectionFunctionAssemblyHashCode =
                            versionDependentInspectionFunctionAssemblyHashCode;
                        var inspectionFunctionContextv020 =
                            apiV020VersionDependentInspectionFunction.CreateInspectionFunctionContext(container);
                        var inspectionFunctionContextAdapterV020 =
                            apiV020VersionDependentInspectionFunction
                                .CreateInspectionFunctionContextAdapter(inspectionFunctionContextv020);

                        // The bool answer is copied directly into CanExecuteValidation.
                        bool v020CanExecuteValidationResult =
                            apiV020VersionDependentInspectionFunction.CanExecuteValidation(
                                inspectionFunctionContextAdapterV020);

                        result.CanExecuteValidation = v020CanExecuteValidationResult;
                    }
                }
                catch (Exception ex)
                {
                    // The 0.2.0 function's Name and the full exception go to the log.
                    logger.WriteError(
                        $"The CanExecuteValidation method of inspection function '{apiV020VersionDependentInspectionFunction.Name}' could not be executed. The following error occurred: '{ex}'"
                    );
                    result.LocalizedMessages.Add(Properties.Resources.CanExecuteValidationCouldNotBeExecutedErrorMessage);
                }

                return result;
            };
        }

        /// <summary>
        /// Builds the validate delegate for API 0.2.0: a fresh context, configured parameter
        /// values, adapter, Validate, a summary line, then the plug-in's messages.
        /// </summary>
        private static Func<InspectionStep, IContainer, InspectionStepRunResult> CreateValidateFunction(
            [NotNull] ContractsApiV0_2_0.InspectionFunction apiV020VersionDependentInspectionFunction,
            int versionDependentInspectionFunctionAssemblyHashCode,
            [NotNull] IInspectionLogger logger)
        {
            return (versionIndependentInspectionStep, container) =>
            {
                // The step's function name labels the result, which starts as failed with an empty
                // list.
                var result = new InspectionStepRunResult(
                    versionIndependentInspectionStep, versionIndependentInspectionStep.InspectionFunction.Name)
                {
                    Succeeded = false,
                    LocalizedMessages = new List<string>()
                };
                // This text is used only when the closure holds no 0.2.0 function object.
                string inspectionFunctionAvailableErrorMsg = "{0}{1}{2}".FormatInvariant(
                    Properties.Resources.ValidationFailedMessage,
                    Environment.NewLine,
                    Properties.Resources.InspectionFunctionNotAvailableMessage);

                try
                {
                    // A step without a function gets only the not-available message.
                    if (versionIndependentInspectionStep.InspectionFunction == null)
                    {
                        result.LocalizedMessages.Add(Properties.Resources.InspectionFunctionNotAvailableMessage);
                    }
                    else
                    {
                        // The configured severity is captured for the failure wording below.
                        SeverityType v020ConfiguredSeverityType =
                            versionIndependentInspectionStep.InspectionStepConfiguration.SeverityType;

                        // Returns inside the try block without calling any plug-in method.
                        if (apiV020VersionDependentInspectionFunction == null)
                        {
                            result.LocalizedMessages.Add(inspectionFunctionAvailableErrorMsg);
                            return result;
                        }

                        // Stamped before the plug-in is used, so the result keeps it when a later
                        // call throws.
                        result.VersionDependentInspectionFunctionAssemblyHashCode =
                            versionDependentInspectionFunctionAssemblyHashCode;
                        var inspectionFunctionContextv020 =
                            apiV020VersionDependentInspectionFunction.CreateInspectionFunctionContext(container);

                        // Parameter values are written into the 0.2.0 context before its adapter
                        // is created.
                        SetParameterValues(versionIndependentInspectionStep.MappedParameters,
                            inspectionFunctionContextv020);

                        var inspectionFunctionContextAdapterV020 =
                            apiV020VersionDependentInspectionFunction
                                .CreateInspectionFunctionContextAdapter(inspectionFunctionContextv020);

                        ContractsApiV0_2_0.InspectionFunctionValidationResult v020ValidationResult =
                            apiV020VersionDependentInspectionFunction.Validate(inspectionFunctionContextAdapterV020);

                        // The outcome is taken as reported by the 0.2.0 plug-in.
                        result.Succeeded = v020ValidationResult.Succeeded;

                        if (v020ValidationResult.Succeeded)
                        {
                            result.LocalizedMessages.Add(Properties.Resources.ValidationSucceededMessage);
                        }
                        else
                        {
                            // Undefined severity values map to the localized unknown text.
                            string localizedSeverity = GetLocalizedSeverity(v020ConfiguredSeverityType);
                            result.LocalizedMessages.Add("{0} {1} '{2}'".FormatInvariant(
                                Properties.Resources.ValidationFailedMessage,
                                Properties.Resources.SeverityMessage,
                                localizedSeverity));
                        }

                        // Plug-in messages follow the summary line.
                        result.LocalizedMessages.AddRange(v020ValidationResult.Messages);
                    }
                }
                catch (Exception ex)
                {
                    // The name for the log line comes from the step configuration.
                    logger.WriteError(
                        $"The validation of inspection function '{versionIndependentInspectionStep.InspectionStepConfiguration.InspectionFunctionName}' could not be executed. The following error occurred: '{ex}'"
                    );
                    // The generic localized message is appended after any messages already
                    // present.
                    result.LocalizedMessages.Add(Properties.Resources.ValidationCouldNotBeExecutedErrorMessage);
                }

                return result;
            };
        }

        /// <summary>
        /// Writes configured values into a 0.2.0 context by matching identifiers, first match only.
        /// Unmatched mapped parameters are ignored, and context values without a mapping stay as
        /// created.
        /// </summary>
        private static void SetParameterValues(
            [NotNull] ReadOnlyCollection<MappedParameter> mappedParameters,
            [NotNull] ContractsApiV0_2_0.InspectionFunctionContextBase inspectionFunctionContextV020)
        {
            foreach (MappedParameter mappedParam in mappedParameters)
            {
                // A linear search over the 0.2.0 context's parameter values.
                ContractsApiV0_2_0.InspectionFunctionParameterValue parameterValue =
                    inspectionFunctionContextV020.ParameterValues.FirstOrDefault(param =>
                        param.Parameter.Identifier == mappedParam.ParameterDefinition.Identifier);
                if (parameterValue != null)
                {
                    // Assigned unchanged, with no type conversion here.
                    parameterValue.Value = mappedParam.ParameterConfiguration.Value;
                }
            }
        }

        /// <summary>
        /// Translates a 0.2.0 function into the version-independent model, with the same fields and
        /// name-based severity conversion as the newer variants. On any exception it logs, records
        /// a localized message naming the function, and returns null.
        /// </summary>
        private static InspectionFunction TryCreateVersionIndependentInspectionFunction(
            [NotNull] ContractsApiV0_2_0.InspectionFunction apiV020VersionDependentInspectionFunction,
            [NotNull] ICollection<string> messagesToAddErrors,
            [NotNull] IInspectionLogger logger)
        {
            // Used in the message if the failure happens before Name is read.
            string inspectionFunctionName = "unknown";
            try
            {
                Guid id = apiV020VersionDependentInspectionFunction.Id;
                inspectionFunctionName = apiV020VersionDependentInspectionFunction.Name;
                string description = apiV020VersionDependentInspectionFunction.Description;
                Version apiVersion = apiV020VersionDependentInspectionFunction.ApiVersion;
                Version version = apiV020VersionDependentInspectionFunction.Version;
                // Name-based parse from the 0.2.0 severity type; a member name that SeverityType
                // lacks throws and rejects the function.
                SeverityType defaultSeverity =
                    (SeverityType) Enum.Parse(typeof(SeverityType),
                        apiV020VersionDependentInspectionFunction.DefaultSeverity.ToString());
                var inspectionFunction =
                    new InspectionFunction(id, inspectionFunctionName, description, apiVersion, version, defaultSeverity);

                var parametersDefinition =
                    apiV020VersionDependentInspectionFunction.GetParameters();
                // Parameters are copied one by one in the order GetParameters returns them.
                foreach (ContractsApiV0_2_0.InspectionFunctionParameter parameter in parametersDefinition)
                {
                    var parameterDefinition =
                        new ParameterDefinition(parameter.Identifier, parameter.DisplayName, parameter.ParameterType,
                            parameter.DefaultValue,
                            parameter.Description);
                    inspectionFunction.ParametersDefinitions.Add(parameterDefinition);
                }

                return inspectionFunction;
            }
            catch (Exception ex)
            {
                logger.WriteError(
                    "Version independent inspection function could not be created. The following error occurred: '{0}'"
                        .FormatInvariant(ex)
                );
                // The message names the function, or uses "unknown" when the failure happened
                // before the name was known.
                string inspectionFunctionErrorFormattedMessage =
                    Properties.Resources.CreateVersionIndependentInspectionFunctionErrorMessage.FormatInvariant(
                        inspectionFunctionName);
                messagesToAddErrors.Add(inspectionFunctionErrorFormattedMessage);
            }

            return null;
        }

        /// <summary>
        /// Checks the dependencies, then looks up the three provider components by the full name of
        /// each concrete component type and casts each to its contract interface with as. A
        /// component that is missing, or of another type, leaves its field null. That is logged as
        /// information and only disables that API version. No inspection functions are loaded here.
        /// </summary>
        public InspectionFunctionProvider([NotNull] ISyritiaComponentFramework componentFramework,
            [NotNull] IFolderResolver folderResolver,
            [NotNull] IInspectionLogger inspectionLogger)
        {
            // All argument checks run before any lookup or logging, so a partly built instance is
            // never used.
            if (componentFramework == null)
            {
                throw new ArgumentNullException(nameof(componentFramework));
            }

            if (folderResolver == null)
            {
                throw new ArgumentNullException(nameof(folderResolver));
            }

            if (inspectionLogger == null)
            {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            this.folderResolver = folderResolver;
            this.inspectionLogger = inspectionLogger;

            // The lookup key is the concrete class's FullName, while the field is typed as the
            // interface; an object that does not implement the 0.2.0 interface becomes null
            // through the as cast.
            this.apiV020InspectionFunctionProviderComponent =
                componentFramework.GetComponent(typeof(VersionDependent.ApiV0_2_0.InspectionFunctionsProviderComponent).FullName) as
                    BelneVel.InspectionCore.VersionDependent.ApiV0_2_0.Contracts.IInspectionFunctionsProviderComponent;
            // Logging the framework's hash code links this provider instance to a specific
            // component framework instance in the logs.
            this.inspectionLogger.WriteInfo(
                $"Version independent inspection function provider uses component framework with hashcode '{componentFramework.GetHashCode()}'.");
            if (this.apiV020InspectionFunctionProviderComponent == null)
            {
                this.inspectionLogger.WriteInfo(
                    "Inspection function provider component for API version 0.2.0 is not available.");
            }

            // Same lookup pattern for the API 1.0.0 component.
            this.apiV100InspectionFunctionProviderComponent =
                componentFramework.GetComponent(typeof(VersionDependent.ApiV1_0_0.InspectionFunctionsProviderComponent).FullName) as
                    BelneVel.InspectionCore.VersionDependent.ApiV1_0_0.Contracts.IInspectionFunctionsProviderComponent;
            if (this.apiV100InspectionFunctionProviderComponent == null)
            {
                this.inspectionLogger.WriteInfo(
                    "Inspection function provider component for API version 1.0.0 is not available.");
            }

            // Same lookup pattern for the API 1.1.0 component.
            this.apiV110InspectionFunctionProviderComponent =
                componentFramework.GetComponent(typeof(VersionDependent.ApiV1_1_0.InspectionFunctionsProviderComponent).FullName) as
                    BelneVel.InspectionCore.VersionDependent.ApiV1_1_0.Contracts.IInspectionFunctionsProviderComponent;
            if (this.apiV110InspectionFunctionProviderComponent == null)
            {
                this.inspectionLogger.WriteInfo(
                    "Inspection function provider component for API version 1.1.0 is not available.");
            }
        }

        /// <summary>
        /// Returns the version-independent functions. The first call builds them from the cached
        /// contexts; later calls return the same object. Messages and function names are logged
        /// only on that first call.
        /// </summary>
        public InspectionFunctionLoadResult GetAllInspectionFunctions()
        {
            // Later calls return here, without rebuilding or logging again.
            if (cachedUniqueInspectionFunctionLoadResult != null)
            {
                return cachedUniqueInspectionFunctionLoadResult;
            }

            inspectionLogger.WriteInfo("Get all version independent inspection functions.");
            // CreateUniqueInspectionFunctionLoadResult returns a new object even when loading
            // fails, so the cache is set after this line.
            cachedUniqueInspectionFunctionLoadResult = CreateUniqueInspectionFunctionLoadResult();

            // Load messages, such as conversion errors and duplicate notices, are logged together
            // as one information entry.
            if (cachedUniqueInspectionFunctionLoadResult != null &&
                cachedUniqueInspectionFunctionLoadResult.Messages.Any())
            {
                string messagesFormattedLine =
                    "Version independent inspection functions are fetched with messages: " + Environment.NewLine +
                    string.Join(Environment.NewLine, cachedUniqueInspectionFunctionLoadResult.Messages);
                inspectionLogger.WriteInfo(messagesFormattedLine);
            }

            // An empty function list is logged as information, and the caller still receives the
            // result with its messages.
            if (cachedUniqueInspectionFunctionLoadResult == null ||
                !cachedUniqueInspectionFunctionLoadResult.InspectionFunctions.Any())
            {
                inspectionLogger.WriteInfo("No version independent inspection functions could be fetched.");
            }
            else
            {
                // Example: if two functions load, the log entry lists their two names on separate
                // lines under the heading text.
                List<string> inspectionFunctionNames = cachedUniqueInspectionFunctionLoadResult.InspectionFunctions
                    .Select(inspectionFunction => inspectionFunction.Name).ToList();
                string inspectionFunctionLogMessage =
                    "Fetched version independent inspection functions: " + Environment.NewLine +
                    string.Join(Environment.NewLine, inspectionFunctionNames);
                inspectionLogger.WriteInfo(inspectionFunctionLogMessage);
            }

            return cachedUniqueInspectionFunctionLoadResult;
        }

        /// <summary>
        /// Pairs a step with the cached context whose function identifier matches the step's, and
        /// wraps both, with the data container, in a new InspectionStepExecutor. Duplicates were
        /// removed while loading, so at most one context matches. It throws ArgumentNullException
        /// for null arguments, and InvalidOperationException when the step has no function or no
        /// loaded function has its identifier.
        /// </summary>
        public IInspectionStepExecutor CreateInspectionStepExecutor(
            InspectionStep versionIndependentInspectionStep, IContainer dataContainer)
        {
            if (versionIndependentInspectionStep == null)
            {
                throw new ArgumentNullException(nameof(versionIndependentInspectionStep));
            }

            if (dataContainer == null)
            {
                throw new ArgumentNullException(nameof(dataContainer));
            }

            InspectionStepExecutorContext versionIndependentInspectionStepExecutorContext = null;
            // Loads and caches all contexts on the first call.
            InspectionStepExecutorContextLoadResult allVersionIndependentInspectionStepExecutorContextLoadResult =
                GetAllInspectionStepExecutorContexts();
            // Without a function on the step there is nothing to match, and the context stays
            // null, which leads to the exception below.
            if (versionIndependentInspectionStep.InspectionFunction != null &&
                allVersionIndependentInspectionStepExecutorContextLoadResult != null &&
                allVersionIndependentInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts != null)
            {
                // Only the identifier is compared, not versions. A step therefore runs against
                // whichever version of that function survived de-duplication.
                var inspectionFunctionIdentifer = versionIndependentInspectionStep.InspectionFunction.Identifier;
                versionIndependentInspectionStepExecutorContext =
                    allVersionIndependentInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts
                        .FirstOrDefault(inspectionStepExecutorContext =>
                            inspectionStepExecutorContext != null &&
                            inspectionStepExecutorContext.InspectionFunction != null &&
                            inspectionStepExecutorContext.InspectionFunction.Identifier ==
                            inspectionFunctionIdentifer);
            }

            // Not finding a match is treated as a usage error rather than returned as a message.
            if (versionIndependentInspectionStepExecutorContext == null)
            {
                throw new InvalidOperationException(
                    "Version independent inspection step executor cannot be created. Context cannot be evaluated.");
            }

            // The executor receives the step, the data container and the context holding the bound
            // delegates.
            return new InspectionStepExecutor(versionIndependentInspectionStep, dataContainer,
                versionIndependentInspectionStepExecutorContext);
        }

        /// <summary>
        /// Reports whether any loaded function has the given identifier. It goes through
        /// GetAllInspectionFunctions, so the first call also triggers loading and its logging. It
        /// returns false when nothing could be loaded.
        /// </summary>
        public bool IsInspectionFunctionInstalled(
            [NotNull] Guid inspectionFunctionIdentifier)
        {
            InspectionFunctionLoadResult inspectionFunctionLoadResult = GetAllInspectionFunctions();
            // A missing result, a null list and an empty list all mean that nothing is installed.
            if (inspectionFunctionLoadResult == null || inspectionFunctionLoadResult.InspectionFunctions == null ||
                !inspectionFunctionLoadResult.InspectionFunctions.Any())
            {
                return false;
            }

            // Identifiers are unique after loading, so this finds at most one function.
            InspectionFunction inspectionFunction =
                inspectionFunctionLoadResult.InspectionFunctions.FirstOrDefault(f =>
                    f.Identifier == inspectionFunctionIdentifier);

            return inspectionFunction != null;
        }

        /// <summary>
        /// Fetches the raw 0.2.0 functions after pointing the component at the root folder. It
        /// returns an empty list, not null, when the component is null, the path is null or empty,
        /// or the component has no InspectionFunctionProvider. Otherwise it returns whatever the
        /// provider's GetAllInspectionFunctions returns.
        /// </summary>
        private static IList<ContractsApiV0_2_0.InspectionFunction> GetAllApiV020VersionDependentInspectionFunctions(
            [CanBeNull] BelneVel.InspectionCore.VersionDependent.ApiV0_2_0.Contracts.IInspectionFunctionsProviderComponent
                apiV020InspectionFunctionProviderComponent,
            [CanBeNull] string inspectionFunctionsRootPath,
            [NotNull] IInspectionLogger logger)
        {
            // Set only after the provider has actually been asked; it decides whether to fall back
            // to an empty list.
            bool uniqueInspectionFunctionProviderIsNotNull = false;

            IList<ContractsApiV0_2_0.InspectionFunction> allInspectionFunctions = null;
            if (apiV020InspectionFunctionProviderComponent != null &&
                !string.IsNullOrEmpty(inspectionFunctionsRootPath))
            {
                logger.WriteInfo(
                    $"Get all version dependent inspection functions for API version 0.2.0. from directory '{inspectionFunctionsRootPath}'");
                // The directory is assigned before InspectionFunctionProvider is read and queried.
                apiV020InspectionFunctionProviderComponent.InspectionFunctionDirectory =
                    inspectionFunctionsRootPath;
                if (apiV020InspectionFunctionProviderComponent.InspectionFunctionProvider != null)
                {
                    allInspectionFunctions =
                        apiV020InspectionFunctionProviderComponent.InspectionFunctionProvider
                            .GetAllInspectionFunctions();
                    uniqueInspectionFunctionProviderIsNotNull = true;
                }
            }
            else
            {
                // A null component and a missing path share this log line.
                logger.WriteInfo(
                    "Getting all version dependent inspection functions for API version 0.2.0 is not possible. Function provider component is null or inspection function root path is not specified.");
            }

            // Covers both the else branch and a component whose InspectionFunctionProvider is
            // null.
            if (!uniqueInspectionFunctionProviderIsNotNull)
            {
                logger.WriteInfo(
                    "No version dependent inspection function could be loaded for API version 0.2.0.");
                // return an empty array list
                allInspectionFunctions = new List<ContractsApiV0_2_0.InspectionFunction>();
            }

            return allInspectionFunctions;
        }

        /// <summary>
        /// Fetches the raw 1.0.0 functions. It falls back to an empty list when the component, the
        /// path or the provider is missing, and otherwise returns the provider's list.
        /// </summary>
        private static IList<ContractsApiV100.InspectionFunction> GetAllApiV100VersionDependentInspectionFunctions(
            [CanBeNull] BelneVel.InspectionCore.VersionDependent.ApiV1_0_0.Contracts.IInspectionFunctionsProviderComponent
                apiV100InspectionFunctionProviderComponent,
            [CanBeNull] string inspectionFunctionsRootPath,
            [NotNull] IInspectionLogger logger)
        {
            bool uniqueInspectionFunctionProviderIsNotNull = false;

            IList<ContractsApiV100.InspectionFunction> allInspectionFunctions = null;
            // Both a component and a non-empty root path are required before anything is fetched.
            if (apiV100InspectionFunctionProviderComponent != null &&
                !string.IsNullOrEmpty(inspectionFunctionsRootPath))
            {
                logger.WriteInfo(
                    $"Get all version dependent inspection functions for API version 1.0.0. from directory '{inspectionFunctionsRootPath}'");
                // Setting the directory comes before reading InspectionFunctionProvider.
                apiV100InspectionFunctionProviderComponent.InspectionFunctionDirectory =
                    inspectionFunctionsRootPath;
                if (apiV100InspectionFunctionProviderComponent.InspectionFunctionProvider != null)
                {
                    allInspectionFunctions =
                        apiV100InspectionFunctionProviderComponent.InspectionFunctionProvider
                            .GetAllInspectionFunctions();
                    uniqueInspectionFunctionProviderIsNotNull = true;
                }
            }
            else
            {
                logger.WriteInfo(
                    "Getting all version dependent inspection functions for API version 1.0.0 is not possible. Function provider component is null or inspection function root path is not specified.");
            }

            // Replaces null with an empty list when the provider was never asked.
            if (!uniqueInspectionFunctionProviderIsNotNull)
            {
                logger.WriteInfo(
                    "No version dependent inspection function could be loaded for API version 1.0.0.");
                // return an empty array list
                allInspectionFunctions = new List<ContractsApiV100.InspectionFunction>();
            }

            return allInspectionFunctions;
        }

        /// <summary>
        /// Fetches the raw 1.1.0 functions. It falls back to an empty list when the component, the
        /// path or the provider is missing, and otherwise returns the provider's list.
        /// </summary>
        private static IList<ContractsApiV110.InspectionFunction> GetAllApiV110VersionDependentInspectionFunctions(
            [CanBeNull] BelneVel.InspectionCore.VersionDependent.ApiV1_1_0.Contracts.IInspectionFunctionsProviderComponent
                apiV110InspectionFunctionProviderComponent,
            [CanBeNull] string inspectionFunctionsRootPath,
            [NotNull] IInspectionLogger logger)
        {
            bool uniqueInspectionFunctionProviderIsNotNull = false;

            IList<ContractsApiV110.InspectionFunction> allInspectionFunctions = null;
            // Both a component and a non-empty root path are required before fetching.
            if (apiV110InspectionFunctionProviderComponent != null &&
                !string.IsNullOrEmpty(inspectionFunctionsRootPath))
            {
                logger.WriteInfo(
                    $"Get all version dependent inspection functions for API version 1.1.0. from directory '{inspectionFunctionsRootPath}'");
                // The folder is assigned before the component's provider is read.
                apiV110InspectionFunctionProviderComponent.InspectionFunctionDirectory =
                    inspectionFunctionsRootPath;
                if (apiV110InspectionFunctionProviderComponent.InspectionFunctionProvider != null)
                {
                    allInspectionFunctions =
                        apiV110InspectionFunctionProviderComponent.InspectionFunctionProvider
                            .GetAllInspectionFunctions();
                    uniqueInspectionFunctionProviderIsNotNull = true;
                }
            }
            else
            {
                logger.WriteInfo(
                    "Getting all version dependent inspection functions for API version 1.1.0 is not possible. Function provider component is null or inspection function root path is not specified.");
            }

            // Replaces null with an empty list when the provider was never asked.
            if (!uniqueInspectionFunctionProviderIsNotNull)
            {
                logger.WriteInfo(
                    "No version dependent inspection function could be loaded for API version 1.1.0.");
                // return an empty array list
                allInspectionFunctions = new List<ContractsApiV110.InspectionFunction>();
            }

            return allInspectionFunctions;
        }

        /// <summary>
        /// Fetches the 0.2.0 list on first use and keeps it in its field. Any non-null list, even
        /// an empty one, is reused, and the folder is resolved only when fetching.
        /// </summary>
        private IList<ContractsApiV0_2_0.InspectionFunction> GetCachedApiV020VersionDependentInspectionFunctions()
        {
            if (apiV020VersionDependentInspectionFunctions != null)
            {
                return apiV020VersionDependentInspectionFunctions;
            }

            // The root path is resolved here, once per uncached fetch.
            apiV020VersionDependentInspectionFunctions = GetAllApiV020VersionDependentInspectionFunctions(
                apiV020InspectionFunctionProviderComponent,
                folderResolver.ResolveInspectionFunctionsRootPath(),
                inspectionLogger);

            return apiV020VersionDependentInspectionFunctions;
        }

        /// <summary>
        /// Lazy cache for the 1.0.0 list; a non-null list is returned without resolving the folder
        /// again.
        /// </summary>
        private IList<ContractsApiV100.InspectionFunction> GetCachedApiV100VersionDependentInspectionFunctions()
        {
            if (apiV100VersionDependentInspectionFunctions != null)
            {
                return apiV100VersionDependentInspectionFunctions;
            }

            apiV100VersionDependentInspectionFunctions = GetAllApiV100VersionDependentInspectionFunctions(
                apiV100InspectionFunctionProviderComponent,
                folderResolver.ResolveInspectionFunctionsRootPath(),
                inspectionLogger);

            return apiV100VersionDependentInspectionFunctions;
        }

        /// <summary>
        /// Lazy cache for the 1.1.0 list; a non-null list is returned without resolving the folder
        /// again.
        /// </summary>
        private IList<ContractsApiV110.InspectionFunction> GetCachedApiV110VersionDependentInspectionFunctions()
        {
            if (apiV110VersionDependentInspectionFunctions != null)
            {
                return apiV110VersionDependentInspectionFunctions;
            }

            apiV110VersionDependentInspectionFunctions = GetAllApiV110VersionDependentInspectionFunctions(
                apiV110InspectionFunctionProviderComponent,
                folderResolver.ResolveInspectionFunctionsRootPath(),
                inspectionLogger);

            return apiV110VersionDependentInspectionFunctions;
        }

        /// <summary>
        /// Loads and merges the contexts of every available API version, then removes duplicate
        /// identifiers. Versions are processed in a fixed order (0.2.0, 1.0.0, then 1.1.0), each
        /// from its cached raw list, before
        /// GetCheckedVersionIndependentInspectionStepExecutorContextLoadResult sorts by version, so
        /// merge order does not decide which duplicate wins. Any exception discards the partial
        /// work and returns a result holding only the loading-error message and no contexts.
        /// </summary>
        private InspectionStepExecutorContextLoadResult CreateUniqueInspectionStepExecutorContextLoadResult()
        {
            InspectionStepExecutorContextLoadResult inspectionStepExecutorContextLoadResult = null;
            try
            {
                // With no component at all, the duplicate check is skipped and the single message
                // forms the whole result.
                if (apiV020InspectionFunctionProviderComponent == null &&
                    apiV100InspectionFunctionProviderComponent == null &&
                    apiV110InspectionFunctionProviderComponent == null)
                {
                    inspectionStepExecutorContextLoadResult = new InspectionStepExecutorContextLoadResult();
                    inspectionStepExecutorContextLoadResult.Messages.Add(
                        Properties.Resources.NoInspectionFunctionsAvailableMessage);
                    return inspectionStepExecutorContextLoadResult;
                }

                // Collects everything before de-duplication. Its messages are appended to the
                // checked result at the end.
                var unsortedInspectionStepExecutorContextLoadResult = new InspectionStepExecutorContextLoadResult();
                // A missing component skips its version entirely, without fetching or logging
                // here.
                if (apiV020InspectionFunctionProviderComponent != null)
                {
                    InspectionStepExecutorContextLoadResult api020InspectionStepExecutorContextLoadResult =
                        GetAllApi020InspectionStepExecutorContexts(GetCachedApiV020VersionDependentInspectionFunctions(),
                            inspectionLogger);
                    if (api020InspectionStepExecutorContextLoadResult != null)
                    {
                        // Conversion error messages from this version are carried into the merged
                        // result.
                        if (api020InspectionStepExecutorContextLoadResult.Messages != null)
                        {
                            unsortedInspectionStepExecutorContextLoadResult.Messages.AddRange(
                                api020InspectionStepExecutorContextLoadResult.Messages);
                        }

                        // Contexts are appended in the order the plug-in list produced them; the
                        // later sort settles their final order.
                        if (api020InspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts != null)
                        {
                            unsortedInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts.AddRange(
                                api020InspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts);
                        }
                        else
                        {
                            inspectionLogger.WriteInfo(
                                "No inspection step executor contexts could be found for API version 0.2.0.");
                        }
                    }
                }

                // The 1.0.0 contexts are merged the same way, after those of 0.2.0.
                if (apiV100InspectionFunctionProviderComponent != null)
                {
                    InspectionStepExecutorContextLoadResult api100InspectionStepExecutorContextLoadResult =
                        GetAllApi100InspectionStepExecutorContexts(GetCachedApiV100VersionDependentInspectionFunctions(),
                            inspectionLogger);
                    if (api100InspectionStepExecutorContextLoadResult != null)
                    {
                        if (api100InspectionStepExecutorContextLoadResult.Messages != null)
                        {
                            unsortedInspectionStepExecutorContextLoadResult.Messages.AddRange(
                                api100InspectionStepExecutorContextLoadResult.Messages);
                        }

                        if (api100InspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts != null)
                        {
                            unsortedInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts.AddRange(
                                api100InspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts);
                        }
                        else
                        {
                            inspectionLogger.WriteInfo(
                                "No inspection step executor contexts could be found for API version 1.0.0.");
                        }
                    }
                }

                // The 1.1.0 contexts are merged last.
                if (apiV110InspectionFunctionProviderComponent != null)
                {
                    InspectionStepExecutorContextLoadResult api110InspectionStepExecutorContextLoadResult =
                        GetAllApi110InspectionStepExecutorContexts(GetCachedApiV110VersionDependentInspectionFunctions(),
                            inspectionLogger);
                    if (api110InspectionStepExecutorContextLoadResult != null)
                    {
                        if (api110InspectionStepExecutorContextLoadResult.Messages != null)
                        {
                            unsortedInspectionStepExecutorContextLoadResult.Messages.AddRange(
                                api110InspectionStepExecutorContextLoadResult.Messages);
                        }

                        if (api110InspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts != null)
                        {
                            unsortedInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts.AddRange(
                                api110InspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts);
                        }
                        else
                        {
                            inspectionLogger.WriteInfo(
                                "No inspection step executor contexts could be found for API version 1.1.0.");
                        }
                    }
                }

                // Messages gathered while merging the three API versions are carried over into the
                // checked result, after its duplicate notices.
                inspectionStepExecutorContextLoadResult =
                    GetCheckedVersionIndependentInspectionStepExecutorContextLoadResult(
                        unsortedInspectionStepExecutorContextLoadResult);
                inspectionStepExecutorContextLoadResult.Messages.AddRange(
                    unsortedInspectionStepExecutorContextLoadResult.Messages);
            }
            catch (Exception ex)
            {
                // The exception text becomes part of the user-facing message through the resource
                // format string, and is also logged separately.
                string inspectionFunctionsLoadingError =
                    Properties.Resources.InspectionFunctionLoadingExceptionErrorMessage.FormatInvariant(ex);
                // A fresh result replaces anything built so far, including contexts from versions
                // that had loaded without problems.
                inspectionStepExecutorContextLoadResult = new InspectionStepExecutorContextLoadResult();
                inspectionStepExecutorContextLoadResult.Messages.Add(inspectionFunctionsLoadingError);
                inspectionLogger.WriteError(
                    "Loading inspection functions and creating the inspection step executor contexts was not possible without errors. The following error occurred: '{0}'"
                        .FormatInvariant(ex));
            }

            return inspectionStepExecutorContextLoadResult;
        }

        /// <summary>
        /// Derives the function list from the cached contexts. Messages are copied over, and each
        /// context's InspectionFunction is added in context order, which after de-duplication is
        /// API version descending, then function version descending. An exception is logged and
        /// reported as a message, and any functions already added remain.
        /// </summary>
        private InspectionFunctionLoadResult CreateUniqueInspectionFunctionLoadResult()
        {
            InspectionFunctionLoadResult inspectionFunctionLoadResult = new InspectionFunctionLoadResult();
            try
            {
                // Loads the contexts if they are not cached yet.
                InspectionStepExecutorContextLoadResult versionIndependentInspectionStepExecutorContextLoadResult =
                    GetAllInspectionStepExecutorContexts();
                // Only a null result or a null context list reaches this branch. An empty list
                // passes and yields no functions without the no-functions message.
                if (versionIndependentInspectionStepExecutorContextLoadResult == null ||
                    versionIndependentInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts == null)
                {
                    inspectionFunctionLoadResult.Messages.Add(
                        Properties.Resources.NoInspectionFunctionsAvailableMessage);
                    return inspectionFunctionLoadResult;
                }

                // Messages from loading, including the no-components message and duplicate
                // notices, are passed through unchanged.
                if (versionIndependentInspectionStepExecutorContextLoadResult.Messages != null &&
                    versionIndependentInspectionStepExecutorContextLoadResult.Messages.Any())
                {
                    inspectionFunctionLoadResult.Messages.AddRange(versionIndependentInspectionStepExecutorContextLoadResult.Messages);
                }

                if (versionIndependentInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts != null &&
                    versionIndependentInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts.Any())
                {
                    foreach (InspectionStepExecutorContext inspectionStepExecutorContext in
                        versionIndependentInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts)
                    {
                        // Contexts without a function are skipped silently.
                        if (inspectionStepExecutorContext != null &&
                            inspectionStepExecutorContext.InspectionFunction != null)
                        {
                            inspectionFunctionLoadResult.InspectionFunctions.Add(
                                inspectionStepExecutorContext.InspectionFunction);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string inspectionFunctionsLoadingError =
                    Properties.Resources.InspectionFunctionLoadingExceptionErrorMessage.FormatInvariant(ex);
                // The result keeps any functions added before the exception, followed by this
                // message.
                inspectionFunctionLoadResult.Messages.Add(inspectionFunctionsLoadingError);
                inspectionLogger.WriteError(
                    "Loading inspection functions was not possible without errors. The following error occurred: '{0}'"
                        .FormatInvariant(ex));
            }

            return inspectionFunctionLoadResult;
        }

        /// <summary>
        /// Sorts contexts by API version descending, then function version descending, and keeps
        /// the first context seen for each identifier. Each later context with an identifier
        /// already kept adds a not-unique message naming that identifier. If any duplicate
        /// occurred, one general loading-error message follows those messages. Example: the same Id
        /// in 1.0.0 version 2.0 and 1.1.0 version 1.0 keeps the 1.1.0 entry, because API version is
        /// compared first.
        /// </summary>
        private static InspectionStepExecutorContextLoadResult
            GetCheckedVersionIndependentInspectionStepExecutorContextLoadResult(
                InspectionStepExecutorContextLoadResult allVersionIndependentInspectionStepExecutorContextLoadResult)
        {
            InspectionStepExecutorContextLoadResult checkedInspectionStepExecutorContextLoadResult =
                new InspectionStepExecutorContextLoadResult();
            // Records whether at least one duplicate was dropped, so that the general message is
            // added only once.
            bool duplicateWasFound = false;
            var uniqueFoundInspectionStepExecutorContexts = new List<InspectionStepExecutorContext>();

            // Messages from the input are not copied here; the caller appends them after the
            // duplicate notices.
            if (allVersionIndependentInspectionStepExecutorContextLoadResult == null ||
                allVersionIndependentInspectionStepExecutorContextLoadResult
                    .InspectionStepExecutorContexts == null ||
                !allVersionIndependentInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts.Any())
            {
                return checkedInspectionStepExecutorContextLoadResult;
            }

            // Null contexts and contexts without a function are filtered out without any message.
            foreach (InspectionStepExecutorContext contextToCheck in
                allVersionIndependentInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts
                    .Where(context => context != null && context.InspectionFunction != null)
                    .OrderByDescending(context => context.InspectionFunction.ApiVersion)
                    .ThenByDescending(context => context.InspectionFunction.Version)
            )
            {
                // A linear search over the kept contexts, which hold only distinct identifiers.
                InspectionStepExecutorContext inspectionStepExecutorContextWithSameId =
                    uniqueFoundInspectionStepExecutorContexts.FirstOrDefault(context =>
                        context.InspectionFunction.Identifier == contextToCheck.InspectionFunction.Identifier);
                if (inspectionStepExecutorContextWithSameId != null)
                {
                    duplicateWasFound = true;
                    // One message per dropped duplicate: three entries with the same Id give two
                    // messages.
                    checkedInspectionStepExecutorContextLoadResult.Messages.Add(
                        Properties.Resources.NotUniqueInspectionFunctionIdMessage.FormatInvariant(
                            inspectionStepExecutorContextWithSameId.InspectionFunction.Identifier.ToString()));
                }
                else
                {
                    uniqueFoundInspectionStepExecutorContexts.Add(contextToCheck);
                }
            }

            // The kept contexts keep their sorted order, which is also the order of the function
            // list built from them.
            checkedInspectionStepExecutorContextLoadResult.InspectionStepExecutorContexts.AddRange(
                uniqueFoundInspectionStepExecutorContexts);

            // The general loading-error message comes after all the per-identifier notices.
            if (duplicateWasFound)
            {
                string errorMessageInspectionFunctionIdNotUnique =
                    Properties.Resources.InspectionFunctionLoadingErrorMessage;
                checkedInspectionStepExecutorContextLoadResult.Messages.Add(
                    errorMessageInspectionFunctionIdNotUnique);
            }

            return checkedInspectionStepExecutorContextLoadResult;
        }

        /// <summary>
        /// Maps a SeverityType to its localized display text for failed-validation messages. A
        /// value the enum does not define, such as an integer cast with no matching member, returns
        /// the unknown text before the switch. The default case gives the same text to any defined
        /// member without its own case.
        /// </summary>
        private static string GetLocalizedSeverity(SeverityType severityType)
        {
            string localizedSeverityType = Properties.Resources.SeverityTypeUnknownLocalization;
            // Enum.IsDefined filters cast values that match no member.
            if (!Enum.IsDefined(typeof(SeverityType), severityType))
            {
                return localizedSeverityType;
            }

            switch (severityType)
            {
                case SeverityType.None:
                    localizedSeverityType = Properties.Resources.SeverityTypeNoneLocalization;
                    break;
                case SeverityType.Information:
                    localizedSeverityType = Properties.Resources.SeverityTypeInformationLocalization;
                    break;
                case SeverityType.Warning:
                    localizedSeverityType = Properties.Resources.SeverityTypeWarningLocalization;
                    break;
                case SeverityType.Error:
                    localizedSeverityType = Properties.Resources.SeverityTypeErrorLocalization;
                    break;
                case SeverityType.Fatal:
                    localizedSeverityType = Properties.Resources.SeverityTypeFatalLocalization;
                    break;
                default:
                    localizedSeverityType = Properties.Resources.SeverityTypeUnknownLocalization;
                    break;
            }

            return localizedSeverityType;
        }

        /// <summary>
        /// Single entry point to the context cache, used by the public lookups and by the
        /// function-list builder. CreateUniqueInspectionStepExecutorContextLoadResult always
        /// returns an object, so loading runs once and even a failed load stays cached; nothing in
        /// this class clears it.
        /// </summary>
        private InspectionStepExecutorContextLoadResult GetAllInspectionStepExecutorContexts()
        {
            if (cachedUniqueInspectionStepExecutorContextLoadResult != null)
            {
                return cachedUniqueInspectionStepExecutorContextLoadResult;
            }

            // Loads everything on the first call, including folder resolution, plug-in fetching,
            // conversion and de-duplication.
            cachedUniqueInspectionStepExecutorContextLoadResult = CreateUniqueInspectionStepExecutorContextLoadResult();

            return cachedUniqueInspectionStepExecutorContextLoadResult;
        }
    }
}
