using System.IO;
using System.Xml.Linq;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// Representation of the AdditionalFunctions-file as xml.
	/// </summary>
	/// <remarks>
	/// Equivalent to a class XmlAdditionalFunctions of mada-configuration-tools.
	/// </remarks>
	public class NGCtrlAdditionalFunctionsFile : XmlMadaFile
	{
		/// <summary>
		/// The element.
		/// </summary>
		private readonly XElement element;

		/// <summary>
		/// The model.
		/// </summary>
		private AdditionalCtrlFiles additionalCtrlFiles;

		/// <summary>
		/// Initializes a new instance of the <see cref="NGCtrlAdditionalFunctionsFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path of the file to read.
		/// </param>
		/// <param name="loader">
		/// The reference to the loader. The loader manages the additional loading of files.
		/// </param>
		public NGCtrlAdditionalFunctionsFile(string path, IMadaFileLoader loader)
			: base(path, loader)
		{
			// The base constructor has already parsed the document, so Root is available here.
			element = Document.Root;
			// Must run after element is set, because AdditionalCtrlFiles reads from element.
			LoadChildren();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NGCtrlAdditionalFunctionsFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path of the file to read.
		/// </param>
		/// <param name="stream">
		/// The stream with the content to parse.
		/// </param>
		/// <param name="loader">
		/// The reference to the loader. The loader manages the additional loading of files.
		/// </param>
		public NGCtrlAdditionalFunctionsFile(string path, Stream stream, IMadaFileLoader loader)
			: base(path, stream, loader)
		{
			// Same order as the path constructor: the root must be set before the children are
			// loaded.
			element = Document.Root;
			LoadChildren();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NGCtrlAdditionalFunctionsFile"/> class.
		/// </summary>
		/// <param name="version">
		/// The version of the file.
		/// </param>
		/// <param name="filePath">
		/// The file path.
		/// </param>
		internal NGCtrlAdditionalFunctionsFile(VersionElement version, string filePath)
		{
			// A new file has no AdditionalCtrlFiles element yet, so an empty model is assigned
			// instead of reading one lazily.
			element = CreateRootElement("AdditionalFunctions", filePath, "NGCtrlAdditionalFunctions.xsd");
			AdditionalCtrlFiles = new AdditionalCtrlFiles();
			Version = version;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NGCtrlAdditionalFunctionsFile"/> class.
		/// A protected constructor which parses the document from the given <paramref name="content"/>.
		/// </summary>
		/// <param name="content">
		/// The XML document to parse.
		/// </param>
		/// <param name="version">
		/// The version.
		/// </param>
		internal NGCtrlAdditionalFunctionsFile(string content, VersionElement version)
		{
			// This constructor does not load the referenced user files; TheFile stays unset on
			// every entry.
			Document = XDocument.Parse(content);
			Version = version;
			element = Document.Root;
		}

		/// <summary>
		/// Gets the reference to the user files.
		/// </summary>
		public AdditionalCtrlFiles AdditionalCtrlFiles
		{
			get
			{
				// Built lazily from the AdditionalCtrlFiles child; the result is cached, so later
				// changes to the XML are not picked up.
				if (additionalCtrlFiles == null)
				{
					var xml = element.Element("AdditionalCtrlFiles");
					additionalCtrlFiles = new AdditionalCtrlFiles(xml);
				}

				return additionalCtrlFiles;
			}

			internal set => additionalCtrlFiles = value;
		}

		/// <summary>
		/// Updates the document with the values of the model.
		/// </summary>
		/// <returns>Returns the document.</returns>
		public override XDocument CreateDocument()
		{
			// Wraps the existing root, then clears its children so the version and files are
			// written fresh in a fixed order.
			Document = new XDocument(element);
			Document.Root.Elements().Remove();

			// Version comes first, then the file list; CreateDocument therefore replaces any other
			// children of the root.
			Document.Root.Add(
				Version.ToXElement(),
				AdditionalCtrlFiles.ToXElement());

			return Document;
		}

		/// <summary>
		/// Initializes a reference to the user files.
		/// </summary>
		private void LoadChildren()
		{
			foreach (var cd in AdditionalCtrlFiles.AdditionalCtrlFile)
			{
				// The second argument false is passed to the loader for every referenced user
				// file.
				var file = Loader.AddFile<NGCtrlUserFile>(cd.FileName, false);
				// A null result leaves TheFile unset, so callers must allow for a reference
				// without a loaded file.
				if (file != null)
				{
					cd.TheFile = file;
				}
			}
		}
	}
}
