/*
 * Extension methods that turn core update types (jobs, actions, instruction sets, instructions,
 * packages, credentials, patches and provisioning sets) into REST model classes, and map core
 * enums to REST enums. Object converters build nested models by calling smaller ones: a job
 * converts its actions and instruction set, an instruction set its attributes, instructions and
 * credentials, and an instruction its package and four enums. Each object converter throws
 * ArgumentNullException on a null source, while a null child object or collection becomes null in
 * the model. The switch-based enum converters throw ArgumentOutOfRangeException for any value they
 * do not list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Update.Core;
using BelneVel.Update.Core.Credentials;
using BelneVel.Update.Core.Messages;
using BelneVel.Update.Core.Packages;

using ChecksumType = BelneVel.Update.Core.ChecksumType;

namespace BelneVel.Update.Client.Model.Converter
{
    internal static class RestConverter
    {
        /// <summary>
        /// Maps by name, not by a case list: the core value's ToString is parsed as an
        /// ActionStateEnum member name, case-sensitively. A core state with no REST member of the
        /// same name makes Enum.Parse throw ArgumentException, so the two enums must keep matching
        /// names.
        /// </summary>
        public static ActionStateEnum ToActionStateEnum(this UpdateJobActionState state)
        {
            return (ActionStateEnum)Enum.Parse(typeof(ActionStateEnum), state.ToString());
        }

        /// <summary>
        /// Only None, Sha1 and Md5 are mapped; any other ChecksumType value, including an unnamed
        /// number cast to the enum, throws.
        /// </summary>
        public static ChecksumTypeEnum ToChecksumTypeEnum(this ChecksumType type)
        {
            switch (type)
            {
                case ChecksumType.None: return ChecksumTypeEnum.None;
                case ChecksumType.Sha1: return ChecksumTypeEnum.Sha1;
                case ChecksumType.Md5: return ChecksumTypeEnum.Md5;
                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Install, Uninstall and Enable are the only actions mapped; any other InstallationAction
        /// throws.
        /// </summary>
        public static DesiredActionEnum ToDesiredActionEnum(this InstallationAction installationAction)
        {
            switch (installationAction)
            {
                case InstallationAction.Install: return DesiredActionEnum.Install;
                case InstallationAction.Uninstall: return DesiredActionEnum.Uninstall;
                case InstallationAction.Enable: return DesiredActionEnum.Enable;
                default: throw new ArgumentOutOfRangeException(nameof(installationAction), installationAction, null);
            }
        }

        /// <summary>
        /// Each of the eleven listed job states maps to the JobStateEnum member of the same name;
        /// an unlisted value throws.
        /// </summary>
        public static JobStateEnum ToJobStateEnum(this UpdateJobState jobState)
        {
            switch (jobState)
            {
                case UpdateJobState.Initializing: return JobStateEnum.Initializing;
                case UpdateJobState.SelfUpdate: return JobStateEnum.SelfUpdate;
                case UpdateJobState.Downloading: return JobStateEnum.Downloading;
                case UpdateJobState.DependencyCheck: return JobStateEnum.DependencyCheck;
                case UpdateJobState.WaitForConfirmation: return JobStateEnum.WaitForConfirmation;
                case UpdateJobState.Scheduled: return JobStateEnum.Scheduled;
                case UpdateJobState.WaitForInstallationPermission: return JobStateEnum.WaitForInstallationPermission;
                case UpdateJobState.Executing: return JobStateEnum.Executing;
                case UpdateJobState.Cancelled: return JobStateEnum.Cancelled;
                case UpdateJobState.Succeeded: return JobStateEnum.Succeeded;
                case UpdateJobState.Failed: return JobStateEnum.Failed;
                default: throw new ArgumentOutOfRangeException(nameof(jobState), jobState, null);
            }
        }

        /// <summary>
        /// Automatic, Manual and Scheduled map one to one; any other start type throws.
        /// </summary>
        public static StartTypeEnum ToStartTypeEnum(this UpdateStartType startType)
        {
            switch (startType)
            {
                case UpdateStartType.Automatic: return StartTypeEnum.Automatic;
                case UpdateStartType.Manual: return StartTypeEnum.Manual;
                case UpdateStartType.Scheduled: return StartTypeEnum.Scheduled;
                default: throw new ArgumentOutOfRangeException(nameof(startType), startType, null);
            }
        }

        /// <summary>
        /// Name and type go through the constructor and Condition is copied as is. A null Package
        /// stays null, but all four enum fields are converted on every call, so an unmapped action,
        /// strategy, error or restart value throws here.
        /// </summary>
        public static UpdateInstructionModel ToUpdateInstructionModel(this IUpdateInstruction instruction)
        {
            if (instruction == null) {
                throw new ArgumentNullException(nameof(instruction));
            }
            var model = new UpdateInstructionModel(instruction.PackageName, instruction.PackageType) {
                Condition = instruction.Condition
            };
            model.Package        = instruction.Package?.ToUpdatePackageModel();
            model.DesiredAction    = instruction.DesiredAction.ToDesiredActionEnum();
            model.UpgradeStrategy  = instruction.UpgradeStrategy.ToUpgradeStrategyEnum();
            model.ErrorBehaviour   = instruction.ErrorBehaviour.ToErrorBehaviourEnum();
            model.RestartBehaviour = instruction.RestartBehaviour.ToRestartBehaviourEnum();
            return model;
        }

        /// <summary>
        /// Copies the authentication type, base URL, user name, password and token one to one.
        /// </summary>
        public static CredentialModel ToCredentialModel(this ICredential credential)
        {
            if (credential == null) {
                throw new ArgumentNullException(nameof(credential));
            }
            return new CredentialModel 
            {
                AuthenticationType = credential.AuthenticationType, 
                BaseUrl = credential.BaseUrl, 
                UserName = credential.UserName, 
                Password = credential.Password, 
                Token = credential.Token
            };
        }

        /// <summary>
        /// Null Attributes or Instructions stay null. Each instruction goes through
        /// ToUpdateInstructionModel, so a null element throws ArgumentNullException.
        /// </summary>
        public static UpdateInstructionSetModel ToUpdateInstructionSetModel(this IUpdateInstructionSet instructionSet, IEnumerable<ICredential> downloadCredentials)
        {
            if (instructionSet == null) {
                throw new ArgumentNullException(nameof(instructionSet));
            }
            var model = new UpdateInstructionSetModel {
                StartType = instructionSet.StartType.ToStartTypeEnum(),
                ScheduledStartTime = instructionSet.ScheduledStartTime
            };
            model.Attributes = instructionSet.Attributes?.Select(a => a.ToAttributeModel()).ToList();
            model.Instructions = instructionSet.Instructions?.Select(i => i.ToUpdateInstructionModel()).ToList();
            // A null downloadCredentials gives a null DownloadCredentials, while an empty sequence
            // gives an empty list.
            model.DownloadCredentials = downloadCredentials?.Select(c => c.ToCredentialModel()).ToList();
            return model;
        }

        /// <summary>
        /// Id and state are set first; a null Instruction leaves the model's Instruction null.
        /// </summary>
        public static UpdateJobActionModel ToUpdateJobActionModel(this IUpdateJobAction updateJobAction)
        {
            if (updateJobAction == null) {
                throw new ArgumentNullException(nameof(updateJobAction));
            }
            var model = new UpdateJobActionModel {
                Id = updateJobAction.Id,
                ActionState = updateJobAction.State.ToActionStateEnum()
            };
            model.Instruction = updateJobAction.Instruction?.ToUpdateInstructionModel();
            return model;
        }

        /// <summary>
        /// The Id goes through the constructor, the four flags and the state are copied, and a null
        /// Actions list stays null.
        /// </summary>
        public static UpdateJobModel ToUpdateJobModel(this IUpdateJob updateJob)
        {
            if (updateJob == null) {
                throw new ArgumentNullException(nameof(updateJob));
            }
            var model = new UpdateJobModel(updateJob.Id) {
                IsActive = updateJob.IsActive,
                IsExecuting = updateJob.IsExecuting,
                JobState = updateJob.State.ToJobStateEnum(),
                IsForcedStartRequested = updateJob.IsForcedStartRequested,
                IsCancellationRequested = updateJob.IsCancellationRequested
            };
            model.Actions = updateJob.Actions?.Select(a => a.ToUpdateJobActionModel()).ToList();
            if (updateJob.InstructionSet != null) {
                // Passing null credentials means a converted job never carries
                // DownloadCredentials: its nested instruction set gets a null list.
                model.InstructionSet = updateJob.InstructionSet.ToUpdateInstructionSetModel(null);
            }
            return model;
        }

        /// <summary>
        /// Copies Id, Execute, Cancel and ForceStart; no enum conversion happens, so this cannot
        /// throw for an unmapped value.
        /// </summary>
        public static PatchUpdateJobModel ToPatchUpdateJobModel(this PatchUpdateJob patch)
        {
            if (patch == null) {
                throw new ArgumentNullException(nameof(patch));
            }
            return new PatchUpdateJobModel(patch.Id) {
                Execute = patch.Execute,
                Cancel = patch.Cancel,
                ForceStart = patch.ForceStart
            };
        }

        /// <summary>
        /// ChecksumType goes through ToChecksumTypeEnum, so a value other than None, Sha1 or Md5
        /// throws; the other four fields are copied.
        /// </summary>
        public static UpdatePackageModel ToUpdatePackageModel(this IUpdatePackage package)
        {
            if (package == null) {
                throw new ArgumentNullException(nameof(package));
            }
            return new UpdatePackageModel
            {
                Version = package.Version,
                DownloadUrl = package.DownloadUrl,
                ChecksumType = package.ChecksumType.ToChecksumTypeEnum(),
                Checksum = package.Checksum,
                PackageFormat = package.PackageFormat
            };
        }

        /// <summary>
        /// KeepExistingData and CleanInstall are the only strategies mapped; any other value
        /// throws.
        /// </summary>
        public static UpgradeStrategyEnum ToUpgradeStrategyEnum(this UpgradeStrategy upgradeStrategy)
        {
            switch (upgradeStrategy)
            {
                case UpgradeStrategy.KeepExistingData: return UpgradeStrategyEnum.KeepExistingData;
                case UpgradeStrategy.CleanInstall: return UpgradeStrategyEnum.CleanInstall;
                default: throw new ArgumentOutOfRangeException(nameof(upgradeStrategy), upgradeStrategy, null);
            }
        }

        /// <summary>
        /// StopExecuting, ContinueExecuting and RollBack are mapped; any other value throws.
        /// </summary>
        public static ErrorBehaviourEnum ToErrorBehaviourEnum(this ErrorBehaviour errorBehaviour)
        {
            switch (errorBehaviour)
            {
                case ErrorBehaviour.StopExecuting: return ErrorBehaviourEnum.StopExecuting;
                case ErrorBehaviour.ContinueExecuting: return ErrorBehaviourEnum.ContinueExecuting;
                case ErrorBehaviour.RollBack: return ErrorBehaviourEnum.RollBack;
                default: throw new ArgumentOutOfRangeException(nameof(errorBehaviour), errorBehaviour, null);
            }
        }

        /// <summary>
        /// Automatic, AfterPackage, AfterJob and None are mapped; any other value throws.
        /// </summary>
        public static RestartBehaviourEnum ToRestartBehaviourEnum(this RestartBehaviour restartBehaviour)
        {
            switch (restartBehaviour)
            {
                case RestartBehaviour.Automatic: return RestartBehaviourEnum.Automatic;
                case RestartBehaviour.AfterPackage: return RestartBehaviourEnum.AfterPackage;
                case RestartBehaviour.AfterJob: return RestartBehaviourEnum.AfterJob;
                case RestartBehaviour.None: return RestartBehaviourEnum.None;
                default: throw new ArgumentOutOfRangeException(nameof(restartBehaviour), restartBehaviour, null);
            }
        }

        /// <summary>
        /// Passes an empty credential list, so DownloadCredentials becomes an empty list, whereas
        /// passing null to the other overload gives null.
        /// </summary>
        public static ProvisioningPackageSetModel ToProvisioningPackageSetModel(this IProvisioningPackageSet packageSet)
        {
            if (packageSet == null) {
                throw new ArgumentNullException(nameof(packageSet));
            }
            return ToProvisioningPackageSetModel(packageSet, credentials: new List<ICredential>());
        }

        public static ProvisioningPackageSetModel ToProvisioningPackageSetModel(this IProvisioningPackageSet packageSet, IEnumerable<ICredential> credentials)
        {
            if (packageSet == null) {
                throw new ArgumentNullException(nameof(packageSet));
            }

            // Packages is not null-checked, so a null Packages makes Select throw
            // ArgumentNullException; a null element throws from ToProvisioningPackageModel.
            var model = new ProvisioningPackageSetModel
            {
                Packages = packageSet.Packages.Select(p => p.ToProvisioningPackageModel()).ToList()
            };

            model.Attributes = packageSet.Attributes?.Select(a => a.ToAttributeModel()).ToList();
            // A null credentials argument gives null, an empty one an empty list.
            model.DownloadCredentials = credentials?.Select(c => c.ToCredentialModel()).ToList();

            return model;
        }

        /// <summary>
        /// ChecksumType is sent as its ToString name instead of going through ToChecksumTypeEnum,
        /// so any value passes without throwing, and an unnamed number becomes its digits.
        /// PackageVersion fills Version.
        /// </summary>
        public static ProvisioningPackageModel ToProvisioningPackageModel(this IProvisioningPackage package)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }

            return new ProvisioningPackageModel
            {
                PackageName = package.PackageName,
                PackageType = package.PackageType,
                Checksum = package.Checksum,
                ChecksumType = package.ChecksumType.ToString(),
                DownloadUrl = package.DownloadUrl,
                Version = package.PackageVersion
            };
        }
    }
}
