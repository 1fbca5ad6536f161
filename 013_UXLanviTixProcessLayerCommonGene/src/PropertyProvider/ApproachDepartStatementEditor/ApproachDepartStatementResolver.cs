/*
 * Chooses the property panel for approach and depart statements, and is exported through MEF as
 * both a resolver and a defeatable editor. GetProperties first asks IsDefeated, which stores the
 * name of the disabled add-on in a field. When defeated, it returns a disabled box showing that
 * name; otherwise it returns a full ApproachDepartStatementPropertyBox.
 */
using System.ComponentModel.Composition;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.Common.General.Extensions;
using UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.ApproachDepartStatementEditor;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.ViewModels;

namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.ApproachDepartStatementEditor
{
  [Export(typeof (IPropertyResolver))]
  [Export(typeof (IDefeatablePropertyEditor))]
  public class ApproachDepartStatementResolver : IPropertyResolver, IDefeatablePropertyEditor
  {
    private string nameOfDisabledAddOn;

    /// <summary>
    /// Falls back to the process layer add-on name when CheckIsDefeated left no name.
    /// </summary>
    public string NameOfDisabledAddOn => this.nameOfDisabledAddOn ?? UXAddOn.ProcessLayer.Properties.Resources.ProcessLayerAddOnName;

    public bool IsDefeated(object obj)
    {
      // Overwrites the stored add-on name on every call, through the out parameter.
      return (obj as ApproachDepartStatementBase).CheckIsDefeated(out this.nameOfDisabledAddOn);
    }

    public bool CanHandle(object selectedObject)
    {
      return selectedObject is ApproachDepartStatementBase;
    }

    public IPropertyBox GetProperties(object selectedObject)
    {
      // IsDefeated must run before NameOfDisabledAddOn is read, because it fills the field.
      if (this.IsDefeated(selectedObject))
        return new DisabledStatementPropertyBox(this.NameOfDisabledAddOn);
      return new ApproachDepartStatementPropertyBox((ApproachDepartStatementBase) selectedObject);
    }

    public int Priority { get; } = 10;
  }
}
