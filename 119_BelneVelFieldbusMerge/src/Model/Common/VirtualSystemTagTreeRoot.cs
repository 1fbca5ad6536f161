/*
 * Pairs a system tag tree with the virtual DTM at its top. Equality and hashing use only the tree,
 * and so only its system tag; the virtual node is ignored, so a set keeps one root per tag.
 */
using System;

namespace BelneVel.FieldbusMerge.Model.Common
{
  internal class VirtualSystemTagTreeRoot: IVirtualSystemTagTreeRoot, IEquatable<VirtualSystemTagTreeRoot>
  {
    internal VirtualSystemTagTreeRoot(SystemTagTree rootTree, VirtualDtmTreeNodeProxy virtualNodeRoot)
    {
      SystemTagTreeRoot = rootTree;
      VirtualNodeRoot = virtualNodeRoot;
    }

    public bool Equals(VirtualSystemTagTreeRoot other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return object.Equals(SystemTagTreeRoot, other.SystemTagTreeRoot);
    }

    public SystemTagTree SystemTagTreeRoot { get; }
    public VirtualDtmTreeNodeProxy VirtualNodeRoot { get; }

    public override bool Equals(object obj)
    {
      if (obj is null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((VirtualSystemTagTreeRoot)obj);
    }

    public override int GetHashCode()
    {
      return SystemTagTreeRoot?.GetHashCode() ?? 0;
    }
  }
}
