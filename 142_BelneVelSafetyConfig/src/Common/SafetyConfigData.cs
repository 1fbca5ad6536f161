/*
 * Holds the project-level metadata of a safety configuration: activation code, worksheet CRC,
 * version, timestamps, project name, a change log, overwrite entries and four lists of names. Each
 * list lives in an ObservableCollection but is exposed as a copied string array, which is the form
 * the XmlSerializer reads and writes; properties marked XmlIgnore are left out of that round trip.
 * Setters of the scalar values raise typed events carrying the new value, so listeners can follow
 * edits without polling. Clone relies on the same XML round trip, so only serialized properties
 * survive a copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Serialization;
using BelneVel.Common;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.Common {
    [ExcludeFromAutomaticTestAttribute]
    public class SafetyConfigData : PropertyChangedNotifier, ISafetyConfigData, ISpecificProjectData, IGeneralProjectData, ICloneable {
        #region Attributes

        private uint activationCode;
        private ObservableCollection<string> axisRangeNameItems;
        private ObservableCollection<string> monitoringSpaceNameItems;
        private ObservableCollection<string> toolNameItems;
        private int version;
        private uint worksheetCrc;
        private ObservableCollection<string> workspaceNameItems;
        /// <summary>
        /// Both timestamps start at the moment of construction and keep that value until a setter
        /// or deserialization replaces it.
        /// </summary>
        private DateTime lastModified = DateTime.Now;
        private DateTime machineLastModifiedData = DateTime.Now;
        private string projectName = "-";

        #endregion Attributes

        #region Construction

        /// <summary>
        /// Each name collection is created empty and gets its change handler attached here; the
        /// array setters later detach and reattach these same handlers, so they must exist from the
        /// start.
        /// </summary>
        public SafetyConfigData() {
            this.workspaceNameItems = new ObservableCollection<string>(new List<string>());
            this.workspaceNameItems.CollectionChanged += this.WorkspaceNamesChanged;
            this.axisRangeNameItems = new ObservableCollection<string>(new List<string>());
            this.axisRangeNameItems.CollectionChanged += this.AxisSpaceNamesChanged;
            this.monitoringSpaceNameItems = new ObservableCollection<string>(new List<string>());
            this.monitoringSpaceNameItems.CollectionChanged += this.MonitoringSpaceNamesChanged;
            this.toolNameItems = new ObservableCollection<string>(new List<string>());
            this.toolNameItems.CollectionChanged += this.ToolNamesChanged;
            this.ChangeLog = new ProtocolBuffer();
            this.OverwriteEntries = new SafetyOverwriteEntries();
            // Starts at UInt32.MaxValue rather than 0, so an instance that was never assigned a
            // revision differs from one assigned 0.
            this.DevDescrRevision = UInt32.MaxValue;
        }

        #endregion Construction

        #region Events

        /// <summary>
        /// Each event passes the newly stored value in its EventArgs; handlers run synchronously
        /// inside the setter that raised them.
        /// </summary>
        public event EventHandler<EventArgs<uint>> ActivationCodeChanged;

        public event EventHandler<EventArgs<DateTime>> LastModifiedChanged;

        public event EventHandler<EventArgs<DateTime>> MachineDataLastModifiedChanged;

        public event EventHandler<EventArgs<string>> ProjectNameChanged;

        public event EventHandler<EventArgs<int>> VersionChanged;

        public event EventHandler<EventArgs<uint>> WorksheetCrcChanged;

        #endregion Events

        #region ICloneable Members

        /// <summary>
        /// Deep copy by serializing to XML in memory and reading it back, so the clone shares no
        /// collection with this instance; XmlIgnore properties such as ToolNames are rebuilt from
        /// their serialized array twins, and the clone's events start with no subscribers.
        /// </summary>
        public Object Clone() {
            MemoryStream ms = new MemoryStream();
            XmlSerializer s = new XmlSerializer(this.GetType());
            s.Serialize(ms, this);
            ms.Seek(0, SeekOrigin.Begin);
            return s.Deserialize(ms);
        }

        #endregion ICloneable Members

        #region Properties

        public uint ActivationCode {
            get { return this.activationCode; }
            set {
                // Raises ActivationCodeChanged only when the value actually differs; assigning the
                // same code is silent.
                if (value != this.activationCode) {
                    this.activationCode = value;

                    if (this.ActivationCodeChanged != null) {
                        this.ActivationCodeChanged(this, new EventArgs<uint>(value));
                    }
                }
            }
        }

        /// <summary>
        /// Reading returns a new array, so changing it does not touch the stored names; writing
        /// replaces the contents with the handler detached, so the copy does not re-enter
        /// AxisSpaceNamesChanged.
        /// </summary>
        public string[] AxisRangeNameItems {
            get { return GetArray(this.axisRangeNameItems); }
            set {
                this.axisRangeNameItems.CollectionChanged -= this.AxisSpaceNamesChanged;
                CopyStringArrayToCollection(value, ref this.axisRangeNameItems);
                this.axisRangeNameItems.CollectionChanged += this.AxisSpaceNamesChanged;
            }
        }

        public ProtocolBuffer ChangeLog { get; set; }

        public SafetyOverwriteEntries OverwriteEntries { get; set; }

        public uint DevDescrRevision { get; set; }

        /// <summary>
        /// Unlike ActivationCode, this setter raises its event on every assignment, even when the
        /// value is unchanged; Version and WorksheetCrc behave the same way.
        /// </summary>
        public DateTime LastModified {
            get { return this.lastModified; }
            set {
                this.lastModified = value;

                if (this.LastModifiedChanged != null) {
                    this.LastModifiedChanged(this, new EventArgs<DateTime>(value));
                }
            }
        }

        /// <summary>
        /// Two-line text for display: the short date, a newline, then the short time inserted into
        /// the "Time" resource message.
        /// </summary>
        [XmlIgnore]
        public string LastModifiedFormatted {
            get { return FormatDateTime(this.lastModified); }
        }

        public DateTime MachineDataLastModified {
            get { return this.machineLastModifiedData; }
            set {
                // Compares before storing, so the event fires only on a real change.
                if (this.machineLastModifiedData != value) {
                    this.machineLastModifiedData = value;

                    if (this.MachineDataLastModifiedChanged != null) {
                        this.MachineDataLastModifiedChanged(this, new EventArgs<DateTime>(value));
                    }
                }
            }
        }

        [XmlIgnore]
        public string MachineDataLastModifiedFormatted {
            get { return FormatDateTime(this.machineLastModifiedData); }
        }

        public string ProjectName {
            get { return this.projectName; }
            set {
                if (this.projectName != value) {
                    this.projectName = value;

                    if (this.ProjectNameChanged != null) {
                        this.ProjectNameChanged(this, new EventArgs<String>(value));
                    }
                }
            }
        }

        public string[] ToolNameItems {
            get { return GetArray(this.toolNameItems); }
            set {
                this.toolNameItems.CollectionChanged -= this.ToolNamesChanged;
                CopyStringArrayToCollection(value, ref this.toolNameItems);
                this.toolNameItems.CollectionChanged += this.ToolNamesChanged;
            }
        }

        /// <summary>
        /// Exposes the live collection rather than a copy, so items added through this list reach
        /// ToolNamesChanged.
        /// </summary>
        [XmlIgnore]
        public IList<string> ToolNames {
            get { return this.toolNameItems; }
        }

        public int Version {
            get { return this.version; }
            set {
                this.version = value;

                if (this.VersionChanged != null) {
                    this.VersionChanged(this, new EventArgs<int>(value));
                }
            }
        }

        public uint WorksheetCrc {
            get { return this.worksheetCrc; }
            set {
                this.worksheetCrc = value;

                if (this.WorksheetCrcChanged != null) {
                    this.WorksheetCrcChanged(this, new EventArgs<uint>(value));
                }
            }
        }

        [XmlIgnore]
        public string WorksheetCrcFormatted {
            // BitConverter yields the four CRC bytes in the machine's byte order (least
            // significant first on little-endian hardware), and that byte order is what the hex
            // helper receives before the result is upper-cased.
            get { return SCHelpers.ConvertToHexString(BitConverter.GetBytes(this.worksheetCrc)).ToUpperInvariant(); }
        }

        #region Additional KSS 8.4 Properties

        public string[] MonitoringSpaceNameItems {
            get { return GetArray(this.monitoringSpaceNameItems); }
            set {
                this.monitoringSpaceNameItems.CollectionChanged -= this.MonitoringSpaceNamesChanged;
                CopyStringArrayToCollection(value, ref this.monitoringSpaceNameItems);
                this.monitoringSpaceNameItems.CollectionChanged += this.MonitoringSpaceNamesChanged;
            }
        }

        [XmlIgnore]
        public IList<string> MonitoringSpaceNames {
            get { return this.monitoringSpaceNameItems; }
        }

        /// <summary>
        /// Unlike tool and monitoring-space names, workspace and axis-range names have no live
        /// IList accessor here, so the array setter is their only way to change.
        /// </summary>
        public string[] WorkspaceNameItems {
            get { return GetArray(this.workspaceNameItems); }
            set {
                this.workspaceNameItems.CollectionChanged -= this.WorkspaceNamesChanged;
                CopyStringArrayToCollection(value, ref this.workspaceNameItems);
                this.workspaceNameItems.CollectionChanged += this.WorkspaceNamesChanged;
            }
        }

        #endregion Additional KSS 8.4 Properties

        #endregion Properties

        #region Private methods

        /// <summary>
        /// Replaces the contents of destCol with sourceArray; a null source leaves the collection
        /// unchanged, and a null destination is created sized to the source.
        /// </summary>
        private static void CopyStringArrayToCollection(string[] sourceArray, ref ObservableCollection<string> destCol) {
            if (sourceArray == null) {
                return;
            }
            int oldCount;
            if (destCol == null) {
                oldCount = sourceArray.Length;
                destCol = new ObservableCollection<string>(new List<string>(sourceArray.Length));
            } else {
                oldCount = destCol.Count;
                destCol.Clear();
            }

            foreach (var name in sourceArray) {
                destCol.Add(name);
            }

            // Pads with null entries so the count never shrinks: a collection of 5 names given an
            // array of 3 ends with those 3 names plus 2 nulls, keeping a count of 5.
            for (var i = sourceArray.Length; i < oldCount; ++i) {
                destCol.Add(null);
            }
        }

        /// <summary>
        /// Builds two lines in CultureSwitch.CurrentCulture: the short date ("d"), a newline, then
        /// the "Time" resource message with the short time ("t") substituted as its first argument.
        /// </summary>
        private static string FormatDateTime(DateTime dateTime) {
            var msgTime = ResourceAccess.GetMessage("Time");
            var time = string.Format(CultureSwitch.CurrentCulture, msgTime, dateTime.ToString("t", CultureSwitch.CurrentCulture));

            return string.Format(CultureSwitch.CurrentCulture, "{0}\n{1}", dateTime.ToString("d", CultureSwitch.CurrentCulture), time);
        }

        /// <summary>
        /// Copies into a fresh array sized to Count, so the caller can never change the collection
        /// through the result.
        /// </summary>
        private static string[] GetArray(ICollection<string> list) {
            var result = new string[list.Count];
            list.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// Reacts only when items were added or replaced (NewItems non-empty); removals and Clear
        /// carry no new items and are ignored. It rebuilds the collection from a snapshot of itself
        /// through the setter, which detaches this handler first, so the rebuild does not recurse;
        /// the counts match, so no null padding is added.
        /// </summary>
        private void AxisSpaceNamesChanged(object s, NotifyCollectionChangedEventArgs e) {
            if (e.NewItems != null && e.NewItems.Count > 0) {
                this.AxisRangeNameItems = GetArray(this.axisRangeNameItems);
            }
        }

        private void MonitoringSpaceNamesChanged(object s, NotifyCollectionChangedEventArgs e) {
            if (e.NewItems != null && e.NewItems.Count > 0) {
                this.MonitoringSpaceNameItems = GetArray(this.monitoringSpaceNameItems);
            }
        }

        private void ToolNamesChanged(object s, NotifyCollectionChangedEventArgs e) {
            if (e.NewItems != null && e.NewItems.Count > 0) {
                this.ToolNameItems = GetArray(this.toolNameItems);
            }
        }

        private void WorkspaceNamesChanged(object s, NotifyCollectionChangedEventArgs e) {
            if (e.NewItems != null && e.NewItems.Count > 0) {
                this.WorkspaceNameItems = GetArray(this.workspaceNameItems);
            }
        }

        #endregion Private methods
    }
}
