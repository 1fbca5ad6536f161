using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using BelneVel.Contracts;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.Contracts.DeviceInfoService
{
    /// <summary>
    /// Contains extended informations about a robot or simulation device
    /// </summary>
    [Serializable]
    [DataContract( Namespace = "BelneVel.Contracts" )]
    public class FullDeviceInfo : DeviceInfo
    {
        private string cellDescription;
        private string[] cellMembers;
        private string cellName;
        private string currentProjectDescription;
        private string currentProjectName;
        private string description;
        private int externalAxesCount;
        private string firmwareType;
        private string firmwareVersion;
        private string firmwareVersionAppendix;
        private string hostName;
        private string manufacturer;
        private string name;
        private IList<OptionData> options;
        private int roboterAxesCount;
        private string roboterType;
        private string serialnumber;
        private string type;
        private string version;

        /// <summary>
        /// Create default instance
        /// </summary>
        public FullDeviceInfo()
        {
            // Every constructor sets Options to an empty list, so a new instance never has null
            // Options. A deserialized instance or a setter can still leave it null.
            Options = new List<OptionData>();
        }

        /// <summary>
        /// Create a new instance from an id.
        /// </summary>
        /// <param name="id">Device Id (Serialnumber)</param>
        public FullDeviceInfo(string id)
            : base(id: id)
        {
            Options = new List<OptionData>();
        }

        /// <summary>
        /// Creates a new instance from an id.
        /// </summary>
        /// <param name="id">Device Id (Serialnumber)</param>
        /// <param name="cellId">Cell ID (alias)</param>
        public FullDeviceInfo(string id, string cellId)
            : base(id: id, cellId: cellId)
        {
            Options = new List<OptionData>();
        }

        /// <summary>
        /// Creates a new instance from an id.
        /// </summary>
        /// <param name="id">Device Id (Serialnumber)</param>
        /// <param name="cellId">Cell ID (alias)</param>
        /// <param name="projectId">Project Id.</param>
        /// <param name="projectDeviceId">Name of device inside project. May be null or empty</param>
        public FullDeviceInfo(string id, string cellId, Guid projectId, [CanBeEmpty] string projectDeviceId)
            : base(id: id, cellId: cellId, projectId: projectId, projectDeviceId: projectDeviceId)
        {
            Options = new List<OptionData>();
        }

        /// <summary>
        /// Create a new instance from values for all except the candidate service.
        /// </summary>
        /// <param name="id">Device Id (Serialnumber)</param>
        /// <param name="name">Device description, if it consists of a single line of text in the last changes file.</param>
        /// <param name="cellId">Cell ID (alias)</param>
        /// <param name="cellName">Name of the cell.  May be null or empty</param>
        /// <param name="projectId">Project Id. May be null</param>
        /// <param name="projectName">Verbose Name of project. Can be null or empty</param>
        /// <param name="projectDeviceId">Name of device inside project. May be null or empty</param>
        [UseAsMockUp]
        public FullDeviceInfo(string id, [CanBeEmpty] string name,
                              string cellId, [CanBeEmpty] string cellName,
                              Guid projectId, [CanBeEmpty] string projectName, [CanBeEmpty] string projectDeviceId)
            : base(id, cellId, projectId, projectDeviceId)
        {
            // Name, cellName and projectName must not be null, although empty strings are allowed.
            // The checks run after the base constructor has already run.
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (cellName == null)
                throw new ArgumentNullException(nameof(cellName));
            if (projectName == null)
                throw new ArgumentNullException(nameof(projectName));
            Name = name;
            CellName = cellName;
            CurrentProjectName = projectName;
            Options = new List<OptionData>();
        }

        /// <summary>
        /// Create a new instance from device meta data.
        /// </summary>
        /// <param name="source">meta data to use</param>
        public FullDeviceInfo(DeviceInfo source)
            : base(source)
        {
            // Only Name is reset to empty. All other extended fields stay at their defaults
            // because a plain DeviceInfo does not carry them.
            Name = string.Empty;
            Options = new List<OptionData>();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public FullDeviceInfo(FullDeviceInfo source)
            : base(source)
        {
            // The array is cloned so that the copy and the source do not share cell member ids.
            // The array holds strings, which are immutable, so a shallow clone is enough.
            CellMembers = source.CellMembers != null ? (string[]) source.CellMembers.Clone() : null;
            HostName = source.HostName;
            Description = source.Description;
            Type = source.Type;
            Version = source.Version;
            Manufacturer = source.Manufacturer;
            FirmwareVersion = source.FirmwareVersion;
            FirmwareVersionAppendix = source.FirmwareVersionAppendix;
            FirmwareType = source.FirmwareType;
            Name = source.Name;
            Serialnumber = source.Serialnumber;
            CellName = source.CellName;
            CellDescription = source.CellDescription;
            CurrentProjectName = source.CurrentProjectName;
            CurrentProjectDescription = source.CurrentProjectDescription;
            RoboterType = source.RoboterType;
            RoboterAxesCount = source.RoboterAxesCount;
            ExternalAxesCount = source.ExternalAxesCount;
            // The options are copied item by item, but only Name and Version are carried over. A
            // FullOptionData entry becomes a plain OptionData, and its appendix, dependencies and
            // other fields are dropped.
            Options = new List<OptionData>();
            if ((source.Options != null))
                foreach (var option in source.Options)
                    Options.Add(new OptionData
                                {
                                    Name = option.Name,
                                    Version = option.Version
                                });
        }

        /// <summary>
        /// May contain a description of the cell. Can be null or empty.
        /// </summary>
        [DataMember]
        public string CellDescription
        {
            [ExcludeFromAutomaticTest]
            get { return cellDescription; }
            [ExcludeFromAutomaticTest]
            set { cellDescription = value; }
        }

        /// <summary>
        /// Contains the Ids of all devices in the same cell. Might be null.
        /// </summary>
        [DataMember]
        public string[] CellMembers
        {
            [ExcludeFromAutomaticTest]
            get { return cellMembers; }
            [ExcludeFromAutomaticTest]
            set { cellMembers = value; }
        }

        /// <summary>
        /// Field can contain a name of the cell or can be null or empty.
        /// </summary>
        [DataMember]
        public string CellName
        {
            [ExcludeFromAutomaticTest]
            get { return cellName; }
            [ExcludeFromAutomaticTest]
            set { cellName = value; }
        }

        /// <summary>
        /// May contain a longer time description of the project. Can be empty, but not null.
        /// </summary>
        [DataMember]
        public string CurrentProjectDescription
        {
            [ExcludeFromAutomaticTest]
            get { return currentProjectDescription; }
            [ExcludeFromAutomaticTest]
            set { currentProjectDescription = value; }
        }

        /// <summary>
        /// May contain the name of the project or can be null or empty.
        /// </summary>
        [DataMember]
        public string CurrentProjectName
        {
            [ExcludeFromAutomaticTest]
            get { return currentProjectName; }
            [ExcludeFromAutomaticTest]
            set { currentProjectName = value; }
        }

        /// <summary>
        /// Field can contain a description of the device or be null or empty.
        /// </summary>
        [DataMember]
        public string Description
        {
            [ExcludeFromAutomaticTest]
            get { return description; }
            [ExcludeFromAutomaticTest]
            set { description = value; }
        }

        /// <summary>
        /// Can contain the number of external axes of the attached roboter, or
        /// or can be less than 0 in the case of a simulation device.
        /// </summary>
        [DataMember]
        public int ExternalAxesCount
        {
            [ExcludeFromAutomaticTest]
            get { return externalAxesCount; }
            [ExcludeFromAutomaticTest]
            set { externalAxesCount = value; }
        }

        /// <summary>
        /// The type of the firmware, extracted out of the firmware version.
        /// Default is production
        /// </summary>
        [DataMember]
        public string FirmwareType
        {
            [ExcludeFromAutomaticTest]
            get { return firmwareType; }
            [ExcludeFromAutomaticTest]
            set { firmwareType = value; }
        }

        /// <summary>
        /// Can contain the firmware version on the device or can be null or empty.
        /// </summary>
        [DataMember]
        public string FirmwareVersion
        {
            [ExcludeFromAutomaticTest]
            get { return firmwareVersion; }
            [ExcludeFromAutomaticTest]
            set { firmwareVersion = value; }
        }

        /// <summary>
        /// Field contains the verbose firmware version appendix
        /// </summary>
        [DataMember]
        public string FirmwareVersionAppendix
        {
            [ExcludeFromAutomaticTest]
            get { return firmwareVersionAppendix; }
            [ExcludeFromAutomaticTest]
            set { firmwareVersionAppendix = value; }
        }

        /// <summary>
        /// Field contains the host name in the network. Might be null or empty.
        /// </summary>
        [DataMember]
        public string HostName
        {
            [ExcludeFromAutomaticTest]
            get { return hostName; }
            [ExcludeFromAutomaticTest]
            set { hostName = value; }
        }

        /// <summary>
        /// Group definition/ description of the device. Can contain informations about the hardware (e.g.
        /// 'RemoteControlHost_1.0', 'KRC_C4_Compact').
        /// </summary>
        [DataMember]
        public string Manufacturer
        {
            [ExcludeFromAutomaticTest]
            get { return manufacturer; }
            [ExcludeFromAutomaticTest]
            set { manufacturer = value; }
        }

        /// <summary>
        /// May contain the name (system variable $ROBNAME or OemRoboterName) of the device or can be null or empty.
        /// </summary>
        [DataMember]
        public string Name
        {
            [ExcludeFromAutomaticTest]
            get { return name; }
            [ExcludeFromAutomaticTest]
            set { name = value; }
        }

        /// <summary>
        /// List of installed options. An empty list if there are no installed options.
        /// </summary>
        [DataMember]
        public IList<OptionData> Options
        {
            [ExcludeFromAutomaticTest]
            get { return options; }
            [ExcludeFromAutomaticTest]
            set { options = value; }
        }

        /// <summary>
        /// Optional. Can contain the number of axes that the robot has, or can be less than 0 
        /// e.g. in the case of a simulation device.
        /// </summary>
        [DataMember]
        public int RoboterAxesCount
        {
            [ExcludeFromAutomaticTest]
            get { return roboterAxesCount; }
            [ExcludeFromAutomaticTest]
            set { roboterAxesCount = value; }
        }

        /// <summary>
        /// Can contain a nonempty type description of the Roboter that is connected
        /// to the device.
        /// </summary>
        [DataMember]
        public string RoboterType
        {
            [ExcludeFromAutomaticTest]
            get { return roboterType; }
            [ExcludeFromAutomaticTest]
            set { roboterType = value; }
        }

        /// <summary>
        /// May contain the serial number of the robot or can be empty or null.
        /// </summary>
        [DataMember]
        public string Serialnumber
        {
            [ExcludeFromAutomaticTest]
            get { return serialnumber; }
            [ExcludeFromAutomaticTest]
            set { serialnumber = value; }
        }

        /// <summary>
        /// Can contain an additional description of the type of the device.
        /// E.G. RemoteControlHost.
        /// </summary>
        [DataMember]
        public string Type
        {
            [ExcludeFromAutomaticTest]
            get { return type; }
            [ExcludeFromAutomaticTest]
            set { type = value; }
        }

        /// <summary>
        /// Can contain the software version of the OS on the device, or can be null
        /// or empty.
        /// </summary>
        [DataMember]
        public string Version
        {
            [ExcludeFromAutomaticTest]
            get { return version; }
            [ExcludeFromAutomaticTest]
            set { version = value; }
        }
        /// <summary>
        /// Clones "this" instance
        /// </summary>
        /// <returns>new instance of class FullDeviceInfo</returns>
        public override object Clone()
        {
            return new FullDeviceInfo(this);
        }
        /// <summary>
        /// Transform string in field Version to object Version
        /// </summary>
        /// <returns>converted, non-<see langword="null" /> version of software
        /// if Version is null of empty, a version 0.0.0.0 is returned
        /// </returns>
        public System.Version GetVersion()
        {
            var ver = Version;
            if (string.IsNullOrEmpty( ver ))
                return new System.Version( 0, 0, 0, 0 );
            // A leading "v" or "V" is stripped, so "v1.2.3" parses as 1.2.3. Any other non-numeric
            // text makes the System.Version constructor throw.
            if (ver.StartsWith("v", StringComparison.OrdinalIgnoreCase))
                ver = ver.Substring(1);
            return new System.Version(ver);
        }

        /// <summary>
        /// Constructs a name string from available fields of meta data.
        /// </summary>
        /// <returns>nonempty display name about field content
        /// <list type="bullet">
        /// <item>Name (BaseAddress)</item>
        /// <item>Name (HostName)</item>
        /// <item>Name (Badge)</item>
        /// <item>BadgeId</item>
        /// <item>HostName</item>
        /// </list>
        /// </returns>
        public string GetDisplayName()
        {
            var sb = new StringBuilder();
            // Name "0" is treated as having no name. The fallback order is Name, then HostName,
            // then Id.
            if (!string.IsNullOrEmpty( Name ) && Name != "0")
                sb.Append(Name);
            else if (!string.IsNullOrEmpty( HostName ))
            {
                // At this point sb is always empty, so the parenthesised branch is never reached
                // here. The same holds for the Id case below.
                if (sb.Length == 0)
                    sb.Append( HostName );
                else
                    sb.AppendFormat(" ({0})", HostName);
            }
            else
            {
                Guid ignore;
                // An Id that parses as a Guid is left out of the display name. If nothing else is
                // set and there is no BaseAddress, the result is an empty string.
                if (!string.IsNullOrEmpty( Id ) && ! Guid.TryParse( Id, out ignore ) )
                {
                    if (sb.Length == 0)
                        sb.Append( Id );
                    else
                        sb.AppendFormat(" ({0})", Id);
                }
            }

            if (string.IsNullOrEmpty( BaseAddress ))
                return sb.ToString();
                    
            if (sb.Length == 0)
                sb.Append( BaseAddress );
            else
                sb.AppendFormat(" ({0})", BaseAddress);
            return sb.ToString();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Invariant culture keeps the output the same on every machine's locale. The doubled
            // braces print literal "{" and "}".
            return string.Format(CultureInfo.InvariantCulture, "DeviceDescription {{ ID:{0}, Name:{1}, Serialnumber:{2}, CellName:{3} }}", Id,
                                 Name, Serialnumber, CellName);
        }
    }
}
