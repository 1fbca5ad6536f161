using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.Common.Misc;
using BelneVel.Common.Tracing;
using BelneVel.Common.XmlResources.Base;


namespace BelneVel.Common.XmlResources.Model
{
	/// <summary>
	/// Abstraction for all the resources of an assembly, contained in a KXR file.
	/// </summary>
	[XmlRoot("resources")]
	public class ResourcesElement : ElementBase
	{
		#region Instance fields

		private MetaElement meta;
		private List<ModuleElement> modules;
		private string defaultLanguageCode;
		private string filePath;
		private Dictionary<string, ModuleElement> modulesByName;

		private static XmlSchema kxrSchema;

		#endregion

		#region Instance construction

		/// <summary>
		/// Creates a <see cref="ResourcesElement"/> instance.
		/// </summary>
		public ResourcesElement()
		{
		}

		/// <summary>
		/// Creates a <see cref="ResourcesElement"/> instance.
		/// </summary>
		/// <param name="filePath">
		/// The path of this <see cref="ResourcesElement"/>'s file.
		/// </param>
		public ResourcesElement(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				throw new ArgumentNullException("filePath");
			}

			this.filePath = filePath;
		}

		#endregion

		#region Instance data

		/// <summary>
		/// Gets or sets the default language code of this <see cref="ResourcesElement"/>.
		/// </summary>
		/// <value>
		/// A <see cref="string"/> containing this <see cref="ResourcesElement"/>'s default language code.
		/// </value>
		[XmlAttribute("lang", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string DefaultLanguageCode
		{
			get
			{
				return this.defaultLanguageCode;
			}
			set
			{
				this.defaultLanguageCode = value;
			}
		}

		/// <summary>
		/// Gets or sets the meta information element of this resources element.
		/// </summary>
		/// <value>
		/// A <see cref="Meta"/> with this resources element's meta information.
		/// </value>
		[XmlElement("meta", typeof(MetaElement))]
		public MetaElement Meta
		{
			get
			{
				return this.meta;
			}
			set
			{
				this.meta = value;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="List{ModuleElement}"/> object with the modules
		/// defined in this resources element.
		/// </summary>
		/// <value>
		/// A <see cref="List{ModuleElement}"/> with this resources element's modules.
		/// </value>
		[XmlElement("module", typeof(ModuleElement))]
		public List<ModuleElement> Modules
		{
			get
			{
				return this.modules;
			}
			set
			{
				this.modules = value;
			}
		}

		#endregion

		#region Instance methods

		/// <summary>
		/// Indicates if any meta information are contained.
		/// </summary>
		/// <returns>
		/// <b>true</b> if any meta information are contained.
		/// </returns>
		[XmlIgnore]
		public bool HasMetaInformation
		{
			get
			{
				return this.meta != null;
			}
		}

		/// <summary>
		/// Adds a bounding box to the meta information of this <see cref="ResourcesElement"/>.
		/// </summary>
		/// <param name="box">
		/// The <see cref="BoundingBoxElement"/> to add.
		/// </param>
		public void AddMetaInformationBoundingBox(BoundingBoxElement box)
		{
			if (this.meta == null)
			{
				this.meta = new MetaElement();
				// A newly created meta element must be attached before its own children are
				// attached to it.
				this.meta.OnCreated(this);
			}

			if (this.meta.BoundingBoxes == null)
			{
				this.meta.BoundingBoxes = new BoundingBoxesElement();
				this.meta.BoundingBoxes.OnCreated(this.meta);
			}

			this.meta.BoundingBoxes.AddBoundingBox(box);
		}


		/// <summary>
		/// Indicates if any modules are contained in this <see cref="ResourcesElement"/>.
		/// </summary>
		/// <returns>
		/// <b>true</b> if any modules are contained.
		/// </returns>
		[XmlIgnore]
		public bool HasModules
		{
			get
			{
				return this.modules != null && this.modules.Count > 0;
			}
		}

		/// <summary>
		/// Gets the file path associated with this <see cref="ResourcesElement"/> instance.
		/// </summary>
		/// <value>
		/// The path of the file represented by this instance of a <see cref="ResourcesElement"/>.
		/// </value>
		[XmlIgnore]
		public string FilePath
		{
			get
			{
				return this.filePath;
			}
			set
			{
				this.filePath = value;
			}
		}

		/// <summary>
		/// Returns a module with a certain name.
		/// </summary>
		/// <param name="moduleName">
		/// The name of the module to look for.
		/// </param>
		/// <returns>
		/// The module contained by this <see cref="ResourcesElement"/> instance or <b>null</b>.
		/// </returns>
		public ModuleElement GetModuleByName(string moduleName)
		{
			if (string.IsNullOrEmpty(moduleName))
			{
				throw new ArgumentNullException("moduleName");
			}

			return this.modulesByName != null && this.modulesByName.ContainsKey(moduleName) ?
				this.modulesByName[moduleName] : null;
		}

		/// <summary>
		/// Adds a <see cref="ModuleElement"/> to this <see cref="ResourcesElement"/> object.
		/// </summary>
		/// <param name="module">
		/// The <see cref="ModuleElement"/> to add.
		/// </param>
		/// <exception cref="FileFormatException">
		/// There already exists a module entry with the same name in this KXR file.
		/// </exception>
		public void AddModule(ModuleElement module)
		{
			if (module == null)
			{
				throw new ArgumentNullException("module");
			}

			module.OnCreated(this);
			this.AddModuleToMap(module);

			if (this.modules == null)
			{
				this.modules = new List<ModuleElement>();
			}

			this.modules.Add(module);
		}

		/// <summary>
		/// Removes a <see cref="ModuleElement"/> from this <see cref="ResourcesElement"/> object.
		/// </summary>
		/// <param name="module">
		/// The <see cref="ModuleElement"/> to remove.
		/// </param>
		public void RemoveModule(ModuleElement module)
		{
			if (module == null)
			{
				throw new ArgumentNullException("module");
			}

			if (this.HasModules && this.modules.Contains(module))
			{
				// Map removal comes first by name; names compare case-insensitively, matching how
				// the map was filled.
				this.modulesByName.Remove(module.Name);
				this.modules.Remove(module);
			}
		}


		/// <summary>
		/// Tries to set a common default language across all localized items.
		/// </summary>
		/// <returns>
		/// <b>true</b> if elements in a common default language were found, <b>false</b> if elements
		/// with varying languages were found.
		/// </returns>
		///
		/// <remarks>
		/// This method is meant to help to deduce a default language if all XML elements in a KXR file
		/// stem from the same language and should be factored out to a kind of "inherited" att.
		/// If the method yields <b>false</b> (i.e., more than one language was found) this method
		/// ceases to do its job and leaves the instance unharmed, since the KXR file must have been
		/// written by hand instead of being written by a KXC file.
		/// </remarks>
		public bool TrySetDefaultLanguage()
		{
			IEnumerable<LocalizedElementBase> allLocalizedElements = this.GetAllLocalizedElements(ElementFilter.All);

			string defaultLanguage = null;

			// Elements inheriting the default count with the default's language; without a default
			// they do not block a common language.
			foreach (LocalizedElementBase languageElement in allLocalizedElements)
			{
				string code = string.IsNullOrEmpty(languageElement.LanguageCode) ?
					this.defaultLanguageCode : languageElement.LanguageCode;

				if (!string.IsNullOrEmpty(code))
				{
					if (defaultLanguage == null)
					{
						defaultLanguage = code;
					}
					else if (!Helpers.AreCodesEqual(defaultLanguage, code))
					{
						// As soon as a second, different language appears, nothing is changed and
						// the explicit codes stay in place.
						return false;
					}
				}
			}

			if (defaultLanguage == null)
			{
				// No language at all also yields false, leaving the default untouched.
				return false;
			}

			this.defaultLanguageCode = defaultLanguage;

			foreach (LocalizedElementBase languageElement in allLocalizedElements)
			{
				// Once the default holds the shared language, the per-element codes are cleared so
				// they inherit it when written.
				languageElement.LanguageCode = null;
			}

			return true;
		}

		/// <summary>
		/// Sorts all <see cref="ModuleEntryElementBase"/> elements of all contained modules by their'e
		/// numeric postfixes.
		/// </summary>
		public void Sort()
		{
			if (this.HasModules)
			{
				foreach (ModuleElement module in this.modules)
				{
					// Entries inside each module are sorted before the modules themselves are
					// ordered.
					module.SortElements();
				}

				this.modules.Sort();
			}
		}

		/// <summary>
		/// Recursively removes all descendants that are not only required at resource assembly
		/// generation time.
		/// </summary>
		public void ReduceToRuntimeInformation()
		{
			this.RecReduceToRuntimeInformation();
		}

		/// <summary>
		/// Tightens this <see cref="ResourcesElement"/> instance by removing empty descendants,
		/// settings its default language and sorting all modules and contained module entry
		/// elements.
		/// </summary>
		public void TidyUp()
		{
			// Empty elements are removed first so they cannot block a common default language or
			// take part in sorting.
			this.RemoveEmptyDescendants();
			this.TrySetDefaultLanguage();
			this.Sort();
		}

		/// <summary>
		/// Returns a <see cref="IList{LocalizedElementBase}"/> containing all localized elements
		/// contained within this <see cref="ResourcesElement"/>.
		/// </summary>
		/// <param name="filter">
		/// Specifies which kinds of localized elements should be collected.
		/// </param>
		/// <returns>
		/// A <see cref="IList{T}"/> instance where <b>T</b> is of type
		/// <see cref="LocalizedElementBase"/>, or <b>null</b> if no elements of the specified
		/// kind are contained in this parent element instance.
		/// </returns>
		public IList<LocalizedElementBase> GetAllLocalizedElements(ElementFilter filter)
		{
			List<LocalizedElementBase> elements = new List<LocalizedElementBase>();

			if (this.HasModules)
			{
				foreach (ModuleElement module in this.modules)
				{
					elements.AddRange(module.GetAllLocalizedElements(filter));
				}
			}

			return elements;
		}

		/// <summary>
		/// Returns an <see cref="IEnumerable{string}"/> with all contained languages code for which elements of
		/// the specified kind are translated.
		/// </summary>
		/// <param name="filter">
		/// Flags specifying which kinds of localized elements shall be collected.
		/// </param>
		/// <returns>
		/// An <see cref="IEnumerable{T}"/> instance where <b>T</b> is of type <see cref="string"/>.
		/// </returns>
		public IEnumerable<string> GetContainedLanguages(ElementFilter filter)
		{
			HashSet<string> languages = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

			foreach (LocalizedElementBase element in this.GetAllLocalizedElements(filter))
			{
				string code = element.UsedLanguageCode;

				if (!string.IsNullOrEmpty(code))
				{
					languages.Add(code);
				}
			}

			return languages;
		}

		/// <summary>
		/// Indicates if any text translation is contained.
		/// </summary>
		/// <returns>
		/// <b>true</b> if any text translation is contained.
		/// </returns>
		[XmlIgnore]
		public bool HasTextElements
		{
			get
			{
				return this.GetAllLocalizedElements(ElementFilter.Texts).Count > 0;
			}
		}

		#endregion

		#region I/O

		/// <summary>
		/// Reads a KXR file and returns a new instance of <see cref="ResourcesElement"/> containing its contents.
		/// </summary>
		/// <param name="filePath">
		/// The path of the KXR file to read.
		/// </param>
		/// <param name="validateBySchema">
		/// <b>true</b> if the KXR file shall be validated against the KXF format schema definition.
		/// </param>
		/// <returns>
		/// A new instance of <see cref="ResourcesElement"/> containing the contents of the KXR file or <b>null</b>.
		/// </returns>
		public static ResourcesElement Read(string filePath, bool validateBySchema)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				throw new ArgumentNullException("filePath");
			}

			using (XmlReader reader = XmlReader.Create(filePath, CreateReaderSettings(validateBySchema)))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(ResourcesElement), KxrNamespace);
				ResourcesElement element = (ResourcesElement)serializer.Deserialize(reader);

				element.filePath = filePath;
				// Parent links and the lookup maps are not produced by deserialization; this
				// rebuilds them and throws on duplicate modules, keys or languages.
				element.OnCreated(null);

				return element;
			}
		}

		/// <summary>
		/// Writes this <see cref="ResourcesElement"/> instance to the file represented by <see cref="FilePath"/>.
		/// </summary>
		public void Write()
		{
			if (this.filePath == null)
			{
				throw new InvalidOperationException(@"No filePath attached!");
			}

			XmlWriterSettings settings = new XmlWriterSettings
			{
				Indent = true,
				IndentChars = "   ",
				Encoding = Encoding.UTF8
			};

			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream, settings))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(ResourcesElement));
					XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
					ns.Add("xml", XmlNamespace);

					serializer.Serialize(writer, this, ns);
				}

				// Since XmlSerializer doesn't bother at all setting a default namespace, the
				// generated document is re-read and re-written with the KXR namespace
				// configured as default.

				stream.Seek(0, SeekOrigin.Begin);
				// Re-reading the written bytes lets LINQ to XML set the KXR default namespace,
				// which XmlSerializer does not.
				XDocument document = XDocument.Load(XmlReader.Create(stream));
				XNamespace xmlns = KxrNamespace;

				Helpers.SetDefaultNamespace(document.Root, xmlns);

				document.Save(this.filePath);
			}
		}

		/// <summary>
		/// Checks this <see cref="ResourcesElement"/>'s file for conformance with the
		/// KXR file format in XML SCHEMA version.
		/// </summary>
		/// <exception cref="XmlSchemaException">
		/// The validation against the XML schema definition failed.
		/// </exception>
		public void ValidateBySchema()
		{
			if (this.filePath == null)
			{
				throw new InvalidOperationException(@"No filePath attached!");
			}

			// Reading to the end is the whole validation: the schema-validating reader throws on
			// the first violation.
			using (XmlReader reader = XmlReader.Create(this.filePath, CreateReaderSettings(true)))
			{
				while (reader.Read()) ;
			}
		}

		/// <summary>
		/// Checks this <see cref="ResourcesElement"/>'s file for conformance with the single module KXR file
		/// conventions. If a <see cref="PrettyTraceSource"/> is passed, error messages are logged, otherwise
		/// only the result of the check (fails on the first error) is returned.
		/// </summary>
		/// <param name="trace">
		/// A <see cref="PrettyTraceSource"/> into which error messages shall be logged or <b>null</b>.
		/// </param>
		/// <returns>
		/// <b>true</b> if the KXR file conforms to the single module file conventions (<paramref name="trace"/>
		/// is <b>null</b>), <b>false</b> otherwise. If a <see cref="PrettyTraceSource"/> is provided, the method
		/// returns the result of the check only.
		/// </returns>
		public bool CheckSingleModuleFileConventions(PrettyTraceSource trace)
		{
			if (!this.HasModules)
			{
				if (trace != null)
				{
					trace.WriteLine(TraceEventType.Error, @"No modules are contained in file ""{0}""!", this.FilePath);
				}

				return false;
			}

			bool allRight = true;

			// With a trace every violation is logged and checking continues; without one the first
			// violation returns false at once.
			if (this.Modules.Count != 1)
			{
				if (trace != null)
				{
					trace.WriteLine(TraceEventType.Error, @"The file ""{0}"" contains {1} modules!",
						this.FilePath, this.Modules.Count);

					allRight = false;
				}
				else
				{
					return false;
				}
			}

			foreach (ModuleElement module in this.Modules)
			{
				if (!Helpers.IsValidModuleName(module.Name))
				{
					if (trace != null)
					{
						trace.WriteLine(TraceEventType.Error, @"Invalid module name ""{0}"" in file ""{1}""!",
							module.Name, this.FilePath);

						allRight = false;
					}
					else
					{
						return false;
					}
				}
			}

			string fileName = Path.GetFileNameWithoutExtension(this.FilePath);
			// The last dot separates an optional language suffix, e.g. "Main_x.de" gives name
			// "Main_x" and language "de".
			int moduleExtensionIndex = fileName.LastIndexOf('.');
			string justFileName = moduleExtensionIndex >= 0 ? fileName.Substring(0, moduleExtensionIndex) : fileName;

			// Any further dot left in the name part breaks the naming convention.
			if (justFileName.IndexOf('.') >= 0)
			{
				if (trace != null)
				{
					trace.WriteLine(TraceEventType.Error,
						@"The file name ""{0}"" is invalid because it contains more than one dot!",
						this.FilePath);

					allRight = false;
				}
				else
				{
					return false;
				}
			}
			else
			{
				// The part after the last underscore is ignored, so "Main_x" is compared against
				// module "Main".
				int postfixIndex = justFileName.LastIndexOf('_');
				string moduleName = postfixIndex >= 0 ? justFileName.Substring(0, postfixIndex) : justFileName;
				// Only the first module is compared; a count other than one has already been
				// reported above.
				var module = this.Modules[0];

				if (!string.Equals(module.Name, moduleName, StringComparison.InvariantCultureIgnoreCase))
				{
					if (trace != null)
					{
						trace.WriteLine(TraceEventType.Error,
							@"The module name ""{0}"" in the file name differs from the contained module name ""{1}"" in file ""{2}""!",
							moduleName, module.Name, this.FilePath);

						allRight = false;
					}
					else
					{
						return false;
					}
				}
			}

			string[] languages = this.GetContainedLanguages(ElementFilter.All).ToArray();

			foreach (string language in languages)
			{
				if (!Helpers.IsValidLanguage(language))
				{
					if (trace != null)
					{
						trace.WriteLine(TraceEventType.Error, @"Invalid language ""{0}"" found in file ""{1}""!",
							language, this.FilePath);

						allRight = false;
					}
					else
					{
						return false;
					}
				}
			}

			if (moduleExtensionIndex >= 0)
			{
				string fileNameLanguage = fileName.Substring(moduleExtensionIndex + 1);

				// A language suffix in the file name requires exactly one contained language,
				// equal to that suffix.
				if (languages.Length != 1 || !Helpers.AreCodesEqual(languages[0], fileNameLanguage))
				{
					if (trace != null)
					{
						trace.WriteLine(TraceEventType.Error,
							@"The contained languages ""{0}"" do not match the file name ""{1}""!",
							ArrayHelpers.ArrayToString(languages), this.FilePath);

						allRight = false;
					}
					else
					{
						return false;
					}
				}
			}
			else
			{
				// Without a language suffix every contained language must be a developer language;
				// no languages at all also passes.
				bool isInvariant = true;

				for (int i = 0; isInvariant && i < languages.Length; ++i)
				{
					if (!Helpers.IsDeveloperLanguage(languages[i]))
					{
						isInvariant = false;
					}
				}

				if (!isInvariant)
				{
					if (trace != null)
					{
						trace.WriteLine(TraceEventType.Error,
							@"The contained languages ""{0}"" in file ""{1}"" are not all developer languages!",
							ArrayHelpers.ArrayToString(languages), this.FilePath);

						allRight = false;
					}
					else
					{
						return false;
					}
				}
			}

			return allRight;
		}

		#endregion

		#region Base overrides

		internal override void OnCreated(ElementBase parent)
		{
			base.OnCreated(parent);

			if (this.meta != null)
			{
				this.meta.OnCreated(this);
			}

			if (this.HasModules)
			{
				foreach (ModuleElement module in this.modules)
				{
					module.OnCreated(this);
					// Rebuilding the name map after deserialization also detects duplicate module
					// names in the file.
					this.AddModuleToMap(module);
				}
			}
		}

		internal override void RecReduceToRuntimeInformation()
		{
			this.meta = null;

			if (this.HasModules)
			{
				foreach (var module in this.modules)
				{
					module.RecReduceToRuntimeInformation();
				}
			}
		}

		/// <summary>
		/// Indicates whether the element is contentless and could be saved away.
		/// </summary>
		/// <remarks>
		/// This method is used to get rid of any remaining contentless elements previously filled with
		/// text before saving the element into a XML database.
		/// </remarks>
		/// <value>
		/// <b>true</b> if nothing in the element except the key is filled.
		/// </value>
		public override bool IsEmpty
		{
			get
			{
				return !this.HasMetaInformation && !this.HasModules;
			}
		}

		/// <summary>
		/// Recursively removes all empty descendants.
		/// </summary>
		public override void RemoveEmptyDescendants()
		{
			base.RemoveEmptyDescendants();

			if (this.meta != null)
			{
				this.meta.RemoveEmptyDescendants();

				if (this.meta.IsEmpty)
				{
					this.meta = null;
				}
			}

			if (this.HasModules)
			{
				// A copy is iterated because RemoveModule changes the list.
				foreach (ModuleElement module in this.modules.ToArray())
				{
					module.RemoveEmptyDescendants();

					if (module.IsEmpty)
					{
						this.RemoveModule(module);
					}
				}
			}
		}

		#endregion

		#region Utility

		private void AddModuleToMap(ModuleElement module)
		{
			if (this.modulesByName == null)
			{
				// Module names are unique case-insensitively, so "Main" and "main" count as
				// duplicates.
				this.modulesByName = new Dictionary<string, ModuleElement>(StringComparer.InvariantCultureIgnoreCase);
			}
			else if (this.modulesByName.ContainsKey(module.Name))
			{
				throw new FileFormatException(string.Format(
					@"Duplicate definition of module ""{0}"" in file ""{1}""!",
					module.Name, this.filePath));
			}

			this.modulesByName[module.Name] = module;
		}

		private static XmlSchema KxrSchema
		{
			get
			{
				if (kxrSchema == null)
				{
					// The schema is loaded once from the embedded resource and kept for all later
					// readers.
					using (Stream stream = typeof(ResourcesElement).Assembly.GetManifestResourceStream(
						@"BelneVel.Common.XmlResources.Model.etc.KXR.xsd"))
					{
						kxrSchema = XmlSchema.Read(stream, null);
					}
				}

				return kxrSchema;
			}
		}

		private static XmlReaderSettings CreateReaderSettings(bool validateBySchema)
		{
			XmlReaderSettings settings = new XmlReaderSettings();

			if (validateBySchema)
			{
				settings.Schemas.Add(KxrSchema);
				settings.ValidationType = ValidationType.Schema;
			}
			else
			{
				settings.ValidationType = ValidationType.None;
			}

			return settings;
		}

		#endregion
	}
}
