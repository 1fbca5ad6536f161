using System.Linq;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// A representation of an xml file with AxisConfig, SensorConfig, SupplyConfig and FastMeasuring.
	/// </summary>
	/// <remarks>
	/// Equivalent to XmlNextGenDriveTech of mada-configuration-tools.
	/// </remarks>
	public class NextGenDriveTechFile : XmlMadaFile
	{
		/// <summary>
		/// The element.
		/// </summary>
		private readonly XElement element;

		/// <summary>
		/// The path of the file.
		/// </summary>
		private readonly string filePath;

		/// <summary>
		/// The current axis config of the file.
		/// </summary>
		private AxisConfig axisConfig;

		/// <summary>
		/// The current common config of the file.
		/// </summary>
		private CommonConfig commonconfig;

		/// <summary>
		/// The current fast measuring config of the file.
		/// </summary>
		private FastMeasuring fastmeasuring;

		/// <summary>
		/// The current sensor config of the file.
		/// </summary>
		private SensorConfig sensorconfig;

		/// <summary>
		/// The current supply config of the file.
		/// </summary>
		private SupplyConfig supplyconfig;

		/// <summary>
		/// Initializes a new instance of the <see cref="NextGenDriveTechFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path.
		/// </param>
		/// <param name="loader">
		/// The loader.
		/// </param>
		public NextGenDriveTechFile(string path, IMadaFileLoader loader)
			: base(path, loader)
		{
			// The document is parsed by the base constructor, so the root can be taken here.
			element = Document.Root;
			// Loads the referenced axis, sensor and supply files through the loader, which must be
			// set.
			LoadChildren();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NextGenDriveTechFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path of the file.
		/// </param>
		/// <param name="stream">
		/// The stream of the content of the file.
		/// </param>
		/// <param name="loader">
		/// The file loader of the file.
		/// </param>
		public NextGenDriveTechFile(string path, System.IO.Stream stream, IMadaFileLoader loader)
			: base(path, stream, loader)
		{
			element = Document.Root;
			LoadChildren();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NextGenDriveTechFile"/> class.
		/// </summary>
		/// <param name="xmlContent">
		/// The raw xml-content of the file.
		/// </param>
		/// <param name="loadChildren">
		/// If <c>true</c> all child-elements(the axes) are loaded.
		/// </param>
		internal NextGenDriveTechFile([NotNull] string xmlContent, bool loadChildren)
			: this(XElement.Parse(xmlContent), loadChildren)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NextGenDriveTechFile"/> class.
		/// Create as new document
		/// </summary>
		/// <param name="version">
		/// The DriveTech version.
		/// </param>
		/// <param name="filePath">
		/// The file path in the tree.
		/// </param>
		internal NextGenDriveTechFile(VersionElement version, string filePath) : base(version)
		{
			// Kept so CreateDocument can rebuild a root with the same file path.
			this.filePath = filePath;
			element = CreateRootElement("DriveTech", filePath, "NextGenDriveTech.xsd");

			// A new file starts with empty sections so CreateDocument never reads a missing
			// element.
			AxisConfig = new AxisConfig();
			SensorConfig = new SensorConfig();
			SupplyConfig = new SupplyConfig();
			FastMeasuring = new FastMeasuring();
			CommonConfig = new CommonConfig();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NextGenDriveTechFile"/> class.
		/// </summary>
		/// <param name="element">
		/// The main element for this file.
		/// </param>
		/// <param name="loadChildren">
		/// Does the loading need child elements? 
		/// </param>
		private NextGenDriveTechFile(XElement element, bool loadChildren)
		{
			// The root is kept so LoadChildren and the lazy getters can read from it.
			this.element = element;
			Document = new XDocument(element);
			if (loadChildren)
			{
				LoadChildren();
			}
		}

		/// <summary>
		/// Gets or sets the current axis config of the file.
		/// </summary>
		public AxisConfig AxisConfig
		{
			get
			{
				if (axisConfig == null)
				{
					// The wrapper constructors throw when the child element is missing.
					var xml = element.Element("AxisConfig");
					axisConfig = new AxisConfig(xml);
				}

				return axisConfig;
			}

			set => axisConfig = value;
		}

		/// <summary>
		/// Gets or sets the current common config of the file.
		/// </summary>
		public CommonConfig CommonConfig
		{
			get
			{
				if (commonconfig == null)
				{
					// Only reached when nothing is cached, so an assigned CommonConfig is returned
					// on any version.
					if (KrcVersion < new System.Version("8.3"))
					{
						// Thrown for versions below 8.3, before the element is looked up.
						throw new XmlException("A CommonConfig element only exists in a version 8.3 or higher ");
					}

					var xml = element.Element("CommonConfig");
					commonconfig = new CommonConfig(xml);
				}

				return commonconfig;
			}
			set => commonconfig = value;
		}

		/// <summary>
		/// Gets or sets the current fast measuring config of the file.
		/// </summary>
		public FastMeasuring FastMeasuring
		{
			get
			{
				if (fastmeasuring == null)
				{
					var xml = element.Element("FastMeasuring");
					fastmeasuring = new FastMeasuring(xml);
				}

				return fastmeasuring;
			}

			set => fastmeasuring = value;
		}

		/// <summary>
		/// Gets or sets the current sensor config of the file.
		/// </summary>
		public SensorConfig SensorConfig
		{
			get
			{
				if (sensorconfig == null)
				{
					var xml = element.Element("SensorConfig");
					sensorconfig = new SensorConfig(xml);
				}

				return sensorconfig;
			}

			set => sensorconfig = value;
		}

		/// <summary>
		/// Gets or sets the current supply config of the file.
		/// </summary>
		public SupplyConfig SupplyConfig
		{
			get
			{
				if (supplyconfig == null)
				{
					var xml = element.Element("SupplyConfig");
					supplyconfig = new SupplyConfig(xml);
				}

				return supplyconfig;
			}

			set => supplyconfig = value;
		}

		/// <summary>
		/// Updates of the document with the new content from the current model.
		/// </summary>
		/// <returns>
		/// Returns the updated document.
		/// </returns>
		public override XDocument CreateDocument()
		{
			// Builds a new root each time instead of reusing element, so only the sections below
			// end up in the file.
			Document = new XDocument(CreateRootElement("DriveTech", filePath, "NextGenDriveTech.xsd"));
			Document.Root.Add(
				Version.ToXElement(), 
				AxisConfig.ToXElement(), 
				SensorConfig.ToXElement(), 
				SupplyConfig.ToXElement(Version.Schema.Version, KrcVersion), 
				FastMeasuring.ToXElement());

			// CommonConfig is written for version 8.3 or higher.
			if (KrcVersion >= new System.Version("8.3"))
			{
				// When CommonConfig was never read or set, a default one with SdoPollIntervall 2.0
				// is written.
				Document.Root.Add(commonconfig == null ? new CommonConfig(2.0).ToXElement() : CommonConfig.ToXElement());
			}

			return Document;
		}

		/// <summary>
		/// Gets the xml content (schema version, axis config, sensor config, supply config, fast measuring)
		/// </summary>
		/// <returns>
		/// The xml content of the file as string.
		/// </returns>
		public string GetString()
		{
			// Rebuilds the document on each call and returns its text.
			return CreateDocument().ToString();
		}

		/// <summary>
		/// Initializes the file (reads the child elements of the file).
		/// </summary>
		private void LoadChildren()
		{
			foreach (NextGenAxisElement axisElement in AxisConfig.Axis)
			{
				// Each axis gets its file through the loader, using the file name in its
				// ConfigFile.
				axisElement.AxisFile = Loader.AddFile<AxisFile>(axisElement.ConfigFile);
			}

			foreach (Sensor sensorElement in SensorConfig.Sensor)
			{
				sensorElement.SensorFile = Loader.AddFile<NGSensorFile>(sensorElement.ConfigFile);
			}

			// Supply files are loaded only on the target environment; elsewhere SupplyFile stays
			// unset.
			if (Loader.Context.EnvironmentInfo == EnvironmentInfo.Target)
			{
				foreach (SupplyElement supplyelement in SupplyConfig.Supply)
				{
					supplyelement.SupplyFile = Loader.AddFile<SupplyFile>(supplyelement.ConfigFile);
				}
			}
		}
	}
}
