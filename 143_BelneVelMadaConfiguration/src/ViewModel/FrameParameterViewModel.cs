/*
 * Edits a Frame parameter (X, Y, Z, A, B, C) through six FrameItem children and exposes a machine
 * orientation derived from the B and C angles. Item events are forwarded up: dirty changes become
 * IsDirtyChanged, and property changes re-notify MaschineRotation and Value. Three lazily created
 * commands set the orientation by writing fixed B and C angles into the items. When the second
 * constructor finds a cell, geometric changes in the cell re-read the value and refresh the items'
 * text. Dispose undoes that subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Atoms.Kinematic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.Atoms;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.LockHandling;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// Dirty state and errors come from the frame items, not from the base class.
    /// </summary>
    public sealed class FrameParameterViewModel : PropertyViewModelGeneric<Frame>, IFrameParameterViewModel, IDisposable

    {
        /// <summary>
        /// Set only by the second constructor when a cell is available; otherwise it stays null and
        /// no geometric updates arrive.
        /// </summary>
        private readonly ICellServices cellServices;
        /// <summary>
        /// Each command is created on first access and then reused.
        /// </summary>
        private ICommand rotateMaschineToCeiling;
        private ICommand rotateMaschineToFloor;
        private ICommand rotateMaschineToWall;

        /// <summary>
        /// Binds to the owner's "Value" property and takes the resource key from the owner's simple
        /// name. This constructor does not subscribe to cell geometry changes.
        /// </summary>
        public FrameParameterViewModel(IPropertyDescription propertyOwner, [NotNull] IServiceProvider serviceProvider,
            Func<string, string> resolveResource, LockCondition canParameterEditCondition, bool isRobotRotaionAvailable = true)
            : base(propertyOwner, "Value", serviceProvider, resolveResource, canParameterEditCondition)
        {
            ResourceKey = propertyOwner.SimpleName();
            InitItems();
            IsRobotRotaionAvailable = isRobotRotaionAvailable;

        }

        /// <summary>
        /// Name, description and group given here override the resource-based values of the base
        /// class. VariableName is set only by this constructor.
        /// </summary>
        public FrameParameterViewModel(IDomainObject propertyOwner, string propertyName, string variableName, string name,
            string description, string groupName, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource,
            LockCondition canParameterEditCondition, bool isRobotRotaionAvailable)
            : base(propertyOwner, propertyName, serviceProvider, resolveResource, canParameterEditCondition)
        {
            VariableName = variableName;

            InitItems();

            Name = name;
            Description = description;
            GroupKey = groupName;
            IsRobotRotaionAvailable = isRobotRotaionAvailable;

            var atomsServices = (IAtomsServices)ServiceProvider.GetService(typeof (IAtomsServices));

            // With no IAtomsServices or no current cell, the view model works without geometric
            // refresh.
            if (atomsServices?.TheCell != null)
            {
                cellServices = atomsServices.GetCellServices(atomsServices.TheCell);
                cellServices.GeometricChanged += OnGeometricChanged;
            }
        }

        /// <summary>
        /// Removes only the cell subscription; cellServices is null when nothing was subscribed.
        /// </summary>
        public void Dispose()
        {
            if (cellServices != null)
            {
                cellServices.GeometricChanged -= OnGeometricChanged;
            }
        }

        /// <summary>
        /// Always the six items X, Y, Z, A, B, C, in that order, once a constructor has run.
        /// </summary>
        public IList<FrameItem> FrameItems { get; private set; }

        public override Frame Value
        {
            get { return base.Value; }
            set
            {
                // After the base assignment, the item texts are refreshed from the new frame.
                base.Value = value;
                UpdateItems();
            }
        }

        public override string Error
        {
            get
            {
                // A base error wins; otherwise the first item with an error, in X to C order, is
                // reported; otherwise null.
                var error = base.Error;
                if (!string.IsNullOrEmpty(error))
                {
                    return error;

                }

                foreach (var value in FrameItems)
                {
                    if (!string.IsNullOrEmpty(value.Error))
                    {
                        return value.Error;
                    }
                }

                return null;
            }
        }

        public override bool IsDirty
        {
            // True when any of the six items is dirty.
            get { return FrameItems.Any(i => i.IsDirty); }
        }

        public bool IsRobotRotaionAvailable { get; set; }

        public KrcTypes.MachineOrientation MaschineRotation
        {
            get { return GetMaschineRotation(); }
            // Writes the B and C angles for the orientation, then notifies; the getter recomputes
            // the orientation from the items each time.
            set
            {
                SetMaschineRotation(value);
                FirePropertyChanged("MaschineRotation");
            }
        }

        public ICommand RotateMaschineToCeiling
        {
            get
            {
                // The command is disabled while the machine already has the target orientation.
                return rotateMaschineToCeiling ?? (rotateMaschineToCeiling = new RelayCommand(o => DoRotateMaschineTo(KrcTypes.MachineOrientation.Ceiling),
                   o => DoRotateMaschineTo_CanExecute(KrcTypes.MachineOrientation.Ceiling)));
            }
        }

        public ICommand RotateMaschineToFloor
        {
            get
            {
                return rotateMaschineToFloor ?? (rotateMaschineToFloor = new RelayCommand(o => DoRotateMaschineTo(KrcTypes.MachineOrientation.Floor),
                  o => DoRotateMaschineTo_CanExecute(KrcTypes.MachineOrientation.Floor)));
            }
        }

        public ICommand RotateMaschineToWall
        {
            get
            {
                return rotateMaschineToWall ?? (rotateMaschineToWall = new RelayCommand(o => DoRotateMaschineTo(KrcTypes.MachineOrientation.Wall),
                   o => DoRotateMaschineTo_CanExecute(KrcTypes.MachineOrientation.Wall)));
            }
        }

        public string StringValue
        {
            get
            {
                // The doubled braces print literal braces, for example "{ X = 0, Y = 0, Z = 0, A =
                // 0, B = 90, C = 0 }".
                return string.Format("{{ X = {0}, Y = {1}, Z = {2}, A = {3}, B = {4}, C = {5} }}", Value.X, Value.Y, Value.Z,
                    Value.A, Value.B, Value.C);
            }
        }

        public string VariableName { get; }

        /// <summary>
        /// Writes the value through the base class, then clears each item's dirty flag.
        /// IsDirtyChanged is raised afterwards so listeners re-read IsDirty.
        /// </summary>
        public override void Save()
        {
            base.Save();
            foreach (var frameItem in FrameItems)
            {
                frameItem.ResetDirtyState();
            }

            RaiseIsDirtyChanged();
        }

        private void DoRotateMaschineTo(MachineOrientation orientation)
        {
            MaschineRotation = orientation;
        }

        private bool DoRotateMaschineTo_CanExecute(MachineOrientation orientation)
        {
            return MaschineRotation != orientation;
        }

        /// <summary>
        /// Called by both constructors before anything reads FrameItems. Each item receives this
        /// view model, its component name and the resource resolver.
        /// </summary>
        private void InitItems()
        {
            FrameItems = new List<FrameItem>
            {
                new FrameItem(this, "X", ResolveResource),
                new FrameItem(this, "Y", ResolveResource),
                new FrameItem(this, "Z", ResolveResource),
                new FrameItem(this, "A", ResolveResource),
                new FrameItem(this, "B", ResolveResource),
                new FrameItem(this, "C", ResolveResource),
            };

            foreach (var value in FrameItems)
            {
                value.IsDirtyChanged += OnFrameIsDirtyChanged;
                value.PropertyChanged += OnFramePropertyChanged;
            }
        }

        private void OnFrameIsDirtyChanged(object sender, EventArgs eventArgs)
        {
            RaiseIsDirtyChanged();
        }

        /// <summary>
        /// Any item change can alter the frame and the orientation derived from B and C, so both
        /// are re-notified.
        /// </summary>
        private void OnFramePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FirePropertyChanged("MaschineRotation");
            FirePropertyChanged("Value");
        }

        /// <summary>
        /// Re-reads the property value after the cell geometry changed, then pushes the new numbers
        /// into the item texts.
        /// </summary>
        private void OnGeometricChanged(object sender, ListChangedEventArgs e)
        {
            RefreshPropertyValue();
            UpdateItems();
        }

        private void UpdateItems()
        {
            foreach (var frameItem in FrameItems)
            {
                // Invariant culture keeps the text independent of the UI culture, for example
                // "90.5" and never "90,5".
                frameItem.CurrentValueText = frameItem.Value.ToString(CultureInfo.InvariantCulture);
                frameItem.FireValueChanged();
            }
        }

        private void SetMaschineRotation(MachineOrientation orientation)
        {
            // Wall sets B=90, C=0; Ceiling sets B=0, C=180; Floor sets B=0, C=0. Other values
            // change nothing, and A is never touched.
            switch (orientation)
            {
                case KrcTypes.MachineOrientation.Wall:
                    SetFrameItem("B", 90);
                    SetFrameItem("C", 0);
                    break;
                case KrcTypes.MachineOrientation.Ceiling:
                    SetFrameItem("B", 0);
                    SetFrameItem("C", 180);
                    break;
                case KrcTypes.MachineOrientation.Floor:
                    SetFrameItem("B", 0);
                    SetFrameItem("C", 0);
                    break;
            }
        }

        private void SetFrameItem(string farmeName, int angle)
        {
            FrameItem item = GetFrameItem(farmeName);
            if (item != null)
            {
                // A name with no matching item is ignored.
                item.Value = angle;
            }
        }

        private KrcTypes.MachineOrientation GetMaschineRotation()
        {
            // Passes 0 as the first angle together with the current B and C values.
            return KrcTypes.MachineOrientationUtil.GetOrienation(0, GetFrameValue("B"), GetFrameValue("C"));
        }

        private FrameItem GetFrameItem(string farmeName)
        {
            return FrameItems.FirstOrDefault(x => string.Equals(x.Name, farmeName));
        }

        private double GetFrameValue(string farmeName)
        {
            var frameItem = GetFrameItem(farmeName);
            // A missing item counts as angle 0.
            if (frameItem == null) return 0;
            return frameItem.Value;
        }
    }
}
