using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
    /// <summary>
    /// Base for all dialogs that configure frames
    /// </summary>
    public abstract class FrameDialogViewModel : NotifyPropertyChanged, IOkCancelViewModel
    {
        private string frameName;
        private FrameViewModel frameViewModel;
        private ICommand okCommand;
        private TransformationViewModel selectedTransformation;

        /// <summary>
        /// The <see cref="ValidationManager"/> for this dialog.
        /// </summary>
        [UsedImplicitly]
        protected readonly ValidationManager ValidationManager = new ValidationManager { Max = 24, Min = 1 };

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameDialogViewModel"/> class.
        /// </summary>
        protected FrameDialogViewModel()
        {
            // Calls the abstract GetFrameDefaultName from the base constructor, so overrides run
            // before the subclass constructor body. They must not depend on subclass fields.
            GenerateNewFrameName(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameDialogViewModel"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        protected FrameDialogViewModel([NotNull] string header)
        {
            Header = header;

            GenerateNewFrameName(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameDialogViewModel"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="physicalObject">The physical object.</param>
        protected FrameDialogViewModel([NotNull] string header, [NotNull] IPhysicalObject physicalObject)
        {
            Header = header;

            // Determines name suggestion
            GenerateNewFrameName(physicalObject);

            // Transformations is null for objects that are not multi-trafo kinematic machines.
            // That is why the conditional access is used and why the count check below is guarded.
            Transformations = GetMultiTrafoTransformations(physicalObject);
            SelectedTransformation = Transformations?.FirstOrDefault();
            // Only more than one end node counts as multi-trafo, so a single transformation hides
            // the selection.
            IsMultiTrafoKinematic = Transformations != null && Transformations.Count > 1;
        }

        /// <summary>
        ///    Occurs when a <see cref="RequestClose" /> message needs to be send.
        /// </summary>
        public event EventHandler<CancelEventArgs> RequestClose;

        /// <summary>
        ///     Gets the dialog's header.
        /// </summary>
        /// <value>The dialog's header.</value>
        public string Header { get; }

        /// <summary>
        ///     Gets the ok command.
        /// </summary>
        /// <value>The ok command.</value>
        public ICommand OkCommand
        {
            get
            {
                return okCommand ?? (okCommand = new RelayCommand(
                    o => Apply(),
                    o => CanApply()));
            }
        }

        /// <summary>
        /// Gets or sets the frame.
        /// </summary>
        /// <value>The frame.</value>
        public Frame Frame
        {
            get { return FrameViewModel.Frame; }
            set
            {
                if (FrameViewModel.Frame == value)
                {
                    return;
                }

                FrameViewModel.Frame = value;
                FirePropertyChanged(() => FrameViewModel);
            }
        }

        /// <summary>
        /// Gets or sets the name of the frame.
        /// </summary>
        /// <value>The name of the frame.</value>
        public string FrameName
        {
            get
            {
                // if FrameName is not generated we generate a frame name
                if (string.IsNullOrEmpty(frameName))
                {
                    GenerateNewFrameName(null);
                }
                return frameName;
            }
            set
            {
                if (frameName == value)
                {
                    return;
                }

                frameName = value;
                FirePropertyChanged(() => FrameName);
            }
        }

        /// <summary>
        /// Gets or sets the frame view model.
        /// </summary>
        /// <value>The frame view model.</value>
        public FrameViewModel FrameViewModel
        {
            get { return frameViewModel ?? (frameViewModel = new FrameViewModel()); }
            set
            {
                if (frameViewModel == value)
                {
                    return;
                }

                frameViewModel = value;
                FirePropertyChanged(() => FrameViewModel);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether dialog is valid.
        /// </summary>
        /// <value><c>true</c> if dialog is valid; otherwise, <c>false</c>.</value>
        public virtual bool IsValid
        {
            get { return ValidationManager.IsValid; }
        }

        /// <summary>
        ///     Gets or sets the selected transformation.
        /// </summary>
        /// <value>The selected transformation.</value>
        public TransformationViewModel SelectedTransformation
        {
            get { return selectedTransformation; }
            set
            {
                if (selectedTransformation == value)
                {
                    return;
                }

                selectedTransformation = value;

                FirePropertyChanged("SelectedTransformation");
            }
        }

        /// <summary>
        ///     Gets the transformations.
        /// </summary>
        /// <value>The transformations.</value>
        public IList<TransformationViewModel> Transformations { get; }


        /// <summary>
        /// Gets a value indicating whether this instance is multi trafo kinematic.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is multi trafo kinematic; otherwise, <c>false</c>.
        /// </value>
        public bool IsMultiTrafoKinematic { get; }

        /// <summary>
        ///     Validates that the text is not empty.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>An error message if the text is not valid; otherwise, null.</returns>
        public string EmptyTextValidate(string text, string propertyName)
        {
            return ValidationManager.EmptyTextValidate(text, propertyName);
        }

        /// <summary>
        ///     Validates the name.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>An error message if the name is not valid; otherwise, null.</returns>
        public string NameValidate(string text, string propertyName)
        {
            // The empty check runs first, so an empty name reports the empty-text message and not
            // a name-format message.
            var emptyTextValidate = ValidationManager.EmptyTextValidate(text, propertyName);
            if (emptyTextValidate != null)
            {
                return emptyTextValidate;
            }

            return ValidationManager.NameValidate(text, propertyName);
        }
        #region abstract methods

        /// <summary>
        /// Generate frame name according to the specific frame type
        /// e.g. KRL-definitions, e.g. Tools
        ///     Tool {index} for Tools
        ///     Base {index} for Bases
        ///     OP_{no} for calibrated ExternalOffsetDrivers
        /// </summary>
        /// <returns>A possible frame name.</returns>
        [NotNull]
        protected abstract string GetFrameDefaultName();

        /// <summary>
        /// Generate frame name according to the specific frame type
        /// e.g. KRL-definitions, e.g. Tools
        ///     Tool {index} for Tools
        ///     Base {index} for Bases
        ///     OP_{no} for calibrated ExternalOffsetDrivers
        /// </summary>
        /// <returns>A possible frame name.</returns>
        [NotNull]
        protected abstract string GetFrameUniqueName([NotNull] IPhysicalObject physicalObject);

        #endregion

        #region virtual methods

        /// <summary>
        /// Takes over the configuration and closes the dialog
        /// </summary>
        protected virtual void Apply()
        {
            FireRequestClose(false);
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns><c>True</c> if the specified instance is valid.</returns>
        protected virtual bool CanApply()
        {
            return FrameViewModel.IsValid && IsValid;
        }

        /// <summary>
        /// Generates a new frame name, unique for the physical object if one is given
        /// </summary>
        protected virtual void GenerateNewFrameName(IPhysicalObject physicalObject)
        {
            // With an object the subclass can pick a name that is unique among its frames. Without
            // one it falls back to a fixed default.
            FrameName = physicalObject != null ? GetFrameUniqueName(physicalObject) : GetFrameDefaultName();
        }

        /// <summary>
        ///     Fires the request close.
        /// </summary>
        /// <param name="cancel">if set to <c>true</c>, the <see cref="CancelEventArgs.Cancel" /> flag will be set on event</param>
        protected virtual void FireRequestClose(bool cancel)
        {
            // Passes cancel as false on Apply, so the host treats the close as accepted.
            RequestClose?.Invoke(this, new CancelEventArgs(cancel));
        }

        #endregion end virtual method

        #region private methods

        private IList<TransformationViewModel> GetMultiTrafoTransformations(IPhysicalObject physicalObject)
        {
            var kinematics = physicalObject as IKinematicMachine;
            // Returns null both for objects that are not machines and for single-trafo machines.
            // Callers must handle null.
            if (kinematics is null || !kinematics.IsMultiTrafoKinematic())
            {
                return null;
            }

            // One transformation entry per end node, in the order EndNodes returns them.
            return kinematics.EndNodes().Select(n => new TransformationViewModel(n)).ToList();
        }

        #endregion end private methods
    }
}
