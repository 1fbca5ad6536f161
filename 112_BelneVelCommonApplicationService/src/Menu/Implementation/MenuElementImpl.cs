/*
 * Adds ordering, enablement and a parent link to display elements. CompareTo sorts elements by
 * merge order. The enabled flag raises PropertyChanged through the base FirePropertyChanged, but
 * only when its value really changes. ElementIdPath follows the parent link upward to build an
 * arrow-joined path. Derived classes implement Clone, IsFolder and UpdateState, and call
 * CopyMembers so that a clone keeps these values but starts with no parent.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;


namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    public abstract class MenuElementImpl : DisplayElementImpl, IMenuElement, IComparable, ICloneable
    {


        #region Construction

        /// <summary>
        /// Type constructor for serialization
        /// </summary>
        protected MenuElementImpl()
        {
        }


        /// <summary>
        /// Create a new <see cref="MenuElementImpl"/>
        /// </summary>
        protected MenuElementImpl(string systemName, string displayName, bool isEnabled, int mergeOrder) : base(systemName, displayName)
        {
            // These fields are assigned directly, so no IsEnabled change notification is raised
            // during construction.
            this.isEnabled = isEnabled;
            this.mergeOrder = mergeOrder;
        }

        #endregion



        #region ICloneable Members

        /// <summary>
        /// see <see cref="ICloneable.Clone"/>
        /// </summary>
        public abstract object Clone();
        #endregion



        #region Public properties

        /// <summary>
        /// see <see cref="IMenuElement.IsFolder"/>
        /// </summary>
        [XmlIgnore]
        public abstract bool IsFolder { get; }


        /// <summary>
        /// See <see cref="IMenuElement.IsEnabled"/>
        /// </summary>
        [XmlIgnore]
        public bool IsEnabled
        {
            get { return isEnabled;}
            protected set
            {
                // Assigning the current value does nothing, so listeners only hear about real
                // transitions.
                if (value != isEnabled)
                {
                    isEnabled = value;
                    FirePropertyChanged("IsEnabled");
                }
            }
        }


        /// <summary>
        /// See <see cref="IMenuElement.Parent"/>
        /// </summary>
        [XmlIgnore]
        public IDisplayElement Parent
        {
            get { return parent; }
            // Only code in this assembly sets the parent. CopyMembers resets it to null on clones.
            internal set { parent = value; }
        }


        /// <summary>
        /// see <see cref="IMenuElement.MergeOrder"/>
        /// </summary>
        [XmlAttribute("MergeOrder")]
        [System.ComponentModel.Description("The merge order for this menu element")]
        public int MergeOrder
        {
            get { return mergeOrder; }
            set { mergeOrder = value; }
        }

        /// <summary>
        /// see <see cref="IDisplayElement.ElementIdPath"/>
        /// </summary>
        public override string ElementIdPath
        {
            get
            {
                // The recursion stops at a null parent or at one that is not a DisplayElementImpl,
                // so the topmost element's path is just its own ElementId.
                var parentAsDisplayElement = Parent as DisplayElementImpl;
                if (parentAsDisplayElement == null)
                {
                    return ElementId;
                }

                // Builds the path recursively through each ancestor. For example, with a root
                // "File" and a child "Open", the child's path is "File->Open". Each ElementId is
                // the SystemName or, when that is empty, the display name resource key.
                return string.Format("{0}->{1}", parentAsDisplayElement.ElementIdPath, this.ElementId);
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// This may be used in the derived class to support cloning
        /// </summary>
        protected override void CopyMembers(DisplayElementImpl copy)
        {
            base.CopyMembers(copy);

            // The cast requires the copy to be a MenuElementImpl, which holds when a derived Clone
            // passes a new instance of its own type.
            MenuElementImpl menuCopy = (MenuElementImpl)copy;
            menuCopy.mergeOrder = mergeOrder;
            menuCopy.isEnabled  = isEnabled;
            // The clone is detached, so it can be placed under another parent without still
            // pointing at the source's parent.
            menuCopy.parent     = null;
        }


        /// <summary>
        /// see <see cref="MenuProviderImpl"/>
        /// </summary>
        internal abstract void UpdateState(bool parentConditionOk);

        #endregion



        #region IComparable Members

        /// <summary>
        /// Orders by MergeOrder ascending, so for example 10 sorts before 20. A null argument, or
        /// any object that is not a MenuElementImpl, compares as equal (0).
        /// </summary>
        public int CompareTo(object obj)
        {
            MenuElementImpl other = obj as MenuElementImpl;
            if (other == null)
            {
                return 0;
            }

            return this.MergeOrder.CompareTo(other.MergeOrder);
        }

        #endregion



        #region System.Object overrides

        public override string ToString()
        {
            return string.Format("{0} MergeOrder={1}", base.ToString(), this.MergeOrder);
        }

        #endregion



        #region member variables

        /// <summary>
        /// Defaults to int.MaxValue, so an element with no MergeOrder attribute sorts after every
        /// element that has an explicit smaller value.
        /// </summary>
        int mergeOrder      = int.MaxValue;

        bool isEnabled;

        IDisplayElement parent;

        #endregion
        
    }
}
