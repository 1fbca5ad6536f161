/*
 * Stands in for a DTM that exists on only one side of a merge, so both sides of a merge pair have
 * a node. It copies DTM type and system tag from its partner, the real node on the other side, at
 * construction, and forwards display name, icon, protocols and parameter root to it live; it has
 * no identification, DTM proxy or children. Most operations that would change or read a real DTM
 * throw, and the parameter methods do nothing. Adding a child first asks the parent to create the
 * partner for real, then forwards later additions to that new node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Syritia.Fdt.Container;

using BelneVel.Atoms.Device;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.FieldbusMerge.Interfaces;

namespace BelneVel.FieldbusMerge.Model.Common
{
  public class VirtualDtmTreeNodeProxy : IVirtualDtmTreeNodeProxy
  {
    public VirtualDtmTreeNodeProxy(IDtmTreeNodeProxy parent, IDtmTreeNodeProxy partner)
    {
      if (parent==null)
        throw new ArgumentNullException(nameof(parent));
      Parent = parent;
      Partner = partner;
      Nodes = new List<IDtmTreeNodeProxy>();

      DtmProxy = null;
      Identification = null;

      // Partner must be non-null: its type and tag are read here and many members forward to it.
      DtmType = partner.DtmType;
      IsConfigured = true;
      IsVirtual = true;

      SystemTag = partner.SystemTag;
    }

    public bool IsDestroyed => false;

    public IDtmTreeNodeProxy Replace(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy source)
    {
      throw new NotImplementedException();
    }

    public void CommitChanges()
    {
      throw new NotImplementedException();
    }

    public IList<MasterSlaveBus> GetMasterSlaveBusses()
    {
      throw new NotImplementedException();
    }

    public InternalTopology GetInternalTopology()
    {
      throw new NotImplementedException();
    }

    public IDtmTreeNodeProxy AddChild(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy child)
    {
      throw new NotImplementedException();
    }

    public bool AddChild(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy child, SystemTagTree systemTagTree)
    {
      throw new NotImplementedException();
    }

    public DTMParameterRoot GetDtmParameterRoot()
    {
      return Partner.GetDtmParameterRoot();
    }

    public Icon Icon => Partner.Icon;
    public string SystemTag { get; }
    public ISignalsGroup Signal => null;

    public void Initialize()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Parameter reads and writes are no-ops, so config is left unchanged.
    /// </summary>
    public void GetParameters(SystemTagTree tagtree, Dictionary<string, string> config)
    {

    }

    public ISignalsGroup GetSignal(IDtmProxy dtm)
    {
      throw new NotImplementedException();
    }

    public void SetParameters(SystemTagTree tagtree, Dictionary<string, string> config)
    {

    }

    public object GetEncapsulation()
    {
      return null;
    }

    public ISyritiaFdtContainer FdtContainer { get; set; }

    public bool IsVirtual { get; }
    public DtmType DtmType { get; }
    public bool Update(DTMParameterRoot dtmParameterRoot)
    {
      throw new NotSupportedException(nameof(dtmParameterRoot));
    }

    public UserDefinedBus GetUserDefinedBus()
    {
      return null;
    }

    public bool Equals(IDtmTreeNodeProxy other)
    {
      // Equality is delegated to the shared identification-and-display-name comparer; this node's
      // Identification is always null.
      return DtmTreeNodeProxy.IdentificationDisplayNameComparer.Equals(this, other);
    }

    public bool IsConfigured { get; }
    public string DisplayName => Partner.DisplayName;
    public DtmCatalogIdentification Identification { get; }
    public List<IDtmTreeNodeProxy> Nodes { get; }
    public IDtmTreeNodeProxy Parent { get; }

    

    public IDtmTreeNodeProxy AddChild(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy child, ChildrenTagCollection childCollection)
    {
      // First call: the child's system tag is recorded once in childCollection and the parent is
      // asked to add the partner with it; the result becomes newItem and null is returned. A null
      // result leaves newItem unset, so the next call tries again.
      if (newItem == null)
      {
        if (!childCollection.Contains(child.SystemTag))
          childCollection.Add(child.SystemTag);

        var added = Parent.AddChild(signalMerger, Partner, childCollection);
        if (added!=null)
          newItem = added;
      }
      else
      {
        // Once the real node exists, additions go straight to it.
        return newItem.AddChild(signalMerger, child, childCollection);
      }

      return null;
    }

    public bool Delete()
    {
      throw new NotSupportedException(nameof(VirtualDtmTreeNodeProxy));
    }

    public DtmVariables GetDtmVariables()
    {
      throw new NotSupportedException(nameof(VirtualDtmTreeNodeProxy));
    }

    public string GetParametersAsString()
    {
      return null;
    }

    public bool Save()
    {
      throw new NotSupportedException(nameof(VirtualDtmTreeNodeProxy));
    }

    public IEnumerable<BusProtocols> SupportedFieldbusProtocols => Partner.SupportedFieldbusProtocols;
    public BusProtocols MasterFieldbusProtocol => Partner.MasterFieldbusProtocol;
    public object GetDtmInstance => null;
    public IDtmProxy DtmProxy { get; }
    public IDtmTreeNodeProxy Partner { get; }

    /// <summary>
    /// Real node created for this placeholder by AddChild; null until then.
    /// </summary>
    private IDtmTreeNodeProxy newItem = null;

    public override string ToString()
    {
      return $"Virtual {DisplayName}";
    }


  }
}
