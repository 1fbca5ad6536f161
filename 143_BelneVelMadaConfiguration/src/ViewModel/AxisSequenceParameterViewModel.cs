/*
 * Edits six axis entries, A1 to A6, of a properties node as strings, and tracks each one against
 * the text read at construction so the view can tell whether anything changed. Each setter stores
 * the new text and then raises change notification for itself and for the dirty state. Save writes
 * back only the entries that parse as integers, then takes all current strings as the new
 * originals. GetValue yields null, because the values live in these six properties rather than in
 * a single value.
 */
using System;
using System.Linq.Expressions;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class AxisSequenceParameterViewModel : PropertyViewModel
  {
    private readonly IPropertiesNode propertiesNode;
    private string a1;
    private string originalA1;
    private string a2;
    private string originalA2;
    private string a3;
    private string originalA3;
    private string a4;
    private string originalA4;
    private string a5;
    private string originalA5;
    private string a6;
    private string originalA6;

    public AxisSequenceParameterViewModel([NotNull] IDomainObject propertiesNode, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertiesNode, serviceProvider, resolveResource, canParameterEditCondition)
    {
      // The six reads below need the domain object to be an IPropertiesNode that carries
      // properties A1 to A6.
      this.propertiesNode = propertiesNode as IPropertiesNode;
      ResourceKey = "AxisSequence";

      // Working and original copies start equal, so IsDirty begins false.
      a1 = originalA1 = GetAxisValue("A1");
      a2 = originalA2 = GetAxisValue("A2");
      a3 = originalA3 = GetAxisValue("A3");
      a4 = originalA4 = GetAxisValue("A4");
      a5 = originalA5 = GetAxisValue("A5");
      a6 = originalA6 = GetAxisValue("A6");
    }

    private string GetAxisValue(string axisName)
    {
      // Values are held as text whatever their stored type; SaveToProperties converts them back to
      // int.
      return propertiesNode.GetProperty(axisName).Value.ToString();
    }

    public string A1
    {
      get
      {
        return a1;
      }
      set
      {
        // Assigning the same string raises no notifications.
        if (a1 == value)
          return;

        a1 = value;
        FirePropertyChanged(() => A1);
        RaiseIsDirtyChanged();
      }
    }

    public string A2
    {
      get
      {
        return a2;
      }
      set
      {
        if (a2 == value)
          return;

        a2 = value;
        FirePropertyChanged(() => A2);
        RaiseIsDirtyChanged();
      }
    }

    public string A3
    {
      get
      {
        return a3;
      }
      set
      {
        if (a3 == value)
          return;

        a3 = value;
        FirePropertyChanged(() => A3);
        RaiseIsDirtyChanged();
      }
    }

    public string A4
    {
      get
      {
        return a4;
      }
      set
      {
        if (a4 == value)
          return;

        a4 = value;
        FirePropertyChanged(() => A4);
        RaiseIsDirtyChanged();
      }
    }

    public string A5
    {
      get
      {
        return a5;
      }
      set
      {
        if (a5 == value)
          return;

        a5 = value;
        FirePropertyChanged(() => A5);
        RaiseIsDirtyChanged();
      }
    }

    public string A6
    {
      get
      {
        return a6;
      }
      set
      {
        if (a6 == value)
          return;

        a6 = value;
        FirePropertyChanged(() => A6);
        RaiseIsDirtyChanged();
      }
    }

    public override bool IsDirty
    {
      get
      {
        // Strings are compared ordinally, so changing "3" to "03" counts as dirty even though both
        // parse to 3.
        return a1 != originalA1 || a2 != originalA2 || a3 != originalA3 || a4 != originalA4 || a5 != originalA5 ||
               a6 != originalA6;
      }
    }

    public override void Save()
    {
      SaveToProperties();

      // Originals take every current string, including ones SaveToProperties skipped as
      // non-numeric, so IsDirty reads false afterwards.
      originalA1 = a1;
      originalA2 = a2;
      originalA3 = a3;
      originalA4 = a4;
      originalA5 = a5;
      originalA6 = a6;

      RaiseIsDirtyChanged();
    }

    private void SaveToProperties()
    {
      // Each entry is parsed on its own: with A1 "5" and A2 "x", 5 is written to A1 and A2 is left
      // unchanged.
      int axisValue;

      if (int.TryParse(a1, out axisValue))
      {
        propertiesNode.GetProperty("A1").Value = axisValue;
      }

      if (int.TryParse(a2, out axisValue))
      {
        propertiesNode.GetProperty("A2").Value = axisValue;
      }

      if (int.TryParse(a3, out axisValue))
      {
        propertiesNode.GetProperty("A3").Value = axisValue;
      }

      if (int.TryParse(a4, out axisValue))
      {
        propertiesNode.GetProperty("A4").Value = axisValue;
      }

      if (int.TryParse(a5, out axisValue))
      {
        propertiesNode.GetProperty("A5").Value = axisValue;
      }

      if (int.TryParse(a6, out axisValue))
      {
        propertiesNode.GetProperty("A6").Value = axisValue;
      }
    }

    public override object GetValue()
    {
      return null;
    }
  }
}
