/*
 * Describes a TCP that serves as the parent of a tool or base element, holding its display name,
 * offset frame, default load data and owning object description. Equality and hashing cover those
 * four values but not the settable Icon, which the factory fills with a lazily resolved icon.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;

    /// <summary>
    /// Parent description for a TCP.
    /// </summary>
    public class TcpDescription : IParentDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TcpDescription" /> class.
        /// </summary>
        /// <param name="displayName">The display name.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="defaultLoadData">The default load data.</param>
        /// <param name="objectDescription">The object description.</param>
        public TcpDescription(string displayName, Frame frame, LoadData defaultLoadData, IObjectDescription objectDescription)
        {
            this.DisplayName = displayName;
            this.Frame = frame;
            this.DefaultLoadData = defaultLoadData;
            this.ObjectDescription = objectDescription;
        }

        public string DisplayName { get; }

        public Frame Frame { get; }

        public IObjectDescription ObjectDescription { get; }

        /// <summary>
        /// Left out of Equals and GetHashCode. ToolBaseMergeElement.GetParentToolTip unwraps it
        /// when it holds a Lazy&lt;object&gt;.
        /// </summary>
        public object Icon { get; set; }

        public LoadData DefaultLoadData { get; }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;

            return this.Equals((TcpDescription)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines fields by multiplying by 397 and xoring. Unchecked lets the product
                // wrap on overflow instead of throwing, and a null name or object description
                // contributes zero.
                var hashCode = (this.DisplayName?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ this.Frame.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.ObjectDescription?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ this.DefaultLoadData.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Reached only after Equals(object) has checked the exact type, so other is not null here.
        /// string.Equals and static Equals let null names and descriptions compare without
        /// throwing.
        /// </summary>
        private bool Equals(TcpDescription other)
        {
            return string.Equals(this.DisplayName, other.DisplayName) && this.Frame.Equals(other.Frame)
                                                                      && Equals(this.ObjectDescription,
                                                                          other.ObjectDescription)
                                                                      && this.DefaultLoadData.Equals(
                                                                          other.DefaultLoadData);
        }
    }
}
