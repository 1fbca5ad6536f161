using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// An xml representation of the krcAxes file.
	/// </summary>
	/// <remarks>
	/// Equivalent to XmlKrcAxesFile of mada-configuration-tools.
	/// </remarks>
	public class KrcAxesFile : XmlMadaFile
	{
		/// <summary>
		/// The element.
		/// </summary>
		private readonly XElement element;

		/// <summary>
		/// The version.
		/// </summary>
		private readonly VersionElement version;

		/// <summary>
		/// The axes of the file.
		/// </summary>
		private KrcAxesAxesElement axes;

		/// <summary>
		/// The brake test of the file.
		/// </summary>
		private KrcAxesBrakeTestElement braketest;

		/// <summary>
		/// The measure channels of the file.
		/// </summary>
		private KrcAxesMeasureChannelsElement measurechannels;

		/// <summary>
		/// The model control data of the file.
		/// </summary>
		private KrcAxesModelControlDataElement modelControlData;

		/// <summary>
		/// The sensors of the file.
		/// </summary>
		private KrcAxesSensorsElement sensors;

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcAxesFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path of the file.
		/// </param>
		/// <param name="loader">
		/// The loader for the file.
		/// </param>
		public KrcAxesFile(string path, [NotNull] IMadaFileLoader loader)
			: base(path, loader)
		{
			// The base constructor has already parsed the file, so Root exists here.
			element = Document.Root;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcAxesFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path of the file.
		/// </param>
		/// <param name="stream">
		/// The stream to parse.
		/// </param>
		/// <param name="loader">
		/// The loader for the file.
		/// </param>
		public KrcAxesFile(string path, Stream stream, [NotNull] IMadaFileLoader loader)
			: base(path, stream, loader)
		{
			// Same as the path constructor; children are read lazily through the properties.
			element = Document.Root;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcAxesFile"/> class.
		/// </summary>
		/// <param name="xmlContent">
		/// The xml content to parse.
		/// </param>
		/// <param name="loadChildren">
		/// Further elements should be loaded.
		/// </param>
		internal KrcAxesFile(string xmlContent, bool loadChildren)
			: this(XElement.Parse(xmlContent), loadChildren)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcAxesFile"/> class.
		/// Create a file from version.
		/// </summary>
		/// <param name="version">
		/// The version.
		/// </param>
		/// <param name="fileName">
		/// The file name.
		/// </param>
		/// <param name="krcVersion">
		/// The krc version.
		/// </param>
		internal KrcAxesFile(VersionElement version, string fileName, System.Version krcVersion)
		{
			// The version is kept here and written by CreateDocument; a file read from xml writes the
			// Version element it was read with.
			this.version = version;
			KrcVersion = krcVersion;
			element = CreateRootElement("KRCAxes", fileName, "KRCAxes.xsd");

			// create the child elements
			axes = new KrcAxesAxesElement(new XElement("Axes"));
			measurechannels = new KrcAxesMeasureChannelsElement(new XElement("MeasureChannels"));
			sensors = new KrcAxesSensorsElement(new XElement("Sensors"));
			modelControlData = new KrcAxesModelControlDataElement(new XElement("ModelControlData"));
			// Braketest is only created for KRC 8.4 and later; older versions get no Braketest
			// element.
			if (KrcVersion >= new System.Version(8, 4))
			{
				braketest = new KrcAxesBrakeTestElement(new XElement("Braketest"));
			}

			// The document wraps the new root so CreateDocument can clear and refill it.
			Document = new XDocument(element);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcAxesFile"/> class.
		/// </summary>
		/// <param name="element">
		/// The main xml element.
		/// </param>
		/// <param name="loadChildren">
		/// Gets a value indicating whether child elements should be loaded.
		/// </param>
		private KrcAxesFile(XElement element, [UsedImplicitly] bool loadChildren)
		{
			// version stays unset here, so CreateDocument writes the Version element of the content.
			this.element = element;
			Document = new XDocument(element);
		}

		/// <summary>
		/// Gets the axes of the file.
		/// </summary>
		public KrcAxesAxesElement Axes
		{
			get
			{
				if (axes == null)
				{
					// Creates the wrapper even when the Axes child is missing.
					var xml = element.Element("Axes");
					axes = new KrcAxesAxesElement(xml);
				}

				return axes;
			}
		}

		/// <summary>
		/// Gets the tests for the braking ability of the file.
		/// </summary>
		public KrcAxesBrakeTestElement Braketest
		{
			get
			{
				// Stays null when the file has no Braketest element, which CreateDocument relies
				// on to skip it.
				if ((braketest == null) && element.Element("Braketest") != null)
				{
					braketest = new KrcAxesBrakeTestElement(element.Element("Braketest"));
				}

				return braketest;
			}
		}

		/// <summary>
		/// Gets the measure channels of the file.
		/// </summary>
		public KrcAxesMeasureChannelsElement MeasureChannels
		{
			get
			{
				if (measurechannels == null)
				{
					var xml = element.Element("MeasureChannels");
					measurechannels = new KrcAxesMeasureChannelsElement(xml);
				}

				return measurechannels;
			}
		}

		/// <summary>
		/// Gets the model control data of the file.
		/// </summary>
		[CanBeNull]
		public KrcAxesModelControlDataElement ModelControlData
		{
			get
			{
				if (modelControlData == null)
				{
					var xml = element.Element("ModelControlData");
					// Nothing is cached on a miss, so the lookup repeats on every call until the
					// element exists.
					if (xml == null)
					{
						return null;
					}

					modelControlData = new KrcAxesModelControlDataElement(xml);
				}

				return modelControlData;
			}
		}

		/// <summary>
		/// Gets the sensors of the file.
		/// </summary>
		public KrcAxesSensorsElement Sensors
		{
			get
			{
				if (sensors == null)
				{
					var xml = element.Element("Sensors");
					sensors = new KrcAxesSensorsElement(xml);
				}

				return sensors;
			}
		}

		/// <summary>
		/// Updates the document with the model values.
		/// </summary>
		/// <returns>
		/// The created document.
		/// </returns>
		public override XDocument CreateDocument()
		{
			// The version and the sections are read before the old children are removed, or a file
			// read from xml would look them up after removal and get null.
			var versionElement = version ?? Version;
			var axesElement = Axes;
			var sensorsElement = Sensors;
			var measureChannelsElement = MeasureChannels;
			var braketestElement = Braketest;

			// Removes all children first so the sections are written once, in the fixed order
			// below.
			Document.Root.Elements().Remove();

			// Version
			Document.Root.Add(versionElement.ToXElement());

			// Axes
			Document.Root.Add(axesElement.ToXElement());

			// ModelControlData
			if (modelControlData != null && modelControlData.IsActive)
			{
				Document.Root.Add(ModelControlData.ToXElement());
			}

			// Sensors
			Document.Root.Add(sensorsElement.ToXelement());

			// MeasureChanels
			Document.Root.Add(measureChannelsElement.ToXElement());

			// Braketest (not existing on versions below 8.4)
			if (braketestElement != null)
			{
				Document.Root.Add(braketestElement.ToXElement());
			}

			return Document;
		}
	}
}
