using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
    /// <summary>
    ///     ExternalOffsetDriverDialog ViewModel
    /// </summary>
    public class ExternalOffsetDriverDialogViewModel : NotifyPropertyChanged, IOkCancelViewModel
    {
        #region Fields

        private readonly char[] allowedCharactersInName = { '_', '-' };
        private readonly IKinematicMachine kinematicMachine;
        private string driverName;
        private bool isStatic;
        private IKinematicNode kinematicNode;
        private ICommand okCommand;
        private PointValues pointOfInterest;
        private Sidestep sidestep;
        private double sidestepDistance;
        private double softwareEndBarrier;

        /// <summary>
        /// Contains logic for visually validating the tool name
        /// </summary>
        [UsedImplicitly]
        protected readonly ValidationManager ValidationManager = new ValidationManager { Max = 39, Min = 1 };

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExternalOffsetDriverDialogViewModel" /> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="kinematicMachine">The kinematic machine.</param>
        public ExternalOffsetDriverDialogViewModel(string header, IKinematicMachine kinematicMachine)
        {
            Header = header;
            this.kinematicMachine = kinematicMachine;
            // Seeds the uniqueness check with every existing driver name on the machine.
            // TakeConfiguration later removes the edited driver's own name, so keeping it is not
            // flagged as a duplicate.
            this.ValidationManager.AvailableNames = ViewModelHelper.GetAllExternalOffsetDrivers(kinematicMachine).Select(d => d.DisplayName).ToList();

            // Defaults must be in place before the name is generated, so a new driver always
            // starts from a complete configuration.
            ApplyDefaultConfiguration();

            DriverName = GetDisplayName();
        }

        #endregion

        #region Events

        /// <summary>
        ///     Occurs when a RequestClose message needs to be send.
        /// </summary>
        public event EventHandler<CancelEventArgs> RequestClose;
        #endregion

        #region Public properties

        /// <summary>
        ///     Gets the header.
        /// </summary>
        /// <value>The header.</value>
        public string Header {
            get; private set;
        }

        /// <summary>
        ///     Gets command that performs the accept action.
        /// </summary>
        /// <value>The accept command.</value>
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
        ///     Gets or sets the driver name.
        /// </summary>
        /// <value>The driver name.</value>
        public string DriverName
        {
            get { return driverName; }
            set
            {
                if (driverName == value)
                {
                    return;
                }

                driverName = value;
                FirePropertyChanged(() => DriverName);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditable
        {
            // Static drivers are not editable. The IsStatic setter also raises a notification for
            // this property.
            get { return !IsStatic; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is static.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is static; otherwise, <c>false</c>.
        /// </value>
        public bool IsStatic
        {
            get { return isStatic; }
            set
            {
                if (isStatic == value)
                {
                    return;
                }

                isStatic = value;

                FirePropertyChanged(() => IsStatic);
                FirePropertyChanged(() => IsEditable);
            }
        }

        /// <summary>
        ///     Gets or sets the kinematic node.
        /// </summary>
        /// <value>
        ///     The kinematic node.
        /// </value>
        public IKinematicNode KinematicNode
        {
            get { return kinematicNode; }
            set
            {
                if (kinematicNode == value)
                {
                    return;
                }

                kinematicNode = value;

                FirePropertyChanged(() => KinematicNode);
            }
        }

        /// <summary>
        ///     Gets or sets value of the point of interest.
        /// </summary>
        /// <value>
        ///     The point of interest.
        /// </value>
        [UsedImplicitly]
        public PointValues PointOfInterest
        {
            get { return pointOfInterest; }
            set
            {
                if (pointOfInterest == value)
                {
                    return;
                }

                pointOfInterest = value;

                FirePropertyChanged(() => PointOfInterest);
            }
        }

        /// <summary>
        ///     Gets available options of point of interest.
        /// </summary>
        /// <value>
        ///     The point of interest options.
        /// </value>
        [UsedImplicitly]
        public Array PointOfInterestOptions

        {
            get { return Enum.GetValues(typeof (PointValues)); }
        }

        /// <summary>
        ///     Gets or sets the sidestep.
        /// </summary>
        /// <value>
        ///     The sidestep.
        /// </value>
        public Sidestep Sidestep
        {
            get { return sidestep; }
            set
            {
                if (sidestep == value)
                {
                    return;
                }

                sidestep = value;

                FirePropertyChanged(() => Sidestep);
            }
        }

        /// <summary>
        ///     Gets or sets the sidestep distance.
        /// </summary>
        /// <value>
        ///     The sidestep distance.
        /// </value>
        public double SidestepDistance
        {
            get { return sidestepDistance; }
            set
            {
                if (sidestepDistance.Equals(value))
                {
                    return;
                }

                sidestepDistance = value;

                FirePropertyChanged(() => SidestepDistance);
            }
        }

        /// <summary>
        ///     Gets available options of side step types.
        /// </summary>
        /// <value>
        ///     The sidestep options.
        /// </value>
        [UsedImplicitly]
        public Array SidestepOptions
        {
            get
            {
                // ToDriverNumber is left out of the choices. TakeConfiguration remaps that value
                // on load, so the dialog never shows it.
                return Enum.GetValues(typeof(Sidestep)).Cast<Sidestep>().Where(e => e != Sidestep.ToDriverNumber).ToArray();
            }
        }

        /// <summary>
        ///     Gets or sets the software end barrier offset.
        /// </summary>
        /// <value>
        ///     The software end barrier.
        /// </value>
        public double SoftwareEndBarrier
        {
            get { return softwareEndBarrier; }
            set
            {
                if (softwareEndBarrier.Equals(value))
                {
                    return;
                }

                softwareEndBarrier = value;

                FirePropertyChanged(() => SoftwareEndBarrier);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        ///     Applies the configuration.
        /// </summary>
        /// <param name="externalOffsetDriver">The external offset driver.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="externalOffsetDriver" /> is null.</exception>
        public void ApplyConfiguration([NotNull]IExternalOffsetDriver externalOffsetDriver)
        {
            if (externalOffsetDriver == null)
            {
                // Copies every edited field onto the driver. The null check runs before any
                // assignment, so no partial update happens.
                throw new ArgumentNullException(nameof(externalOffsetDriver));
            }

            externalOffsetDriver.DisplayName = DriverName;
            externalOffsetDriver.SidestepDistance = SidestepDistance;

            externalOffsetDriver.Sidestep = Sidestep;
            externalOffsetDriver.PointOfInterest = PointOfInterest;
            externalOffsetDriver.SoftwareEndBarrier = SoftwareEndBarrier;
            externalOffsetDriver.IsStatic = IsStatic;
        }

        /// <summary>
        ///     Takes the configuration.
        /// </summary>
        /// <param name="externalOffsetDriver">The external offset driver.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="externalOffsetDriver" /> is null.</exception>
        public void TakeConfiguration([NotNull] IExternalOffsetDriver externalOffsetDriver)
        {
            if (externalOffsetDriver == null)
            {
                throw new ArgumentNullException(nameof(externalOffsetDriver));
            }

            DriverName = externalOffsetDriver.DisplayName;
            SidestepDistance = externalOffsetDriver.SidestepDistance;

            Sidestep = externalOffsetDriver.Sidestep;

            // Only allow valid values in the ExternalOffsetDriverDialog, therefore deviation of sidestep must be set to default value
            if (Sidestep == Sidestep.ToDriverNumber)
            {
                // A stored ToDriverNumber value cannot be shown, so it is reset to
                // DeviationOfSidestep. A warning naming the driver is logged so the change is not
                // silent.
                Sidestep = Sidestep.DeviationOfSidestep;

                new MessageLogger("General", "BelneVel.ToolBaseManagement.Properties.Resources").AddWarning("ExternalOffsetDriverSidestepReset", DriverName);
            }

            PointOfInterest = externalOffsetDriver.PointOfInterest;
            SoftwareEndBarrier = externalOffsetDriver.SoftwareEndBarrier;
            IsStatic = externalOffsetDriver.IsStatic;

            // Must run after DriverName is set. Removing the driver's own name lets the unchanged
            // name pass the unique-name check.
            ValidationManager.AvailableNames.Remove(DriverName);
        }

        /// <summary>
        ///     Method for calling the vaidate fuction in ValidationManager.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>Reutns Erro String if error accoure </returns>
        public string ValidateDouble(string text, string propertyName)
        {
            return this.ValidationManager.DoubleValidate(text, propertyName);
        }

        /// <summary>
        ///     Validate External Offset driver name
        /// </summary>
        /// <param name="text">The Name</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>return Error string</returns>
        public string ValidateName(string text, string propertyName)
        {
            // Checks run in order and stop at the first error: empty, unique, alphanumeric, then
            // name format. Only the first failing message is returned.
            var validationStatus = this.ValidationManager.EmptyTextValidate(text, propertyName);

            if (string.IsNullOrEmpty(validationStatus))
            {
                validationStatus = this.ValidationManager.UniqueNameValidate(text, propertyName);
            }

            if (string.IsNullOrEmpty(validationStatus))
            {
                validationStatus = this.ValidationManager.AlphanumericValidate(text, propertyName);
            }

            if (string.IsNullOrEmpty(validationStatus))
            {
                validationStatus = this.ValidationManager.NameValidate(text, propertyName);
            }
            return validationStatus;
        }

        #endregion

        #region Other methods

        /// <summary>
        ///     Applies the default configuration.
        /// </summary>
        [UsedImplicitly]
        internal void ApplyDefaultConfiguration()
        {
            Sidestep = Sidestep.DeviationOfSidestep;
            // Default values for a new driver: a sidestep distance of 100000 and a software end
            // barrier of 0.01.
            SidestepDistance = 100000;
            PointOfInterest = PointValues.Tcp;
            SoftwareEndBarrier = 0.01;
            IsStatic = false;
        }

        private static void Apply()
        {
        }

        private bool CanApply()
        {
            // OK depends only on name and value validation. Apply does nothing here, so the host
            // reads the values back with ApplyConfiguration.
            return ValidationManager.IsValid;
        }

        private string GetDisplayName()
        {
            if (kinematicMachine == null || !kinematicMachine.KinematicNodes.Any())
            {
                // Used when there is no machine or it has no nodes, so no existing names need to
                // be avoided.
                return @"EO_DEVICE1";
            }

            // Only drivers on the first kinematic node are checked for a clash when picking the
            // unique EO_DEVICE name.
            return kinematicMachine.KinematicNodes.First().ExternalOffsetDrivers.Select(d => d.DisplayName).GetUniqueName(@"EO_DEVICE");
        }

        #endregion
    }
}
