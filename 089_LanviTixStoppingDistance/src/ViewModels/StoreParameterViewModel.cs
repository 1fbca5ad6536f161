using System.Collections.ObjectModel;
using System.ComponentModel;
using Caliburn.Micro;
using LanviTix.StoppingDistance.ActionProperties;
using LanviTix.StoppingDistance.Service;

namespace LanviTix.StoppingDistance.ViewModels
{
    /// <summary>
    ///     Store Parameter section shows two options with radio buttons
    /// </summary>
    public class StoreParameterViewModel : Screen
    {
        /// <summary>
        /// Kept in a field so RemoveHandlers detaches the same instance that AppendHandlers
        /// attached.
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateComponentsList;

        private readonly PropertyChangedEventHandler _delegateIsStoreGeometries;

        private readonly PropertyChangedEventHandler _delegateSelectedIndex;

        /// <summary>
        ///     IStoppingDistanceService service class to set and get parameters from
        ///     LanviTix.StoppingDistance.ColliderStoppingDistanceSvcCommand
        /// </summary>
        private readonly IStoppingDistanceService _service;

        /// <summary>
        ///     Initializes a new instance of the StoreParameterViewModel class
        /// </summary>
        /// <param name="service">
        ///     LanviTix.StoppingDistance.ColliderStoppingDistanceSvcCommand service that type inherit
        /// </param>
        public StoreParameterViewModel(IStoppingDistanceService service)
        {
            this._service = service;
            // Each handler forwards a change made to the shared service properties as a change
            // notice on the matching view property, so the view stays in step when the value is
            // changed from elsewhere.
            _delegateComponentsList = (__, _) => NotifyOfPropertyChange(nameof(ComponentsList));
            _delegateSelectedIndex = (__, _) => NotifyOfPropertyChange(nameof(SelectedIndex));
            _delegateIsStoreGeometries = (__, _) => NotifyOfPropertyChange(nameof(IsStoreGeometries));
        }

        /// <summary>
        ///     Gets or sets ObservableCollection property which contains names of the robots / kinematics
        /// </summary>
        public ObservableCollection<string> ComponentsList
        {
            // The default list is built fresh on each read, so with no stored list, changes made
            // to the returned collection are not kept.
            get => this._service.ServiceProperties.GetValue(
                StoppingDistanceProperties.ComponentsList, 
                new ObservableCollection<string>());
            set => this._service.ServiceProperties.SetValue(
                StoppingDistanceProperties.ComponentsList, 
                value);
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to add Stored attribute to Swept Geometry and Collider Component
        /// </summary>
        public bool IsStoreGeometries
        {
            get => this._service.ServiceProperties.GetValue(
                       StoppingDistanceProperties.IsStoreGeometries, 
                       false);
            set => this._service.ServiceProperties.SetValue(
                       StoppingDistanceProperties.IsStoreGeometries, 
                       value);
        }

        /// <summary>
        ///     Gets or sets the name of the selected robot / kinematics
        /// </summary>
        public string SelectedComponentName
        {
            get
            {
                // Null is the default, so a missing selection reads as null rather than an empty
                // name.
                return this._service.ServiceProperties.GetValue(
                       StoppingDistanceProperties.SelectedItemComponentName, 
                       (string)null);
            }

            set
            {
                this._service.ServiceProperties.SetValue(
                        StoppingDistanceProperties.SelectedItemComponentName, 
                        value);
            }
        }

        /// <summary>
        ///     Gets or sets the index of the item selection.
        /// </summary>
        public int SelectedIndex
        {
            // A stored index of 0 is assumed when none exists, even if the component list is
            // empty.
            get => this._service.ServiceProperties.GetValue(
                   StoppingDistanceProperties.SweepComponentsSelectedIndex, 
                   0);
            set
            {
                // Out-of-range values, including -1 from a cleared selection, are ignored, so both
                // the stored index and the name stay unchanged.
                if (this.ComponentsList.Count > value && value >= 0)
                {
                    this._service.ServiceProperties.SetValue(
                            StoppingDistanceProperties.SweepComponentsSelectedIndex, 
                            value);
                    // The name is copied from the list at the time of selection; it is not updated
                    // if the list changes later.
                    this.SelectedComponentName = this.ComponentsList[value];
                }
            }
        }

        /// <summary>
        ///     Gets attach to label
        /// </summary>
        public string StoreParamAttachTo
        {
            get
            {
                return Properties.Resources.StoreParamAttachTo;
            }
        }

        /// <summary>
        ///     Gets Text information if the results should be saved as a simulation attribute
        /// </summary>
        public string StoreParamHeading
        {
            get
            {
                return Properties.Resources.StoreParamHeading;
            }
        }

        /// <summary>
        ///     Gets Radio Button labels
        /// </summary>
        public string StoreParamStoreResult
        {
            get
            {
                return Properties.Resources.StoreParamStoreResult;
            }
        }

        /// <summary>
        ///     Append handlers for property changed event handler
        /// </summary>
        public void AppendHandlers()
        {
            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SweepComponentsSelectedIndex)
                .PropertyChanged += _delegateSelectedIndex;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.ComponentsList)
                .PropertyChanged += _delegateComponentsList;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.IsStoreGeometries)
                .PropertyChanged += _delegateIsStoreGeometries;
        }

        /// <summary>
        ///     Remove Handlers for property Changed event handler
        /// </summary>
        public void RemoveHandlers()
        {
            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SweepComponentsSelectedIndex)
                .PropertyChanged -= _delegateSelectedIndex;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.ComponentsList)
                .PropertyChanged -= _delegateComponentsList;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.IsStoreGeometries)
                .PropertyChanged -= _delegateIsStoreGeometries;
        }
    }
}
