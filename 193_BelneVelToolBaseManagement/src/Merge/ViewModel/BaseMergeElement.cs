/*
 * Tool/base merge element for a base, whose equality and dependency state also cover an optional
 * external offset driver connection. HasDependency and the parent tooltip both take that
 * connection into account next to the inherited parent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.Atoms.Kinematic;
using BelneVel.ToolBaseManagement.ViewModel;
using BelneVel.ToolBaseManagement.Merge.Compare;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  [DebuggerDisplay("[{Index}] {Name} : {Frame}")]
  internal class BaseMergeElement : ToolBaseMergeElement, IEquatable<BaseMergeElement> {
    internal BaseMergeElement(int index, string name, Frame frame, string type)
      : base(index, name, frame, type) {
    }


    public bool Equals(BaseMergeElement other) {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other)) 
        return true;

      // Equal only when the inherited comparison holds and both connections are equal, or both are
      // null.
      return base.Equals(other) && Equals(ExternalOffsetDriverDriverConnection, other.ExternalOffsetDriverDriverConnection);
    }

    public ExternalOffsetDriverConnectionDescription ExternalOffsetDriverDriverConnection { get; set; }

    public override bool HasDependency {
      get {
        // A base counts as dependent when it has a parent or when it is linked to an external
        // offset driver.
        return (Parent != null) || (ExternalOffsetDriverDriverConnection != null);
      }
    }

    public override bool Equals(object obj) {
      if (obj == null)
        return false;

      if (ReferenceEquals(this, obj)) 
        return true;
      // The runtime types must match exactly, so a derived instance never equals a plain
      // BaseMergeElement.
      if (obj.GetType() != GetType()) 
        return false;

      return Equals((BaseMergeElement)obj);
    }
    

    internal override IList<LinkedObject> GetParentToolTip() {
      var al = base.GetParentToolTip();

      if (ExternalOffsetDriverDriverConnection != null) {
        var od = ExternalOffsetDriverDriverConnection.ExternalOffsetDriverDescription;

        // The driver icon may be held as a Lazy<object>, in which case its value is created here.
        // Any other object is used as it is.
        var icon = (od.Icon as Lazy<object>)?.Value ?? od.Icon;
        var lo = new LinkedObject() {
            Name = od.DisplayName,
            Image = icon,
            OwnerName = od.Kinematic
          };

        // If the base call returned no list, a new one is created so the driver entry can still be
        // added.
        al = al ?? new List<LinkedObject>();
        al.Add(lo);
      }

      return al;
    }
  }
}
