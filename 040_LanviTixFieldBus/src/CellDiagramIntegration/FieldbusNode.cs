/*
 * Wraps one DTM proxy from the FDT container as a fieldbus node in the cell diagram, taking its
 * name and icon from that proxy. The remove icon shows only while the proxy's system tag is found
 * somewhere in the container's current project tree, which FindNode searches depth-first. Deleting
 * the node removes the proxy from that project before the base deletion runs. Two nodes are equal
 * when their proxies share an FDT tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.UIFramework;
using BelneVel.AtomsServices;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.FieldBus.Properties;

namespace LanviTix.FieldBus.CellDiagramIntegration
{
  public class FieldbusNode : NodeBase, IFieldbusNode
  {
    public FieldbusNode(IDtmProxy dtmProxy, ISyritiaComponentFramework componentFramework)
    {
      DtmProxy = dtmProxy;
      ComponentFramework = componentFramework;
    }

    public override string Category => Resource.Fieldbus;

    public IDtmProxy DtmProxy { get; }

    public ISyritiaComponentFramework ComponentFramework { get; }

    public override System.Drawing.Bitmap IconBitmap
    {
      get
      {
        // OriginalObject returns DtmProxy, so this yields null only when the proxy itself is null.
        if (!(OriginalObject is IDtmProxy dtmProxy))
          return null;

        return dtmProxy.Icon.ToBitmap();
      }
    }

    public override string Name => DtmProxy.Name;

    public override uint Order => 5000;

    public override object OriginalObject => DtmProxy;

    public override IList<ITag> Tags => new List<ITag>
    {
      new Tag("Fieldbus", Resource.Fieldbus)
    };

    public override bool IsRemoveIconVisible
    {
      get
      {
        var project = ComponentFramework.GetService<ISyritiaFdtContainer>().Project;

        // A null project means there is nothing to remove; otherwise each top-level child is
        // searched recursively for this proxy's system tag.
        return project != null && project.Children.Any(x => FindNode(x) != null);
      }
    }

    public override bool ShowRemoveNodeWarning => true;

    public override void OnDeleting()
    {
      DeleteDtmComponent();
      base.OnDeleting();
    }

    public override bool Equals(object obj)
    {
      if (!(obj is IFieldbusNode node))
        return false;
      if (!(node.OriginalObject is IDtmProxy type))
        return false;

      return type.FdtTag.Equals(DtmProxy.FdtTag);
    }

    public override int GetHashCode()
    {
      return OriginalObject.GetHashCode();
    }

    private void DeleteDtmComponent()
    {
      var dtmProxy = DtmProxy;
      // Null-conditional: with no loaded project the removal is skipped, and deleting affects only
      // the diagram node.
      ComponentFramework.GetService<ISyritiaFdtContainer>().Project?.Remove(dtmProxy, true, true);
    }

    private IProjectNode FindNode(IProjectNode node)
    {
      if (DtmProxy.SystemTag == node.SystemTag)
        return node;

      foreach (var projectNode in node.Children)
      {
        var result = FindNode(projectNode);
        if (result != null)
          return result;
      }

      return null;
    }
  }
}
