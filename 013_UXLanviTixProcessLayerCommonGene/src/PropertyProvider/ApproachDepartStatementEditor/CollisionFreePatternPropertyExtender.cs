/*
 * Adds collision-free settings to the property box of an approach or depart statement when its
 * pattern is COLLISIONFREE. Extend remembers the statement, registers OnDispose with the box, then
 * finds and watches the pattern property on the parent statement. Only if the box already shows
 * the pattern descriptor and the current pattern is COLLISIONFREE does it append descriptors from
 * CollisionFreePatternPropertyProvider and PatternSegmentProvider. Switching the pattern to
 * COLLISIONFREE later calls Clear on the statement, and OnDispose unhooks the watcher and drops
 * both references.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.ApproachDepartStatementEditor
{
  [Export(typeof (IPropertyExtender))]
  public class CollisionFreePatternPropertyExtender : IPropertyExtender
  {
    /// <summary>
    /// Both fields are overwritten by each Extend call and cleared by OnDispose.
    /// </summary>
    private ApproachDepartStatementBase activeObject;
    private IProperty patternProperty;

    public bool CanHandle(object selectedObject)
    {
      return selectedObject is ApproachDepartStatementBase;
    }

    public void Extend(object selectedObject, IExtendablePropertyBox propertyBox)
    {
      if (propertyBox == null || selectedObject == null)
        return;
      this.activeObject = selectedObject as ApproachDepartStatementBase;
      if (!this.activeObject.IsNotNullAndIsValid())
      {
        // An invalid statement gets an info box in the mode category instead of any pattern
        // settings.
        propertyBox.Properties.Add(PropertyDescriptorMetadata.UseInfoBox<PropertyDescriptor<string>>(PropertySetup.For<string>("info2", (Func<string>) (() => Resources.ObjectNotValid)).WithCategory<PropertyDescriptor<string>>(Resources.ApproachDepartStatementMode), InfoTextStyle.Information));
      }
      else
      {
        // Registered before the descriptor check, so the references are released even when nothing
        // is added.
        propertyBox.RegisterDisposeCallback(new Action(this.OnDispose));
        // If the box does not already hold the pattern descriptor, there is nothing to attach to
        // and the extender stops.
        if (propertyBox.Properties.FirstOrDefault<IPropertyDescriptor>((Func<IPropertyDescriptor, bool>) (x => x.Name == this.activeObject?.PatternPropertyName)) == null)
          return;
        this.patternProperty = this.PatternProperty;
        if (this.patternProperty != null)
        {
          // Removing the handler before adding it keeps a single subscription when Extend runs
          // again for the same property.
          this.patternProperty.PropertyChanged -= new PropertyChangedEventHandler(this.PatternProperty_PropertyChanged);
          this.patternProperty.PropertyChanged += new PropertyChangedEventHandler(this.PatternProperty_PropertyChanged);
        }
        string pattern = this.patternProperty?.Value.ToString();
        // Any other pattern gets no extra descriptors.
        if (pattern != ApproachDepartPattern.COLLISIONFREE)
          return;
        this.AddPropertyDescriptors(propertyBox);
      }
    }

    public int Priority { get; } = 20;

    private IProperty PatternProperty
    {
      get
      {
        return ((CustomStatementBase) this.activeObject)?.ParentScope.ParentStatement?.GetProperty(this.activeObject?.PatternPropertyName);
      }
    }

    private void AddPropertyDescriptors(IExtendablePropertyBox propertyBox)
    {
      // Approach statements use the forward side of the pattern, and depart statements use the
      // backward side.
      Direction side = this.activeObject is ApproachStatement ? Direction.Forward : Direction.Backward;
      CollisionFreePatternPropertyProvider provider = new CollisionFreePatternPropertyProvider()
      {
        ActiveObject = this.activeObject
      };
      foreach (IPropertyDescriptor descriptor in provider.GetProperties())
      {
        AdaptablePropertyDescriptor adaptableDescriptor = descriptor as AdaptablePropertyDescriptor;
        // The collision-free settings join the mode category, next to the pattern selector.
        adaptableDescriptor?.WithCategory<AdaptablePropertyDescriptor>(Resources.ApproachDepartStatementMode);
        propertyBox.Properties.Add(descriptor);
      }
      // Segment descriptors built from the statement's Pattern are added without a category
      // change.
      foreach (IPropertyDescriptor property in new PatternSegmentProvider(this.activeObject?.Pattern, side).GetProperties())
        propertyBox.Properties.Add(property);
    }

    private void OnDispose()
    {
      if (this.patternProperty != null)
      {
        this.patternProperty.PropertyChanged -= new PropertyChangedEventHandler(this.PatternProperty_PropertyChanged);
        this.patternProperty = null;
      }
      this.activeObject = null;
    }

    private void PatternProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only a change of Value matters; switching to COLLISIONFREE calls Clear on the statement.
      if (e.PropertyName == "Value")
      {
        if (sender is IProperty property && property.Value.ToString() == ApproachDepartPattern.COLLISIONFREE)
          ((CustomScopeStatementBase) this.activeObject)?.Clear();
      }
    }
  }
}
