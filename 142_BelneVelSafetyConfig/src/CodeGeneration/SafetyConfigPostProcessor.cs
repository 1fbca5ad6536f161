using System;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// The AFS-Safety config unit PostProcessor used with the robot code generation
    /// (CodeGeneration API).
    /// </summary>
    public class SafetyConfigPostProcessor : IPostProcessor<IPlatformModel>
    {
        /// <summary>
        /// May be null; it is passed to UserPdiTarget without a check.
        /// </summary>
        private readonly IBusSynchronization busSynchronization;

        private readonly ICommonResourceService2 commonResourceService;

        private readonly IDataModelFactory dataModelFactory;

        /// <summary>
        /// Repository for available device definitions in AF.
        /// </summary>
        private readonly IDeviceDescriptionRepository deviceDescriptionRepository;

        /// <summary>
        /// ObjectStore (Syritia) used to access a KRC project with all components.
        /// </summary>
        private readonly IObjectStore objectStore;

        private readonly ISafetyApplicationEnvironment safetyApplicationEnvironment;

        /// <summary>
        /// Initializes an instance of <see cref="SafetyConfigPostProcessor"/> class.
        /// </summary>
        /// <param name="objectStore"><see cref="IObjectStore"/> instance. Must not be <c>null</c>.</param>
        /// <param name="commonResourceService">The common resource service. Must not be <c>null</c>.</param>
        /// <param name="deviceDescriptionRepository">Repository containing device descriptions. Must not be <c>null</c>.</param>
        /// <param name="dataModelFactory">The safety view model factory for robot groups. Used to generated PAR-files. Must not be <c>null</c>.</param>
        /// <param name="safetyApplicationEnvironment">The safety application environment. Must not be <c>null</c>.</param>
        /// <param name="busSynchronization">The synchronization of bus configuration with serialnumber cabinet.</param>
        public SafetyConfigPostProcessor(
            IObjectStore objectStore,
            ICommonResourceService2 commonResourceService,
            IDeviceDescriptionRepository deviceDescriptionRepository,
            IDataModelFactory dataModelFactory,
            ISafetyApplicationEnvironment safetyApplicationEnvironment,
            [CanBeNull] IBusSynchronization busSynchronization)
        {
            // Every dependency except busSynchronization is required.
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }
            if (commonResourceService == null)
            {
                throw new ArgumentNullException("commonResourceService");
            }
            if (deviceDescriptionRepository == null)
            {
                throw new ArgumentNullException("deviceDescriptionRepository");
            }
            if (dataModelFactory == null)
            {
                throw new ArgumentNullException("dataModelFactory");
            }
            if (safetyApplicationEnvironment == null)
            {
                throw new ArgumentNullException("safetyApplicationEnvironment");
            }

            this.objectStore = objectStore;
            this.commonResourceService = commonResourceService;
            this.deviceDescriptionRepository = deviceDescriptionRepository;
            this.safetyApplicationEnvironment = safetyApplicationEnvironment;
            this.busSynchronization = busSynchronization;
            this.dataModelFactory = dataModelFactory;
        }

        /// <summary>
        /// Adds the code generation targets for the safety configuration to the model.
        /// </summary>
        public virtual void PostProcess(IPlatformModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // The user PDI target is added for every model, even when the controller has no safety
            // project.
            var pdiTarget = new UserPdiTarget(
                this.deviceDescriptionRepository,
                this.safetyApplicationEnvironment.BusDescriptionDirectory,
                this.busSynchronization);

            model.Add(pdiTarget);

            // The control parameter and info targets are added only when the object store holds a
            // safety project for the target device; otherwise the method ends here.
            if (!SafetyConfigMediator.ContainsProject(this.objectStore, model.Profile.TargetDevice))
            {
                return;
            }

            var controlParamTarget = new SafetyControlParamTarget(this.commonResourceService, null, this.dataModelFactory, this.safetyApplicationEnvironment);
            model.Add(controlParamTarget);
            model.Add(new SafetyConfigInfoTarget());
        }
    }
}
