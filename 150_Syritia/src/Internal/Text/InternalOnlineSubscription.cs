/*
 * Lets several consumers share one real IOnlineSubscription2 as a tree of wrappers. The root
 * wrapper's parent is the real subscription, and it passes item calls straight to it. Wrappers
 * below the root keep their items locally as SubscriptionOnlineItem and mark deletions with a
 * flag. ApplyChanges on a wrapper climbs the tree through ApplyChangesToSubscription. At each
 * level the item list is rebuilt from the union of the children's live items, and at the root the
 * real subscription's items are replaced by that union and applied. Values flow the other way:
 * each level handles its parent's Notification and re-raises, while active, only the values that
 * match its own items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Online.Services;

namespace Syritia.Internal.Text
{
    internal class InternalOnlineSubscription : IOnlineSubscription2, IDisposable
    {
        /// <summary>
        /// This is either the real subscription, which makes this instance the root wrapper, or
        /// another wrapper. Nearly every member branches on which of the two it is.
        /// </summary>
        private readonly IOnlineSubscription2 parentSubscription;
        /// <summary>
        /// Gates only this level's notifications. It is copied from the parent at construction and
        /// is pushed to the real subscription only by the root's Active setter.
        /// </summary>
        private bool active;
        /// <summary>
        /// The items this level filters notifications by. Below the root these are
        /// SubscriptionOnlineItem instances. The root's list is filled only by
        /// ApplyChangesToSubscription from its children.
        /// </summary>
        private List<IOnlineItem> onlineItems = new List<IOnlineItem>();
        /// <summary>
        /// Filled by CreateChildSubscription; a child leaves it only through its own Destroy.
        /// </summary>
        private List<InternalOnlineSubscription> childSubscriptions = new List<InternalOnlineSubscription>();

        public InternalOnlineSubscription(IOnlineSubscription2 parentSubscription)
        {
            this.parentSubscription = parentSubscription;
            // This handler is what lets values flow down the tree. Dispose unhooks it so the
            // parent's event no longer references this instance.
            this.parentSubscription.Notification += parentSubscription_Notification;
            this.active = this.parentSubscription.Active;
        }

        private void parentSubscription_Notification(object sender, OnlineNotification2EventArgs e)
        {
            if (this.active)
            {
                List<IOnlineValue> relevantValues = new List<IOnlineValue>();
                foreach (var onlineItem in this.onlineItems)
                {
                    // Matches on both ItemId and ClientHandle, with the handle compared by
                    // reference because it is an object. Only the first matching value is taken,
                    // so each item contributes at most one value.
                    IOnlineValue value = e.Values.FirstOrDefault(candidate => candidate.ItemId == onlineItem.ItemId && candidate.ClientHandle == onlineItem.ClientHandle);
                    if (value != null)
                    {
                        relevantValues.Add(value);
                    }
                }

                // Raised even when nothing matched, in which case it carries an empty array.
                if (this.Notification != null)
                {
                    this.Notification(this, new OnlineNotification2EventArgs(new SubscriptionOnlineNotification(relevantValues.ToArray())));
                }
            }
        }

        /// <summary>
        /// Called by a child's Destroy. The child is disposed, but the remaining items are not
        /// re-applied upward until some ApplyChanges runs.
        /// </summary>
        private void RemoveChildSubscription(InternalOnlineSubscription childSubscription)
        {
            this.childSubscriptions.Remove(childSubscription);

            childSubscription.Dispose();
        }

        private void ApplyChangesToSubscription()
        {
            // Replaces this level's list wholly with its children's items, so items stored here by
            // AddItem are not kept. The cast holds because each child's parent is this instance,
            // so each child stores SubscriptionOnlineItem. Flagged items are dropped, and Distinct
            // merges duplicates through the overridden Equals and GetHashCode: two children both
            // adding ("A", h) yield one item.
            this.onlineItems.Clear();
            this.onlineItems.AddRange(this.childSubscriptions.SelectMany(child => child.OnlineItems)
                .Select(childItem => (SubscriptionOnlineItem) childItem)
                .Where(childItem => !childItem.Delete)
                .Cast<IOnlineItem>()
                .Distinct());

            // An internal parent rebuilds in turn, so the union climbs to the root, which is the
            // only level that touches the real subscription.
            InternalOnlineSubscription parentSubscriptionInternal = this.parentSubscription as InternalOnlineSubscription;
            if (parentSubscriptionInternal != null)
            {
                parentSubscriptionInternal.ApplyChangesToSubscription();
            }
            else
            {
                // The root swaps the real subscription's item set: it deletes every current item,
                // adds the union, then applies once.
                foreach (IOnlineItem onlineItem in this.parentSubscription.OnlineItems)
                {
                    onlineItem.Delete();
                }
                foreach (IOnlineItem onlineItem in this.onlineItems)
                {
                    this.parentSubscription.AddItem(onlineItem.ItemId, onlineItem.ClientHandle);
                }

                this.parentSubscription.ApplyChanges();
            }
        }

        public InternalOnlineSubscription CreateChildSubscription()
        {
            // The child's constructor hooks this instance's Notification and copies its Active
            // state.
            InternalOnlineSubscription childSubscription = new InternalOnlineSubscription(this);
            this.childSubscriptions.Add(childSubscription);

            return childSubscription;
        }

        public void AddItem(string itemId, object clientHandle)
        {
            // Below the root, items stay local until ApplyChanges; at the root they go straight to
            // the real subscription.
            if (this.parentSubscription is InternalOnlineSubscription)
            {
                this.onlineItems.Add(new SubscriptionOnlineItem(itemId, clientHandle));
            }
            else
            {
                parentSubscription.AddItem(itemId, clientHandle);
            }
        }

        public void DeleteItem(object clientHandle)
        {
            if (this.parentSubscription is InternalOnlineSubscription)
            {
                // Only sets the flag, comparing handles by reference. Flagged items stay in this
                // list and still match notifications and FindItem until the parent's rebuild
                // filters them out.
                var matchingItems = this.onlineItems.Where(candidate => candidate.ClientHandle == clientHandle);
                foreach (var matchingItem in matchingItems)
                {
                    matchingItem.Delete();
                }
            }
            else
            {
                parentSubscription.DeleteItem(clientHandle);
            }
        }

        public void Destroy()
        {
            // A child only detaches from its parent; the root destroys the real subscription.
            InternalOnlineSubscription parentSubscriptionInternal = this.parentSubscription as InternalOnlineSubscription;
            if (parentSubscriptionInternal != null)
            {
                parentSubscriptionInternal.RemoveChildSubscription(this);
            }
            else
            {
                parentSubscription.Destroy();
            }
        }

        public IOnlineItem FindItem(object clientHandle)
        {
            IOnlineItem item = null;
            // Below the root this can return an item already flagged for deletion.
            if (this.parentSubscription is InternalOnlineSubscription)
            {
                item = this.onlineItems.FirstOrDefault(candidate => candidate.ClientHandle == clientHandle);
            }
            else
            {
                item = parentSubscription.FindItem(clientHandle);
            }

            return item;
        }

        public void ApplyChanges()
        {
            // Applying on a child rebuilds from its parent upward rather than from this instance;
            // the root applies the real subscription directly.
            InternalOnlineSubscription parentSubscriptionInternal = this.parentSubscription as InternalOnlineSubscription;
            if (parentSubscriptionInternal != null)
            {
                parentSubscriptionInternal.ApplyChangesToSubscription();
            }
            else
            {
                parentSubscription.ApplyChanges();
            }
        }

        /// <summary>
        /// Returns the live list, so any change a caller makes acts on this level's state.
        /// </summary>
        public IList<IOnlineItem> OnlineItems
        {
            get
            {
                return this.onlineItems;
            }
        }

        /// <summary>
        /// Name, timing and trigger settings are not held per level: each wrapper reads and writes
        /// the real subscription through its parent chain.
        /// </summary>
        public string Name
        {
            get
            {
                return this.parentSubscription.Name;
            }
        }

        public int CyclesBeforeTransmission
        {
            get
            {
                return this.parentSubscription.CyclesBeforeTransmission;
            }

            set
            {
                this.parentSubscription.CyclesBeforeTransmission = value;
            }
        }

        public int PostCycles
        {
            get
            {
                return this.parentSubscription.PostCycles;
            }

            set
            {
                this.parentSubscription.PostCycles = value;
            }
        }

        public string TaskName
        {
            get
            {
                return this.parentSubscription.TaskName;
            }

            set
            {
                this.parentSubscription.TaskName = value;
            }
        }

        public int TimeInterval
        {
            get
            {
                return this.parentSubscription.TimeInterval;
            }

            set
            {
                this.parentSubscription.TimeInterval = value;
            }
        }

        public int TotalCycles
        {
            get
            {
                return this.parentSubscription.TotalCycles;
            }

            set
            {
                this.parentSubscription.TotalCycles = value;
            }
        }

        public IList<TriggerRpnItem> TriggerCondition
        {
            get
            {
                return this.parentSubscription.TriggerCondition;
            }
        }

        public int UpdateRate
        {
            get
            {
                return this.parentSubscription.UpdateRate;
            }

            set
            {
                this.parentSubscription.UpdateRate = value;
            }
        }

        public bool Active
        {
            get
            {
                return this.active;
            }

            // Only the root pushes the state to the real subscription. Lower levels just stop
            // re-raising values, so deactivating one child leaves its siblings running.
            set
            {
                this.active = value;
                if (!(parentSubscription is InternalOnlineSubscription))
                {
                    this.parentSubscription.Active = value;
                }
            }
        }

        ~InternalOnlineSubscription()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing cascades to every child and clears the list. It does not remove this
                // instance from its parent's list; Destroy does that.
                this.parentSubscription.Notification -= parentSubscription_Notification;
                this.childSubscriptions.ForEach(child =>
                {
                    child.Dispose();
                    return;
                });
                this.childSubscriptions.Clear();
            }
        }

        public event EventHandler<OnlineNotification2EventArgs> Notification;

        /// <summary>
        /// Equality uses only ItemId and ClientHandle, so the Delete flag never affects Distinct.
        /// The hash XORs both hashes, with null counting as 0, which stays consistent with the
        /// reference comparison of handles.
        /// </summary>
        private class SubscriptionOnlineItem : IOnlineItem, IEquatable<IOnlineItem>
        {
            public SubscriptionOnlineItem(string itemId, object clientHandle)
            {
                this.ItemId = itemId;
                this.ClientHandle = clientHandle;
            }

            public bool Delete { get; set; }

            /// <summary>
            /// Implemented explicitly because the Delete property has the same name; calling it
            /// through IOnlineItem only sets the flag.
            /// </summary>
            void IOnlineItem.Delete()
            {
                this.Delete = true;
            }

            public string ItemId { get; private set; }

            public object ClientHandle { get; private set; }

            public bool Equals(IOnlineItem other)
            {
                if (other == null)
                {
                    return false;
                }

                return this.ClientHandle == other.ClientHandle && this.ItemId == other.ItemId;
            }

            public override int GetHashCode()
            {
                int hashCode = 0;
                if (this.ClientHandle != null)
                {
                    hashCode ^= this.ClientHandle.GetHashCode();
                }

                if (this.ItemId != null)
                {
                    hashCode ^= this.ItemId.GetHashCode();
                }

                return hashCode;
            }

            public override bool Equals(object obj)
            {
                bool isEqual = false;
                IOnlineItem otherItem = obj as IOnlineItem;
                if (otherItem != null)
                {
                    isEqual = this.Equals(otherItem);
                }

                return isEqual;
            }
        }

        /// <summary>
        /// Carries only the filtered values. The pre- and post-trigger counts are never assigned
        /// and read as 0.
        /// </summary>
        private class SubscriptionOnlineNotification : IOnlineNotification2
        {
            private readonly IOnlineValue[] onlineValues;

            public SubscriptionOnlineNotification(IOnlineValue[] onlineValues)
            {
                this.onlineValues = onlineValues;
            }

            public int PostTriggerValueCount { get; private set; }

            public int PreTriggerValueCount { get; private set; }

            public int ValueCount
            {
                get
                {
                    return this.onlineValues.Length;
                }
            }

            public IEnumerable<IOnlineValue> Values
            {
                get
                {
                    return this.onlineValues;
                }
            }
        }
    }
}
