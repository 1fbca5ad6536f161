/*
 * Represents a physical object together with its simulation component as a cell diagram node. One
 * handler receives the object's property changes and the component's Name and Category changes.
 * Dispose removes all three subscriptions. The label prefers the valid component's name and falls
 * back to the object's display name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.ObjectStoreMagic.Properties;
using BelneVel.Atoms.PhysicalObject;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
  public sealed partial class PhysicalObjectNode : NodeBase, IPhysicalObjectNode, INode, IComparable<INode>, IDisposable
  {
    /// <summary>
    /// simComponent must be a non-null ISimComponent, because the constructor dereferences it
    /// through an "as" cast.
    /// </summary>
    public PhysicalObjectNode(IPhysicalObject physicalObject, ISimComponent simComponent)
    {
      this.PhysicalObject = physicalObject;
      this.VisualObject = simComponent;
      // A single handler serves all three subscriptions.
      this.PhysicalObject.PropertyChanged += new PropertyChangedEventHandler(this.PhysicalObjectOnPropertyChanged);
      (this.VisualObject as ISimComponent).GetProperty("Name").PropertyChanged += new PropertyChangedEventHandler(this.PhysicalObjectOnPropertyChanged);
      (this.VisualObject as ISimComponent).GetProperty("Category").PropertyChanged += new PropertyChangedEventHandler(this.PhysicalObjectOnPropertyChanged);
    }

    public override Bitmap IconBitmap => (this.VisualObject as ISimComponent)?.ComponentMetadata.IconBitmap;

    public override Bitmap PreviewBitmap => (this.VisualObject as ISimComponent)?.ComponentMetadata.PreviewBitmap;

    public override string Name
    {
      get
      {
        // An absent or invalid component falls back to the physical object's display name.
        return this.VisualObject == null || !this.VisualObject.IsValid ? this.PhysicalObject.DisplayName : this.VisualObject.Name;
      }
    }

    public override uint Order => 10000;

    public override object OriginalObject => this.PhysicalObject;

    public IPhysicalObject PhysicalObject { get; }

    /// <summary>
    /// Uses its own tag, built with the type's name as key, rather than a predefined tag.
    /// </summary>
    public override IList<ITag> Tags => new List<ITag>()
    {
      new CellDiagram.Implementation.Tag(nameof (PhysicalObjectNode), Resources.PhysicalNode)
    };

    /// <summary>
    /// VisualObject must still be the same ISimComponent here so that the same properties are
    /// unsubscribed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      this.PhysicalObject.PropertyChanged -= new PropertyChangedEventHandler(this.PhysicalObjectOnPropertyChanged);
      (this.VisualObject as ISimComponent).GetProperty("Name").PropertyChanged -= new PropertyChangedEventHandler(this.PhysicalObjectOnPropertyChanged);
      (this.VisualObject as ISimComponent).GetProperty("Category").PropertyChanged -= new PropertyChangedEventHandler(this.PhysicalObjectOnPropertyChanged);
      base.Dispose(disposing);
    }
  }
}
