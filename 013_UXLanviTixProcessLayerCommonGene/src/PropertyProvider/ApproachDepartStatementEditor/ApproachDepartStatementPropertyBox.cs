/*
 * Builds the property panel content for a selected approach or depart statement, and tells the
 * panel when that content must be rebuilt. The constructor hooks the statement's transformation
 * notifications. GetProperties lazily yields a how-to box, the pattern selector read from the
 * parent statement, tool base descriptors from a ToolBasePropertyProvider, and a sync option.
 * Transformation changes, pattern descriptor changes and tool base edits all lead into
 * NotifyOfPropertyChange, which raises PropertyCollectionChanged on the UI thread so the panel
 * asks for properties again. Disposing unhooks the transformation handler and drops the statement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Properties;
using LanviTix.Properties.Editors.HowTo.Data;
using LanviTix.Properties.Editors.HowTo.Extensions;
using LanviTix.Utils.Disposables;
using LanviTix.Utils.Utilities;
using UX.LanviTix.ProcessLayer.Common.General.Extensions;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using UX.LanviTix.ProcessLayer.Shared.PropertyProvider;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.ApproachDepartStatementEditor
{
  public class ApproachDepartStatementPropertyBox : Disposable, IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged
  {
    /// <summary>
    /// The statement being edited; cleared when the box is disposed.
    /// </summary>
    private ApproachDepartStatementBase activeObject;
    /// <summary>
    /// Recreated on each enumeration of GetProperties; its callback sends tool base edits back into
    /// NotifyOfPropertyChange.
    /// </summary>
    private ToolBasePropertyProvider toolBasePropertyProvider;

    public event EventHandler PropertyCollectionChanged;

    public ApproachDepartStatementPropertyBox(ApproachDepartStatementBase selectedObject)
    {
      this.activeObject = selectedObject;
      // Hooked before the validity check, so an invalid statement still refreshes the panel when
      // its transformation changes; DisposeManagedResources removes the same handler.
      this.activeObject?.TransformationHasChanged()?.Add(new EventHandler<EventArgs>(this.OnTransformationChanged));
      if (!this.activeObject.IsNotNullAndIsValid())
        return;
      // A valid statement has its pattern verified, and a refresh of the collection is requested
      // at once.
      this.activeObject.VerifyAndCheckForPatternUserDefined();
      this.NotifyOfPropertyChange();
    }

    /// <summary>
    /// Iterator: nothing runs until the panel enumerates it. Each enumeration rebuilds every
    /// descriptor, creates a new tool base provider and subscribes to the new pattern descriptor.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      // An invalid statement gets a single information box and nothing else.
      if (!this.activeObject.IsNotNullAndIsValid())
        yield return PropertyDescriptorMetadata.UseInfoBox<PropertyDescriptor<string>>(PropertySetup.For<string>("info", (Func<string>) (() => Resources.ObjectNotValid)), InfoTextStyle.Information);
      else
      {
        HowToData data = this.CreateHowToData();
        yield return PropertyDescriptorExtensions.UseHowTo<SimPropertyDescriptor>(PropertySetup.For(new UxProperty<IHowToData>()
        {
          Name = "HowToUse",
          Value = data
        }).WithCategory<SimPropertyDescriptor>(Resources.ApproachDepartHowToUse));
        // The pattern value lives on the parent statement under the name given by
        // PatternPropertyName, so editing it changes the parent. Its choices are the names in
        // ApproachDepartPattern.PatternNameList.
        SimPropertyDescriptor patternDescriptor = PropertySetup.For(this.activeObject?.ParentScope.ParentStatement?.GetProperty(this.activeObject?.PatternPropertyName)).WithDisplayName<SimPropertyDescriptor>(Resources.ApproachDepartStatementPattern).WithCategory<SimPropertyDescriptor>(Resources.ApproachDepartStatementMode).SetAllowedValues<SimPropertyDescriptor>(this.GetAllowedValuesOfPattern());
        // A pattern change can alter which descriptors apply, so it requests a rebuild of the
        // whole collection.
        patternDescriptor.PropertyChanged += new PropertyChangedEventHandler(this.OnPatternDescriptorPropertyChanged);
        yield return patternDescriptor;
        // Only child statements that implement IPositionStatement are passed on, and the callback
        // makes any tool base edit trigger a rebuild.
        this.toolBasePropertyProvider = new ToolBasePropertyProvider(this.activeObject?.Statements?.OfType<IPositionStatement>().ToList<IPositionStatement>(), new Action(this.CallAfterPropertyChange));
        foreach (IPropertyDescriptor propertyDescriptor in this.toolBasePropertyProvider.GetProperties())
        {
          // Descriptors that are not AdaptablePropertyDescriptor are yielded without a category.
          AdaptablePropertyDescriptor adaptableDescriptor = propertyDescriptor as AdaptablePropertyDescriptor;
          adaptableDescriptor?.WithCategory<AdaptablePropertyDescriptor>(Resources.ApproachDepartStatementToolBase);
          yield return propertyDescriptor;
        }
        // The sync option always comes after the tool base descriptors.
        foreach (IPropertyDescriptor statementPropertyDescriptor in this.GetStatementPropertyDescriptors())
          yield return statementPropertyDescriptor;
      }
    }

    public bool IsApproach => this.activeObject is ApproachStatement;

    public bool IsDepart => this.activeObject is DepartStatement;

    protected override void DisposeManagedResources()
    {
      // The removed handler matches the one added in the constructor, because delegates with the
      // same target and method compare equal.
      if (this.activeObject != null)
        this.activeObject?.TransformationHasChanged()?.Remove(new EventHandler<EventArgs>(this.OnTransformationChanged));
      this.activeObject = null;
    }

    private void CallAfterPropertyChange()
    {
      this.NotifyOfPropertyChange();
    }

    private HowToData CreateHowToData()
    {
      // The how-to image depends on the statement type: approach statements show the approach
      // picture, and every other statement shows the depart picture.
      return new HowToData()
      {
        HowToDescription = Resources.ApproachDepartViewHelpDescription,
        HowToImagePath = PathHelper.GetIconPathAbsolute(typeof (ApproachDepartStatementPropertyBox), this.IsApproach ? "ApproachDepart/howto_approach.png" : "ApproachDepart/howto_depart.png"),
        HowToToolTip = Resources.ApproachDepartDescriptionTooltip
      };
    }

    private IEnumerable<AllowedValue> GetAllowedValuesOfPattern()
    {
      // Each pattern name serves as both the stored value and the displayed text.
      List<AllowedValue> allowedValue = new List<AllowedValue>();
      ApproachDepartPattern.PatternNameList.ForEach((Action<string>) (x => allowedValue.Add(new AllowedValue(x, x))));
      return allowedValue;
    }

    private IEnumerable<IPropertyDescriptor> GetStatementPropertyDescriptors()
    {
      // Yields nothing when the parent is not an IProcessScopeStatement or is not valid.
      IProcessScopeStatement parentStatement = this.activeObject?.ParentScope?.ParentStatement as IProcessScopeStatement;
      if (!parentStatement.IsNotNullAndIsValid())
        yield break;
      // The sync flag is stored on the parent scope statement, and it stays read-only unless
      // IsSyncOptionAvailable allows editing.
      SimPropertyDescriptor descriptor = PropertySetup.For(parentStatement.GetProperty(Synchronizer.SYNCAPPROACHANDDEPARTNAME)).WithCategory<SimPropertyDescriptor>(Resources.ApproachDepartStatementStatementProperties).SetIsReadOnly<SimPropertyDescriptor>(!this.IsSyncOptionAvailable(parentStatement));
      yield return descriptor;
    }

    /// <summary>
    /// Sync is available only when both pattern properties exist, this side's pattern is not
    /// USER_DEFINED, and the other side's pattern is not NONE. Example: an approach with approach
    /// pattern COLLISIONFREE and depart pattern NONE gives false; with any other depart value it
    /// gives true.
    /// </summary>
    private bool IsSyncOptionAvailable(IPropertyContainer parent)
    {
      IProperty approachPatternProperty = parent?.GetProperty(ProcessScopeStatement<IProcessApplicationStatement>.APPROACH_PATTERN);
      IProperty departPatternProperty = parent?.GetProperty(ProcessScopeStatement<IProcessApplicationStatement>.DEPART_PATTERN);
      if (this.IsApproach)
      {
        if (approachPatternProperty != null)
        {
          object approachPatternValue = approachPatternProperty.Value;
          string approachPattern = approachPatternValue != null ? approachPatternValue.ToString() : null;
          if (approachPattern != ApproachDepartPattern.USER_DEFINED && departPatternProperty != null)
          {
            object departPatternValue = departPatternProperty.Value;
            string departPattern = departPatternValue != null ? departPatternValue.ToString() : null;
            return departPattern != ApproachDepartPattern.NONE;
          }
        }
        return false;
      }
      // Any statement that is not an approach is handled as depart, with the roles of the two
      // patterns swapped.
      if (departPatternProperty != null)
      {
        object departPatternValue = departPatternProperty.Value;
        string departPattern = departPatternValue != null ? departPatternValue.ToString() : null;
        if (departPattern != ApproachDepartPattern.USER_DEFINED && approachPatternProperty != null)
        {
          object approachPatternValue = approachPatternProperty.Value;
          string approachPattern = approachPatternValue != null ? approachPatternValue.ToString() : null;
          return approachPattern != ApproachDepartPattern.NONE;
        }
      }
      return false;
    }

    private void NotifyOfPropertyChange()
    {
      // Raised through Execute.OnUIThread so listeners can update the UI even when the change
      // comes from another thread. The handler is copied first, so an unsubscribe in between
      // cannot lead to a null call.
      Execute.OnUIThread((Action) (() =>
      {
        EventHandler propertyCollectionChanged = this.PropertyCollectionChanged;
        if (propertyCollectionChanged == null)
          return;
        propertyCollectionChanged(this, EventArgs.Empty);
      }));
    }

    private void OnTransformationChanged(object sender, EventArgs e)
    {
      // A transformation change triggers a full rebuild of the property collection.
      this.NotifyOfPropertyChange();
    }

    private void OnPatternDescriptorPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      // Any property change on the pattern descriptor also rebuilds the collection.
      this.NotifyOfPropertyChange();
    }
  }
}
