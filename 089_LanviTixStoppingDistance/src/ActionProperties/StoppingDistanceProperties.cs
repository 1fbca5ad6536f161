/*
 * Holds the named settings of the stopping distance panel as a lazily built list of IProperty
 * objects, keyed by the string constants declared on the class. Callers read a setting with
 * GetValue, passing the exact generic type it was created with and a fallback. They write with
 * SetValue, which assigns only when the value changes. Init supplies every property and its
 * default; the list is built on the first access to Properties and reused afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;
using TelveVo.UX.Shared;

namespace LanviTix.StoppingDistance.ActionProperties
{
  public class StoppingDistanceProperties
  {
    /// <summary>
    /// Each constant is the Name of one entry created in Init. GetProperty compares names with
    /// ordinal string equality, so a lookup must use these constants and not a retyped string.
    /// </summary>
    public static readonly string ComponentsList = "ComponentsList";
    public static readonly string CyclesToSkip = "CyclesToSkip";
    public static readonly string DeviationPathIsVisible = "DeviationPathIsVisible";
    public static readonly string DisplayName = "DisplayName";
    public static readonly string EndPointName = "EndPointName";
    public static readonly string IsEndBtnClicked = "IsEndBtnClicked";
    public static readonly string IsStartBtnClicked = "IsStartBtnClicked";
    public static readonly string IsStoreGeometries = "IsStoreGeometries";
    public static readonly string MaterialList = "MaterialList";
    /// <summary>
    /// These two constants are used as property names in Init, and their entries also hold the same
    /// text as their default values.
    /// </summary>
    public static readonly string NewComponentCategory = "Stopping Distance";
    public static readonly string NewComponentName = "New Component";
    public static readonly string RobotEnabled = "RobotEnabled";
    public static readonly string SamplingRate = "SamplingRate";
    /// <summary>
    /// Default and lower bound for SamplingRate: Init starts it at 250 and passes 12 as the
    /// property's AllowedMinimum.
    /// </summary>
    public static readonly int SamplingRateDefault = 250;
    public static readonly int SamplingRateMinumum = 12;
    public static readonly string SelectedItemComponentName = "SelectedItemComponentName";
    public static readonly string SelectedStoreComponent = "StoreCompoenent";
    public static readonly string SelectedTool = "SelectedTool";
    public static readonly string SimNodeProperty = "SimNodeProperty";
    public static readonly string SimNodePropertyValue = "SimNodePropertyValue";
    public static readonly string SphereMaterialIndex = "SphereMaterialIndex";
    public static readonly string SpheresData = "SpheresData";
    public static readonly string SpheresTitle = "SpheresTitle";
    public static readonly string StartPointName = "StartPointName";
    public static readonly string StopSphereIsVisible = "StopSphereIsVisible";
    public static readonly string StopType = "StopType";
    public static readonly string StopVisualization = "StopVisualization";
    public static readonly string SweepComponentsSelectedIndex = "SweepComponentsSelectedIndex";
    public static readonly string SweptGeometryMaterialIndex = "SweptGeometryMaterialIndex";
    public static readonly string SweptVolumeIsVisible = "SweptVolumeIsVisible";
    public static readonly string ToolData = "ToolData";
    public static readonly string UseRcs = "UseRcs";
    public static readonly string WhiskerGreenDistance = "WhiskerGreenDistance";
    public static readonly string WhiskerRedDistance = "WhiskerRedDistance";

    public static readonly string WhiskerYellowDistance = "WhiskerYellowDistance";
    private List<IProperty> _properties;

    /// <summary>
    /// Built lazily: the first get calls Init and caches the result, so an override of Init decides
    /// the defaults seen by every later lookup on this instance.
    /// </summary>
    public List<IProperty> Properties
    {
      get
      {
              _properties = _properties ?? Init();
              return _properties;
      }
      private set => _properties = value;
    }

    /// <summary>
    /// Returns the first property whose Name equals propertyName, or null when none matches.
    /// </summary>
    public IProperty GetProperty(string propertyName)
    {
      return Properties.FirstOrDefault(p => p.Name == propertyName);
    }

    /// <summary>
    /// The type test requires the stored property to be a UxProperty&lt;T&gt; for the requested T.
    /// For example, after Init, GetValue&lt;int&gt;(SamplingRate, 0) returns 250, while
    /// GetValue&lt;long&gt;(SamplingRate, 5) returns 5 because the stored property is a
    /// UxProperty&lt;int&gt;. An unknown name also yields the default.
    /// </summary>
    public T GetValue<T>(string propertyName, T defaultValue)
    {
      var uxproperty = GetProperty(propertyName);
      if (uxproperty is UxProperty<T>)
      {
        return (T)uxproperty?.Value;
      }

      return defaultValue;
    }

    /// <summary>
    /// Writes only when the current value is null or not Equal to setValue. After Init,
    /// SetValue(WhiskerRedDistance, 300) leaves the property untouched because it already holds
    /// 300, while SetValue(WhiskerRedDistance, 200) assigns 200. propertyName must name an existing
    /// property, because the assignment uses the lookup result directly.
    /// </summary>
    public void SetValue<T>(string propertyName, T setValue)
    {
      var value = (T)GetProperty(propertyName)?.Value;
      if (!(value?.Equals(setValue) ?? false))
      {
        GetProperty(propertyName).Value = setValue;
      }
    }

    /// <summary>
    /// Virtual, so a derived class can return a different property set; whatever it returns becomes
    /// the cached list behind Properties.
    /// </summary>
    protected virtual List<IProperty> Init()
    {
      // Every entry sets NotifyOnChanges. Notable defaults: whisker distances green 0, yellow 150
      // and red 300; CyclesToSkip 1; StopType 2; start and end point names "None". The stop
      // sphere, swept volume and deviation path visibility flags start on, and the
      // collection-typed entries start empty. The SimNodePropertyValue list property starts with a
      // List constraint and an empty allowed-values collection.
      var props = new List<IProperty>
      {
        new UxProperty<int> {Name = WhiskerGreenDistance, Value = 0, NotifyOnChanges = true},
        new UxProperty<int> {Name = WhiskerRedDistance, Value = 300, NotifyOnChanges = true},
        new UxProperty<int> {Name = SweptGeometryMaterialIndex, Value = 0, NotifyOnChanges = true},
        new UxProperty<int> {Name = SphereMaterialIndex, Value = 0, NotifyOnChanges = true},
        new UxProperty<int> {Name = WhiskerYellowDistance, Value = 150, NotifyOnChanges = true},
        new UxProperty<ISimComponent> {Name = SelectedStoreComponent, Value = null, NotifyOnChanges = true},
        new UxProperty<int> {Name = CyclesToSkip, Value = 1, NotifyOnChanges = true},
        new UxProperty<bool> {Name = UseRcs, Value = false, NotifyOnChanges = true},
        new UxProperty<int> { Name = SweepComponentsSelectedIndex, Value = 0, NotifyOnChanges = true },
        new UxListProperty<ISimNode>
        {
          Name = SimNodePropertyValue,
          ConstraintType = PropertyConstraintType.List,
          NotifyOnChanges = true,
          AllowedValues = new System.Collections.ObjectModel.Collection<PropertyAllowedValue>()
        },
        //Strings
        new UxProperty<string> {Name = SelectedItemComponentName, Value = null, NotifyOnChanges = true},
        new UxProperty<string> {Name = StartPointName, Value = "None", NotifyOnChanges = true},
        new UxProperty<string> {Name = EndPointName, Value = "None", NotifyOnChanges = true},
        new UxProperty<string> {Name = SpheresTitle, Value = "", NotifyOnChanges = true},
        //Bool
        new UxProperty<bool> {Name = StopSphereIsVisible, Value = true, NotifyOnChanges = true},
        //Lists
        new UxProperty<ObservableCollectionProxy> {Name = MaterialList, Value = new ObservableCollectionProxy(), NotifyOnChanges = true},
        new UxProperty<List<ISafetyToolDtoWithValueObjects>> {Name = ToolData, Value = new List<ISafetyToolDtoWithValueObjects>(), NotifyOnChanges = true},
        new UxProperty<ToolsComboBoxItem> {Name = SelectedTool, Value = new ToolsComboBoxItem(0, ""), NotifyOnChanges = true},
        new UxProperty<EditorProperty> {Name = SimNodeProperty, Value = new EditorProperty(), NotifyOnChanges = true},
        //Dictionaries
        new UxProperty<Dictionary<ISafetyToolSphereDtoWithValueObjects,bool>> {Name = SpheresData, Value = new Dictionary<ISafetyToolSphereDtoWithValueObjects, bool>(), NotifyOnChanges = true},
        new UxProperty<bool> {Name = SweptVolumeIsVisible, Value = true, NotifyOnChanges = true},
        //String
        new UxProperty<string> {Name = NewComponentName, Value = "New Component", NotifyOnChanges = true},
        new UxProperty<string> {Name = NewComponentCategory, Value = "Stopping Distance", NotifyOnChanges = true},
        new UxProperty<bool> {Name = IsStoreGeometries, Value = false, NotifyOnChanges = true},
        new UxProperty<bool> {Name = IsStartBtnClicked, Value = false,NotifyOnChanges = true},
        new UxProperty<bool> {Name = IsEndBtnClicked, Value = false,NotifyOnChanges = true},
        new UxProperty<bool> {Name = DeviationPathIsVisible, Value = true,NotifyOnChanges = true},
        new UxProperty<int> {Name = SamplingRate, Value = SamplingRateDefault,NotifyOnChanges = true,AllowedMinimum = SamplingRateMinumum},
        new UxProperty<int> {Name = StopType, Value = 2,NotifyOnChanges = true},
        new UxProperty<IStopMotionSimulationVisualizationService> {Name = StopVisualization, Value = null,NotifyOnChanges = true},
        new UxProperty<bool> {Name = RobotEnabled, Value = false, NotifyOnChanges = true},
        new UxProperty<System.Collections.ObjectModel.ObservableCollection<string>> {Name = ComponentsList, Value = new System.Collections.ObjectModel.ObservableCollection<string>(), NotifyOnChanges = true},
        new UxProperty<string> {Name = DisplayName, Value = "Safety Stop Configuration", NotifyOnChanges = true},

      };
      return props;
    }
  }
}
