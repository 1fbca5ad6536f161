/*
 * Binds a PROFINET topology editor UI to a communication DTM and supplies per-controller-version
 * device-name compatibility tables. AttachToDtm builds one table view model, wraps it in a diagram
 * view model so both editors share the same topology data, and binds them to the views that
 * InitializeFields created on two tabs. For controllers that fail IsHigherThanOrEqualTo85, the
 * table tab is hidden and the diagram is read-only. ProfinetCompatibilityFactory selects a
 * device-name-to-version map by version band, and ProfinetCompatibilityTable wraps that map in an
 * object-keyed dictionary whose indexer turns version strings back into device names.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyTableEditor.View;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyTableEditor.ViewModel.Topology;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyVisualEditor.View;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel;

namespace BelneVel.Dtms.Profinet.UserInterface
{
    /// <summary>
    /// Provides an UI representation for topology editor of the profinet.
    /// </summary>
    [ToolboxItem(false)]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("81C232AC-F07D-3927-B90D-0C324831C5B3")]
    [Function(@"Comm_TopologyDialog", CommandId = @"Device.Topology")]
    public class Topology : DtmUserInterfaceBase
    {
        /// <summary>
        /// Set once in AttachToDtm and read again by the Loaded handler and by DetachFromDtm.
        /// </summary>
        private ProfinetCommunicationDtm CommunicationDtm { get; set; }

        /// <summary>
        /// Built on top of topologyTableEditorViewModel, so the visual editor and the table editor
        /// work on one shared view model.
        /// </summary>
        private ProfinetTopologyDiagramViewModel topologyDiagramViewModel;

        private IDtmTabPage topologyTableEditorTab;

        private TopologyTableEditorView topologyTableEditorView;

        private TopologyTableEditorViewModel topologyTableEditorViewModel;

        private IDtmTabPage topologyVisualEditorTab;

        private TopologyVisualEditorView topologyVisualEditorView;

        /// <summary>
        /// Cached at attach time and used for both the tab-hiding and the read-only decisions.
        /// </summary>
        private System.Version controllerVersion;

        /// <summary>
        /// Depends on InitializeFields having already set the tab and view fields:
        /// topologyVisualEditorView is dereferenced without a null check.
        /// </summary>
        protected override void AttachToDtm(IDtmBase dtm)
        {
            // The cast throws InvalidCastException if the DTM is not a ProfinetCommunicationDtm.
            CommunicationDtm = (ProfinetCommunicationDtm)dtm;

            controllerVersion = CommunicationDtm.ControllerVersion;

            // Only the table tab is hidden, and the table view model is still created below
            // because the diagram view model is built on it.
            if (!controllerVersion.IsHigherThanOrEqualTo85())
            {
                this.HideTab(topologyTableEditorTab);
            }

            topologyTableEditorViewModel = new TopologyTableEditorViewModel(CommunicationDtm, new ProfinetTopologyServices());

            // The table view is null-checked before binding, while the visual view below is not.
            if (topologyTableEditorView != null)
            {
                this.topologyTableEditorView.DataContext = this.topologyTableEditorViewModel;
                // Both views share this Loaded handler, so it can run once per view; its state
                // check skips going online once the view model is no longer Offline.
                this.topologyTableEditorView.Loaded += this.OnTopologyEditorViewLoaded;
            }

            this.topologyDiagramViewModel = new ProfinetTopologyDiagramViewModel(this.topologyTableEditorViewModel);
            // Uses the same version test as the tab hiding, so older controllers see only a
            // read-only diagram.
            this.topologyDiagramViewModel.ReadOnlyMode = !controllerVersion.IsHigherThanOrEqualTo85();
            this.topologyVisualEditorView.DataContext = this.topologyDiagramViewModel;
            this.topologyVisualEditorView.Loaded += this.OnTopologyEditorViewLoaded;

            // Paired with DeRegisterFromSolutionSaving in DetachFromDtm, which passes the same
            // DTM.
            this.RegisterToSolutionSaving(this.CommunicationDtm);
        }

        protected override void DetachFromDtm()
        {
            this.DeRegisterFromSolutionSaving(this.CommunicationDtm);
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; the null-conditional calls cover the case where
            // AttachToDtm never created the view models.
            base.Dispose(disposing);

            if (disposing)
            {
                topologyDiagramViewModel?.Dispose();
                topologyTableEditorViewModel?.Dispose();
            }
        }

        protected override void InitializeFields()
        {
            // Each tab and the view it hosts share one key, and each view fills its tab.
            this.topologyTableEditorTab = this.CreateTab("CommDtm_TopologyTableEditor");
            this.topologyTableEditorView = this.topologyTableEditorTab.Create<TopologyTableEditorView>("CommDtm_TopologyTableEditor", DockStyle.Fill);
            this.topologyVisualEditorTab = this.CreateTab("CommDtm_TopologyVisualEditor");
            this.topologyVisualEditorView = this.topologyVisualEditorTab.Create<TopologyVisualEditorView>("CommDtm_TopologyVisualEditor", DockStyle.Fill);
            this.topologyVisualEditorView.Owner = this.Owner;
        }

        /// <summary>
        /// Starts online communication only when the DTM is ONLINE but the view model is still
        /// Offline; for example, a DTM that is OFFLINE, or a view model already online, leads to no
        /// call.
        /// </summary>
        private async void OnTopologyEditorViewLoaded(object sender, System.Windows.RoutedEventArgs routedEventArgs)
        {
            var commDtmState = CommunicationDtm.CurrentState;
            var commState = topologyTableEditorViewModel.CommunicationState;
            if (commDtmState == BelneVel.Dtms.Common.DtmStates.ONLINE && commState == CommunicationState.Offline)
            {
                await topologyTableEditorViewModel.GoOnlineAsync().ConfigureAwait(false);
            }
        }
    }

    public class ProfinetCompatibilityFactory
    {
        public const ushort DefaultProfinetIoSize = 256;

        public const ushort DefaultProfinetSafeIoSize = 64;

        /// <summary>
        /// Used as the version value of the PN 3.3 device only in the 8.3.6 to below-8.5 band.
        /// </summary>
        public const string ProfinetVersion33 = "v8.3*PN3.3";

        private const string KRC = "KRC";

        private const string VKRC = "VKRC";

        /// <summary>
        /// These postfixes are appended to the "KRC" or "VKRC" prefix; for example, KRC plus the PN
        /// 4.1 postfix gives "KRC4-ProfiNet 4.1".
        /// </summary>
        public static string DeviceNamePostfixPn33 => @"4-ProfiNet 3.3";

        public static string DeviceNamePostfixPn40 => @"4-ProfiNet 4.0";

        public static string DeviceNamePostfixPn41 => @"4-ProfiNet 4.1";

        public static string DeviceNamePostfixPn50 => @"4-ProfiNet 5.0";

        public static string DeviceNamePostfixPn60 => @"5-ProfiNet 6.0";

        /// <summary>
        /// Band limits for the comparisons in GetProfinetTable and GetUpdateDeviceNameTable, where
        /// each band's upper bound is exclusive.
        /// </summary>
        private readonly System.Version controllerVersion82 = new System.Version(8,2,0);

        private readonly System.Version controllerVersion83 = new System.Version(8,3,0);

        private readonly System.Version controllerVersion836 = new System.Version(8,3,6);

        private readonly System.Version controllerVersion85 = new System.Version(8,5,0);

        private readonly System.Version controllerVersion86 = new System.Version(8,6,0);

        private readonly System.Version controllerVersion87 = new System.Version(8,7,0);

        /// <summary>
        /// Returns the table of the first band that contains currentVersion. For example, 8.3.2
        /// falls into the below-8.3.6 band and gets three entries, while 8.3.6 falls into the next
        /// band and gets five entries.
        /// </summary>
        internal System.Collections.Generic.IDictionary<object, string> GetProfinetTable(System.Version currentVersion, bool isVkrc)
        {
            // The VKRC prefix only affects the bands below 8.5, since the tables from 8.5 on
            // always build their keys with KRC.
            string controller = KRC;
            if (isVkrc)
            {
                controller = VKRC;
            }

            if (currentVersion < controllerVersion82)
            {
                return new ProfinetCompatibilityTable(new System.Collections.Generic.Dictionary<string, string>
                {
                    { @"LANDALIA " + controller + " nexxt Device V8.1", "v8.1" }
                });
            }

            if (currentVersion < controllerVersion83)
            {
                return new ProfinetCompatibilityTable(new System.Collections.Generic.Dictionary<string, string>
                {
                    { @"LANDALIA " + controller + " nexxt Device V8.1", "v8.1" },
                    { @"LANDALIA " + controller + " nexxt Device V8.2", "v8.2" },
                    { controller + @"4-ProfiNet 2.3", "v8.3" }
                });
            }

            // In this band the "4 Device V8.3" name maps to "v8.2", while from 8.3.6 on the same
            // name maps to "v8.3".
            if (currentVersion < controllerVersion836)
            {
                return new ProfinetCompatibilityTable(new System.Collections.Generic.Dictionary<string, string>
                {
                    { @"LANDALIA " + controller + @" nexxt Device V8.1", "v8.1" },
                    { @"LANDALIA " + controller + @" nexxt Device V8.2", "v8.2" },
                    { controller + @"4 Device V8.3", "v8.2" }
                });
            }

            if(currentVersion >= controllerVersion836 && currentVersion < controllerVersion85)
            {
                return new ProfinetCompatibilityTable(new System.Collections.Generic.Dictionary<string, string>
                {
                    { @"LANDALIA " + controller + " nexxt Device V8.1", "v8.1" },
                    { @"LANDALIA " + controller + " nexxt Device V8.2", "v8.2" },
                    { controller + @"4 Device V8.3", "v8.3" },
                    { controller + @"4-ProfiNet 3.2", "v8.3" },
                    { controller + DeviceNamePostfixPn33, ProfinetVersion33 }
                });
            }

            // From 8.5 on, only the PN 4.1 device is offered, and its version value is "v8.3".
            if(currentVersion >= controllerVersion85 && currentVersion < controllerVersion86)
            {
                return new ProfinetCompatibilityTable(new System.Collections.Generic.Dictionary<string, string>
                {
                    { KRC + DeviceNamePostfixPn41, "v8.3" },
                });
            }

            if (currentVersion >= controllerVersion86 && currentVersion < controllerVersion87)
            {
                return new ProfinetCompatibilityTable(new System.Collections.Generic.Dictionary<string, string>
                {
                    { KRC + DeviceNamePostfixPn41, "v8.3" },
                    { KRC + DeviceNamePostfixPn50, "v8.6" }
                });
            }

            // Covers 8.7 and every later version with the single PN 6.0 entry.
            if (currentVersion >= controllerVersion87)
            {
                return new ProfinetCompatibilityTable(new System.Collections.Generic.Dictionary<string, string>
                {
                    { KRC + DeviceNamePostfixPn60, "v8.7" }
                });
            }

            throw new System.NotSupportedException("The compatibility table for Profinet version couldn't be mapped!");
        }

        /// <summary>
        /// Returns null for controllers below 8.5, so callers must handle null. Otherwise it maps
        /// each older device name to the KRC PN 4.1 name, using KRC even when isVkrc is true.
        /// </summary>
        internal System.Collections.Generic.IDictionary<string, string> GetUpdateDeviceNameTable(System.Version currentVersion, bool isVkrc)
        {
            if(currentVersion < controllerVersion85)
            {
                return null;
            }

            string controller = isVkrc ? VKRC : KRC;

            var deviceNamePostfixLatest = KRC + DeviceNamePostfixPn41;

            var updateConvertor = new System.Collections.Generic.Dictionary<string, string>
            {
                { @"LANDALIA " + controller + @" nexxt Device V8.1", deviceNamePostfixLatest },
                { @"LANDALIA " + controller + @" nexxt Device V8.2", deviceNamePostfixLatest },
                { controller + @"4 Device V8.3, PNet 3.0", deviceNamePostfixLatest },
                { controller + @"4 Device V8.3", deviceNamePostfixLatest },
                { controller + @"4-ProfiNet 2.3", deviceNamePostfixLatest },
                { controller + @"4-ProfiNet 3.2", deviceNamePostfixLatest },
                { controller + DeviceNamePostfixPn33, deviceNamePostfixLatest }
            };

            // The PN 4.0 name is added only for KRC controllers.
            if (!isVkrc)
            {
                updateConvertor.Add(controller + DeviceNamePostfixPn40, deviceNamePostfixLatest);
            }

            return updateConvertor;
        }
    }

    /// <summary>
    /// Holds the device names in tableMapper, each mapped to itself, and uses olderVersionConvertor
    /// and uniqueOlderVersions to translate between device names and version strings.
    /// </summary>
    internal class ProfinetCompatibilityTable : System.Collections.Generic.IDictionary<object, string>
    {
        private readonly System.Collections.Generic.Dictionary<string, string> olderVersionConvertor;

        private readonly System.Collections.Generic.Dictionary<object, string> tableMapper;

        private readonly System.Collections.Generic.HashSet<string> uniqueOlderVersions;

        /// <summary>
        /// The source dictionary cannot hold duplicate keys, so adding its keys to tableMapper
        /// cannot throw.
        /// </summary>
        public ProfinetCompatibilityTable(System.Collections.Generic.Dictionary<string, string> conversionTable)
        {
            olderVersionConvertor = conversionTable;
            uniqueOlderVersions = new System.Collections.Generic.HashSet<string>(conversionTable.Values.Distinct());
            tableMapper = new System.Collections.Generic.Dictionary<object, string>();

            foreach (var symbolicName in conversionTable.Keys)
            {
                tableMapper.Add(symbolicName, symbolicName);
            }
        }

        /// <summary>
        /// Finds the entry whose value equals deviceName, then returns that name's version; for
        /// example, in the 8.5 table "KRC4-ProfiNet 4.1" yields "v8.3". First throws
        /// InvalidOperationException when no entry matches.
        /// </summary>
        public string GetOlderVersionFromDeviceName(string deviceName)
        {
            string currentVersionKey = (string)tableMapper.First(x => x.Value == deviceName).Key;

            return olderVersionConvertor[currentVersionKey];
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<object, string>> GetEnumerator()
        {
            return tableMapper.GetEnumerator();
        }

        /// <summary>
        /// Writes only to tableMapper, so entries added here show up in enumeration and lookups but
        /// are never translated to a version.
        /// </summary>
        public void Add(System.Collections.Generic.KeyValuePair<object, string> item)
        {
            tableMapper.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            tableMapper.Clear();
        }

        public bool Contains(System.Collections.Generic.KeyValuePair<object, string> item)
        {
            return tableMapper.Contains(item);
        }

        public void CopyTo(System.Collections.Generic.KeyValuePair<object, string>[] array, int arrayIndex)
        {
            // CopyTo and both Remove overloads throw NotSupportedException.
            throw new System.NotSupportedException("Read-only table!");
        }

        public bool Remove(System.Collections.Generic.KeyValuePair<object, string> item)
        {
            throw new System.NotSupportedException("Read-only table!");
        }

        /// <summary>
        /// Counts only the tableMapper entries.
        /// </summary>
        public int Count => tableMapper.Count;

        public bool IsReadOnly => true;

        public bool ContainsKey(object key)
        {
            return tableMapper.ContainsKey(key);
        }

        public void Add(object key, string value)
        {
            tableMapper.Add(key, value);
        }

        public bool Remove(object key)
        {
            throw new System.NotSupportedException();
        }

        public bool TryGetValue(object key, out string value)
        {
            return tableMapper.TryGetValue(key, out value);
        }

        public System.Collections.Generic.ICollection<object> Keys => tableMapper.Keys;

        public System.Collections.Generic.ICollection<string> Values => tableMapper.Values;

        /// <summary>
        /// Checks versions before names. A version string returns the first device name with that
        /// version in the map's enumeration order; for example, "v8.3" in the 8.3.6 band can come
        /// from several names. A known device name returns itself, a non-string key returns null,
        /// and any other string returns the last entry's value.
        /// </summary>
        public string this[object valueVersion]
        {
            get
            {
                if (!(valueVersion is string version))
                {
                    return null;
                }

                if (uniqueOlderVersions.Contains(version))
                {
                    return olderVersionConvertor.First(x => x.Value == version).Key;
                }

                if (!tableMapper.ContainsKey(valueVersion))
                {
                    // In the 8.7 table, which has one entry, any unknown string yields
                    // "KRC5-ProfiNet 6.0"; on an empty table, Last throws
                    // InvalidOperationException.
                    return tableMapper.Last().Value;
                }

                return tableMapper[valueVersion];
            }
            // The setter always throws NotSupportedException.
            set => throw new System.NotSupportedException();
        }
    }
}
