using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// The Ctrl.xml file.
	/// </summary>
	/// <remarks>
	/// Equivalent to XmlCtrlFile of mada-configuration-tools.
	/// </remarks>
	public class NGCtrlFile : XmlMadaFile
	{
		/// <summary>
		/// The current xml element.
		/// </summary>
		private readonly XElement element;

		/// <summary>
		/// The controller.
		/// </summary>
		private Controller controller;

		/// <summary>
		/// The default controller.
		/// </summary>
		private DefaultController defaultController;

		/// <summary>
		/// The globalParemters.
		/// </summary>
		private IList<GlobalParameter> globalParameters;

		/// <summary>
		/// The machine.
		/// </summary>
		private Machine machine;

		/// <summary>
		/// The parameters.
		/// </summary>
		private IList<Parameter> parameters;

		/// <summary>
		/// Initializes a new instance of the <see cref="NGCtrlFile"/> class.
		/// </summary>
		/// <param name="version">
		/// The version of the current schema file.
		/// </param>
		/// <param name="filePath">
		/// The file path.
		/// </param>
		public NGCtrlFile(VersionElement version, string filePath)
			: base(version)
		{
			// A new file starts with empty Machine and Controller elements so CreateDocument can
			// write them without a loaded document.
			element = CreateRootElement("CtrlParam", filePath, "NGCtrl.xsd");

			machine = new Machine(new XElement("Machine"));
			controller = new Controller(new XElement("Controller"));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NGCtrlFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path of the file to read.
		/// </param>
		/// <param name="loader">
		/// The reference to the loader. The loader manages the additional loading of files.
		/// </param>
		public NGCtrlFile(string path, IMadaFileLoader loader): base(path, loader)
		{
			element = new XElement(Document.Root.Name, Document.Root.Attributes());
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NGCtrlFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path of the file.
		/// </param>
		/// <param name="stream">
		/// The stream with the content of the file.
		/// </param>
		/// <param name="loader">
		/// The reference to the loader. The loader manages the additional loading of files.
		/// </param>
		public NGCtrlFile(string path, System.IO.Stream stream, IMadaFileLoader loader):base(path, stream, loader)
		{
			element = new XElement(Document.Root.Name, Document.Root.Attributes());
		}

		/// <summary>
		/// Gets the controller for the section zip _configuration_ _library_ device _ctrl.
		/// </summary>
		/// <returns>Returns the section.</returns>
		public Controller Controller
		{
			get
			{
				if (controller == null)
				{
					// Takes the first Controller anywhere in the document; later ones are ignored,
					// and a missing one yields null.
					var element = Document.Descendants("Controller").FirstOrDefault();
					if (element != null)
					{
						controller = new Controller(element);
					}
				}

				return controller;
			}
		}

		/// <summary>
		/// Gets the default parameter for the controller for the section zip _configuration_ _library_ device _ctrl.
		/// </summary>
		public DefaultController DefaultController
		{
			get
			{
				// Checked before the cache, so the property throws for 8.3 and above even if a
				// value was cached earlier.
				if (KrcVersion >= new System.Version("8.3"))
				{
					throw new XmlException("The DefaultController element is only supported until the version 8.2.");
				}

				if (defaultController == null)
				{
					// Returns null when the document holds no DefaultController element.
					var element = Document.Descendants("DefaultController").FirstOrDefault();
					if (element != null)
					{
						defaultController = new DefaultController(element);
					}
				}

				return defaultController;
			}
		}

		/// <summary>
		/// Gets the global variables of the section zip _configuration_ _library_ device _ctrl.
		/// </summary>
		public IList<GlobalParameter> GlobalParameters
		{
			get
			{
				if (globalParameters == null)
				{
					// An empty list is cached when Document is null, so a document assigned later
					// is not read by this property.
					globalParameters = new List<GlobalParameter>();
					if (Document != null)
					{
						// Descendants searches the whole tree, so GlobalParameter elements at any
						// depth are collected in document order.
						foreach (XElement loadValuesXml in Document.Descendants("GlobalParameter"))
						{
							if (loadValuesXml != null)
							{
								var value = new GlobalParameter(loadValuesXml);
								globalParameters.Add(value);
							}
						}
					}
				}

				return globalParameters;
			}
		}

		/// <summary>
		/// Gets the machine for the section zip _configuration_ _library_ device _ctrl.
		/// </summary>
		/// <returns>Returns the section.</returns>
		public Machine Machine
		{
			get
			{
				if (machine == null)
				{
					var element = Document.Descendants("Machine").FirstOrDefault();
					if (element != null)
					{
						machine = new Machine(element);
					}
				}

				return machine;
			}
		}

		/// <summary>
		/// Gets the parameters of the section zip _configuration_ _library_ device _ctrl.
		/// </summary>
		public IList<Parameter> Parameters
		{
			get
			{
				if (parameters == null)
				{
					// Same caching rule as GlobalParameters: the list is built once and an absent
					// document gives an empty list.
					parameters = new List<Parameter>();
					if (Document != null)
					{
						foreach (XElement element in Document.Descendants("Parameter"))
						{
							if (element != null)
							{
								var parameter = new Parameter(element);
								parameters.Add(parameter);
							}
						}
					}
				}

				return parameters;
			}
		}

		/// <summary>
		/// Updates the document with the values of the model.
		/// </summary>
		/// <returns>Returns the document.</returns>
		public override XDocument CreateDocument()
		{
			// Unlike other files, the root children are not cleared first, so calling this twice
			// appends the sections again.
			// The sections and the version are read from the current document before it is replaced.
			var version = Version;
			machine = Machine;
			controller = Controller;
			globalParameters = GlobalParameters;
			parameters = Parameters;
			Document = new XDocument(element);

			// Version
			element.Add(version.ToXElement());

			// Machine
			element.Add(Machine.ToXElement());

			// Controller
			element.Add(Controller.ToXElement());

			// GlobalParameters
			element.Add(GlobalParameters.Select(
				p =>
					{
						return p.ToXElement();
					}));

			// Parameters
			element.Add(Parameters.Select(
				p =>
					{
						return p.ToXElement();
					}));

			return Document;
		}
	}
}
