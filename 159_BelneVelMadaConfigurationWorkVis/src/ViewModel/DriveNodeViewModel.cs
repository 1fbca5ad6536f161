/*
 * Shows one drive as a diagram node, with captions for machine, drive and required current, a
 * simulation flag and an optional external resolver. Only the resolver choice is stored in the
 * model: UseExternalResolver reads and writes the drive property "Mada/UseExternalResolver". The
 * two relay commands just set that property to true or false. DisplayName and ResolverIsConnected
 * are local fields that notify only on a real change. MadaServices must be assigned before
 * IsSimulated or DriveCurrent is read.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Connections;
using System;
using System.Windows;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.AtomsServices;
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.Helpers;
using Syritia.ObjectStore;
using Northwoods.GoXam.Model;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    /// <summary>
    /// ViewModel for a NodeViewModel that represents a KinematicMachine.Drive
    /// </summary>
    public class DriveNodeViewModel : NodeViewModel
    {
        /// <summary>
        /// The name goes into Text; DisplayName stays null until it is set separately.
        /// </summary>
        public DriveNodeViewModel(IDrive drive, IMadaConnectionManager connectionManager, string name) : base(connectionManager, drive)
        {
            Drive = drive;
            Text = name;
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                if (displayName == value)
                    return;

                displayName = value;
                RaisePropertyChanged("DisplayName", null, value);
            }
        }

        [UsedImplicitly]
        public IDrive Drive { get; set; }

        /// <summary>
        /// Evaluated on each read, so the UseExternalResolver setter raises ImageSource to swap
        /// between the motor icon and the motor-with-resolver icon.
        /// </summary>
        [UsedImplicitly]
        public ImageSource ImageSource => UseExternalResolver ? withResoler : normal;

        /// <summary>
        /// Returns false instead of throwing when the drive has no kinematic node.
        /// </summary>
        public bool IsForceControlled => Drive.KinematicNode != null && ForceSensorHelper.IsForceControlled(Drive.KinematicNode);

        public bool IsSimulated
        {
            get
            {
                // Unlike CouplingNodeViewModel, this builds a fresh environment context from the
                // controller of the drive's machine on every read. It therefore needs GetNode()
                // and its KinematicMachine to be non-null.
                var parameters = MadaServices.ParametersFactory.GetParameters<IDriveParametersKrc>(Drive, new WorkVisualEnvironmentContext(Drive.GetNode().KinematicMachine.Controller));
                return parameters.MotionDriverSimulation.Exists && parameters.MotionDriverSimulation.Value == DriveSimulationMode.On;
            }
        }

        public string MachineInfo => string.Format("{0}: {1}", Properties.Resources.machine, Drive.GetMachine());

        public IMadaServices MadaServices { get; set; }

        /// <summary>
        /// The minimum current depends on the intermediate circuit voltage of the drive's kinematic
        /// machine, and both values are fetched on every read.
        /// </summary>
        public string DriveCurrent => string.Format("{0}: {1} A", Properties.Resources.driveCurrent, MadaServices.GetMinimumRequiredCurrent(Drive, MadaServices.GetIntermediateCircuitVoltage(Drive.GetNode().KinematicMachine)));

        public string MotorInfo
        {
            get
            {
                return Properties.Resources.drive + ": " + Drive.DefaultName();
            }
        }

        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        [UsedImplicitly]
        public ICommand RemoveExternalResolverCommand => removeExternalResolverCommand ?? (removeExternalResolverCommand = new RelayCommand(delegate { EnableResolver(false); }));

        public bool ResolverIsConnected
        {
            get
            {
                return resolverIsConnected;
            }
            set
            {
                if (resolverIsConnected == value)
                    return;

                resolverIsConnected = value;
                // The old value is the negation of the new one, since the early return ensures the
                // bool actually flipped.
                RaisePropertyChanged(nameof(ResolverIsConnected), !value, value);
            }
        }

        public Visibility ShowExternalResolver => UseExternalResolver ? Visibility.Visible : Visibility.Collapsed;

        [UsedImplicitly]
        public ImageSource SimulatedImage => simulatedImage;

        /// <summary>
        /// Gets or sets whether an external resolver module should be appended at the end.
        /// If set to <c>false</c> there is no external resolver connector.
        /// Changing this value means to store the new state in the associated <see cref="IDrive"/>.
        /// </summary>
        public bool UseExternalResolver
        {
            get
            {
                IPropertyDescription property = Drive.PropertiesRoot.GetProperty("Mada/UseExternalResolver");
                if (property == null)
                    return false;
                // A missing property counts as false; a present one must hold a bool, or the
                // unboxing cast throws.
                return (bool)property.Value;
            }

            set
            {
                // Returning early avoids an empty transaction and needless notifications when the
                // stored state already matches.
                if (UseExternalResolver == value)
                    return;

                // The property write runs inside an OsTrans on the drive, and EndUpdate is called
                // before the using block disposes it.
                using (var trans = new OsTrans(Drive))
                {
                    Drive.PropertiesRoot.SetValue("Mada/UseExternalResolver", value);
                    trans.EndUpdate();
                }
                // ImageSource and ShowExternalResolver are computed from this property, so they
                // are raised too to keep bound views current.
                RaisePropertyChanged("UseExternalResolver", false, true);
                RaisePropertyChanged("ImageSource", null, null);
                RaisePropertyChanged("ShowExternalResolver", null, null);
            }
        }

        [UsedImplicitly]
        public ICommand UseExternalResolverCommand => useExternalResolverCommand ?? (useExternalResolverCommand = new RelayCommand(delegate { EnableResolver(true); }));

        /// <summary>
        /// Only IsSimulated is re-raised; its getter re-reads the drive parameters.
        /// </summary>
        public override void UpdateIcons()
        {
            RaisePropertyChanged("IsSimulated", null, null);
        }

        protected override void Dispose(bool disposed)
        {
        }

        private static readonly BitmapImage normal = new BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Motor.png"));

        private static readonly BitmapImage simulatedImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Simulated.png"));

        private static readonly BitmapImage withResoler = new BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/MotorAndResolver.png"));

        private string displayName;

        private ICommand removeExternalResolverCommand;

        private bool resolverIsConnected;

        private ICommand useExternalResolverCommand;

        /// <summary>
        /// Shared by both resolver commands, which differ only in the flag passed.
        /// </summary>
        private void EnableResolver(bool value)
        {
            UseExternalResolver = value;
        }
    }
}
