using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using BelneVel.Common.XmlResources.Base;


namespace BelneVel.Common.XmlResources.Model
{
	/// <summary>
	/// <b>Abstract</b> base class of KXR module entry element types.
	/// </summary>
	public abstract class ModuleEntryElementBase : ElementBase, IComparable<ModuleEntryElementBase>
	{
		#region Instance fields

		private string key;
		private List<TextElement> textElements;
		private List<ParameterInfoElement> parameterInfoElements;
		private List<DescriptionElement> descriptions;
		private Dictionary<string, TextElement> textsByLanguage;
		private Dictionary<string, ParameterInfoElement> parameterInfosByLanguage;
		private Dictionary<string, DescriptionElement> descriptionsByLanguage;

		#endregion

		#region Instance construction

		/// <summary>
		/// Creates a <b>ModuleEntryElementBase</b> instance.
		/// Only to be used from derived classes!
		/// </summary>
		protected ModuleEntryElementBase()
		{
		}

		/// <summary>
		/// Creates a <b>ModuleEntryElementBase</b> instance.
		/// Only to be used from derived classes!
		/// </summary>
		/// <param name="key">
		/// The entry key of this module entry element.
		/// Must be unique within the parent module.
		/// </param>
		protected ModuleEntryElementBase(string key)
		{
			// An empty key is rejected just like a null one, so every constructed entry has a
			// usable key for the maps and sort order.
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentNullException("key");
			}

			this.key = key;
		}

		#endregion

		#region Instance data

		/// <summary>
		/// Gets or sets the resource key.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// An attempt was made to change the read-only property.
		/// </exception>
		/// <value>
		/// A <see cref="string"/> containing the resource key. This value must be unique within the
		/// parent module.
		/// </value>
		[XmlAttribute("key")]
		public string Key
		{
			get
			{
				return this.key;
			}
			set
			{
				// The key can be set once only: the serializer assigns it on a parameterless
				// instance, and any later change would desynchronise the parent module's key-based
				// ordering and lookups.
				if (!string.IsNullOrEmpty(this.key))
				{
					throw new InvalidOperationException(@"Attempt to change immutable property ""Key""!");
				}

				this.key = value;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="List{TextElement}"/> object that holds the translations for
		/// this module entry.
		/// </summary>
		/// <value>
		/// A <see cref="List{TextElement}"/> with this module entry's translations.
		/// </value>
		[XmlElement("text", typeof(TextElement))]
		public List<TextElement> TextElements
		{
			get
			{
				return this.textElements;
			}
			set
			{
				this.textElements = value;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="List{ParameterInfoElement}"/> object that holds
		/// translations for this module entry's parameter descriptions.
		/// </summary>
		/// <value>
		/// A <see cref="List{ParameterInfoElement}"/> with this module entry's parameter
		/// descriptions.
		/// </value>
		[XmlElement("parameterInfo", typeof(ParameterInfoElement))]
		public List<ParameterInfoElement> ParameterInfoElements
		{
			get
			{
				return this.parameterInfoElements;
			}
			set
			{
				this.parameterInfoElements = value;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="List{DescriptionElement}"/> object that holds
		/// translations for this module entry's long description.
		/// </summary>
		/// <value>
		/// A <see cref="List{DescriptionElement}"/> with this module entry's long
		/// description.
		/// </value>
		[XmlElement("description", typeof(DescriptionElement))]
		public List<DescriptionElement> Descriptions
		{
			get
			{
				return this.descriptions;
			}
			set
			{
				this.descriptions = value;
			}
		}

		/// <summary>
		/// Gets the module element directly containing this <b>ModuleEntryElementBase</b>.
		/// </summary>
		/// <value>
		/// A <see cref="ModuleElement"/> parent object containing this
		/// <b>ModuleEntryElementBase</b> object.
		/// </value>
		[XmlIgnore]
		public ModuleElement ParentModule
		{
			get
			{
				return (ModuleElement)this.Parent;
			}
		}

		#endregion

		#region Instance methods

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
				return this.textElements != null && this.textElements.Count > 0;
			}
		}

		/// <summary>
		/// Returns a text translation for a given language.
		/// </summary>
		/// <param name="languageCode">
		/// The language code of the language to look for.
		/// </param>
		/// <returns>
		/// A otherwise corresponding <see cref="TextElement"/> or <b>null</b>.
		/// </returns>
		public TextElement GetTextByLanguage(string languageCode)
		{
			if (string.IsNullOrEmpty(languageCode))
			{
				throw new ArgumentNullException("languageCode");
			}

			// The map is created lazily by the first added text, so a null map simply means no
			// texts and yields null.
			return this.textsByLanguage != null && this.textsByLanguage.ContainsKey(languageCode) ?
				this.textsByLanguage[languageCode] : null;
		}

		/// <summary>
		/// Adds a <see cref="TextElement"/> to this <b>ModuleEntryElementBase</b>.
		/// </summary>
		/// <param name="element">
		/// The <see cref="TextElement"/> to add.
		/// </param>
		/// <exception cref="FileFormatException">
		/// There already exists an other translation of the same for the same module entry element.
		/// </exception>
		public void AddTextElement(TextElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			// Attaching to the parent comes before the map insertion, because the error messages
			// built there read ParentModule and Root.
			element.OnCreated(this);
			// The map insertion runs before the list add, so a missing or duplicate language
			// throws without leaving the element half-added to the list.
			this.AddTextToMap(element);

			if (this.textElements == null)
			{
				this.textElements = new List<TextElement>();
			}

			this.textElements.Add(element);
		}

		/// <summary>
		/// Removes a <see cref="TextElement"/> from this <b>ModuleEntryElementBase</b>.
		/// </summary>
		/// <param name="element">
		/// The <see cref="TextElement"/> to remove.
		/// </param>
		public void RemoveTextElement(TextElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			if (this.HasTextElements && this.textElements.Contains(element))
			{
				// The map entry is removed by the element's current UsedLanguageCode; if that code
				// changed after adding, the old map entry stays behind.
				this.textsByLanguage.Remove(element.UsedLanguageCode);
				this.textElements.Remove(element);
			}
		}

		/// <summary>
		/// Indicates if any text translation is contained with a developer language.
		/// </summary>
		/// <returns>
		/// <b>true</b> if any <see cref="TextElement"/> with a developer language is contained.
		/// </returns>
		[XmlIgnore]
		public bool ContainsTextInDeveloperLanguage
		{
			get
			{
				if (this.HasTextElements)
				{
					foreach (TextElement text in this.textElements)
					{
						if (text.IsDeveloperLanguage)
						{
							return true;
						}
					}
				}

				return false;
			}
		}


		/// <summary>
		/// Indicates if any parameter translation is contained.
		/// </summary>
		/// <returns>
		/// <b>true</b> if any parameter translation is contained.
		/// </returns>
		[XmlIgnore]
		public bool HasParameterInfoElements
		{
			get
			{
				return this.parameterInfoElements != null && this.parameterInfoElements.Count > 0;
			}
		}

		/// <summary>
		/// Returns a <see cref="ParameterInfoElement"/> element for a given language.
		/// </summary>
		/// <param name="index">
		/// The parameter index to look for.
		/// </param>
		/// <param name="languageCode">
		/// The language code of the language to look for.
		/// </param>
		/// <returns>
		/// A otherwise corresponding <see cref="ParameterInfoElement"/> or <b>null</b>.
		/// </returns>
		public ParameterInfoElement GetParameterInfo(int index, string languageCode)
		{
			if (index < 0)
			{
				throw new ArgumentException("index");
			}

			if (string.IsNullOrEmpty(languageCode))
			{
				throw new ArgumentNullException("languageCode");
			}

			if (this.parameterInfosByLanguage != null)
			{
				// Parameter infos are keyed by index and language together, e.g. index 2 in "de"
				// gives "2:de", so each language may hold one info per parameter index.
				string key = MakeParameterInfoKey(index, languageCode);

				// The map is only non-null after a successful add, hence the null check on the
				// map.
				return this.parameterInfosByLanguage.ContainsKey(key) ?
					this.parameterInfosByLanguage[key] : null;
			}

			return null;
		}

		/// <summary>
		/// Adds a <see cref="ParameterInfoElement"/> to this <b>ModuleEntryElementBase</b>.
		/// </summary>
		/// <param name="element">
		/// The <see cref="ParameterInfoElement"/> to add.
		/// </param>
		/// <exception cref="FileFormatException">
		/// There already exists an other translation of the same for the same module entry element.
		/// </exception>
		public void AddParameterInfoElement(ParameterInfoElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			// Same order as for texts: attach first so duplicate errors can name the module and
			// file, then map, then list.
			element.OnCreated(this);
			this.AddParameterInfoToMap(element);

			if (this.parameterInfoElements == null)
			{
				this.parameterInfoElements = new List<ParameterInfoElement>();
			}

			this.parameterInfoElements.Add(element);
		}

		/// <summary>
		/// Removes a <see cref="ParameterInfoElement"/> from this <b>ModuleEntryElementBase</b>.
		/// </summary>
		/// <param name="element">
		/// The <see cref="ParameterInfoElement"/> to remove.
		/// </param>
		public void RemoveParameterInfoElement(ParameterInfoElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			if (this.HasParameterInfoElements && this.parameterInfoElements.Contains(element))
			{
				this.parameterInfosByLanguage.Remove(
					MakeParameterInfoKey(element.Index, element.UsedLanguageCode));

				this.parameterInfoElements.Remove(element);
			}
		}


		/// <summary>
		/// Indicates if any description translation is contained.
		/// </summary>
		/// <returns>
		/// <b>true</b> if any description translation is contained.
		/// </returns>
		[XmlIgnore]
		public bool HasDescriptions
		{
			get
			{
				return this.descriptions != null && this.descriptions.Count > 0;
			}
		}

		/// <summary>
		/// Returns a description translation for a given language.
		/// </summary>
		/// <param name="languageCode">
		/// The language code of the language to look for.
		/// </param>
		/// <returns>
		/// A otherwise corresponding <see cref="DescriptionElement"/> or <b>null</b>.
		/// </returns>
		public DescriptionElement GetDescriptionByLanguage(string languageCode)
		{
			if (string.IsNullOrEmpty(languageCode))
			{
				throw new ArgumentNullException("languageCode");
			}

			return this.descriptionsByLanguage != null && this.descriptionsByLanguage.ContainsKey(languageCode) ?
				this.descriptionsByLanguage[languageCode] : null;
		}

		/// <summary>
		/// Adds a <see cref="DescriptionElement"/> to this <b>ModuleEntryElementBase</b>.
		/// </summary>
		/// <param name="element">
		/// The <see cref="DescriptionElement"/> to add.
		/// </param>
		/// <exception cref="FileFormatException">
		/// There already exists an other translation of the same for the same module entry element.
		/// </exception>
		public void AddDescriptionElement(DescriptionElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			element.OnCreated(this);
			this.AddDescriptionToMap(element);

			if (this.descriptions == null)
			{
				this.descriptions = new List<DescriptionElement>();
			}

			this.descriptions.Add(element);
		}

		/// <summary>
		/// Removes a <see cref="DescriptionElement"/> from this <b>ModuleEntryElementBase</b>.
		/// </summary>
		/// <param name="element">
		/// The <see cref="DescriptionElement"/> to remove.
		/// </param>
		public void RemoveDescriptionElement(DescriptionElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			if (this.HasDescriptions && this.descriptions.Contains(element))
			{
				this.descriptionsByLanguage.Remove(element.UsedLanguageCode);
				this.descriptions.Remove(element);
			}
		}


		/// <summary>
		/// Compares the current instance with another object of the same type and returns an
		/// integer that indicates whether the current instance precedes, follows, or occurs in
		/// the same position in the sort order as the other object.
		/// </summary>
		/// <param name="other">
		/// An object to compare with this instance.
		/// </param>
		/// <returns>
		/// A value that indicates the relative order of the objects being compared. The return
		/// value has these meanings:
		/// Value              Meaning
		/// Less than zero		This instance precedes <paramref name="other"/> in the sort order.
		/// Zero				This instance occurs in the same position in the sort order as
		///						<paramref name="other"/>.
		/// Greater than zero	This instance follows <paramref name="other"/> in the sort order.
		/// </returns>
		public virtual int CompareTo(ModuleEntryElementBase other)
		{
			// Entries without a key, or a null other, compare as equal so sorting never throws on
			// incomplete elements.
			if (other == null || other.key == null || this.key == null)
			{
				return 0;
			}

			// Keys ending in digits sort numerically by that suffix first, e.g. "Text2" before
			// "Text10", although a plain string order would put "Text10" first.
			int thisPostfix = this.GetNumericPostfix();

			// If either key has no numeric suffix, or both suffixes are equal, the comparison
			// falls back to the case-insensitive full key.
			if (thisPostfix >= 0)
			{
				int otherPostfix = other.GetNumericPostfix();

				if (otherPostfix >= 0)
				{
					int comp = thisPostfix.CompareTo(otherPostfix);

					if (comp != 0)
					{
						return comp;
					}
				}
			}

			return string.Compare(this.Key, other.Key, true);
		}

		/// <summary>
		/// Returns a <see cref="IList{LocalizedElementBase}"/> containing all localized elements
		/// contained within this <b>ModuleEntryElementBase</b>.
		/// </summary>
		/// <param name="filter">
		/// Specifies which kinds of localized elements should be collected.
		/// </param>
		/// <returns>
		/// A <see cref="IList{T}"/> instance where <b>T</b> is of type
		/// <see cref="LocalizedElementBase"/>, or <b>null</b> if no elements of the specified
		/// kind are contained in this parent element instance.
		/// </returns>
		public virtual IList<LocalizedElementBase> GetAllLocalizedElements(ElementFilter filter)
		{
			List<LocalizedElementBase> elements = new List<LocalizedElementBase>();

			if (this.HasTextElements && (filter & ElementFilter.Texts) == ElementFilter.Texts)
			{
				foreach (TextElement text in this.TextElements)
				{
					elements.Add(text);
				}
			}

			if (this.HasParameterInfoElements && (filter & ElementFilter.ParameterInfos) == ElementFilter.ParameterInfos)
			{
				foreach (ParameterInfoElement parameterInfo in this.parameterInfoElements)
				{
					elements.Add(parameterInfo);
				}
			}

			if (this.HasDescriptions && (filter & ElementFilter.Descriptions) == ElementFilter.Descriptions)
			{
				foreach (DescriptionElement description in this.descriptions)
				{
					elements.Add(description);
				}
			}

			return elements;
		}

		#endregion

		#region Base overrides

		internal override void OnCreated(ElementBase parent)
		{
			base.OnCreated(parent);

			// A deserialized entry without a key attribute is reported with its module name and
			// file path, since the constructor check never ran for it.
			if (string.IsNullOrEmpty(this.key))
			{
				ModuleElement module = (ModuleElement)this.Parent;

				throw new ArgumentException(string.Format(
					"Key is missing for an element of module \"{0}\" in file \"{1}\"!",
					module.Name, this.Root.FilePath));
			}

			// After deserialization the child lists are filled but the language maps are not;
			// rebuilding them here also detects duplicate languages in the file.
			if (this.HasTextElements)
			{
				foreach (TextElement text in this.textElements)
				{
					text.OnCreated(this);
					this.AddTextToMap(text);
				}
			}

			if (this.HasParameterInfoElements)
			{
				foreach (ParameterInfoElement parameterInfo in this.parameterInfoElements)
				{
					parameterInfo.OnCreated(this);
					this.AddParameterInfoToMap(parameterInfo);
				}
			}

			if (this.HasDescriptions)
			{
				foreach (DescriptionElement description in this.descriptions)
				{
					description.OnCreated(this);
					this.AddDescriptionToMap(description);
				}
			}
		}

		internal override void RecReduceToRuntimeInformation()
		{
			// Parameter infos and descriptions are dropped entirely; only texts remain, each
			// reduced in turn.
			this.parameterInfoElements = null;
			this.parameterInfosByLanguage = null;

			this.descriptions = null;
			this.descriptionsByLanguage = null;

			if (this.HasTextElements)
			{
				foreach (TextElement text in this.textElements)
				{
					text.RecReduceToRuntimeInformation();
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
				return !this.HasTextElements && !this.HasParameterInfoElements && !this.HasDescriptions;
			}
		}

		public override void RemoveEmptyDescendants()
		{
			base.RemoveEmptyDescendants();

			if (this.HasTextElements)
			{
				// ToArray iterates over a copy, because RemoveTextElement changes the list while
				// the loop runs.
				foreach (TextElement text in this.textElements.ToArray())
				{
					// Children are emptied first so that an element whose content was only empty
					// descendants also counts as empty.
					text.RemoveEmptyDescendants();

					if (text.IsEmpty)
					{
						this.RemoveTextElement(text);
					}
				}
			}

			if (this.HasParameterInfoElements)
			{
				foreach (ParameterInfoElement parameterInfo in this.parameterInfoElements.ToArray())
				{
					parameterInfo.RemoveEmptyDescendants();

					if (parameterInfo.IsEmpty)
					{
						this.RemoveParameterInfoElement(parameterInfo);
					}
				}
			}

			if (this.HasDescriptions)
			{
				foreach (DescriptionElement description in this.descriptions.ToArray())
				{
					description.RemoveEmptyDescendants();

					if (description.IsEmpty)
					{
						this.RemoveDescriptionElement(description);
					}
				}
			}
		}

		#endregion

		#region Utility

		private void AddTextToMap(TextElement element)
		{
			string key = element.UsedLanguageCode;

			if (string.IsNullOrEmpty(key))
			{
				throw new FileFormatException(string.Format(
					@"Attribute ""xml:lang"" is missing for text with key ""{0}"" in module ""{1}"" in file ""{2}""!",
					this.Key, this.ParentModule.Name, this.Root.FilePath));
			}

			if (this.textsByLanguage == null)
			{
				// Language codes are compared case-insensitively, so "de" and "DE" count as a
				// duplicate.
				this.textsByLanguage = new Dictionary<string, TextElement>(StringComparer.InvariantCultureIgnoreCase);
			}
			else if (this.textsByLanguage.ContainsKey(key))
			{
				throw new FileFormatException(string.Format(
					@"Duplicate definition of text in language ""{0}"" for key ""{1}"" in module ""{2}"" in file ""{3}""!",
					element.UsedLanguageCode, this.Key, this.ParentModule.Name, this.Root.FilePath));
			}

			this.textsByLanguage[key] = element;
		}

		private void AddParameterInfoToMap(ParameterInfoElement element)
		{
			string key = element.UsedLanguageCode;

			if (string.IsNullOrEmpty(key))
			{
				throw new FileFormatException(string.Format(
					@"Attribute ""xml:lang"" is missing for parameterInfo with key ""{0}"" in module ""{1}"" in file ""{2}""!",
					this.Key, this.ParentModule.Name, this.Root.FilePath));
			}

			// An index of -1 is the unset default of ParameterInfoElement, so a negative index
			// here means the attribute was absent in the file.
			if (element.Index < 0)
			{
				throw new FileFormatException(string.Format(
					@"Attribute ""index"" is missing for parameterInfo with key ""{0}"" in module ""{1}"" in file ""{2}""!",
					this.Key, this.ParentModule.Name, this.Root.FilePath));
			}

			string indexedKey = MakeParameterInfoKey(element.Index, key);

			if (this.parameterInfosByLanguage == null)
			{
				this.parameterInfosByLanguage =
					new Dictionary<string, ParameterInfoElement>(StringComparer.InvariantCultureIgnoreCase);
			}
			else if (this.parameterInfosByLanguage.ContainsKey(indexedKey))
			{
				throw new FileFormatException(string.Format(
					@"Duplicate definition of parameterInfo with index {0} in language ""{1}"" for key ""{2}"" in module ""{3}"" in file ""{4}""!",
					element.Index, element.UsedLanguageCode, this.Key, this.ParentModule.Name, this.Root.FilePath));
			}

			this.parameterInfosByLanguage[indexedKey] = element;
		}

		private static string MakeParameterInfoKey(int index, string languageCode)
		{
			return string.Format("{0}:{1}", index, languageCode);
		}

		private void AddDescriptionToMap(DescriptionElement element)
		{
			string key = element.UsedLanguageCode;

			if (string.IsNullOrEmpty(key))
			{
				throw new FileFormatException(string.Format(
					@"Attribute ""xml:lang"" is missing for description with key ""{0}"" in module ""{1}"" in file ""{2}""!",
					this.Key, this.ParentModule.Name, this.Root.FilePath));
			}

			if (this.descriptionsByLanguage == null)
			{
				this.descriptionsByLanguage =
					new Dictionary<string, DescriptionElement>(StringComparer.InvariantCultureIgnoreCase);
			}
			else if (this.descriptionsByLanguage.ContainsKey(key))
			{
				throw new FileFormatException(string.Format(
					@"Duplicate definition of description in language ""{0}"" for key ""{1}"" in module ""{2}"" in file ""{3}""!",
					element.UsedLanguageCode, this.Key, this.ParentModule.Name, this.Root.FilePath));
			}

			this.descriptionsByLanguage[key] = element;
		}

		private int GetNumericPostfix()
		{
			if (!string.IsNullOrEmpty(this.key))
			{
				// Walks back over trailing digits; for "Label15" the digit run starts at 5 and
				// parses to 15.
				int index = this.key.Length - 1;

				while (index >= 0 && char.IsDigit(this.key[index]))
				{
					--index;
				}

				int startIndex = index + 1;
				index = startIndex;

				int key;
				// A key with no trailing digits yields -1, as does a digit run too long for int,
				// since TryParse then fails.
				if (startIndex < this.key.Length && int.TryParse(this.key.Substring(index), out key))
				{
					return key;
				}
			}

			return -1;
		}

		#endregion
	}
}
