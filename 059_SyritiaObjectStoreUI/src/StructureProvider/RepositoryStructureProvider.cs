/*
 * Tree-structure provider over IObject nodes: composites supply children, properties get a
 * formatted label, and drag-drop or delete requests become AddCommand, MoveCommand or
 * RemoveCommand instances run against the inherited ObjectStore. Drop data is decoded into
 * ObjectDescriptor arrays by the store's clipboard manager and resolved back into objects inside
 * each command. The InsertMode picks the target parent and index: Child appends to the target,
 * while the sibling modes insert at the target's position or just after it. Operations report
 * failure by returning false, swallowing any exception raised while building or running a command,
 * and linking is never offered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Properties;


namespace Syritia.ObjectStoreUI.StructureProvider
{
    /// <summary>
    /// Every drop and delete path reads ObjectStore from the base class, so the provider must be
    /// sited before those calls.
    /// </summary>
    [Obsolete("This structure provider is not supported.")]
    public class RepositoryStructureProvider : StructureProvider<IObject>
    {
        #region AddCommand

        /// <summary>
        /// Command for adding objects to a target.
        /// </summary>
        /// <remarks> For internal use only.
        /// The command object does not handle undo/redo of the addition of objects.
        /// </remarks>
        [Obsolete]
        public class AddCommand : CommandBase
        {
            #region Fields

            /// <summary>
            /// Resolved one by one in DoExecute; leaving this null makes the command throw.
            /// </summary>
            private ObjectDescriptor[] descriptors;
            private IComposite parent;
            /// <summary>
            /// Position for the first inserted object; a negative value means append with Add.
            /// DoExecute advances it after each insert, so a command run twice continues from where
            /// it stopped.
            /// </summary>
            int index;

            #endregion

            #region Properties

            public override string CommandName
            {
                get { return Resources.AddCommandName; }
            }

            public override string CommandDescription
            {
                get { return Resources.AddCommandDescription; }
            }

            /// <summary>
            /// Descriptors for the objects to be added.
            /// </summary>
            public ObjectDescriptor[] Descriptors
            {
                get { return descriptors; }
                set { descriptors = value; }
            }

            /// <summary>
            /// Parent to which objects should be added.
            /// </summary>
            public IComposite Parent
            {
                get { return this.parent; }
                set { parent = value; }
            }

            public int Index
            {
                get { return this.index; }
                set { this.index = value; }
            }

            #endregion

            #region Constructor

            public AddCommand(IObjectStore objectStore)
                : base(objectStore)
            {
            }

            #endregion

            #region DoExecute

            protected override void DoExecute()
            {
                if (parent == null)
                    throw new InvalidOperationException("Parent is null.");

                if (descriptors == null)
                    throw new InvalidOperationException("Descriptors is null.");

                // Index equal to Count is allowed and inserts at the end; anything larger throws.
                // Negative values pass this check and select append mode below.
                if (this.index > parent.Count)
                    throw new InvalidOperationException("Index out of range.");

                IClipboardManager manager = ObjectStore.ClipboardManager;

                foreach (ObjectDescriptor descriptor in descriptors)
                {
                    // Each descriptor is resolved against the parent's root; a null result throws,
                    // but objects already inserted earlier in the loop stay in the parent.
                    IObject obj = (IObject)manager.GetObject(descriptor, parent.Root);
                    if (obj == null)
                        throw new InvalidOperationException("Descriptors contains invalid items.");

                    // Post-increment keeps the dropped objects in their original order: with Index
                    // 2 and three descriptors they land at 2, 3 and 4.
                    if (this.index >= 0)
                        parent.Insert(this.index ++, obj);
                    else
                        parent.Add(obj);
                }
            }

            #endregion
        }

        #endregion

        #region MoveCommand

        /// <summary>
        /// Command for moving objects from one parent to another parent.
        /// </summary>
        /// <remarks> For internal use only. This is not a true undo/redo-able command.
        /// </remarks>
        /// <seealso cref="ObjectStore.Model.IObject.Move(IComposite)"/>
        [Obsolete]
        public class MoveCommand : CommandBase
        {
            #region Fields

            private ObjectDescriptor[] descriptors;
            private IComposite parent;
            /// <summary>
            /// Same meaning as in AddCommand: the first target slot, or a negative value for moving
            /// to the end.
            /// </summary>
            private int index;

            #endregion

            #region Properties

            public override string CommandName
            {
                get { return Resources.MoveCommandName; }
            }

            public override string CommandDescription
            {
                get { return Resources.MoveCommandDescription; }
            }

            /// <summary>
            /// Descriptors for the objects to be added.
            /// </summary>
            public ObjectDescriptor[] Descriptors
            {
                get { return descriptors; }
                set { descriptors = value; }
            }

            /// <summary>
            /// Parent to which objects should be added.
            /// </summary>
            public IComposite Parent
            {
                get { return this.parent; }
                set { parent = value; }
            }

            /// <summary>
            /// Index for insert
            /// </summary>
            public int Index
            {
                get { return this.index; }
                set { this.index = value; }
            }

            #endregion

            #region Constructor

            public MoveCommand(IObjectStore objectStore)
                : base(objectStore)
            {
            }

            #endregion

            #region DoExecute

            protected override void DoExecute()
            {
                if (parent == null)
                    throw new InvalidOperationException("Parent is null.");

                if (descriptors == null)
                    throw new InvalidOperationException("Descriptors is null.");

                // Checked once before the loop with the same rule as AddCommand: Count is allowed,
                // larger throws, negative means end.
                if (this.index > parent.Count)
                    throw new InvalidOperationException("Index out of range.");

                IClipboardManager manager = ObjectStore.ClipboardManager;

                foreach (ObjectDescriptor descriptor in Descriptors)
                {
                    // Unlike AddCommand, no root is passed, so the descriptor must identify an
                    // object that already exists and has a Parent, since that parent performs the
                    // move.
                    IObject obj = (IObject)manager.GetObject(descriptor);
                    if (obj == null)
                        throw new InvalidOperationException("Descriptors contains invalid items.");

                    // With a non-negative index each object takes the slot after the previous one;
                    // otherwise each goes to the new parent's current Count, the end, which also
                    // keeps the dragged order.
                    if (this.index >= 0)
                        obj.Parent.Move(obj, this.Parent, this.index ++);
                    else
                        obj.Parent.Move(obj, this.Parent, this.Parent.Count);
                }
            }

            #endregion
        }

        #endregion

        #region RemoveCommand

        /// <summary>
        /// Command for removing an object from its parent.
        /// </summary>
        /// <remarks> For internal use only.
        /// The command object does not handle undo/redo of the removal of an object.
        /// </remarks>
        /// <seealso cref="ObjectStore.Model.IObject.Move(IComposite)"/>
        [Obsolete]
        public class RemoveCommand : CommandBase
        {
            #region Fields

            private IObject obj;

            #endregion

            #region Properties

            public override string CommandName
            {
                get { return Resources.RemoveCommandName; }
            }

            public override string CommandDescription
            {
                get { return Resources.RemoveCommandDescription; }
            }

            /// <summary>
            /// Object to be removed.
            /// </summary>
            public IObject Object
            {
                get { return obj; }
                set { obj = value; }
            }

            #endregion

            #region Constructor

            public RemoveCommand(IObjectStore objectStore)
                : base(objectStore)
            {
            }

            #endregion

            #region DoExecute

            protected override void DoExecute()
            {
                if (this.obj == null)
                    throw new InvalidOperationException("Object is null.");

                // Removal is delegated to the object itself; no parent check happens here, Delete
                // performs it before building the command.
                this.obj.Remove();
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Returns the composite's own Children list rather than a copy.
        /// </summary>
        public override IList<IObject> GetChildren(IObject nodeObj)
        {
            if (nodeObj == null)
                throw new ArgumentNullException("nodeObj");

            IComposite composite = nodeObj as IComposite;
            if (composite != null)
                return composite.Children;

            // Non-composites yield an empty array, never null, so callers can enumerate without
            // checks.
            return new IObject[0];
        }

        public override string GetDisplayName(IObject nodeObj)
        {
            if (nodeObj == null)
                throw new ArgumentNullException("nodeObj");

            IProperty property = nodeObj as IProperty;
            // Only properties with both a value and a value type get the long label; for example a
            // property shown as Length, of type Double, value 5 and unit m reads "Length : Double
            // = 5 m".
            if (property != null && property.Value != null && property.ValueType != null)
                return string.Format("{0} : {1} = {2} {3}", property.DisplayName, property.ValueType.Name, property.Value, property.Unit);

            // Properties without a value or type, and all other objects, fall back to ToString.
            return nodeObj.ToString();
        }

        public override string GetEditableDisplayName(IObject nodeObj)
        {
            if (nodeObj == null)
                throw new ArgumentNullException("nodeObj");

            // The in-place editor starts from the plain ToString text, without the type and value
            // suffix that GetDisplayName adds for properties.
            return nodeObj.ToString();
        }

        public override string SetDisplayName(IObject nodeObj, string value)
        {
            if (nodeObj == null)
                throw new ArgumentNullException("nodeObj");

            // A null value leaves the name untouched; either way the returned label is recomputed,
            // so the tree shows the name as stored.
            if (value != null) DefaultNameAttribute.SetValue(nodeObj, value);

            return GetDisplayName(nodeObj);
        }

        public override bool HasChildren(IObject nodeObj)
        {
            IComposite composite = nodeObj as IComposite;
            // Unlike the other node members this accepts null and returns false.
            return (composite != null && composite.HasChildren());
        }

        public override bool CanMove(IDataObject dataObject, IObject target, InsertMode mode)
        {
            IComposite newParent;

            // Child mode makes the target itself the new parent (null if it is not composite); the
            // sibling modes use the target's parent, so target must not be null here.
            if (mode == InsertMode.Child)
                newParent = target as IComposite;
            else
                newParent = target.Parent;

            if (newParent != null)
            {
                // Drop data the clipboard manager cannot decode yields null and rejects the drop.
                ObjectDescriptor[] descriptors = ObjectStore.ClipboardManager.GetDropData(dataObject);
                if (descriptors == null)
                    return false;

                foreach (var descriptor in descriptors)
                {
                    IObject obj = (IObject)ObjectStore.ClipboardManager.GetObject(descriptor);
                    // Every dragged object must be accepted by the new parent; a single refusal
                    // rejects the whole drop. The -1 and null arguments are passed as they stand.
                    if (!newParent.CanMove(obj, newParent, -1, null))
                        return false;
                }
                return true;
            }

            return false;
        }

        public override bool CanCopy(IDataObject dataObject, IObject target, InsertMode mode)
        {
            IComposite newParent;

            if (mode == InsertMode.Child)
                newParent = target as IComposite;
            else
                newParent = target.Parent;

            if (newParent != null)
            {
                ObjectDescriptor[] descriptors = ObjectStore.ClipboardManager.GetDropData(dataObject);
                if (descriptors == null)
                    return false;

                foreach (var descriptor in descriptors)
                {
                    // Copy is checked by type only: each descriptor's ObjectType must be addable
                    // to the new parent, and no object is resolved.
                    if (!newParent.CanAdd(descriptor.ObjectType, null))
                        return false;
                }
                return true;
            }

            return false;
        }

        public override bool CanLink(IDataObject dataObject, IObject target, InsertMode mode)
        {
            // Linking is never offered; Link likewise returns false without acting.
            return false;
        }

        public override bool CanDelete(IObject nodeObj)
        {
            // Objects without a parent, such as the root, can never be deleted; otherwise the
            // parent decides.
            return nodeObj != null && nodeObj.Parent != null && nodeObj.Parent.CanRemove(nodeObj, null);
        }

        public override bool CanRename(IObject nodeObj)
        {
            // Every node may be renamed; SetDisplayName performs the change.
            return true;
        }

        public override bool Move(IDataObject dataObject, IObject target, InsertMode mode)
        {
            if (dataObject == null || target == null)
                return false;

            try
            {
                MoveCommand moveCommand = new MoveCommand(ObjectStore);
                // Null descriptors from undecodable data are not checked here; the command throws
                // on them and the catch returns false.
                moveCommand.Descriptors = ObjectStore.ClipboardManager.GetDropData(dataObject);

                if (mode == InsertMode.Child)
                {
                    // The cast throws for a non-composite target, which the catch turns into
                    // false.
                    moveCommand.Parent = (IComposite)target;
                    moveCommand.Index = -1;
                }
                else if (mode == InsertMode.AboveSibling)
                {
                    moveCommand.Parent = target.Parent;
                    // Example: a target at position 2 gives Index 2, placing the moved objects
                    // before it; BelowSibling below gives 3, placing them right after it.
                    moveCommand.Index = target.Parent.IndexOf(target);
                }
                else
                {
                    moveCommand.Parent = target.Parent;
                    moveCommand.Index = target.Parent.IndexOf(target) + 1;
                }

                moveCommand.Execute();
                return true;
            }
            catch
            {
                // Any exception, including the command's InvalidOperationException for a null
                // parent, null descriptors or a bad index, ends up as false with no detail kept.
                return false;
            }
        }

        public override bool Copy(IDataObject dataObject, IObject target, InsertMode mode)
        {
            if (dataObject == null || target == null)
                return false;

            try
            {
                AddCommand addCommand = new AddCommand(ObjectStore);
                // Copy differs from Move only in the command: AddCommand resolves descriptors
                // against the parent's root and inserts the resulting objects with the same index
                // rules.
                addCommand.Descriptors = ObjectStore.ClipboardManager.GetDropData(dataObject);
                if (mode == InsertMode.Child)
                {
                    addCommand.Parent = (IComposite)target;
                    addCommand.Index = -1;
                }
                else if (mode == InsertMode.AboveSibling)
                {
                    addCommand.Parent = target.Parent;
                    addCommand.Index = target.Parent.IndexOf(target);
                }
                else
                {
                    addCommand.Parent = target.Parent;
                    addCommand.Index = target.Parent.IndexOf(target) + 1;
                }

                addCommand.Execute();
                return true;
            }
            catch
            {
                // As in Move, every failure collapses into false.
                return false;
            }
        }

        public override bool Delete(IObject nodeObj)
        {
            // Parentless objects are refused up front, matching CanDelete, before a RemoveCommand
            // is built.
            if (nodeObj == null || nodeObj.Parent == null)
                return false;

            try
            {
                RemoveCommand deleteCommand = new RemoveCommand(ObjectStore);
                deleteCommand.Object = nodeObj;

                deleteCommand.Execute();

                return true;
            }
            catch
            {
                return false;
            }
        }

        public override bool Link(IDataObject dataObject, IObject target, InsertMode mode)
        {
            return false;
        }

        /// <summary>
        /// Subscribes the view's handlers, ListChanged only for composites; NodeRemoved must later
        /// receive the same handler instances so its -= calls detach them.
        /// </summary>
        public override void NodeAdded(IObject nodeObj, System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler, System.ComponentModel.ListChangedEventHandler listChangedEventHandler)
        {
            nodeObj.PropertyChanged += propertyChangedEventHandler;

            IComposite composite = nodeObj as IComposite;
            if (composite != null)
                composite.ListChanged += listChangedEventHandler;
        }

        public override void NodeRemoved(IObject nodeObj, System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler, System.ComponentModel.ListChangedEventHandler listChangedEventHandler)
        {
            // Mirrors NodeAdded step for step; detaching leaves no handlers behind when the node
            // leaves the tree.
            nodeObj.PropertyChanged -= propertyChangedEventHandler;

            IComposite composite = nodeObj as IComposite;
            if (composite != null)
                composite.ListChanged -= listChangedEventHandler;
        }
    }
}
