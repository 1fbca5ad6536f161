using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.HelperClasses;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// Description:
    /// Collection of channels.
    /// 
    /// Documents:
    /// FDT 1.2.1
    /// </summary>
    [CLSCompliant(false)]
    public class ChannelCollection : IChannelCollection
    {
        #region member
        /// <summary>
        /// Offset between the one-based FDT index and the zero-based list index.
        /// </summary>
        private const int INDEX_OFFSET = 1;
        /// <summary>
        /// >DTM< which owns the collection.
        /// </summary>
        private readonly IDtmBase owner;
        /// <summary>
        /// Channel list; every read and write in this class takes SyncRoot first, except the
        /// enumerators, which hand out the live list enumerator without a lock.
        /// </summary>
        private readonly List<IChannelBase> channels = new List<IChannelBase>();
        /// <summary>
        /// Created lazily by SyncRoot; read it only through that property so all callers share one
        /// lock object.
        /// </summary>
        private object syncRoot;
        #endregion
        #region ctor
        /// <summary>
        /// Copy ctor
        /// </summary>
        /// <param name="original">Dtm channels</param>
        public ChannelCollection(ChannelCollection original)
        {
            // A null original leaves both owner and the list empty, so a later get_Item failure
            // will hit a null owner when it reports the error.
            if (original == null)
            {
                return;
            }
            // Locks the source so the copy sees a consistent snapshot; the channel objects
            // themselves are shared, not cloned.
            lock (original.SyncRoot)
            {
                owner = original.owner;
                foreach (IChannelBase channel in original.channels)
                {
                    this.channels.Add(channel);
                }
            }
        }

        /// <summary>
        /// Custom ctor
        /// </summary>
        /// <param name="owner">DTM owner.</param>
        public ChannelCollection(IDtmBase owner)
        {
            // Owner is required because CreateChannel, FireChangedEvent and get_Item error
            // reporting all dereference it.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            this.owner = owner;
        }
        #endregion
        #region events
        public event EventHandler<DtmEventArgs> OnChanged;
        #endregion
        #region IAChannelCollection members
        IEnumerator IEnumerable.GetEnumerator()
        {
            return channels.GetEnumerator();
        }

        /// <see cref="IFdtChannelCollection">FDT 1.2.1</see>
        int IFdtChannelCollection.Count
        {
            get
            {
                lock (SyncRoot)
                {
                    return channels.Count;
                }
            }
        }

        /// <see cref="IFdtChannelCollection"> FDT 1.2.1</see>
        IEnumerator IFdtChannelCollection.GetEnumerator()
        {
            return channels.GetEnumerator();
        }

        /// <see cref="IFdtChannelCollection"> FDT 1.2.1</see>
        IFdtChannel IFdtChannelCollection.get_Item(ref object pvarIndex)
        {
            // FDT indices are one-based; each integer type is shifted by INDEX_OFFSET, so an index
            // of 1 returns the first list entry.
            try
            {
                if (pvarIndex is byte)
                {
                    return this[(byte)pvarIndex - ChannelCollection.INDEX_OFFSET];
                }
                if (pvarIndex is short)
                {
                    return this[(short)pvarIndex - ChannelCollection.INDEX_OFFSET];
                }
                if (pvarIndex is int)
                {
                    return this[(int)pvarIndex - ChannelCollection.INDEX_OFFSET];
                }
                if (pvarIndex is long)
                {
                    return this[(long)pvarIndex - ChannelCollection.INDEX_OFFSET];
                }
                if (pvarIndex is ushort)
                {
                    return this[(ushort)pvarIndex - ChannelCollection.INDEX_OFFSET];
                }
                if (pvarIndex is uint)
                {
                    return this[(uint)pvarIndex - ChannelCollection.INDEX_OFFSET];
                }
                if (pvarIndex is ulong)
                {
                    return this[(ulong)pvarIndex - ChannelCollection.INDEX_OFFSET];
                }

                // A string is treated as a channel Id rather than a position.
                if (pvarIndex is String)
                {
                    String tmpId = pvarIndex as string;
                    return this[tmpId];
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an out-of-range index or an unknown Id, is reported
                // through the owner and ends in a null result instead of an exception to the FDT
                // caller.
                owner.DtmMessageNotifier.NotifyError(ex);
            }
            return null;
        }

        /// <see cref="IChannelCollection"/>
        IEnumerator<IChannelBase> IEnumerable<IChannelBase>.GetEnumerator()
        {
            return channels.GetEnumerator();
        }
        #endregion
        #region public properties
        public object SyncRoot
        {
            get
            {
                // CompareExchange installs the object only if still null, so two racing threads
                // end up locking the same instance.
                if (syncRoot == null)
                {
                    Interlocked.CompareExchange(ref syncRoot, new object(), null);
                }
                return syncRoot;
            }
        }

        /// <see cref="IAChannelCollection">FDT 1.2.1</see><P />
        /// <see cref="IFdtChannelCollection"> FDT 1.2.1</see>
        public IFdtChannel this[long index]
        {
            get
            {
                lock (SyncRoot)
                {
                    // The cast truncates silently; comparing back to the original rejects values
                    // outside the int range, e.g. 4294967296 casts to 0 and is refused.
                    int int_index = (int)index;
                    if (int_index != index)
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }
                    return channels[int_index];
                }
            }
        }

        /// <see cref="IAChannelCollection">FDT 1.2.1</see><P />
        /// <see cref="IFdtChannelCollection"> FDT 1.2.1</see>
        public IFdtChannel this[ulong index]
        {
            get
            {
                lock (SyncRoot)
                {
                    int int_index = (int)index;
                    // For ulong the comparison goes through long, so values that do not fit in an
                    // int are rejected instead of wrapping to a valid index.
                    if (int_index != (long)index)
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }
                    return this.channels[int_index];
                }
            }
        }

        /// <see cref="IAChannelCollection">FDT 1.2.1</see><P />
        /// <see cref="IFdtChannelCollection"> FDT 1.2.1</see>
        /// <param name="id">Id of a channel.</param>
        /// <returns>Communication channel with given Id.</returns>
        public IFdtChannel this[string id]
        {
            get
            {
                lock (SyncRoot)
                {
                    // Ids are unique within the collection because CreateId never reuses one, so
                    // the first match is the only match.
                    IChannelBase channel = this.channels.FirstOrDefault(c => c.Id == id);
                    if (channel == null)
                    {
                        // An unknown Id raises ArgumentOutOfRangeException; the FDT get_Item path
                        // turns this into a null result.
                        throw new ArgumentOutOfRangeException("id");
                    }
                    return channel;
                }
            }
        }
        #endregion
        #region public methods
        /// <see cref="IChannelCollection"/>
        /// <param name="channelType">Type of the channel</param>
        /// <param name="name">Name of the Channel</param>
        /// <returns>New Channel.</returns>
        public IChannelBase CreateChannel(Type channelType, string name)
        {
            return CreateChannel(channelType, name, name);
        }

        /// <see cref="IChannelCollection"/>
        /// <param name="channelType">Type of the channel</param>
        /// <param name="name">Name of the Channel</param>
        /// <param name="displayName">DisplayName for the GUI</param>        
        /// <returns>New Channel.</returns>
        public IChannelBase CreateChannel(Type channelType, string name, string displayName)
        {
            if (channelType == null)
                throw new ArgumentNullException("channelType");

            // Only I/O or communication channel types are accepted; anything else fails before any
            // instance is created.
            if (!typeof(IIoChannelBase).IsAssignableFrom(channelType) && !(typeof(ICommunicationChannelBase).IsAssignableFrom(channelType)))
            {
                throw new ArgumentException(string.Format("{0} does neither derive from IACommunicationChannel nor from IAIoChannel",
                                                           channelType));
            }

            // check for parameterless constructor
            ConstructorInfo constructor = channelType.GetConstructor(Type.EmptyTypes);

            if (constructor == null)
            {
                throw new InvalidOperationException(
                    string.Format("{0} has no parameterless constructor.", channelType));
            }

            // The instance is built before parameter access is requested, so a throwing
            // constructor leaves the owner's parameter lock untouched.
            IChannelBase channel = (IChannelBase)constructor.Invoke(null);

            // Parameter access is held around Initialize and Add and is released even if either
            // throws.
            owner.WaitForParameterAccess();

            try
            {
                lock (SyncRoot)
                {
                    // The Id is chosen inside the lock so two concurrent creates with the same name
                    // cannot both get the same free Id.
                    channel.Initialize(owner, CreateId(name), displayName);
                    channels.Add(channel);
                }
            }
            finally
            {
                owner.ReleaseParameterAccess(true);
            }

            return channel;
        }

        /// <summary>
        /// Delete all Io channels
        /// </summary>
        public void DeleteAllIoChannels()
        {
            lock (SyncRoot)
            {
                // Materialised with ToList first because removing from the list while enumerating
                // it would throw. No change event is raised here.
                channels.OfType<IIoChannelBase>().ToList().ForEach(c => channels.Remove(c));
            }
        }

        public bool Remove(IChannelBase channel)
        {
            if (channel == null)
            {
                return false;
            }
            bool l_ret;

            lock (SyncRoot)
            {
                l_ret = channels.Remove(channel);
            }
            // Raised outside the lock and even when nothing was removed.
            FireChangedEvent();
            return l_ret;
        }

        /// <see cref="IAChannelCollection">FDT 1.2.1</see>
        public void Clear()
        {
            lock (SyncRoot)
            {
                channels.Clear();
                // Unlike Remove, the change event fires while the lock is held, so handlers run
                // under SyncRoot.
                FireChangedEvent();
            }
        }

        /// <see cref="IAChannelCollection">FDT 1.2.1</see>
        public override string ToString()
        {
            lock (SyncRoot)
            {
                return this.ToStringEx();
            }
        }
        #endregion
        #region private methods
        /// <summary>
        /// Creates unique Id for a channel.
        /// </summary>
        /// <param name="name">Default name for the channel.</param>
        /// <returns>Unique Id.</returns>
        private string CreateId(string name)
        {
            // The plain name is tried first, then name_1, name_2 and so on; with "Ch" and "Ch_1"
            // taken the result is "Ch_2".
            string id = name;
            int suffix = 1;

            //iterate until we have a unique (free) Id
            bool nameIsAlreadyInUse;
            do
            {
                //start with a "free" name.
                nameIsAlreadyInUse = false;

                //Look whether "free" name is in use.
                foreach (IChannelBase channel in this.channels)
                {
                    if (channel.Id == id)
                    {
                        //that's a big disappointment, name is in use...
                        nameIsAlreadyInUse = true;
                        break;
                    }
                }
                if (nameIsAlreadyInUse)
                {
                    //as long there is no free name, add an index and try again.
                    id = string.Format("{0}_{1}", name, suffix);
                    //Index for repeating clicks on "add" Button
                    suffix++;
                }
            }
            while (nameIsAlreadyInUse);
            return id;
        }

        /// <summary>
        /// DtmEventArgs carry the owner's system tag and the owner itself.
        /// </summary>
        private void FireChangedEvent()
        {
            if (OnChanged != null)
                OnChanged(this, new DtmEventArgs(owner.SystemTag, owner));
        }

        #endregion
    }
}
