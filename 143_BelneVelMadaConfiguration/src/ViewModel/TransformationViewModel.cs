using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.LockHandling;
using BelneVel.CoreUtil;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// ViewModel for dynamic external kinematic parameters.
    /// </summary>
    public sealed class TransformationViewModel : ItemsPropertyViewModel, IExternalTransformationProxy
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformationViewModel"/> class.
        /// </summary>
        /// <param name="machine">The machine whose properties are edited.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">A function to resolve locale dependent resources.</param>
        /// <param name="canParameterEditCondition">Indicates conditions for parameter editing.</param>
        /// <param name="madaServices">The mada services.</param>
        /// <param name="machineServices">The machine services for the dynamic external kinematic.</param>
        public TransformationViewModel([NotNull] IKinematicMachine machine, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition, IMadaServices madaServices, IKinematicMachineServices machineServices)
            : base(machine, serviceProvider, resolveResource, canParameterEditCondition)
        {
            this.machine = machine;
            this.madaServices = madaServices;
            this.machineServices = machineServices;
            axes = machineServices.GetAxisSequence().ToList();

            GroupKey = "MachineTransformation";
            ResourceKey = GroupKey;

            imageParametersFiltered = false;

            // Holds the labels for each created frame: up to three axes plus flange and pin.
            cultureDependantFrames = new List<CultureDependantFrame>(6);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the value of a frame changed.
        /// </summary>
        public event EventHandler Changed;

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the identifier of this instance.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier
        {
            get { return GroupKey; }
        }

        /// <summary>
        /// Gets the geometric frame matching the given frame type; <see langword="null" /> if there is no frame for the given axis.
        /// </summary>
        /// <param name="type">The external transformation frame type.</param>
        /// <returns>Either returns the geometric frame matching the given axis or <see langword="null" /> which means there is no frame for the given axis.</returns>
        public Frame? GetFrame(ExternalTransformationFrameType type)
        {
            // Frames are built lazily on first access, so GetFrame, SetFrame and InitializeItems
            // may each be the caller that triggers creation.
            EnsureInitializedFrameModels();
            if (!frameModelsByType.TryGetValue(type, out FrameParameterViewModel viewModel))
            {
                return null;
            }

            return viewModel.Value;
        }

        /// <summary>
        /// Sets the frame matching the given axis; does nothing if there is no such frame.
        /// </summary>
        /// <param name="type">The external transformation frame type.</param>
        /// <param name="frame">The geometric frame; may be <see langword="null" />.</param>
        public void SetFrame(ExternalTransformationFrameType type, Frame? frame)
        {
            EnsureInitializedFrameModels();
            if (frameModelsByType.TryGetValue(type, out FrameParameterViewModel viewModel))
            {
                // A null frame is written as default(Frame), not skipped, so the stored value is
                // overwritten with the default.
                viewModel.Value = frame ?? default(Frame);
            }
        }

        /// <summary>
        /// Gets the number of axes of the managed machine.
        /// </summary>
        /// <value>The number of axes.</value>
        public int AxesCount
        {
            [DebuggerStepThrough]
            get { return axes.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the frames are visible in the filtered state. If <see langword="false" />, then the <c>Frames</c> groups should not be visible.
        /// </summary>
        /// <value><see langword="true" /> if the <c>Frames</c> group should be visible; otherwise, <see langword="false" />.</value>
        public bool FramesVisible
        {
            // FramesVisible reads base.IsFiltered, not the overridden IsFiltered, so frame
            // visibility ignores the image parameter filter.
            [DebuggerStepThrough]
            get { return !base.IsFiltered; }
        }

        /// <summary>
        /// Gets the image parameters.
        /// </summary>
        /// <value>The image parameters.</value>
        public ImageParametersViewModel ImageParameters
        {
            get
            {
                if (imageParameters == null)
                {
                    imageParameters = new ImageParametersViewModel(machine, "MachineTransformation", "Images", ServiceProvider, ResolveResource, ParameterLockCondition);
                    // Subscribed once at creation; Dispose unsubscribes through the same property,
                    // which creates the instance if it was never used.
                    imageParameters.IsDirtyChanged += OnDirtyChanged;
                }

                return imageParameters;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the image parameters are filtered.
        /// </summary>
        /// <value><see langword="true" /> if the image parameters are filtered; otherwise, <see langword="false" />.</value>
        public bool ImageParametersFiltered
        {
            [DebuggerStepThrough]
            get { return imageParametersFiltered; }
        }

        /// <summary>
        /// Gets a value indicating whether the images are visible.
        /// </summary>
        /// <value><see langword="true" /> if the images group should be visible; otherwise, <see langword="false" />.</value>
        public bool ImagesVisible
        {
            [DebuggerStepThrough]
            get { return !ImageParametersFiltered && ImageParameters.IsVisible; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><see langword="true" /> if this instance is dirty; otherwise, <see langword="false" />.</value>
        [UsedImplicitly]
        public override bool IsDirty
        {
            // Reading IsDirty creates the image parameters on first access through the lazy
            // ImageParameters getter.
            [DebuggerStepThrough]
            get { return base.IsDirty || ImageParameters.IsDirty; }
        }

        /// <summary>
        /// Gets a value indicating whether the instance is filtered by the filter that was set via the <see cref="RefreshFilter" /> method.
        /// </summary>
        /// <value><see langword="true" /> if this instance is filtered; otherwise, <see langword="false" />.</value>
        [UsedImplicitly]
        public override bool IsFiltered
        {
            // The whole view model counts as filtered only when both the frame items and the image
            // parameters are filtered out.
            [DebuggerStepThrough]
            get { return base.IsFiltered && ImageParametersFiltered; }
        }

        /// <summary>
        /// Refreshes the filter flag on this instance and all children.
        /// </summary>
        /// <param name="filter">The filter that should be applied.</param>
        public override void RefreshFilter([CanBeNull] string filter)
        {
            base.RefreshFilter(filter);
            // Image parameters count as filtered only when a non-empty filter is absent from their
            // lower-cased name; the filter itself is not lower-cased here, so a filter with
            // capitals never matches.
            imageParametersFiltered = !string.IsNullOrEmpty(filter) && !ImageParameters.Name.ToLowerInvariant().Contains(filter);
        }

        /// <summary>
        /// Save all changes the user has done!
        /// </summary>
        public override void Save()
        {
            base.Save();
            ImageParameters.Save();
        }

        /// <summary>
        /// Forces this instance to update all culture dependent resources.
        /// </summary>
        public override void UpdateCultureDependentValues()
        {
            base.UpdateCultureDependentValues();
            foreach (var item in cultureDependantFrames)
            {
                // Labels are recomputed through the stored functions so that a language change
                // re-resolves the resource strings.
                item.Model.Name = item.NameFunction();
                item.Model.Description = item.DescriptionFunction();
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Releases resources and optionally performs additional work.
        /// </summary>
        /// <param name="disposing">If <see langword="true" />, then the method is called from the <see cref="IDisposable.Dispose" /> method, otherwise from the finalizer.</param>
        protected override void Dispose(bool disposing)
        {
            // Frame handlers are detached whether or not disposing is true, and only if the frames
            // were ever built.
            if (frameModels != null)
            {
                foreach (var model in frameModels)
                {
                    model.PropertyChanged -= OnFramePropertyChanged;
                }
            }

            base.Dispose(disposing);
            if (disposing)
            {
                // Accessing ImageParameters here builds a fresh instance if none existed, just to
                // unsubscribe and dispose it.
                ImageParameters.IsDirtyChanged -= OnDirtyChanged;
                ImageParameters.Dispose();
            }
        }

        /// <summary>
        /// Performs instance specific logic on initializing the items.
        /// </summary>
        /// <returns>A collection of <see cref="PropertyViewModel"/>.</returns>
        protected override IEnumerable<PropertyViewModel> InitializeItems()
        {
            EnsureInitializedFrameModels();
            foreach (var model in frameModels)
            {
                yield return model;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Get the variable name of the axis with the specified axis number.
        /// </summary>
        /// <param name="number">Axis number.</param>
        /// <returns>The variable name of the axis with the specified axis number.</returns>
        private static string GetVariable(int number)
        {
            switch (number)
            {
                case 1:
                    return "TA1KR";
                case 2:
                    return "TA2A1";
                case 3:
                    return "TA3A2";
                default:
                    throw new ArgumentException(string.Format("Unexpected axis number {0} for external kinematics.", number), nameof(number));
            }
        }

        /// <summary>
        /// Ensures that the frame models are initialized.
        /// </summary>
        private void EnsureInitializedFrameModels()
        {
            if (frameModels != null)
            {
                return;
            }

            // frameModels is assigned before InitializeFrameModels runs, so it doubles as the
            // "already initialized" flag; a failure during initialization leaves a partial list
            // that is never rebuilt.
            frameModels = new List<FrameParameterViewModel>(5);
            // Each frame type maps to at most one model; Dictionary.Add would throw if two axes
            // resolved to the same type.
            frameModelsByType = new Dictionary<ExternalTransformationFrameType, FrameParameterViewModel>();

            InitializeFrameModels();

            foreach (var model in frameModels)
            {
                model.PropertyChanged += OnFramePropertyChanged;
            }
        }

        /// <summary>
        /// Initializes the frame models.
        /// </summary>
        private void InitializeFrameModels()
        {
            // First, create models for virtual axes.
            int number = 0;
            IKinematicNodeService physicalAxis = null;
            int machineNumber = machineServices.GetKrcMachineIndex(0);

            // A machine index of 0 is treated as machine 1, so descriptions read "$ET1_..."
            // instead of "$ET0_...".
            if (machineNumber == 0)
            {
                machineNumber = 1;
            }

            foreach (IKinematicNode axis in axes)
            {
                int number1;
                number++;
                // physicalAxis always ends up as the service of the last axis in the sequence,
                // visible or not; the flange and measurement pin frames below are read from that
                // last axis only.
                physicalAxis = this.madaServices.GetKinematicNodeService(axis);

                var state = physicalAxis.GetDefaultState();
                if (state != null && AccessRightsManager.IsVisible(state))
                {
                    // GetVariable, GetName and GetTypeForAxisNumber all switch on number, so a
                    // machine with more than three axes throws ArgumentException here for the
                    // fourth visible axis. The caught case is only the first three positions in
                    // the sequence.
                    var viewModel = new FrameParameterViewModel(state, "Offset", GetVariable(number), GetName(number), GetDescription(number, machineNumber), "TransformationParameters", ServiceProvider, ResolveResource, ParameterLockCondition, false);
                    number1 = number;
                    // number1 is copied per iteration so each closure keeps its own axis number;
                    // capturing number directly would make every name and description lambda see
                    // the final count after the loop.
                    this.cultureDependantFrames.Add(new CultureDependantFrame(viewModel, () => GetName(number1), () => GetDescription(number1, machineNumber)));
                    this.frameModels.Add(viewModel);
                    this.frameModelsByType.Add(GetTypeForAxisNumber(number1), viewModel);
                }
            }

            // Now handle the remaining frames
            if (physicalAxis == null)
            {
                return;
            }

            var flangeFrame = physicalAxis.GetBaseGeometricFrame("Flange Base");
            if (flangeFrame != null && AccessRightsManager.IsVisible(flangeFrame))
            {
                // The flange label receives the count of all axes in the sequence, not only the
                // visible ones; with three axes and axis 2 hidden, the label still shows 3.
                var viewModel = new FrameParameterViewModel(flangeFrame, "Offset", "TFLA3", string.Format(ResolveResource("FrameFlangeAxis"), number), GetDescription("TFLA3", machineNumber), "TransformationParameters", ServiceProvider, ResolveResource, ParameterLockCondition, false);
                // The flange lambda captures number after the loop has finished, which is the
                // final axis count, so later culture refreshes show the same value as the initial
                // label.
                this.cultureDependantFrames.Add(new CultureDependantFrame(viewModel, () => string.Format(ResolveResource("FrameFlangeAxis"), number), () => GetDescription("TFLA3", machineNumber)));
                this.frameModels.Add(viewModel);
                this.frameModelsByType.Add(ExternalTransformationFrameType.Flange, viewModel);
            }
            IGeometricTcp pinFrame = physicalAxis.GetMeasurementPinTcp();
            if (pinFrame != null && AccessRightsManager.IsVisible(pinFrame))
            {
                var viewModel = new FrameParameterViewModel(pinFrame, "Offset", "TPINFL", ResolveResource("FrameMeasurementPointFlange"), GetDescription("TPINFL", machineNumber), "TransformationParameters", ServiceProvider, ResolveResource, ParameterLockCondition, false);
                this.cultureDependantFrames.Add(new CultureDependantFrame(viewModel, () => ResolveResource("FrameMeasurementPointFlange"), () => GetDescription("TPINFL", machineNumber)));
                this.frameModels.Add(viewModel);
                this.frameModelsByType.Add(ExternalTransformationFrameType.MeasurementPin, viewModel);
            }
        }

        /// <summary>
        /// Called when a property on a <see cref="FrameParameterViewModel"/> changed.
        /// </summary>
        /// <param name="sender">The view model.</param>
        /// <param name="e">The event arguments.</param>
        private void OnFramePropertyChanged([NotNull] object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Value raise Changed; name and description updates from a culture
            // refresh do not.
            if (e.PropertyName == nameof(FrameParameterViewModel.Value))
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the frame type for the axis with the specified number.
        /// </summary>
        /// <param name="number">Axis number.</param>
        /// <returns>The frame type.</returns>
        private ExternalTransformationFrameType GetTypeForAxisNumber(int number)
        {
            switch (number)
            {
                case 1:
                    return ExternalTransformationFrameType.RootAxis1;
                case 2:
                    return ExternalTransformationFrameType.Axis1Axis2;
                case 3:
                    return ExternalTransformationFrameType.Axis2Axis3;
                default:
                    throw new ArgumentException(string.Format("Unexpected axis number {0} for external kinematics.", number), nameof(number));
            }
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        /// <param name="number">Axis number.</param>
        /// <param name="machineNumber">The machine number.</param>
        /// <returns>Output text on the description bar at the bottom of the window.</returns>
        private string GetDescription(int number, int machineNumber)
        {
            return GetDescription(GetVariable(number), machineNumber);
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        /// <param name="variablePart">The variable part.</param>
        /// <param name="machineNumber">The machine number.</param>
        /// <returns>Output text on the description bar at the bottom of the window.</returns>
        private string GetDescription([NotNull] string variablePart, int machineNumber)
        {
            // For machine 1 and axis 2 the code is "$ET1_TA2A1", which is then inserted into the
            // localized "FrameInfo" format.
            string code = string.Format("$ET{0}_{1}", machineNumber, variablePart);
            return string.Format(ResolveResource("FrameInfo"), code);
        }

        /// <summary>
        /// Gets the display name for the frame.
        /// </summary>
        /// <param name="number">Axis number.</param>
        /// <returns>The display name for the frame.</returns>
        private string GetName(int number)
        {
            switch (number)
            {
                case 1:
                    return ResolveResource("FrameAxisBasePoint");
                case 2:
                    return string.Format(ResolveResource("FrameAxisAxis"), 2, 1);
                case 3:
                    return string.Format(ResolveResource("FrameAxisAxis"), 3, 2);
                default:
                    // Unlike GetVariable, an unknown number yields a fixed placeholder instead of
                    // throwing.
                    return "UnknownTrafoName";
            }
        }

        #endregion

        #region Fields

        private readonly List<IKinematicNode> axes;
        private readonly IKinematicMachine machine;
        private readonly IKinematicMachineServices machineServices;
        private readonly IMadaServices madaServices;

        /// <summary>
        /// A vector containing all frame models with their culture dependent texts.
        /// </summary>
        private readonly List<CultureDependantFrame> cultureDependantFrames;

        /// <summary>
        /// A vector containing all frame models.
        /// </summary>
        private List<FrameParameterViewModel> frameModels;

        /// <summary>
        /// A mapping between external transformation frame types and frame view models.
        /// </summary>
        private Dictionary<ExternalTransformationFrameType, FrameParameterViewModel> frameModelsByType;

        /// <summary>
        /// The image parameters model.
        /// </summary>
        private ImageParametersViewModel imageParameters;

        /// <summary>
        /// Whether the image parameters are filtered.
        /// </summary>
        private bool imageParametersFiltered;

        #endregion

        #region TransformationViewModel.CultureDependantFrame

        [NotNullStructure]
        private class CultureDependantFrame
        {
            public CultureDependantFrame([NotNull] FrameParameterViewModel model, [NotNull] Func<string> nameFunction, [NotNull] Func<string> descriptionFunction)
            {
                Model = model;
                NameFunction = nameFunction;
                DescriptionFunction = descriptionFunction;
            }

            [NotNull]
            public FrameParameterViewModel Model
            {
                get;
            }

            [NotNull]
            public Func<string> NameFunction
            {
                get;
            }

            [NotNull]
            public Func<string> DescriptionFunction
            {
                get;
            }
        }

        #endregion
    }
}
