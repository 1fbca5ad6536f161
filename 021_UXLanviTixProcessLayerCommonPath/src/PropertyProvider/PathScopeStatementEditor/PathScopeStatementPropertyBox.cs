/*
 * Collects the property descriptors shown for a selected statement from four providers, in this
 * order: select statement, path section, workpiece positioner and robot positioner. GetProperties
 * is an iterator, so every enumeration builds new providers from the current field and property
 * values. The constructor raises PropertyCollectionChanged on the UI thread.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using LanviTix.Properties;
using LanviTix.Utils.Disposables;
using UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.RobotPositioner;
using UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.WorkpiecePositioner;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyProvider.PathScopeStatementEditor
{
  public class PathScopeStatementPropertyBox : Disposable, IPropertyBox
  {
    /// <summary>
    /// Every sub-provider receives this same statement, and it stays fixed for the life of the box.
    /// </summary>
    private readonly IStatement _selectedObject;

    public PathScopeStatementPropertyBox(IStatement selectedObject)
    {
      this._selectedObject = selectedObject;
      Execute.OnUIThread(() => this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty));
    }


    /// <summary>
    /// Nothing here runs until a caller enumerates the result, and each provider is built only when
    /// the enumeration reaches its section.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      var selectStatementProvider =
        new SelectStatementProvider(this._selectedObject);

      foreach (var propertyDescriptor in selectStatementProvider.GetProperties())
      {
        yield return propertyDescriptor;
      }

      // The two path texts are read here at enumeration time, so a caller can change them after
      // construction and the next enumeration will use the new values.
      var pathSectionProvider =
        new PathSectionProvider(this._selectedObject)
        {
          PathDescription = this.PathDescription,
          PathDisplayName = this.PathDisplayName
        };

      foreach (var propertyDescriptor in pathSectionProvider.GetProperties())
      {
        yield return propertyDescriptor;
      }

      var workpiecePositionerProvider =
        new WorkpiecePositionerProvider
        {
          ActiveObject = this._selectedObject
        };

      foreach (var propertyDescriptor in workpiecePositionerProvider.GetProperties())
      {
        yield return propertyDescriptor;
      }

      var robotPositionerProvider =
        new RobotPositionerProvider
        {
          ActiveObject = this._selectedObject
        };

      foreach (var propertyDescriptor in robotPositionerProvider.GetProperties())
      {
        yield return propertyDescriptor;
      }
    }

    public event EventHandler PropertyCollectionChanged;

    /// <summary>
    /// These defaults come from resources and serve unless the caller assigns other values before
    /// enumerating.
    /// </summary>
    public string PathDescription { get; set; } = Resources.PathSectionsPathTooltip;

    public string PathDisplayName { get; set; } = Resources.PathSectionsPathLabel;
  }
}
