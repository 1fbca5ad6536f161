/*
 * Groups virtual placeholder DTMs into trees keyed by system tag. A virtual DTM whose parent is
 * real starts a root; every other virtual DTM is attached under the tree node whose system tag
 * matches its parent's. Equality and hashing use only the system tag, so a freshly built node
 * serves as a lookup key and each children set holds one entry per tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace BelneVel.FieldbusMerge.Model.Common
{
  public class SystemTagTree : IEnumerable<SystemTagTree>, IEquatable<SystemTagTree>
  {
    private readonly VirtualDtmTreeNodeProxy virtualNode;

    private SystemTagTree(VirtualDtmTreeNodeProxy virtualDtmTreeNodeProxy)
    {
      virtualNode = virtualDtmTreeNodeProxy;

      SystemTag = virtualNode.SystemTag;
      Children = new HashSet<SystemTagTree>();
    }

    public static ISet<IVirtualSystemTagTreeRoot> BuildSystemTagTrees(ISet<VirtualDtmTreeNodeProxy> virtualSetDtms)
    {
      var rootTrees = new HashSet<IVirtualSystemTagTreeRoot>();

      var lstVirtualSetDtms = virtualSetDtms.ToList();
      // Walking backwards lets RemoveAt drop the current entry without skipping the next one.
      for (var j = lstVirtualSetDtms.Count - 1; j >= 0; j--)
      {
        var dtm = lstVirtualSetDtms[j];

        if (dtm.Parent.IsVirtual == false)
        {
          // Roots compare by system tag, so a second root with a tag already present is not added
          // to the set, though its DTM is still removed from the list.
          rootTrees.Add(new VirtualSystemTagTreeRoot(new SystemTagTree(dtm), dtm));
          lstVirtualSetDtms.RemoveAt(j);
        }
      }

      // Repeated passes place a DTM only once its parent's tag is already in some tree, so deeper
      // DTMs wait until their parents have been placed.
      while (lstVirtualSetDtms.Any())
      {
        for (var i = lstVirtualSetDtms.Count - 1; i >= 0; i--)
        {
          var virtualDtm = lstVirtualSetDtms[i];

          var parentSystemTag = virtualDtm.Parent.SystemTag;
          // Built only as a lookup key: equality by system tag finds the existing tree node for
          // the parent.
          var searchSystemTagTree = new SystemTagTree(virtualDtm.Parent as VirtualDtmTreeNodeProxy);

          // virtuelles Dtm ist Parent von gesuchtem SystemTag
          foreach (var treeRoot in rootTrees)
          {
            if (treeRoot.SystemTagTreeRoot.SystemTag == parentSystemTag)
            {
              treeRoot.SystemTagTreeRoot.Add(new SystemTagTree(virtualDtm));
              lstVirtualSetDtms.RemoveAt(i);
              break;
            }
            // virtuelles Dtm ist rekursiver Parent von gesuchtem SystemTag
            else
            {
              var subSystemTagTrees = treeRoot.SystemTagTreeRoot.GetAllSubSystemTagTrees();
              if (subSystemTagTrees.Contains(searchSystemTagTree))
              {
                // The stored node is fetched with == because the set holds the instance to extend,
                // not this key.
                subSystemTagTrees.First(x => x == searchSystemTagTree).Add(new SystemTagTree(virtualDtm));
                lstVirtualSetDtms.RemoveAt(i);
                break;
              }
            }
          }
        }
      }

      return rootTrees;
    }

    public static bool operator ==(SystemTagTree left, SystemTagTree right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(SystemTagTree left, SystemTagTree right)
    {
      return !Equals(left, right);
    }

    public string SystemTag { get; }
    private HashSet<SystemTagTree> Children { get; }

    public override bool Equals(object obj)
    {
      if (obj is null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((SystemTagTree)obj);
    }

    public override int GetHashCode()
    {
      // A null system tag hashes to 0, matching Equals, which treats two null tags as equal.
      return SystemTag?.GetHashCode() ?? 0; 
    }

    public override string ToString()
    {
      return virtualNode.DisplayName;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public IEnumerator<SystemTagTree> GetEnumerator()
    {
      return Children.GetEnumerator();
    }

    public bool Equals(SystemTagTree other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return string.Equals(SystemTag, other.SystemTag);
    }

    private void Add(SystemTagTree systemTagTree)
    {
      Children.Add(systemTagTree);
    }

    private ISet<SystemTagTree> GetAllSubSystemTagTrees()
    {
      var result = new HashSet<SystemTagTree>();

      foreach (var childSystemTreeNode in Children)
      {
        result.Add(childSystemTreeNode);
        var subTree = childSystemTreeNode.GetAllSubSystemTagTrees();
        result.UnionWith(subTree);
      }

      return result;
    }
  }
}
