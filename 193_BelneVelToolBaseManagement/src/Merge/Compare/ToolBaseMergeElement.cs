/*
 * Base for the tool and base entries compared during a merge. It stores the index, name,
 * interpolation-type string and a FrameViewModel wrapping the frame, plus a settable parent
 * description, icon and flags. Equality and hashing use name, frame, index, parent and type, and
 * Equals(object) also requires the same runtime type. GetParentToolTip turns the parent
 * description into a one-entry tooltip list, resolving any lazily wrapped icons.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    using System;
    using System.Collections.Generic;

    using BelneVel.Atoms.Kinematic;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.ToolBaseManagement.ViewModel;

    /// <summary>
    /// Defines the <see cref="ToolBaseMergeElement" />.
    /// </summary>
    public abstract class ToolBaseMergeElement : NotifyPropertyChanged, IEquatable<ToolBaseMergeElement>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBaseMergeElement"/> class.
        /// </summary>
        /// <param name="index">The index <see cref="int"/>.</param>
        /// <param name="name">The name <see cref="string"/>.</param>
        /// <param name="frame">The frame <see cref="Frame"/>.</param>
        /// <param name="type">The type <see cref="string"/>.</param>
        protected ToolBaseMergeElement(int index, string name, Frame frame, string type)
        {
            this.Index = index;
            // The frame is wrapped once here, and Frame reads it back through this view model.
            this.FrameViewModel = new FrameViewModel(frame);
            this.Name = name;
            this.Type = type;
        }

        public Frame Frame { get { return FrameViewModel.Frame; } }

        public FrameViewModel FrameViewModel { get; }

        /// <summary>
        /// True only when a parent description is set; derived types may override this.
        /// </summary>
        public virtual bool HasDependency => this.Parent != null;

        /// <summary>
        /// Zero and negative indices count as errors, so EmptyMergeElement(0) reports HasError
        /// while index 1 does not.
        /// </summary>
        public bool HasError => this.Index <= 0;

        /// <summary>
        /// A whitespace-only name such as "  " counts as no name.
        /// </summary>
        public bool HasName => !string.IsNullOrWhiteSpace(this.Name);

        public bool HighlightName { get; set; }

        public object Icon { get; set; }

        public int Index { get; }

        public bool IsUndefined { get; set; }

        public string Name { get; }

        public IParentDescription Parent { get; set; }

        /// <summary>
        /// Rebuilt on every read, so each access creates a new list.
        /// </summary>
        public IList<LinkedObject> ParentToolTip => this.GetParentToolTip();

        public object ParentViewModel { get; set; }

        public string Type { get; }

        /// <summary>
        /// Uses static object.Equals: two nulls give true, a single null gives false, and otherwise
        /// the overridden Equals(object) decides.
        /// </summary>
        public static bool operator ==(ToolBaseMergeElement left, ToolBaseMergeElement right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ToolBaseMergeElement left, ToolBaseMergeElement right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="other">The other <see cref="ToolBaseMergeElement"/>.</param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool Equals(ToolBaseMergeElement other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Icon, IsUndefined, HighlightName and ParentViewModel are ignored. Parent is compared
            // with the parent description's own Equals.
            return string.Equals(this.Name, other.Name) && Equals(this.Frame, other.Frame)
                   && this.Index == other.Index && Equals(this.Parent, other.Parent)
                   && string.Equals(this.Type, other.Type);
        }

        #region Override Methods

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so a tool element and a base element never compare
            // equal through this path.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((ToolBaseMergeElement)obj);
        }

        /// <summary>
        /// The get hash code.
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the same five fields as Equals, mixed with a 397 multiplier and xor;
                // unchecked lets the value wrap on overflow.
                int hashCode = (this.Name != null ? this.Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.Frame.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Index;
                hashCode = (hashCode * 397) ^ (this.Parent != null ? this.Parent.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Type != null ? this.Type.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion Override Methods

        internal virtual IList<LinkedObject> GetParentToolTip()
        {
            if (this.Parent == null)
            {
                return null;
            }

            // The factory stores parent icons as Lazy<object>, and reading Value runs the icon
            // provider on first access. An icon that is not Lazy is used as it is.
            var icon = (this.Parent.Icon as Lazy<object>)?.Value ?? this.Parent.Icon;
            var ownerIcon = (this.Parent.ObjectDescription?.Icon as Lazy<object>)?.Value
                            ?? this.Parent.ObjectDescription?.Icon;
            // Returns one entry that pairs the parent's icon and name with its owning object's
            // icon and name. The owner fields stay null when the parent has no object description.
            return new List<LinkedObject>
                       {
                           new LinkedObject
                               {
                                   Image = icon, Name = this.Parent.DisplayName, OwnerImage = ownerIcon,
                                   OwnerName = this.Parent.ObjectDescription?.DisplayName
                               }
                       };
        }
    }
}
