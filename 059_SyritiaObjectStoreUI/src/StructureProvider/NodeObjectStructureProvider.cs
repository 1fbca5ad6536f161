/*
 * Presents NodeObject wrappers to the structure view. Each underlying object maps to at most one
 * NodeObject, which is built on first request through CreateNodeObject, cached in mapping, and
 * dropped again in NodeRemoved. Tree queries such as children, names, images and enabled state
 * pass straight through to the node. Drop operations turn a target plus an InsertMode into a
 * parent node and an insertion index, then hand off to that parent's CanAdd/CanMove/CanLink or
 * Add/Move/Link. Clipboard commands act on the control's current selection and find nodes through
 * the same mapping; Cut is Copy followed by Delete.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;



namespace Syritia.ObjectStoreUI.StructureProvider
{
    public abstract partial class NodeObjectStructureProvider : StructureProvider<NodeObject>
    {
        /// <summary>
        /// Cache from each underlying object to its wrapper, keyed with the object's default
        /// equality. GetNodeObject fills it and NodeRemoved takes entries out. The selection-based
        /// commands only look nodes up here and never create them.
        /// </summary>
        private readonly Dictionary<object, NodeObject> mapping = new Dictionary<object, NodeObject>();


        /// <summary>
        /// Factory called by GetNodeObject when the cache has no entry for the object. Returning
        /// null means the object gets no node, so GetChildren leaves it out.
        /// </summary>
        protected abstract NodeObject CreateNodeObject(object obj);

        /// <summary>
        /// Exposes the live cache itself, not a copy, so subclasses that edit it change what every
        /// lookup in this class sees.
        /// </summary>
        protected IDictionary<object, NodeObject> Mapping
        {
            get
            {
                return this.mapping;
            }
        }

        public override bool HasChildren(NodeObject nodeObj)
        {
            return nodeObj.HasChildren;
        }

        public override IList<NodeObject> GetChildren(NodeObject nodeObj)
        {
            // Each child is resolved through GetNodeObject, so it gets its cached wrapper or a
            // newly created one. Children for which CreateNodeObject returns null are dropped, so
            // the result can be shorter than nodeObj.Children.
            List<NodeObject> nodes = new List<NodeObject>();
            foreach (object obj in nodeObj.Children)
            {
                NodeObject childNode = this.GetNodeObject(obj);
                if (childNode != null)
                {
                    nodes.Add(childNode);
                }
            }
            return nodes;
        }

        public override bool CanDelete(NodeObject nodeObj)
        {
            // A null node is reported as not deletable rather than causing an exception.
            return nodeObj != null && nodeObj.CanDelete();
        }

        public override bool CanRename(NodeObject nodeObj)
        {
            return nodeObj.AllowRename;
        }

        public override string GetDisplayName(NodeObject nodeObj)
        {
            // A null name becomes an empty string, so the view never receives null.
            return nodeObj.DisplayName ?? string.Empty;
        }

        public override string GetEditableDisplayName(NodeObject nodeObj)
        {
            return nodeObj.EditableDisplayName ?? string.Empty;
        }

        public override string SetDisplayName(NodeObject nodeObj, string value)
        {
            nodeObj.DisplayName = value;
            // Reads the name back from the node instead of echoing value, so the caller sees what
            // the setter actually stored, with null turned into empty.
            return this.GetDisplayName(nodeObj);
        }

        public override object GetObject(NodeObject nodeObj)
        {
            if (nodeObj == null) { throw new System.ArgumentNullException("nodeObj"); }

            return nodeObj.Object;
        }

        public override bool CanCopy(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (dataObject == null || target == null)
            {
                return false;
            }
            else
            {
                // The index stays -1 for InsertMode.Child. For sibling modes it is the target's
                // position in its parent, plus one for BelowSibling. Example: a target at index 2
                // under parent P gives P.CanAdd(data, 2) for AboveSibling and P.CanAdd(data, 3)
                // for BelowSibling.
                int index = -1;
                NodeObject parent;
                if (mode == InsertMode.Child)
                {
                    parent = target;
                }
                else
                {
                    parent = this.GetParent(target);
                    if (parent != null)
                    {
                        // IndexOf is given the underlying object, not the wrapper, matching how
                        // Children holds plain objects.
                        index = parent.IndexOf(this.GetObject(target));
                        if (mode == InsertMode.BelowSibling)
                        {
                            index++;
                        }
                    }
                    else
                    {
                        // A target with no parent node cannot take siblings, so a sibling copy is
                        // refused.
                        return false;
                    }
                }
                return parent.CanAdd(dataObject, index);
            }
        }

        public override bool CanMove(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (dataObject == null || target == null)
            {
                return false;
            }
            else
            {
                // Resolves parent and index the same way as CanCopy. A missing parent is not
                // returned early here; the final null check turns it into false.
                int index = -1;
                NodeObject parent;
                if (mode == InsertMode.Child)
                {
                    parent = target;
                }
                else
                {
                    parent = this.GetParent(target);
                    if (parent != null)
                    {
                        index = parent.IndexOf(this.GetObject(target));
                        if (mode == InsertMode.BelowSibling)
                        {
                            index++;
                        }
                    }
                }
                return parent != null && parent.CanMove(dataObject, index);
            }
        }

        public override bool CanLink(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (dataObject == null || target == null)
            {
                return false;
            }
            else
            {
                int index = -1;
                NodeObject parent;
                if (mode == InsertMode.Child)
                {
                    parent = target;
                }
                else
                {
                    parent = this.GetParent(target);
                    if (parent != null)
                    {
                        // Same index rule as CanCopy: the target's position, moved one further for
                        // BelowSibling.
                        index = parent.IndexOf(this.GetObject(target));
                        if (mode == InsertMode.BelowSibling)
                        {
                            index++;
                        }
                    }
                }
                return parent != null && parent.CanLink(dataObject, index);
            }
        }

        public override bool Copy(
                                  IDataObject dataObject
                                  , NodeObject target
                                  , InsertMode mode)
        {
            if (dataObject == null || target == null)
            {
                return false;
            }
            else
            {
                // Resolves the parent and index as in CanCopy, so a drop accepted by CanCopy lands
                // at the same position.
                int index;
                NodeObject parent;
                if (mode == InsertMode.Child)
                {
                    parent = target;
                    index = -1;
                }
                else
                {
                    parent = this.GetParent(target);
                    index = parent.IndexOf(this.GetObject(target));
                    if (mode == InsertMode.BelowSibling)
                    {
                        index++;
                    }

                }

                // Any exception from the parent's Add is caught and reported as false, so callers
                // learn only whether the copy succeeded.
                try
                {
                    parent.Add(dataObject, index);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public override bool Move(IDataObject dataObject
                                  , NodeObject target
                                  , InsertMode mode)
        {
            if (dataObject == null
                || target == null)
            {
                return false;
            }
            else
            {
                NodeObject parent;
                int index;
                if (mode == InsertMode.Child)
                {
                    parent = target;
                    index = -1;
                }
                else
                {
                    parent = this.GetParent(target);
                    index = parent.IndexOf(this.GetObject(target));
                    if (mode == InsertMode.BelowSibling)
                    {
                        index++;
                    }

                }

                // Exceptions from the parent's Move become false, in the same way as Copy.
                try
                {
                    parent.Move(dataObject, index);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public override bool Link(IDataObject dataObject
                                  , NodeObject target
                                  , InsertMode mode)
        {
            if (dataObject == null || target == null)
            {
                return false;
            }
            else
            {
                int index;
                NodeObject parent;
                if (mode == InsertMode.Child)
                {
                    parent = target;
                    index = -1;
                }
                else
                {
                    parent = this.GetParent(target);
                    index = parent.IndexOf(this.GetObject(target));
                    if (mode == InsertMode.BelowSibling)
                    {
                        index++;
                    }

                }

                // Exceptions from the parent's Link become false, in the same way as Copy.
                try
                {
                    parent.Link(dataObject, index);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public override bool Delete(NodeObject nodeObj)
        {
            if (nodeObj != null)
            {
                // Returns true as soon as the node's Delete returns. An exception thrown inside it
                // is not caught here and reaches the caller.
                nodeObj.Delete();
                return true;
            }
            return false;
        }

        public override bool TryGetNodeObject(object obj, out NodeObject nodeObj)
        {
            // Lookup only. Unlike GetNodeObject, it never creates or caches a node.
            return this.mapping.TryGetValue(obj, out nodeObj);
        }

        public override NodeObject GetNodeObject(object obj)
        {
            NodeObject nodeObj = null;
            if (obj != null)
            {
                // Get-or-create: a null obj yields null. On a miss the factory result is cached
                // when it is non-null, so later calls return the same instance. A null result is
                // not cached, so the factory is asked again the next time.
                if (!this.mapping.TryGetValue(obj, out nodeObj))
                {
                    nodeObj = this.CreateNodeObject(obj);
                    if (nodeObj != null)
                    {
                        this.mapping.Add(obj, nodeObj);
                    }
                }
            }

            return nodeObj;
        }

        public override bool Enabled(NodeObject nodeObj)
        {
            return (nodeObj.Enabled);
        }

        public override void NodeAdded(NodeObject nodeObj
                                       , PropertyChangedEventHandler propertyChangedEventHandler
                                       , ListChangedEventHandler listChangedEventHandler)
        {
            // Marks the node as attached before the view's handlers are subscribed to its change
            // events.
            nodeObj.AssignedToTag();
            nodeObj.PropertyChanged += propertyChangedEventHandler;
            nodeObj.ListChanged += listChangedEventHandler;
        }

        public override void NodeRemoved(NodeObject nodeObj
                                         , PropertyChangedEventHandler propertyChangedEventHandler
                                         , ListChangedEventHandler listChangedEventHandler)
        {
            // Unsubscribes the same handlers that NodeAdded attached. The cache entry is then
            // removed, so the next GetNodeObject for this object builds a fresh node. Removing a
            // key that is not in the cache does nothing.
            nodeObj.PropertyChanged -= propertyChangedEventHandler;
            nodeObj.ListChanged -= listChangedEventHandler;
            this.mapping.Remove(this.GetObject(nodeObj));
            nodeObj.UnassignedFromTag();
        }

        /// <summary>
        /// Snapshots an untyped enumeration so Copy can count the selection and Delete can iterate
        /// it while nodes are being removed.
        /// </summary>
        private static List<object> ToList(System.Collections.IEnumerable collection)
        {
            List<object> list = new List<object>();

            foreach (var item in collection)
            {
                list.Add(item);
            }

            return list;
        }

        public override bool CanCopy()
        {
            // Single mode checks only SelectedObject. Multi mode needs every selected object to be
            // supported, and an empty multi selection yields true.
            if (this.Control.SelectionMode == StructureViewSelectionMode.Single)
            {
                object obj = this.Control.SelectedObject;
                return obj != null && ClipboardManager.IsSupported(obj);
            }
            else
            {
                foreach (object obj in this.Control.SelectedObjects)
                {
                    if (!ClipboardManager.IsSupported(obj)) { return false; }
                }

                return true;
            }
        }

        /// <summary>
        /// Each item is cast to T by the foreach, so an item of another type throws
        /// InvalidCastException. Copy calls this only after All&lt;T&gt; has passed.
        /// </summary>
        private static T[] ToArray<T>(System.Collections.IEnumerable collection)
        {
            List<T> list = new List<T>();

            foreach (T item in collection)
            {
                list.Add(item);
            }

            return list.ToArray();
        }

        /// <summary>
        /// True only when every item is a T. An empty collection gives true, and a null item gives
        /// false because null is never a T.
        /// </summary>
        private bool All<T>(System.Collections.IEnumerable collection)
        {
            foreach (object obj in collection)
            {
                if (!(obj is T)) { return false; }
            }

            return true;
        }

        public override void Copy()
        {
            // Single mode copies the one selected object. In multi mode a single item is copied
            // directly, and several items are copied as a typed array. IDomainObject is tested
            // before IObject, so a list matching both is copied as IDomainObject[]. A mixed list
            // throws NotSupportedException, and an empty list copies nothing.
            if (this.Control.SelectionMode == StructureViewSelectionMode.Single)
            {
                object obj = this.Control.SelectedObject;
                if (obj != null)
                {
                    this.ObjectStore.ClipboardManager.Copy(obj);
                }
            }
            else
            {
                List<object> list = ToList(this.Control.SelectedObjects);
                if (list.Count == 1)
                {
                    this.ObjectStore.ClipboardManager.Copy(list[0]);
                }
                else if (list.Count > 1)
                {
                    if (All<Syritia.ObjectStore.DomainObjects.IDomainObject>(list))
                    {
                        this.ObjectStore.ClipboardManager.Copy(ToArray<Syritia.ObjectStore.DomainObjects.IDomainObject>(list));
                    }
                    else if (All<Syritia.ObjectStore.Model.IObject>(list))
                    {
                        this.ObjectStore.ClipboardManager.Copy(ToArray<Syritia.ObjectStore.Model.IObject>(list));
                    }
                    else
                    {
                        throw new System.NotSupportedException("Not supported clipboard format.");
                    }
                }
            }
        }

        public override bool CanDelete()
        {
            // Every selected object must already have a cached node, and that node must allow
            // deletion. An empty selection yields true.
            foreach (object obj in this.Control.SelectedObjects)
            {
                if (!this.mapping.TryGetValue(obj, out var nodeObj) || !this.CanDelete(nodeObj))
                {
                    return false;
                }
            }
            return true;
        }

        public override void Delete()
        {
            foreach (object obj in ToList(this.Control.SelectedObjects))
            {
                this.Delete(this.mapping[obj]);
            }
        }

        public override bool CanPaste()
        {
            // Paste always inserts into the selected node as a child, so this check is CanCopy
            // with InsertMode.Child.
            object obj = this.Control.SelectedObject;
            if (obj != null)
            {
                if (!this.mapping.TryGetValue(obj, out var nodeObj))
                {
                    return false;
                }

                IDataObject clipboard;
                try
                {
                    // Reading the system clipboard can throw, for example while another process
                    // holds it open. The error is traced as a warning and paste is reported as
                    // unavailable.
                    clipboard = Clipboard.GetDataObject();
                }
                catch (System.Exception x)
                {
                    Tracing.TraceWarning(x.ToString());
                    return false;
                }
                if (clipboard != null)
                {
                    return this.CanCopy(clipboard, nodeObj, InsertMode.Child);
                }
            }

            return true;
        }

        public override void Paste()
        {
            object obj = this.Control.SelectedObject;
            if (obj != null && this.mapping.TryGetValue(obj, out var nodeObj))
            {
                IDataObject clipboard = Clipboard.GetDataObject();
                if (clipboard != null)
                {
                    // The bool from Copy is discarded, so a failed paste leaves no trace here.
                    this.Copy(clipboard, nodeObj, InsertMode.Child);
                }
            }
        }

        public override bool CanCut()
        {
            // Cut runs Copy and then Delete, so both must be allowed.
            return this.CanCopy() && this.CanDelete();
        }

        public override void Cut()
        {
            // Copy runs first, while the selection still holds the objects that Delete is about to
            // remove.
            this.Copy();
            this.Delete();
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <param name="obj">The node obj.</param>
        /// <returns>The parent node.</returns>
        protected NodeObject GetParent(NodeObject obj)
        {
            // The parent is resolved through GetNodeObject, so its wrapper is created and cached
            // if needed. A null Parent yields null.
            return this.GetNodeObject(obj.Parent);
        }

        protected override object GetImage(NodeObject nodeObj)
        {
            return nodeObj.Image;
        }

        protected override string GetImageName(NodeObject nodeObj)
        {
            return nodeObj.ImageName;
        }
    }
}
