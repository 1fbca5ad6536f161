using Syritia.Components;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Configuration;

namespace BelneVel.MadaConfiguration.Configuration
{
	[XmlRoot("MadaConfigurationCodegenerationSection")]
	public class MadaConfigurationCodegenerationSection : SyritiaComponentConfiguration
	{
		#region Fields
		/// <summary>
		/// Keep each initializer equal to its DefaultValue. XmlSerializer leaves out an attribute
		/// whose value equals DefaultValue, and on reload the field keeps its initializer, so a
		/// mismatch would change saved values.
		/// </summary>
		private string axisFileNamePattern = "Drive{0}";
		private string couplingGroupNamePattern = "Cg{0}";
		/// <summary>
		/// The {0} placeholder takes a format argument. For example, formatting "M{0}" with 3 gives
		/// "M3".
		/// </summary>
		private string controlFilesNamePattern = "M{0}";
		/// <summary>
		/// This pattern has no placeholder, so formatting it always yields "Slave" whatever the
		/// argument.
		/// </summary>
		private string slaveFileNamePattern = "Slave";
        private string sensorFileNamePattern = "Sensor{0}";
		#endregion

		#region Properties

		/// <summary>
		/// represents the file name pattern as set by the user. Defaults to <c>Drive{0}</c>
		/// )
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("Drive{0}")]
		public string AxisFileNamePattern
		{
			get { return this.axisFileNamePattern; }
			set { this.axisFileNamePattern = value; }
		}

		/// <summary>
		/// represents the file name pattern as set by the user. Defaults to <c>Slave</c>
		/// )
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("Slave")]
		public string SlaveFileNamePattern
		{
			get { return this.slaveFileNamePattern; }
			set { this.slaveFileNamePattern = value; }
		}

		/// <summary>
		/// represents the file name pattern as set by the user. Defaults to <c>M{0}</c>
		/// )
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("M{0}")]
		public string ControlFilesNamePattern
		{
			get { return this.controlFilesNamePattern; }
			set { this.controlFilesNamePattern = value; }
		}

		/// <summary>
		/// represents generating names by axis names
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(false)]
		public bool UseAxisNamePattern
		{
			// An unset bool is false, which matches DefaultValue(false), so a false value is not
			// written to XML.
			get; set;
		}

		/// <summary>
		/// represents putting drives in one file e.g. DRIVES.dat
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(false)]
		public bool ShareDriveFiles
		{
			get; set;
		}

		/// <summary>
		/// represents the file name pattern as set by the user. Defaults to <c>Cg{0}</c>
		/// )
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("Cg{0}")]
		public string CouplingGroupNamePattern
		{
			get { return this.couplingGroupNamePattern; }
			set { this.couplingGroupNamePattern = value; }
		}
        /// <summary>
        /// represents the file name pattern as set by the user. Defaults to <c>Sensor{0}</c>
        /// )
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("Sensor{0}")]
        public string SensorFileNamePattern
        {
            get { return this.sensorFileNamePattern; }
            set { this.sensorFileNamePattern = value; }
        }
		#endregion
	}
}
