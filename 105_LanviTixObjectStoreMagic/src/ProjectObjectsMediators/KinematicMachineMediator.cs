using Syritia.ObjectStore;
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.ViewModel;
using System;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.ProjectObjectsMediators
{
    /// <summary>
    /// Mediates a kinematic machine to the simulation robot
    /// </summary>
    internal class KinematicMachineMediator : PhysicalObjectMediator
    {
        /// <summary>
        /// Joints and node parameters are paired by index. Only the first Min(joint count, node
        /// count) pairs exist, so extra joints or nodes on either side are ignored.
        /// </summary>
        private IList<(IJoint Joint, IKinematicNodeParametersKrc Parameters)> jointParameters;
        private LinearUnitMediator linearUnitMediator;
        private DynamicTrafoMediator dynamicTrafoMediator;

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicMachineMediator"/> class.
        /// </summary>
        /// <param name="kinematicMachine">The machine.</param>
        /// <param name="robot">The associated robot.</param>
        /// <param name="application">The VCApplication.</param>
        /// <param name="objectStore">The object store.</param>
        /// <exception cref="System.ArgumentNullException">robot</exception>
        public KinematicMachineMediator(IKinematicMachine kinematicMachine, IRobot robot, IApplication application, IObjectStore objectStore)
            : base(robot?.Component, kinematicMachine, application, objectStore)
        {
            if (robot == null)
                throw new ArgumentNullException(nameof(robot));

            var madaServicesFactory = Utils.GetAfService<IMadaServicesFactory>();
            // Create environment context with JTML variant ID for sim use of pedestal variants and nodal loadings
            var environmentContext = new WorkVisualEnvironmentContext(kinematicMachine.Controller);
            var activeVariantAxes = kinematicMachine.KinematicNodes;
            var simulationJoints = robot.Controller.Joints;
            var paramsCount = Math.Min(simulationJoints.Count, activeVariantAxes.Count);
            jointParameters = new List<(IJoint Joint, IKinematicNodeParametersKrc Parameters)>(paramsCount);

            for (var i = 0; i < paramsCount; i++)
            {
                var parameters = madaServicesFactory
                    .GetParameters<IKinematicNodeParametersKrc>(activeVariantAxes[i], environmentContext);

                jointParameters.Add((simulationJoints[i], parameters));
            }

            // The sub-mediators are optional; every later use is null-conditional.
            if (madaServicesFactory.GetMadaServices(kinematicMachine.Controller).IsLinearUnit(kinematicMachine))
            {
                linearUnitMediator = new LinearUnitMediator(kinematicMachine, robot.Component, application, objectStore, madaServicesFactory);
            }

            if (kinematicMachine.ContainsDynamicTransformation())
            {
                 dynamicTrafoMediator = new DynamicTrafoMediator(kinematicMachine, robot.Component, application, objectStore);
            }
        }

        /// <summary>
        /// Applies the synchronization data from the Object Store to the simulation component.
        /// </summary>
        /// <param name="overwriteSceneInfo">If set to <c>true</c>, certain scene properties may be
        /// overwritten by domain property values.</param>
        internal override void ApplyObjectStoreValuesToSim(bool overwriteSceneInfo)
        {
            base.ApplyObjectStoreValuesToSim(overwriteSceneInfo);

            linearUnitMediator?.ApplyObjectStoreValuesToSim(overwriteSceneInfo);
            dynamicTrafoMediator?.ApplyObjectStoreValuesToSim(overwriteSceneInfo);

            // Software limits are written into the scene only when the store may overwrite scene
            // data.
            if (!overwriteSceneInfo)
                return;

            AdjustSimSoftwareLimits();
        }

        /// <summary>
        /// Applies the synchronization values from the simulation component.
        /// </summary>
        internal override void ApplySimValuesToObjectStore()
        {
            base.ApplySimValuesToObjectStore();

            foreach (var (joint, parameters) in jointParameters)
            {
                // Limits beyond ±1e6 count as unlimited; storing them as-is would exceed what the
                // controller accepts.
                if (joint.MinValue < -1e+06 || joint.MaxValue > 1e+06)
                {
                    // Unlimited axes (so-called "E-Achse") in KRC should be treated as joints with limits +/- 359°,
                    // which seems to be quite common practice for such axes.
                    parameters.AxisType.Value = AxisTypeEnum.EAchse;
                    parameters.SoftwareBoundLower.Value = -359.0;
                    parameters.SoftwareBoundUpper.Value = 359.0;
                }
                else
                {
                    // Joint types not listed keep whatever axis type they already had.
                    switch (joint.Dof.JointType)
                    {
                        case JointType.Prismatic:
                        case JointType.Prismaticspline:
                            parameters.AxisType.Value = AxisTypeEnum.Linear;
                            break;
                        case JointType.Rotational:
                        case JointType.Rotationalspline:
                            parameters.AxisType.Value = AxisTypeEnum.Revolut;
                            break;
                    }

                    // KRC does not accept rational numbers above 1E+6, while sim does.
                    parameters.SoftwareBoundLower.Value = joint.MinValue;
                    parameters.SoftwareBoundUpper.Value = joint.MaxValue;
                }
            }

            linearUnitMediator?.ApplySimValuesToObjectStore();
            dynamicTrafoMediator?.ApplySimValuesToObjectStore();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged
        /// resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Returns early when already disposed (jointParameters is null), so repeated Dispose
            // calls are harmless.
            if (!disposing || jointParameters == null)
                return;

            jointParameters?.Clear();
            jointParameters = null;

            linearUnitMediator?.Dispose();
            linearUnitMediator = null;

            dynamicTrafoMediator?.Dispose();
            dynamicTrafoMediator = null;
        }

        /// <summary>
        /// This reverses the ±359 mapping: an EAchse axis gets the full int range in the
        /// simulation, so it becomes unlimited again, and is read back as EAchse on the next save.
        /// </summary>
        private void AdjustSimSoftwareLimits()
        {
            foreach (var (joint, parameters) in jointParameters)
            {
                // KRC does not accept rational numbers above 1E+6, while sim does.
                joint.MinValue = parameters.AxisType.Value == AxisTypeEnum.EAchse ? -2147483648.0 : parameters.SoftwareBoundLower.Value;
                joint.MaxValue = parameters.AxisType.Value == AxisTypeEnum.EAchse ? 2147483647.0 : parameters.SoftwareBoundUpper.Value;
            }
        }
    }
}
