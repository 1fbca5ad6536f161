// TEMPORARY (helper scratch, to be deleted before the end): placeholders for the four dependencies that do not build yet.
using System.Collections.Generic;
namespace BelneVel.SafetyConfig.WorkVisualImpl {
  interface ISafetyConfigWorkVisualVM : System.IDisposable { dynamic CommonData { get; } void ImportMachineDataFromObjectStore(); bool ValuesChanged { get; } bool Save(); void InitSafetyConfig(object a, object b, object c); void ForceControllerSpecificParameterValues(); void SetControllerSpecificDefaultValues(); void SetProductSpecificParameterValues(); }
  class DataModelFactoryWorkVisual { public DataModelFactoryWorkVisual(object a, object b) {} public dynamic CreateMediator(object c) => null; public object CreateSafetyPlausibilityEngineBuilder(object r) => null; public ISafetyConfigWorkVisualVM CreateWorkVisualViewModel(object a, object b, object c, object d) => null; public object CreateSafetyProductService(object c) => null; public object CreateSafetyMachineDataService() => null; }
  class SafetyApplicationEnvironmentWorkVisual {} }
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.WorkVisualWrappers { class KinematicMachineWrapper { public KinematicMachineWrapper(object o) {} public string CatalogName, CatalogVersion; } }
