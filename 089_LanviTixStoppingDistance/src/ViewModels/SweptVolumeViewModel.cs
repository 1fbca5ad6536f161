using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.StoppingDistance.ActionProperties;
using LanviTix.StoppingDistance.Service;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.StoppingDistance.ViewModels
{
    /// <summary>
    ///     swept volume section to select the tool, the safety spheres
    ///     and the materials of the swept geometry and the spheres
    /// </summary>
    public class SweptVolumeViewModel : Screen
    {
        /// <summary>
        /// Kept in a field so RemoveHandlers detaches the same instance that AppendHandlers
        /// attached.
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateAllSpheres;

        /// <summary>
        /// Kept in a field so RemoveHandlers detaches the same instance that AppendHandlers
        /// attached.
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateAllTools;

        /// <summary>
        ///     Notify MaterialList property value
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateMaterialList;

        /// <summary>
        ///     Notify SelectedTool property value
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateSelectedTool;

        /// <summary>
        ///     Notify SimNodeProperty property value
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateSimNodeProperty;

        /// <summary>
        ///     Notify SphereMaterialIndex property value
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateSphereMaterialIndex;

        /// <summary>
        ///     Notify SpheresTitle property value
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateSpheresTitle;

        /// <summary>
        ///     Notify SweptGeometryMaterialIndex property value
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateSweptGeometryMaterialIndex;

        /// <summary>
        ///     service class to set and get parameters from LanviTix.StoppingDistance.ColliderStoppingDistanceSvcCommand
        /// </summary>
        private readonly IStoppingDistanceService _service;

        /// <summary>
        ///     Initializes a new instance of the SweptVolumeViewModel class
        /// </summary>
        /// <param name="service">
        ///     LanviTix.StoppingDistance.ColliderStoppingDistanceSvcCommand service that type inherit
        /// </param>
        public SweptVolumeViewModel(IStoppingDistanceService service)
        {
            this._service = service;

            // Wraps the SimNodePropertyValue property in a ListProperty and stores it through the
            // SimNodeProperty setter, so the editor has a value from the moment the view model is
            // created.
            IProperty property = this._service.ServiceProperties.GetProperty(
                        StoppingDistanceProperties.SimNodePropertyValue);
            this.SimNodeProperty = new ListProperty(property);

            // Each handler turns a change in the shared service properties into a change notice on
            // the view property the binding reads.
            _delegateAllSpheres = (__, _) => NotifyOfPropertyChange(nameof(AllSpheres));
            _delegateAllTools = (__, _) => NotifyOfPropertyChange(nameof(AllTools));
            _delegateSelectedTool = (__, _) => NotifyOfPropertyChange(nameof(SelectedTool));
            _delegateMaterialList = (__, _) => NotifyOfPropertyChange(nameof(MaterialList));
            _delegateSphereMaterialIndex = (__, _) => NotifyOfPropertyChange(nameof(SphereMaterialIndex));
            _delegateSpheresTitle = (__, _) => NotifyOfPropertyChange(nameof(SpheresTitle));
            _delegateSweptGeometryMaterialIndex = (__, _) => NotifyOfPropertyChange(nameof(SweptGeometryMaterialIndex));
            _delegateSimNodeProperty = (__, _) => NotifyOfPropertyChange(nameof(SimNodeProperty));
        }

        /// <summary>
        ///     Gets list of all spheres with value
        /// </summary>
        public IList<SpheresComboBoxItem> AllSpheres
        {
            get
            {
                // A new list is built on every read, so each read gets new item instances.
                List<SpheresComboBoxItem> all = new List<SpheresComboBoxItem>();

                Dictionary<ISafetyToolSphereDtoWithValueObjects, bool> spheresData =
                        this._service.ServiceProperties.GetValue(
                        StoppingDistanceProperties.SpheresData,
                        new Dictionary<ISafetyToolSphereDtoWithValueObjects, bool>());

                // Only the dictionary keys are used here; the bool values are not read in this
                // getter.
                foreach (KeyValuePair<ISafetyToolSphereDtoWithValueObjects, bool> dictionary in spheresData)
                {
                    // Each item is given the service so it can read and write its own state
                    // through it.
                    all.Add(new SpheresComboBoxItem(dictionary.Key.Name, dictionary.Key, this._service));
                }

                return all;
            }
        }

        /// <summary>
        ///     Gets list of all tools
        /// </summary>
        public IList<ToolsComboBoxItem> AllTools
        {
            get
            {
                List<ToolsComboBoxItem> all = new List<ToolsComboBoxItem>();
                // With no tool data stored, an empty list is used and the getter falls through to
                // the placeholder tool.
                foreach (ISafetyToolDtoWithValueObjects tool in
                        this._service.ServiceProperties.GetValue(
                        StoppingDistanceProperties.ToolData,
                        new List<ISafetyToolDtoWithValueObjects>()))
                {
                    // Tools that are not activated are left out of the list.
                    if (tool.Activation)
                    {
                        all.Add(new ToolsComboBoxItem(tool.ToolNumber, tool.Name));
                    }
                }

                // Reading this getter also updates SelectedTool: an earlier choice that is still
                // in the list is kept, otherwise the selection falls back to the first active tool.
                if (all.Count > 0)
                {
                    ToolsComboBoxItem current = this.SelectedTool;
                    ToolsComboBoxItem match = all.FirstOrDefault(t => t.ToolID == current?.ToolID);
                    this.SelectedTool = match ?? all.FirstOrDefault();
                }
                else
                {
                    // With no active tools, a placeholder with tool number 0 and the SelectTool
                    // prompt text is stored as the selection.
                    this.SelectedTool = new ToolsComboBoxItem(0, Properties.Resources.SelectTool);
                }

                return all;
            }
        }

        /// <summary>
        ///     Gets or sets list of materials with value
        /// </summary>
        public ObservableCollectionProxy MaterialList
        {
            get => this._service.ServiceProperties.GetValue(
                        StoppingDistanceProperties.MaterialList,
                        new ObservableCollectionProxy());
            set => this._service.ServiceProperties.SetValue(
                        StoppingDistanceProperties.MaterialList, 
                        value);
        }

        /// <summary>
        ///     Gets or sets the selected tool item
        /// </summary>
        public ToolsComboBoxItem SelectedTool
        {
            // This default, tool number 0 with an empty name, is returned only when no selection
            // has been stored yet.
            get => this._service.ServiceProperties.GetValue(
                        StoppingDistanceProperties.SelectedTool,
                        new ToolsComboBoxItem(0, ""));
            set => this._service.ServiceProperties.SetValue(
                        StoppingDistanceProperties.SelectedTool, 
                        value);
        }

        /// <summary>
        ///     Gets or sets the selected node property values
        /// </summary>
        public EditorProperty SimNodeProperty
        {
            get => this._service.ServiceProperties.GetValue(
                        StoppingDistanceProperties.SimNodeProperty,
                        new EditorProperty());
            set => this._service.ServiceProperties.SetValue(
                        StoppingDistanceProperties.SimNodeProperty,
                        value);
        }

        /// <summary>
        ///     Gets or sets the index of the safety sphere material
        /// </summary>
        public int SphereMaterialIndex
        {
            get => this._service.ServiceProperties.GetValue(
                        StoppingDistanceProperties.SphereMaterialIndex, 
                        0);
            set => this._service.ServiceProperties.SetValue(
                        StoppingDistanceProperties.SphereMaterialIndex, 
                        value);
        }

        /// <summary>
        ///     Gets or sets the spheres title
        /// </summary>
        public string SpheresTitle
        {
            // An empty title is the default when none has been stored.
            get => this._service.ServiceProperties.GetValue(
                        StoppingDistanceProperties.SpheresTitle,
                        "");
            set => this._service.ServiceProperties.SetValue(
                        StoppingDistanceProperties.SpheresTitle,
                        value);
        }

        /// <summary>
        ///     Gets or sets the index of the geometric model material
        /// </summary>
        public int SweptGeometryMaterialIndex
        {
            get => this._service.ServiceProperties.GetValue(
                       StoppingDistanceProperties.SweptGeometryMaterialIndex,
                       0);
            set => this._service.ServiceProperties.SetValue(
                        StoppingDistanceProperties.SweptGeometryMaterialIndex,
                        value);
        }

        /// <summary>
        ///     Gets Geometric model material label
        /// </summary>
        public string SweptVolGeometry
        {
            get
            {
                return Properties.Resources.SweptVolGeometry;
            }
        }

        /// <summary>
        ///     Gets Stop dist calc label
        /// </summary>
        public string SweptVolHeading
        {
            get
            {
                return Properties.Resources.SweptVolHeading;
            }
        }

        /// <summary>
        ///     Gets swept material label
        /// </summary>
        public string SweptVolMaterial
        {
            get
            {
                return Properties.Resources.SweptVolMaterial;
            }
        }

        /// <summary>
        ///     Gets safety sphere material label
        /// </summary>
        public string SweptVolSafetyMaterial
        {
            get
            {
                return Properties.Resources.SweptVolSafetyMaterial;
            }
        }

        /// <summary>
        ///     Gets safety sphere label
        /// </summary>
        public string SweptVolSafetySpheres
        {
            get
            {
                return Properties.Resources.SweptVolSafetySpheres;
            }
        }

        /// <summary>
        ///     Gets Tool label
        /// </summary>
        public string SweptVolTool
        {
            get
            {
                return Properties.Resources.SweptVolTool;
            }
        }

        /// <summary>
        ///     Append handlers for each property change
        /// </summary>
        public void AppendHandlers()
        {
            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SpheresTitle)
                .PropertyChanged += _delegateSpheresTitle;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SpheresData)
                .PropertyChanged += _delegateAllSpheres;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.ToolData)
                .PropertyChanged += _delegateAllTools;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SelectedTool)
                .PropertyChanged += _delegateSelectedTool;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.MaterialList)
                .PropertyChanged += _delegateMaterialList;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SphereMaterialIndex)
                .PropertyChanged += _delegateSphereMaterialIndex;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SweptGeometryMaterialIndex)
                .PropertyChanged += _delegateSweptGeometryMaterialIndex;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SimNodeProperty)
                .PropertyChanged += _delegateSimNodeProperty;
        }

        /// <summary>
        ///     Remove Handlers for each property change
        /// </summary>
        public void RemoveHandlers()
        {
            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SpheresTitle)
                .PropertyChanged -= _delegateSpheresTitle;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SpheresData)
                .PropertyChanged -= _delegateAllSpheres;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.ToolData)
                .PropertyChanged -= _delegateAllTools;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SelectedTool)
                .PropertyChanged -= _delegateSelectedTool;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.MaterialList)
                .PropertyChanged -= _delegateMaterialList;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SphereMaterialIndex)
                .PropertyChanged -= _delegateSphereMaterialIndex;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SweptGeometryMaterialIndex)
                .PropertyChanged -= _delegateSweptGeometryMaterialIndex;

            this._service.ServiceProperties.GetProperty(StoppingDistanceProperties.SimNodeProperty)
                .PropertyChanged -= _delegateSimNodeProperty;
        }
    }
}
