/*
 * Represents one device DTM as a tree node and builds its signal list from the DTM's process
 * channels plus user-defined signals laid over them. Channel proxies are built lazily by
 * RefreshCurrentProcessChannelProxies. They come either from an FDT process image, which is the
 * DTM's own or is borrowed from its parent through the owner's cache, or from the DTM's channel
 * interface matched against channel references. Two lookup dictionaries, by channel path and by
 * full name, are derived from the proxy list and reset on every refresh. Loading fills the
 * user-defined list through LoadSignal, and SignalsLoaded then calls UpdateSignals. UpdateSignals
 * realigns user signals with the current proxies, rebuilds Items and applies safe-signal states,
 * while AddSignal, AddDummySignal and ClearUserDefinedSignals keep the user-defined list and Items
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.Enums;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
  using BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor;
  using BelneVel.SignalConnection.Common.Synchronization;
  using BelneVel.Atoms.Device;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.SignalConnection;
  using BelneVel.SignalConnection.Common.HelperClasses;
  using BelneVel.SignalConnection.KrcIoAdapter.SignalFiltering;
  using BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels;
  using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

  /// <summary>
  /// Items holds both plain channel proxies and user-defined signals as AFdtSignal; creating,
  /// deleting and grouping through the base operations are refused.
  /// </summary>
  internal class FdtTreeItem : ATreeItem<AFdtSignal>, IFdtTreeItem
  {
    #region Fields

    /// <summary>
    /// Compared case-insensitively with Dtm.ClassId during a refresh; a DTM whose class id differs
    /// is passed to ProcessChannelProxy.Create as a master.
    /// </summary>
    public const string SlaveDtmClassId = "{5D0B83CD-745A-431A-885F-D3EDF9E2B496}";

    private readonly IOutputWindow logger;
    private readonly SignalFilter signalFilter;
    private IChannelProxyFactoryManager channelProxyFactoryManager;
    /// <summary>
    /// Null means the proxies have not been built yet; the CurrentChannelProxies getter builds them
    /// on first read.
    /// </summary>
    private List<ProcessChannelProxy> currentChannelProxies;
    /// <summary>
    /// This and the next field are derived caches over the proxy list, cleared on each refresh and
    /// rebuilt on the next read.
    /// </summary>
    private Dictionary<string, ProcessChannelProxy> currentChannelProxiesByChannelPath;
    private Dictionary<string, ProcessChannelProxy> currentChannelProxiesByFullName;
    private IFdtFaProcessImage processImage;
    /// <summary>
    /// User-defined signals, dummy gap fillers included, that sit on top of channel proxies; most
    /// mutations here update this list and Items together.
    /// </summary>
    private List<IUserDefinedFdtSignal> userDefinedSignals = new List<IUserDefinedFdtSignal>();

    #endregion Fields

    #region Public properties

    public IEnumerable<ILandaliaProcessChannelProxy> ProcessChannelProxies
    {
      // Reading this may trigger a refresh, because it goes through the CurrentChannelProxies
      // getter.
      get { return CurrentChannelProxies.Cast<ILandaliaProcessChannelProxy>(); }
    }

    IEnumerable<IUserDefinedFdtSignal> IFdtTreeItem.UserDefinedSignals
    {
      get { return UserDefinedSignals; }
    }

    #endregion

    #region Protected properties

    public Guid BusCategory { get; private set; }
    public override bool CanCreateSignals { get { return false; } }

    public IChannelProxyFactoryManager ChannelProxyFactoryManager
    {
      get
      {
        // A default manager is created on first use; assigning another through the internal setter
        // only affects refreshes made after the assignment.
        return this.channelProxyFactoryManager ?? (this.channelProxyFactoryManager = new ChannelProxyFactoryManager());
      }
      internal set
      {
        this.channelProxyFactoryManager = value;
      }
    }

    public List<ProcessChannelProxy> CurrentChannelProxies
    {
      get
      {
        // If the refresh stops early (empty bus category, container not initialised, no channel
        // interface), the field stays null, null is returned, and each later read tries again.
        if (this.currentChannelProxies == null)
        {
          RefreshCurrentProcessChannelProxies();
        }
        return this.currentChannelProxies;
      }
      internal set { this.currentChannelProxies = value; }
    }

    public IDictionary<string, ProcessChannelProxy> CurrentChannelProxiesByChannelPath
    {
      // Keyed by ChannelPath; while the proxy list is null the result is null and nothing is
      // cached, so the next read recomputes it.
      get { return this.currentChannelProxiesByChannelPath ?? (this.currentChannelProxiesByChannelPath = CurrentChannelProxies?.ToDictionary(c => c.ChannelPath)); }
    }

    public Dictionary<string, ProcessChannelProxy> CurrentChannelProxiesByFullName
    {
      get
      {
        // Keyed by FullName, which LoadSignal uses to match stored "OriginalSignal" values back to
        // proxies.
        return this.currentChannelProxiesByFullName ?? (this.currentChannelProxiesByFullName = CurrentChannelProxies?.ToDictionary(c => c.FullName));
      }
    }
    public IDtmProxy Dtm { get; private set; }

    internal IFdtFaProcessImage ProcessImage
    {
      get
      {
        // Only a DTM without a parent returns its own stored image; child DTMs return the image of
        // their parent's tree item from the owner's cache, or null when the parent is not cached.
        if(Dtm.ParentDtm == null)
        {
          return this.processImage;
        }
        else
        {
          // Assumes Owner is an FdtAdapterComponent, because the cache of tree items keyed by DTM
          // lives there.
          var owner = (FdtAdapterComponent)Owner;
          if(owner.cache.ContainsKey(Dtm.ParentDtm))
          {
            return owner.cache[Dtm.ParentDtm].ProcessImage;
          }
        }
        return null;
      }
      set { this.processImage = value; }
    }

    internal List<IUserDefinedFdtSignal> UserDefinedSignals
    {
      get { return this.userDefinedSignals; }
      // Replacing the list rebuilds the proxies before UpdateSignals, so the new user signals are
      // adjusted against freshly read channel data.
      set
      {
        this.userDefinedSignals = value;
        RefreshCurrentProcessChannelProxies();
        UpdateSignals();
      }
    }

    #endregion Protected properties

    #region Ctors
    /// <summary>
    /// Both arguments are required and are checked before any state is set.
    /// </summary>
    public FdtTreeItem(IDtmProxy dtm, FdtAdapterComponent owner) : base(owner)
    {
            if (null == dtm)
            {
                throw new System.ArgumentNullException("dtm");
            }

            if (null == owner)
            {
                throw new System.ArgumentNullException("owner");
            }

            this.Dtm = dtm;
            // #133551 Display DisplayName of DTM in TreeView instead of OriginalName
            this.DisplayName = string.IsNullOrEmpty(dtm.Name) ? dtm.OriginalName : dtm.Name;
            this.IconName = "DtmProxy@FdtAdapterResources";
            this.Tag = dtm;
            // Computed once; an empty Guid here makes every later refresh return false.
            this.BusCategory = FdtTreeItem.GetBusCategory(dtm);
            // Only this constructor takes the owner's signal filter, which
            // DeviceShouldProvideSignals consults when the DTM reports device identifications.
            this.signalFilter = owner.SignalFilter;
            this.logger = ApplicationHelper.GetLogger();
        }

        /// <summary>
        /// Sets only the logger; Dtm, bus category and filter remain unset.
        /// </summary>
        internal FdtTreeItem()
        {
            this.logger = ApplicationHelper.GetLogger();
        }

        /// <summary>
        /// Same set-up as the main constructor, minus the owner and the signal filter.
        /// </summary>
        internal FdtTreeItem(IDtmProxy dtm)
        {
            if (null == dtm)
            {
                throw new System.ArgumentNullException("dtm");
            }
            this.logger = ApplicationHelper.GetLogger();
            this.Dtm = dtm;
            // #133551 Display DisplayName of DTM in TreeView instead of OriginalName
            this.DisplayName = string.IsNullOrEmpty(dtm.Name) ? dtm.OriginalName : dtm.Name;
            this.IconName = "DtmProxy@FdtAdapterResources";
            this.Tag = dtm;
            this.BusCategory = FdtTreeItem.GetBusCategory(dtm);
        }

    #endregion Ctors

    #region Public methods

        /// <summary>
        /// Any existing user signal of the same IO type that ConnectionHelper.Overlaps reports as
        /// overlapping is removed before the new one is added; both loops run backwards so RemoveAt
        /// does not skip the element after a removal.
        /// </summary>
        public void AddSignal(IUserDefinedFdtSignal signal)
        {
            for (int i = this.UserDefinedSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = this.userDefinedSignals[i];
                if ((signal.IOType == userDefinedSignal.IOType) && ConnectionHelper.Overlaps(signal, userDefinedSignal))
                {
                    this.UserDefinedSignals.RemoveAt(i);
                }
            }

            this.UserDefinedSignals.Add(signal);

            // Items also contains plain channel proxies, so an overlapping proxy is taken out of
            // Items too, although it stays in CurrentChannelProxies.
            for (int j = this.Items.Count - 1; j >= 0; j--)
            {
                AFdtSignal aFdtSignal = this.Items[j];
                if ((signal.IOType == aFdtSignal.IOType) && ConnectionHelper.Overlaps(signal, aFdtSignal))
                {
                    this.Items.RemoveAt(j);
                }
            }

            // The cast requires the signal to also be an AFdtSignal.
            this.Items.Add((AFdtSignal)signal);
        }

        /// <summary>
        /// Clears both lists and refills Items with the raw channel proxies, between SuppressEvents
        /// and ResumeEvents so listeners are not notified per item.
        /// </summary>
        public void ClearUserDefinedSignals()
        {
            this.SuppressEvents();
            this.UserDefinedSignals.Clear();
            this.Items.Clear();
            foreach (var fdtChannelProxy in this.CurrentChannelProxies)
            {
                this.Items.Add(fdtChannelProxy);
            }
            this.ResumeEvents();
        }

        /// <summary>
        /// For each channel proxy, collects the user signals of the same IO type that overlap it
        /// and fills the uncovered bit ranges with dummy signals. Proxies with no overlapping user
        /// signal are skipped.
        /// </summary>
        public void CreateDummySignals()
        {
            foreach (ILandaliaProcessChannelProxy processChannelProxy in this.ProcessChannelProxies)
            {
                var response = new List<IUserDefinedFdtSignal>();
                foreach (IUserDefinedFdtSignal userDefinedFdtSignal in this.UserDefinedSignals)
                {
                    if (userDefinedFdtSignal.IOType == processChannelProxy.IOType && ConnectionHelper.Overlaps(userDefinedFdtSignal, processChannelProxy))
                    {
                        response.Add(userDefinedFdtSignal);
                    }
                }

                if (response.Count == 0)
                {
                    continue;
                }

                // Uses the first match in list order, before sorting; if it has exactly the
                // proxy's offset and bit width, the proxy counts as fully covered and no dummies
                // are added.
                var subSignal = response[0];
                if (subSignal.Address.TotalBitOffset != processChannelProxy.Address.TotalBitOffset || ConnectionHelper.GetBitWidth(subSignal) != ConnectionHelper.GetBitWidth(processChannelProxy))
                {
                    // Sorting by TotalBitOffset lets the gaps be found by comparing neighbours.
                    // Example: a proxy at offset 16 with width 16 (bits 16–31), and user signals
                    // at 20 width 4 and at 28 width 2.
                    response.Sort((x, y) => x.Address.TotalBitOffset.CompareTo(y.Address.TotalBitOffset));

                    if (response[0].Address.TotalBitOffset > processChannelProxy.Address.TotalBitOffset)
                    {
                        // Leading gap: in the example 20 > 16, so a dummy is added at offset 16
                        // with width 20 − 16 = 4.
                        AddDummySignal(processChannelProxy, processChannelProxy.Address.TotalBitOffset, (int)(response[0].Address.TotalBitOffset - processChannelProxy.Address.TotalBitOffset));
                    }

                    for (int position = 0; position < response.Count - 1; position++)
                    {
                        if (response[position].Address.TotalBitOffset + ConnectionHelper.GetBitWidth(response[position]) != response[position + 1].Address.TotalBitOffset)
                        {
                            // Gap between neighbours: in the example 20 + 4 = 24 ≠ 28, so a dummy
                            // is added at 24 with width 28 − 20 − 4 = 4.
                            AddDummySignal(processChannelProxy, response[position].Address.TotalBitOffset + ConnectionHelper.GetBitWidth(response[position]), (int)(response[position + 1].Address.TotalBitOffset - response[position].Address.TotalBitOffset - ConnectionHelper.GetBitWidth(response[position])));
                        }
                    }

                    if (response[response.Count - 1].Address.TotalBitOffset + ConnectionHelper.GetBitWidth(response[response.Count - 1]) < processChannelProxy.Address.TotalBitOffset + ConnectionHelper.GetBitWidth(processChannelProxy))
                    {
                        // Trailing gap: in the example 28 + 2 = 30 < 16 + 16 = 32, so a dummy is
                        // added at 30 with width 32 − 28 − 2 = 2.
                        AddDummySignal(processChannelProxy, response[response.Count - 1].Address.TotalBitOffset + ConnectionHelper.GetBitWidth(response[response.Count - 1]), (int)(processChannelProxy.Address.TotalBitOffset + ConnectionHelper.GetBitWidth(processChannelProxy) - response[response.Count - 1].Address.TotalBitOffset - ConnectionHelper.GetBitWidth(response[response.Count - 1])));
                    }
                }
            }
        }
        /// <summary>
        /// In ChannelPath mode, signalName is compared with the segment after the first '/' or '\'
        /// (for "dev/ch1" that is "ch1"). Either mode tries the path first and falls back to Name;
        /// any other lookup type returns null.
        /// </summary>
        public ILandaliaProcessChannelProxy FindProcessChannelProxy(string signalName, NameLookupType nameLookupType)
        {
            if (nameLookupType == NameLookupType.Either || nameLookupType == NameLookupType.ChannelPath)
            {
                foreach (var fdtChannelProxy in this.ProcessChannelProxies.Where(fdtChannelProxy => ((AFdtSignal)fdtChannelProxy).ChannelPath.Split(new[] { '/', '\\' })[1].Equals(signalName)))
                {
                    return fdtChannelProxy;
                }
            }

            if (nameLookupType == NameLookupType.Either || nameLookupType == NameLookupType.Name)
            {
                return this.ProcessChannelProxies.FirstOrDefault(fdtChannelProxy => fdtChannelProxy.Name.Equals(signalName));
            }

            return null;       
        }

        /// <summary>
        /// Same lookup as FindProcessChannelProxy, but over Items, so user-defined signals and
        /// dummies can also be found.
        /// </summary>
        public IFdtSignal FindSingal(string signalName, NameLookupType nameLookupType)
        {
            if (nameLookupType == NameLookupType.Either || nameLookupType == NameLookupType.ChannelPath)
            {
                foreach (var fdtSignal in this.Items.Where(fdtSignal => fdtSignal.ChannelPath.Split(new[] { '/', '\\' })[1].Equals(signalName)))
                {
                    return fdtSignal;
                }
            }

            if (nameLookupType == NameLookupType.Either || nameLookupType == NameLookupType.Name)
            {
                return this.Items.FirstOrDefault(fdtSignal => fdtSignal.Name.Equals(signalName));
            }

            return null;
        }

        /// <summary>
        /// After the list-level cleanup, Items drops every user signal whose EqualsOriginalSignal
        /// returns true; entries that are not IUserDefinedFdtSignal, such as plain proxies, are
        /// kept.
        /// </summary>
        public void RemoveRedundantUserDefinedSignals()
        {
            this.SuppressEvents();
            this.UserDefinedSignals.RemoveRedundantUserDefinedSignals();
            for (int position = this.Items.Count - 1; position >= 0; position--)
            {
                var userSignal = this.Items[position] as IUserDefinedFdtSignal;
                if (null != userSignal && userSignal.EqualsOriginalSignal())
                {
                    this.Items.RemoveAt(position);
                }
            }
            this.ResumeEvents();
        }

        /// <summary>
        /// Items is always cleared, but it is refilled only when the device passes the signal
        /// filter, so a filtered device shows no signals.
        /// </summary>
        public void UpdateSignals()
        {
            this.SuppressEvents();
            this.Items.Clear();

            if (this.DeviceShouldProvideSignals())
            {
                this.UpdateSignalsInternal();
            }

            this.ResumeEvents();
        }

        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Grouping is never allowed on this node.
        /// </summary>
        public override bool CanGroup(IEnumerable<AFdtSignal> signals, IecType dataType)
        {
            return false;
        }

        /// <summary>
        /// Signals cannot be created or deleted here; user signals change only through the editor
        /// in Edit and through the methods above.
        /// </summary>
        public override IList<IIOSignal> Create(AAdapter<AFdtSignal> adapter, IEnumerable<IIOSignal> originalSignals, ITreeItem destination, StringCollection errorMessages)
        {
            throw new NotSupportedException();
        }

        public override bool Delete(AAdapter<AFdtSignal> adapter, IEnumerable<AFdtSignal> signals, StringCollection errorMessages)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The editor callback copies the editor's list into a new list and assigns it through the
        /// UserDefinedSignals setter (refresh plus UpdateSignals), with adapter events suppressed
        /// and the adapter marked modified.
        /// </summary>
        public override IList<IIOSignal> Edit(AAdapter<AFdtSignal> adapter, IEnumerable<AFdtSignal> signals, StringCollection errorMessages)
        {
            SignalEditorManager.Instance.Edit(this, adapter.ObjectStore.Solution, (editor) =>
            {
                adapter.SuppressEvents();
                this.UserDefinedSignals = new List<IUserDefinedFdtSignal>(editor.UserDefinedSignals);
                adapter.Modified = true;
                adapter.ResumeEvents();
            });
            return Signals;
        }

         #endregion Protected methods

        /// <summary>
        /// Returns the user signals whose underlying proxies changed or disappeared in
        /// newChannelProxies. It checks the field rather than the property, so no refresh is
        /// triggered when proxies were never built, and the result is then empty.
        /// </summary>
        public IEnumerable<IUserDefinedFdtSignal> GetChangedUserDefinedSignals(List<ProcessChannelProxy> newChannelProxies)
        {
            var changedUserDefinedSignals = new List<IUserDefinedFdtSignal>();
            if (this.currentChannelProxies == null)
            {
                return changedUserDefinedSignals;
            }
            foreach (var userDefinedSignal in this.UserDefinedSignals)
            {
                var oldChannelProxies = this.CurrentChannelProxies.FindAllChannelProxies(userDefinedSignal);
                var newProxies = newChannelProxies.FindAllChannelProxies(userDefinedSignal);
                foreach (var oldChannelProxy in oldChannelProxies)
                {
                    // The old proxy is matched to the new set by ChannelPath; IsSignalDataEqual
                    // treats a null counterpart as a change.
                    var newChannelProxy = newProxies.Get(oldChannelProxy.ChannelPath);
                    if (!IsSignalDataEqual(oldChannelProxy, newChannelProxy))
                    {
                        // Each user signal is listed once, even if several of its proxies changed.
                        if (!changedUserDefinedSignals.Contains(userDefinedSignal))
                        {
                            this.logger.Debug("Remove user defined signal {0} because one or more of the underlying channel proxies were changed or removed.", userDefinedSignal.FullName);
                            changedUserDefinedSignals.Add(userDefinedSignal);
                        }
                        else
                        {
                            this.logger.Debug("Already added user defined signals to list of signals to remove.", userDefinedSignal.FullName);
                        }
                    }
                }
            }
            return changedUserDefinedSignals;
        }

        /// <summary>
        /// The stored "OriginalSignal" property is matched against proxy full names, and
        /// declarations with no matching proxy are skipped silently. Adding to the field directly
        /// bypasses the setter, so no refresh happens per loaded signal.
        /// </summary>
        public override void LoadSignal(AAdapter<AFdtSignal> owner, ISignalDeclaration storage)
        {
            string originalName = owner.AtomsServices.GetPropertyValue<string>(storage,"OriginalSignal");
            ProcessChannelProxy processChannelProxy;
            var channelProxiesByFullName = this.CurrentChannelProxiesByFullName;
            if(channelProxiesByFullName == null || !channelProxiesByFullName.TryGetValue(originalName, out processChannelProxy))
            {
                return;
            }
            this.userDefinedSignals.Add(new UserDefinedSignal(owner, this.Dtm, storage, processChannelProxy));
        }

        /// <summary>
        /// Rebuilds Items once all user signals have been loaded through LoadSignal.
        /// </summary>
        public override void SignalsLoaded()
{
            base.SignalsLoaded();
            UpdateSignals();
        }

        /// <summary>
        /// Refreshes the list of current channel proxies (refetching the signal data of the corresponding current process image.
        /// </summary>
        /// <returns>True if the current channel proxies were actually refreshed; otherwise, false.</returns>
        internal bool RefreshCurrentProcessChannelProxies()
        {
            // Builds a new proxy list and stores it only on success, leaving the previous list in
            // place on any early return. The derived dictionaries are cleared first, so they are
            // rebuilt even after a failed refresh.
            var newChannelProxies = new List<ProcessChannelProxy>();
            this.currentChannelProxiesByChannelPath = null;
            this.currentChannelProxiesByFullName = null;
            // Short-circuit means the container is asked to initialise the DTM only when a bus
            // category exists.
            if(BusCategory.Equals(Guid.Empty) || !Dtm.SyritiaFdtContainer.EnsureIsInitialized(Dtm))
            {
                return false;
            }
            // Uses the process image when one is available (its own, or the parent's for a child
            // DTM); otherwise it falls back to querying the DTM's channels.
            var localProcessImage = this.ProcessImage;
            if(localProcessImage != null)
            {
                foreach(var master in localProcessImage.Masters.Master)
                {
                    var isDeviceDtm = this.Dtm.DtmType == DtmType.Device;
                    // Marks EtherNet/IP device DTMs, whose signals are checked for a status name
                    // prefix further down.
                    var isEtherNetIpDeviceDtm = isDeviceDtm && this.Dtm.BusCategories.Any(x => x.BusCategoryValue.Equals(DtmHelper.EtherNetIpGuid));
                    foreach(var device in master.Devices.DeviceList)
                    {
                        // Only the device entry whose Id equals this DTM's SystemTag contributes
                        // signals.
                        if(device.Id == this.Dtm.SystemTag)
                        {
                            //new TR007332: Always filter Unknown Moduls, but DO NOT filter the status bytes of master -> thus check whether the DTM is *really* a slave
                            var isMasterDtm = !this.Dtm.ClassId.Equals(SlaveDtmClassId, StringComparison.InvariantCultureIgnoreCase);
                            foreach(var io in device.IOs.IO)
                            {
                                foreach(var signal in io.Signal.Signals.Signal)
                                {
                                    // Only for EtherNet/IP device DTMs, signal names starting with
                                    // "006:" are passed on as status signals.
                                    var isStatusSignal = isEtherNetIpDeviceDtm && signal.Name.StartsWith("006:");
                                    // Create may return null, for example for signals it declines;
                                    // those are simply not added.
                                    var newChannelProxy = ProcessChannelProxy.Create(this.Dtm, this.BusCategory, signal.Name, io.FdtSignalType,
                                        signal.AddressOffset, signal.IecDataType, signal.DataLength, isStatusSignal, isMasterDtm);
                                    if(newChannelProxy != null)
                                    {
                                        newChannelProxies.Add(newChannelProxy);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a process image, the DTM must expose the FDT 1.0 IDtmChannel interface;
                // otherwise the refresh fails and the old list stays.
                var dtmChannel = this.Dtm.EncapsulatedObject as Jigfdt.Fdt100.IDtmChannel;
                if(dtmChannel == null)
                {
                    return false;
                }
                var channels = dtmChannel.GetChannels();
                if(channels == null)
                {
                    return false;
                }
                // Each step is null-conditional, so a missing part leaves the reference list null,
                // and Contains then returns false for it.
                var parameters = this.Dtm.GetParameters();
                var device = parameters?.DtmDevice;
                var channelReferences = device?.ChannelReferences;
                var channelReferenceList = channelReferences?.ChannelReferenceList;
                var topology = device?.InternalTopology;
                var internalChannels = topology?.InternalChannels;
                foreach(Jigfdt.Fdt100.IFdtChannel channel in channels)
                {
                    // Sub-topology channels are not process channels and are skipped.
                    if(!(channel is Jigfdt.Fdt100.IFdtChannelSubTopology))
                    {
                        // Interning lets the many proxies and lookups that use the same path share
                        // one string instance.
                        var channelPath = string.Intern(channel.GetChannelPath());
                        var isContained = Contains(channelReferenceList, channelPath);
                        // A channel not referenced directly by the device may still be referenced
                        // by a module of one of the internal channels.
                        if(!isContained && (internalChannels is object))
                        {
                            {
                                var filteredInternalChannels = (from internalChannel in internalChannels
                                                                where internalChannel.Module != null && internalChannel.Module.ChannelReferences != null
                                                                select internalChannel);
                                if(filteredInternalChannels.Any(internalChannel => Contains(internalChannel.Module.ChannelReferences.ChannelReferenceList, channelPath)))
                                {
                                    isContained = true;
                                }
                            }
                        }
                        if(isContained)
                        {
                            // Parameters are requested for protocol "FDT" and this bus category
                            // and parsed as XML; their namespace selects the proxy factory.
                            var channelParameters = XDocument.Parse(string.Intern(channel.GetChannelParameters("FDT", this.BusCategory.ToString())));
                            var channelParametersNamespace = string.Intern(FieldbusHelper.GetNamespace(channelParameters));
                            // When no factory exists for the namespace, the channel yields no
                            // proxy.
                            var channelProxyFactory = this.ChannelProxyFactoryManager.GetChannelProxyFactory(this.Dtm, this.BusCategory, channelParametersNamespace);
                            if(channelProxyFactory != null)
                            {
                                var newChannelProxy = channelProxyFactory.GetChannelProxy(channel, channelParameters);
                                if(newChannelProxy != null)
                                {
                                    newChannelProxies.Add(newChannelProxy);
                                }
                            }
                        }
                    }
                }
            }
            this.currentChannelProxies = newChannelProxies;
            return true;
        }
        /// <summary>
        /// Adds the DTM's SystemTag as a string property after the base properties.
        /// </summary>
        internal override void SaveProperties(AAdapter<AFdtSignal> owner, IDomainObject storage)
        {
            base.SaveProperties(owner, storage);
            owner.AtomsServices.CreateProperty<string>(storage,"SystemTag", this.Dtm.SystemTag);
        }

        /// <summary>
        /// Walks backwards so removals do not shift unvisited entries. A signal whose original
        /// channel path is gone is removed; one whose proxy differs from its stored original is
        /// rebuilt on the new proxy and removed if its end bit falls outside every proxy.
        /// </summary>
        private static void AdjustSignals(IList<IUserDefinedFdtSignal> userDefinedSignals, IDictionary<string, ProcessChannelProxy> processChannelsHashedByChannelPath)
        {
            for (int position = userDefinedSignals.Count - 1; position >= 0; position--)
            {
                var userDefinedSignal = userDefinedSignals[position];
                ProcessChannelProxy processChannelProxy;
                if (!processChannelsHashedByChannelPath.TryGetValue(userDefinedSignal.OriginalSignal.ChannelPath, out processChannelProxy))
                {
                    userDefinedSignals.RemoveAt(position);
                }
                else if (!Equals(processChannelProxy, userDefinedSignal.OriginalSignal))
                {
                    userDefinedSignals[position] = new UserDefinedSignal(userDefinedSignal, processChannelProxy);
                    // The end bit is offset plus used width. Example: a rebuilt signal at 4 with
                    // width 4 ends at 8, which fits a proxy covering 0 to 8.
                    if (!SignalAddressIsInAllowedRange(userDefinedSignals[position].Address.TotalBitOffset + userDefinedSignals[position].UsedBitWidth, processChannelsHashedByChannelPath.Values))
                    {
                        userDefinedSignals.RemoveAt(position);
                    }
                }
            }
        }

        /// <summary>
        /// Both bounds are inclusive, and the address may fall inside any proxy of the item, not
        /// only the signal's own.
        /// </summary>
        private static bool SignalAddressIsInAllowedRange(long signalAddress, IEnumerable<ProcessChannelProxy> channelProxies)
        {
            foreach (var channelProxy in channelProxies)
            {
                var minimumAddress = channelProxy.Address.TotalBitOffset;
                var maximumAddress = minimumAddress + channelProxy.UsedBitWidth;
                if (signalAddress >= minimumAddress && signalAddress <= maximumAddress)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For Backward compatibility - Within the ModuleChannel we can also provide InternalChannel list instead of normal Channel list
        /// </summary>
        /// <param name="channelReferenceList"></param>
        /// <param name="channelPath"></param>
        /// <returns></returns>
        private static bool Contains(IEnumerable<IChannelReference> channelReferenceList, string channelPath)
        {
            // A null list matches nothing.
            if (channelReferenceList == null)
            {
                return false;
            }
            // IdRef is compared with both the full path and the part after the first '/':
            // "dev/ch1" matches an IdRef of "ch1" or "dev/ch1". A path without '/' is compared as
            // is.
            var index = channelPath.IndexOf('/');
            var channelName = index < 0 ? channelPath : channelPath.Substring(index + 1);
            return channelReferenceList.Any(channelReference => channelReference.IdRef == channelName || channelReference.IdRef == channelPath);
        }

        /// <summary>
        /// The first category marked Required wins; failing that, the first category's value is
        /// used, and with no categories at all the result is Guid.Empty, which disables refreshing.
        /// </summary>
        private static Guid GetBusCategory(IProjectNode dtm)
        {
            foreach (IBusCategory busCategory in dtm.BusCategories.Where(busCategory => busCategory.Required))
            {
                return busCategory.BusCategoryValue;
            }

            // An empty bus category is assigned to certain device DTMs (ie. ProfiNet based Robot DTM)
            // with no bus category at all or without a "required" tag. We will now use the ID of the first bus category
            // instead in this case to ensure proper functionality; nevertheless, this an inconsistency within the incoming
            // DTM object!
            return dtm.BusCategories.Select(busCategory => busCategory.BusCategoryValue).FirstOrDefault();
        }

        /// <summary>
        /// Method that compares whether two IFdtSignals contain the same data (besides the ChannelPath)
        /// </summary>
        /// <param name="first">The first signal to compare</param>
        /// <param name="second">The second signal to compare</param>
        /// <returns>True if they are equal, false when one or more of the properties are different</returns>
        private static bool IsSignalDataEqual(IFdtSignal first, IFdtSignal second)
        {
            // Two nulls count as equal and one null as different, so a removed proxy reads as a
            // change.
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            // The DTMs are compared with == on the interface type, which is a reference
            // comparison; then bus category, IO type, offset, used width, data type and name must
            // all match. ChannelPath is not compared.
            if (first.Dtm == second.Dtm)
            {
                if (first.BusCategory.Equals(second.BusCategory) && first.IOType == second.IOType && first.Address.TotalBitOffset == second.Address.TotalBitOffset && first.UsedBitWidth == second.UsedBitWidth && first.DataType == second.DataType && first.Name == second.Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The dummy gets a name that Items reports as unique for the proxy and a signal class
        /// derived from the proxy's data type, and it is added to both lists so they stay in step.
        /// </summary>
        private void AddDummySignal(IFdtSignal processChannelProxy, long totalBitOffset, int usedBitWidth)
        {
            var dummySignal = new UserDefinedSignal(processChannelProxy, totalBitOffset, this.Items.CreateUniqueDummyName(processChannelProxy), processChannelProxy.DataType.GetSignalClass(), usedBitWidth, 0, false);
            this.UserDefinedSignals.Add(dummySignal);
            this.Items.Add(dummySignal);
        }

        /// <summary>
        /// With no device identification the device cannot be filtered, so it keeps its signals.
        /// </summary>
        private bool DeviceShouldProvideSignals()
        {
            if (this.Dtm.DeviceIdentifications == null || this.Dtm.DeviceIdentifications.DeviceIdentificationList == null || this.Dtm.DeviceIdentifications.DeviceIdentificationList.Count == 0)
            {
                // Cannot check which device is used - also means that we will use at least all default signals
                return true;
            }

            // Only the first identification in the list is checked against the filter.
            var deviceIdentification = this.Dtm.DeviceIdentifications.DeviceIdentificationList[0];
            return !this.signalFilter.ShouldHideSignalsOfDevice(deviceIdentification);
        }

        /// <summary>
        /// AdjustSignals runs first so derived signals are built from user signals that match the
        /// current proxies; only results that are AFdtSignal are kept.
        /// </summary>
        private void UpdateSignalsInternal()
        {
            FdtTreeItem.AdjustSignals(UserDefinedSignals, CurrentChannelProxiesByChannelPath);
            var signals = UserDefinedSignal.CreateDerivedSignals(CurrentChannelProxies, this.UserDefinedSignals).OfType<AFdtSignal>().ToList();

            //  if DriverInstance is empty, we cannot determine whether the device should be safe or not.
            if (signals.Count > 0 && !string.IsNullOrEmpty(this.DriverInstanceName))
            {
                // if device is null, we're coming from offline mode (which means safety library 8.3 is referenced) 
                var firmwareVersion = (this.Owner.DeviceController == null) ? new System.Version(8, 3) : new System.Version(this.Owner.DeviceController.FirmwareVersion);
                // Safe states are computed only when signals exist and a driver instance name is
                // set, with firmware 8.3 assumed when there is no device controller, and applied
                // only if the safe device signals are valid.
                var deviceSignals = new SafeDeviceSignals(this.Owner.ComponentFramework, this.Dtm, firmwareVersion, this.DriverInstanceName, (string)null);
                if (deviceSignals.IsValid)
                {
                    var calculator = new SafeSignalComputation(deviceSignals);
                    calculator.UpdateSafeSignalStates(signals);
                }
            }

            // Items was cleared by UpdateSignals, so it ends up holding exactly the derived
            // signals.
            signals.ForEach(fdtSignal => Items.Add(fdtSignal));

        }
    }
}
