/*
 * Extension methods that turn the client model types into core update types. Nullable enum models
 * map member by member to their core enums. A null value gets a fixed default, and an unlisted
 * value throws ArgumentOutOfRangeException, except ToChecksumType and ToInstallationState, which
 * fall back instead. Object converters either return null or throw ArgumentNullException for a
 * null model, depending on the method. Composite converters such as ToUpdateJob,
 * ToUpdateInstructionSet, ToUpdateJobAction and ToUpdateInstruction build their results by calling
 * the simpler converters. The class is static and keeps no state, so the methods can be called in
 * any order.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Messages;
using BelneVel.Update.Core.Packages;

namespace BelneVel.Update.Client.Model.Converter
{
    /// <summary>
    /// Provides extension methods for converting <see cref="T:BelneVel.Update.Client.Model.*Model" /> to corresponding <see cref="T:BelneVel.Update.Core.*" /> classes.
    /// </summary>
    internal static class ClientConverter
    {
        /// <summary>
        /// KeyValuePair is a struct, so no null check is needed; key and value are copied as they
        /// are, including null strings.
        /// </summary>
        public static AttributeModel ToAttributeModel(this KeyValuePair<string, string> attribute)
        {
            return new AttributeModel
            {
                Key = attribute.Key,
                Value = attribute.Value
            };
        }

        /// <summary>
        /// Compares the nullable value against each known constant, so null and any unlisted value
        /// both return None instead of throwing.
        /// </summary>
        public static ChecksumType ToChecksumType(this ChecksumTypeEnum? checksumType)
        {
            if (checksumType == ChecksumTypeEnum.Sha1)
            {
                return ChecksumType.Sha1;
            }

            if (checksumType == ChecksumTypeEnum.Md5)
            {
                return ChecksumType.Md5;
            }

            return ChecksumType.None;
        }

        /// <summary>
        /// A missing value means stop on error; only the three listed members are mapped, and
        /// anything else throws with the offending value attached.
        /// </summary>
        public static ErrorBehaviour ToErrorBehaviour(this ErrorBehaviourEnum? errorBehaviour)
        {
            if (!errorBehaviour.HasValue)
            {
                return ErrorBehaviour.StopExecuting;
            }

            switch (errorBehaviour.Value)
            {
                case ErrorBehaviourEnum.StopExecuting:
                    return ErrorBehaviour.StopExecuting;
                case ErrorBehaviourEnum.ContinueExecuting:
                    return ErrorBehaviour.ContinueExecuting;
                case ErrorBehaviourEnum.RollBack:
                    return ErrorBehaviour.RollBack;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(errorBehaviour), errorBehaviour, null);
            }
        }

        /// <summary>
        /// Null falls back to Automatic; any other value is handed to the non-nullable overload
        /// below, which does the actual mapping.
        /// </summary>
        public static RestartBehaviour ToRestartBehaviour(this RestartBehaviourEnum? restartBehaviour)
        {
            if (!restartBehaviour.HasValue)
            {
                return RestartBehaviour.Automatic;
            }

            return restartBehaviour.Value.ToRestartBehaviour();
        }

        /// <summary>
        /// Each member is mapped by hand, so adding a member to either enum without a case here
        /// makes conversion throw. This exception carries no parameter name or value.
        /// </summary>
        public static RestartBehaviour ToRestartBehaviour(this RestartBehaviourEnum restartBehaviour)
        {
            switch (restartBehaviour)
            {
                case RestartBehaviourEnum.Automatic:
                    return RestartBehaviour.Automatic;
                case RestartBehaviourEnum.AfterPackage:
                    return RestartBehaviour.AfterPackage;
                case RestartBehaviourEnum.AfterJob:
                    return RestartBehaviour.AfterJob;
                case RestartBehaviourEnum.None:
                    return RestartBehaviour.None;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Uninstall and Enable are recognised; null and every other value fall through to Install.
        /// </summary>
        public static InstallationAction ToInstallationState(this DesiredActionEnum? desiredAction)
        {
            // Comparing a nullable with a constant is false for null, so null skips both checks
            // and reaches the Install return.
            if (desiredAction == DesiredActionEnum.Uninstall)
            {
                return InstallationAction.Uninstall;
            }

            if (desiredAction == DesiredActionEnum.Enable)
            {
                return InstallationAction.Enable;
            }

            // Default case
            return InstallationAction.Install;
        }

        /// <summary>
        /// A null model yields a null identifier rather than an exception; otherwise Id, Version
        /// and PackageType pass through unchanged.
        /// </summary>
        public static PackageIdentifier ToPackageIdentifier(this PackageModel packageModel)
        {
            if (packageModel == null)
            {
                return null;
            }

            return new PackageIdentifier(packageModel.Id, packageModel.Version, packageModel.PackageType);
        }

        public static UpdateStartType ToStartType(this StartTypeEnum? actionModel)
        {
            // Default to Automatic
            if (!actionModel.HasValue)
            {
                return UpdateStartType.Automatic;
            }

            // Null was already handled above, so the default branch is reached only by values
            // missing from the three cases.
            switch (actionModel)
            {
                case StartTypeEnum.Automatic:
                    return UpdateStartType.Automatic;
                case StartTypeEnum.Manual:
                    return UpdateStartType.Manual;
                case StartTypeEnum.Scheduled:
                    return UpdateStartType.Scheduled;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(actionModel), actionModel, null);
            }
        }

        /// <summary>
        /// A null model gives null progress.
        /// </summary>
        public static UpdateDownloadProgress ToUpdateDownloadProgress(this UpdateJobActionDownloadProgressModel progressModel)
        {
            if (progressModel == null)
            {
                return null;
            }

            // DownloadedBytes must have a value, because reading Value on an empty nullable throws
            // InvalidOperationException; TotalBytes is passed as it is.
            return new UpdateDownloadProgress(progressModel.DownloadedBytes.Value, progressModel.TotalBytes);
        }

        public static UpdateInstruction ToUpdateInstruction(this UpdateInstructionModel instructionModel)
        {
            if (instructionModel == null)
            {
                return null;
            }

            // The package is optional: a null Package leaves jobPackage null, while a present one
            // goes through ToUpdatePackage.
            UpdatePackage jobPackage = instructionModel.Package?.ToUpdatePackage();
            // Each nullable setting takes its converter's default when missing. For example, an
            // instruction with every setting null becomes Install, KeepExistingData, StopExecuting
            // and Automatic restart.
            InstallationAction action = instructionModel.DesiredAction.ToInstallationState();
            UpgradeStrategy strategy = instructionModel.UpgradeStrategy.ToUpgradeStrategy();
            ErrorBehaviour behaviour = instructionModel.ErrorBehaviour.ToErrorBehaviour();
            RestartBehaviour restart = instructionModel.RestartBehaviour.ToRestartBehaviour();
            
            return new UpdateInstruction(instructionModel.PackageName, instructionModel.PackageType, action, instructionModel.Condition, strategy, behaviour, restart, jobPackage);
        }

        public static IUpdateInstructionSet ToUpdateInstructionSet(this UpdateInstructionSetModel instructionSetModel)
        {
            if (instructionSetModel == null)
            {
                // Unlike the job, action and instruction converters, a null set is an error here
                // rather than a null result.
                throw new System.ArgumentNullException(nameof(instructionSetModel));
            }

            // Instructions must be non-null for Select to run; a null entry inside it becomes a
            // null UpdateInstruction instead of throwing.
            IReadOnlyList<UpdateInstruction> instructions = instructionSetModel.Instructions.Select(x => x.ToUpdateInstruction()).ToList();
            // ToDictionary throws ArgumentException if two attributes share a key, and Attributes
            // itself must be non-null.
            var attributes = instructionSetModel.Attributes.ToDictionary(x => x.Key, x => x.Value);
            // A missing start type becomes Automatic and a missing scheduled time becomes
            // DateTime.MinValue.
            return new UpdateInstructionSet(instructions, attributes, instructionSetModel.StartType.ToStartType(), instructionSetModel.ScheduledStartTime ?? System.DateTime.MinValue);
        }

        public static UpdateJob ToUpdateJob(this UpdateJobModel jobModel, IUpdateJobClient updateJobClient)
        {
            // The job is checked before the client, so a null job returns null even when the
            // client is null too.
            if (jobModel == null)
            {
                return null;
            }

            if (updateJobClient == null)
            {
                throw new System.ArgumentNullException(nameof(updateJobClient));
            }

            // Actions must be non-null; each action is converted on its own, and a null entry
            // stays null.
            IReadOnlyList<UpdateJobAction> actions = jobModel.Actions.Select(a => a.ToUpdateJobAction()).ToList();
            // Uses the ToUpdateJobState overload that matches JobState's type, so a null state
            // becomes Initializing.
            UpdateJobState state = jobModel.JobState.ToUpdateJobState();
            
            // Missing dates become DateTime.MinValue and missing flags become false, while
            // CloseDate keeps its null. With no InstructionSet in the model, one is rebuilt from
            // each action's instruction. That rebuild converts the instructions a second time, so
            // they are separate objects from those held by the actions.
            var updateJob = new UpdateJob(jobModel.Id, actions, updateJobClient)
            {
                CreationDate = jobModel.CreationDate ?? System.DateTime.MinValue,
                State = state,
                IsActive = jobModel.IsActive ?? false,
                IsExecuting = jobModel.IsExecuting ?? false,
                CloseDate = jobModel.CloseDate,
                UpdateType = jobModel.UpdateType.ToUpdateJobType(),
                InstructionSet = jobModel.InstructionSet?.ToUpdateInstructionSet() ?? new UpdateInstructionSet(jobModel.Actions.Select(a => a.Instruction.ToUpdateInstruction()).ToList()),
                IsForcedStartRequested = jobModel.IsForcedStartRequested ?? false,
                IsCancellationRequested = jobModel.IsCancellationRequested ?? false,
            };
            
            // Returned as soon as it is built; the client passed in is given to the constructor
            // for the job to use.
            return updateJob;
        }

        public static UpdateJobAction ToUpdateJobAction(this UpdateJobActionModel actionModel)
        {
            // A null action model gives null, which lets the list conversion in ToUpdateJob
            // tolerate null entries.
            if (actionModel == null)
            {
                return null;
            }
            
            // Each part follows its own converter's null rule: a missing state becomes
            // Initializing, a null instruction or download progress stays null, and execution
            // progress is null when the model or its PercentDone is missing.
            UpdateJobActionState actionState = actionModel.ActionState.ToUpdateJobActionState();
            UpdateInstruction instruction = actionModel.Instruction.ToUpdateInstruction();
            UpdateDownloadProgress downloadProgress = actionModel.DownloadProgress.ToUpdateDownloadProgress();
            UpdateProgress executingProgress = actionModel.ExecutingProgress.ToUpdateProgress();

            return new UpdateJobAction(actionModel.Id, instruction, actionState, downloadProgress, executingProgress);
        }

        public static UpdateJobActionState ToUpdateJobActionState(this ActionStateEnum state)
        {
           // Maps by member name through Enum.Parse. A name that UpdateJobActionState lacks throws
           // ArgumentException, so both enums must keep the same member names.
           return (UpdateJobActionState)System.Enum.Parse(typeof(UpdateJobActionState), state.ToString()); 
        }

        public static UpdateJobType ToUpdateJobType(this UpdateTypeEnum type)
        {
            // Same name-based mapping as above; for example, a member named Update maps to
            // UpdateJobType.Update only if both enums spell it the same way.
            return (UpdateJobType) System.Enum.Parse(typeof(UpdateJobType), type.ToString());
        }

        /// <summary>
        /// Null short-circuits to Initializing before the name-based overload is reached.
        /// </summary>
        public static UpdateJobActionState ToUpdateJobActionState(this ActionStateEnum? state)
        {
            // Default to Initializing
            return !state.HasValue ? UpdateJobActionState.Initializing : state.Value.ToUpdateJobActionState();
        }

        /// <summary>
        /// A missing type yields UpdateJobType.Update; any present value goes through the
        /// name-based overload.
        /// </summary>
        public static UpdateJobType ToUpdateJobType(this UpdateTypeEnum? type)
        {
            // Default to Regular
            return !type.HasValue ? UpdateJobType.Update : type.Value.ToUpdateJobType();
        }

        public static UpdateJobState ToUpdateJobState(this JobStateEnum state)
        {
            // Each of the eleven states is mapped explicitly, and an unlisted value throws with
            // the value attached.
            switch (state)
            {
                case JobStateEnum.Initializing:
                    return UpdateJobState.Initializing;
                case JobStateEnum.SelfUpdate:
                    return UpdateJobState.SelfUpdate;
                case JobStateEnum.Downloading:
                    return UpdateJobState.Downloading;
                case JobStateEnum.DependencyCheck:
                    return UpdateJobState.DependencyCheck;
                case JobStateEnum.WaitForConfirmation:
                    return UpdateJobState.WaitForConfirmation;
                case JobStateEnum.Scheduled:
                    return UpdateJobState.Scheduled;
                case JobStateEnum.WaitForInstallationPermission:
                    return UpdateJobState.WaitForInstallationPermission;
                case JobStateEnum.Executing:
                    return UpdateJobState.Executing;
                case JobStateEnum.Cancelled:
                    return UpdateJobState.Cancelled;
                case JobStateEnum.Succeeded:
                    return UpdateJobState.Succeeded;
                case JobStateEnum.Failed:
                    return UpdateJobState.Failed;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        public static UpdateJobState ToUpdateJobState(this JobStateInfoEnum state)
        {
            // Same eleven-way mapping as for JobStateEnum, applied to the info variant of the job
            // state enum.
            switch (state)
            {
                case JobStateInfoEnum.Initializing:
                    return UpdateJobState.Initializing;
                case JobStateInfoEnum.SelfUpdate:
                    return UpdateJobState.SelfUpdate;
                case JobStateInfoEnum.Downloading:
                    return UpdateJobState.Downloading;
                case JobStateInfoEnum.DependencyCheck:
                    return UpdateJobState.DependencyCheck;
                case JobStateInfoEnum.WaitForConfirmation:
                    return UpdateJobState.WaitForConfirmation;
                case JobStateInfoEnum.Scheduled:
                    return UpdateJobState.Scheduled;
                case JobStateInfoEnum.WaitForInstallationPermission:
                    return UpdateJobState.WaitForInstallationPermission;
                case JobStateInfoEnum.Executing:
                    return UpdateJobState.Executing;
                case JobStateInfoEnum.Cancelled:
                    return UpdateJobState.Cancelled;
                case JobStateInfoEnum.Succeeded:
                    return UpdateJobState.Succeeded;
                case JobStateInfoEnum.Failed:
                    return UpdateJobState.Failed;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        /// <summary>
        /// Null becomes Initializing; any other value goes to the non-nullable JobStateInfoEnum
        /// overload above.
        /// </summary>
        public static UpdateJobState ToUpdateJobState(this JobStateInfoEnum? state)
        {
            // Default to Initializing
            if (!state.HasValue)
            {
                return UpdateJobState.Initializing;
            }

            return state.Value.ToUpdateJobState();
        }
        
        /// <summary>
        /// Same default as the info variant: null becomes Initializing and other values go to the
        /// JobStateEnum switch.
        /// </summary>
        public static UpdateJobState ToUpdateJobState(this JobStateEnum? state)
        {
            // Default to Initializing
            if (!state.HasValue)
            {
                return UpdateJobState.Initializing;
            }

            return state.Value.ToUpdateJobState();
        }

        public static UpdateMessage ToUpdateMessage(this UpdateMessageModel message)
        {
            if (message == null)
            {
                // A null message is an error, not a null result.
                throw new System.ArgumentNullException(nameof(message));
            }

            UpdateMessageSeverity severity = message.MessageSeverity.ToUpdateMessageSeverity();
            // Null arguments stay null; otherwise the sequence is copied into a new array.
            var arguments = message.MessageArguments?.ToArray();
            // A missing timestamp becomes DateTime.MinValue, while Message, ActionId and
            // MessageKey pass through unchanged.
            return new UpdateMessage(message.MessageTime ?? System.DateTime.MinValue, message.Message, severity, message.ActionId, message.MessageKey, arguments);
        }

        public static UpdateMessageSeverity ToUpdateMessageSeverity(this MessageSeverityEnum? severity)
        {
            if (!severity.HasValue)
            {
                // A missing severity is treated as Info.
                return UpdateMessageSeverity.Info;
            }

            if (severity.HasValue)
            {
                // Only Info, Warn and Error are mapped; any other value leaves the switch and
                // reaches the throw below.
                switch (severity.GetValueOrDefault())
                {
                    case MessageSeverityEnum.Info:
                        return UpdateMessageSeverity.Info;
                    case MessageSeverityEnum.Warn:
                        return UpdateMessageSeverity.Warn;
                    case MessageSeverityEnum.Error:
                        return UpdateMessageSeverity.Error;
                }
            }

            // Default case.
            throw new System.ArgumentOutOfRangeException(nameof(severity), severity, null);
        }

        public static UpdatePackage ToUpdatePackage(this UpdatePackageModel packageModel)
        {
            if (packageModel == null)
            {
                // Unlike ToPackageIdentifier, this throws on null. ToUpdateInstruction avoids the
                // throw by calling it only through the null-conditional operator.
                throw new System.ArgumentNullException(nameof(packageModel));
            }

            // A missing or unrecognised checksum type becomes None rather than failing.
            var checksumType = packageModel.ChecksumType.ToChecksumType();
            return new UpdatePackage(packageModel.Version, packageModel.DownloadUrl, packageModel.PackageFormat, checksumType, packageModel.Checksum);
        }

        public static UpdateProgress ToUpdateProgress(this UpdateProgressModel progressModel)
        {
            if (progressModel == null)
            {
                return null;
            }

            // A model without PercentDone is treated like a missing model, so callers get null in
            // both cases.
            if (!progressModel.PercentDone.HasValue)
            {
                return null;
            }

            return new UpdateProgress(progressModel.PercentDone.Value);
        }

        public static UpgradeStrategy ToUpgradeStrategy(this UpgradeStrategyEnum? upgradeStrategy)
        {
            // A missing strategy keeps existing data; only KeepExistingData and CleanInstall are
            // accepted as present values.
            if (!upgradeStrategy.HasValue)
            {
                return UpgradeStrategy.KeepExistingData;
            }

            switch (upgradeStrategy.Value)
            {
                case UpgradeStrategyEnum.KeepExistingData:
                    return UpgradeStrategy.KeepExistingData;
                case UpgradeStrategyEnum.CleanInstall:
                    return UpgradeStrategy.CleanInstall;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(upgradeStrategy), upgradeStrategy, null);
            }
        }

        public static ServiceFeature ToServiceFeature(this ServiceFeatureModel serviceFeatureModel)
        {
            // The model is read directly without a check, so it must be non-null.
            return new ServiceFeature
            {
                FeatureName = serviceFeatureModel.FeatureName,
                FeatureVersion = serviceFeatureModel.FeatureVersion
            };
        }

        public static ServiceInfo ToServiceInfo(this ServiceInfoModel infoModel)
        {
            if (infoModel == null)
            {
                throw new System.ArgumentNullException(nameof(infoModel));
            }

            var resources = new List<ServiceResource>();
            // Null Resources give an empty list, so ServiceInfo.Resources is never null from this
            // path.
            if (infoModel.Resources != null)
            {
                resources.AddRange(infoModel.Resources.Select(m => m.ToServiceResource()));
            }

            // A failed parse leaves the out value null. For example, "2.1.0" parses to a Version,
            // while "abc" or null gives null, and nothing throws.
            System.Version.TryParse(infoModel.ProductVersion, out var productVersion);
            System.Version.TryParse(infoModel.Version, out var version);
            return new ServiceInfo
            {
                ProductName = infoModel.ProductName,
                ProductVersion = productVersion,
                Version = version,
                Resources = resources
            };
        }

        public static ServiceResource ToServiceResource(this ServiceResourceModel resourceModel)
        {
            if (resourceModel == null)
            {
                throw new System.ArgumentNullException(nameof(resourceModel));
            }
            
            var serviceOperations = new List<ServiceOperation>();
            // Null Operations give an empty list; each operation is converted in order, and a null
            // entry throws.
            if (resourceModel.Operations != null)
            {
                serviceOperations.AddRange(resourceModel.Operations.Select(m => m.ToServiceOperation()));
            }

            return new ServiceResource
            {
                Name = resourceModel.Name,
                Operations = serviceOperations
            };
        }

        
        public static ServiceOperation ToServiceOperation(this ServiceOperationModel operationModel)
        {
            if (operationModel == null)
            {
                throw new System.ArgumentNullException(nameof(operationModel));
            }

            // A null, empty or whitespace-only method gives a null HttpMethod. Otherwise the text
            // is used as is, so "GET" becomes an HttpMethod named GET.
            return new ServiceOperation(!string.IsNullOrWhiteSpace(operationModel.Method) ? new System.Net.Http.HttpMethod(operationModel.Method) : null, operationModel.Description);
        }
    }
}
