/*
 * Models an XML resource file as a tree of serializable elements: modules hold keyed entries,
 * messages hold per-language cause, effect and remedy texts, and a meta element holds keyed
 * bounding boxes. After XmlSerializer fills the lists, each container's OnCreated sets its
 * children's parent links and builds the case-insensitive lookup maps, so key and language lookups
 * return null before that runs. Add and Remove methods keep each list and its map in step. Root
 * climbs parent links to reach the file path and default language, RemoveEmptyDescendants prunes
 * bottom-up, and RecReduceToRuntimeInformation strips message details.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BelneVel.Common.XmlResources.Base;

namespace BelneVel.Common.XmlResources.Model
{
	/// <summary>
	/// Base of the elements in this tree: holds the parent link and the hooks that containers
	/// override to recurse into their children.
	/// </summary>
	public abstract class ElementBase
	{
		protected const string KxrNamespace = "http://www.robotics.example/schemas/kxr/2009";
		protected const string XmlNamespace = "http://www.w3.org/XML/1998/namespace";

		/// <summary>
		/// Set only through OnCreated; there is no setter, so an element is attached solely by its
		/// container.
		/// </summary>
		private ElementBase parent;


		protected ElementBase()
		{
		}


		[XmlIgnore]
		public ElementBase Parent
		{
			get { return parent; }
		}


		[XmlIgnore]
		public ResourcesElement Root
		{
			get
			{
				// Walks up to the topmost ancestor; the result is null when that ancestor is not a
				// ResourcesElement, such as for an element that is not yet attached.
				ElementBase p = this;
				while (p.Parent != null)
					p = p.Parent;
				return p as ResourcesElement;
			}
		}


		[XmlIgnore]
		public bool IsOwned
		{
			get { return parent != null; }
		}


		/// <summary>
		/// Containers call this on each child, both for children created by deserialization and for
		/// ones added later; overrides call the base first so Root resolves before they register
		/// their own children.
		/// </summary>
		internal virtual void OnCreated(ElementBase parent)
		{
			this.parent = parent;
		}


		/// <summary>
		/// Does nothing here; overrides strip data not needed at runtime and recurse into their
		/// children.
		/// </summary>
		internal virtual void RecReduceToRuntimeInformation()
		{
		}


		/// <summary>
		/// Overrides recurse first and then drop children whose IsEmpty is true, so pruning happens
		/// bottom-up.
		/// </summary>
		public virtual void RemoveEmptyDescendants()
		{
		}


		public abstract bool IsEmpty { get; }
	}


	/// <summary>
	/// A named group of entries, ordered against other modules by name through CompareTo; entries
	/// sit in a list for serialization and in a key map for lookup.
	/// </summary>
	public class ModuleElement : ElementBase, IComparable<ModuleElement>
	{
		private string name;
		private string shortcut;
		private List<ModuleEntryElementBase> elements;
		/// <summary>
		/// Case-insensitive key map built by OnCreated and AddElement; for example keys "Start" and
		/// "START" count as duplicates.
		/// </summary>
		private Dictionary<string, ModuleEntryElementBase> elementsByKey;
		

		public ModuleElement()
		{
		}


		public ModuleElement(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			this.name = name;
		}


		[XmlAttribute("name")]
		public string Name
		{
			get { return name; }
			set
			{
				// Assignment is allowed only while the name is null or empty; once set, even
				// assigning the same value throws.
				if (!string.IsNullOrEmpty(name))
					throw new InvalidOperationException("Attempt to change immutable property \"Name\"!");
				name = value;
			}
		}


		[XmlAttribute("shortcut")]
		public string Shortcut
		{
			get { return shortcut; }
			set { shortcut = value; }
		}


		/// <summary>
		/// XmlSerializer picks the concrete type from the element name: uiText gives UiTextElement,
		/// message gives MessageElement. Assigning this list directly does not update the key map.
		/// </summary>
		[XmlElement("uiText", typeof(UiTextElement))]
		[XmlElement("message", typeof(MessageElement))]
		public List<ModuleEntryElementBase> Elements
		{
			get { return elements; }
			set { elements = value; }
		}


		public bool HasElements
		{
			get { return elements != null && elements.Count > 0; }
		}


		public ModuleEntryElementBase GetElementByKey(string key)
		{
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");
			// Returns null until OnCreated or AddElement has filled the map, even if the list
			// already holds the entry.
			if (elementsByKey != null && elementsByKey.ContainsKey(key))
				return elementsByKey[key];
			return null;
		}


		public void AddElement(ModuleEntryElementBase element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			// Attached first so the entry's Root resolves; the map is updated before the list, so
			// on a duplicate key the exception leaves the list unchanged.
			element.OnCreated(this);
			AddElementToMap(element);
			if (elements == null)
				elements = new List<ModuleEntryElementBase>();
			elements.Add(element);
		}


		public void RemoveElement(ModuleEntryElementBase element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			// Nothing happens when the entry is not in the list; the map entry removed is the one
			// under the entry's current Key.
			if (HasElements && elements.Contains(element))
			{
				elementsByKey.Remove(element.Key);
				elements.Remove(element);
			}
		}


		public void SortElements()
		{
			if (HasElements)
				elements.Sort();
		}


		public IList<LocalizedElementBase> GetAllLocalizedElements(ElementFilter filter)
		{
			List<LocalizedElementBase> localizedElements = new List<LocalizedElementBase>();
			if (HasElements)
				foreach (ModuleEntryElementBase element in elements)
					localizedElements.AddRange(element.GetAllLocalizedElements(filter));
			return localizedElements;
		}


		public int CompareTo(ModuleElement other)
		{
			// A missing name on either side compares as equal (0); otherwise names use the
			// culture-sensitive string CompareTo.
			if (other == null || other.name == null || name == null)
				return 0;
			return name.CompareTo(other.name);
		}


		internal override void OnCreated(ElementBase parent)
		{
			base.OnCreated(parent);
			// Checked after the base call because the message reads Root.FilePath, which needs the
			// parent link.
			if (string.IsNullOrEmpty(name))
				throw new ArgumentException(string.Format("Module name is missing in file \"{0}\"!", Root.FilePath));
			if (HasElements)
				foreach (ModuleEntryElementBase element in elements)
				{
					// Each deserialized entry is attached before it is mapped, so a duplicate-key
					// message can resolve the file path.
					element.OnCreated(this);
					AddElementToMap(element);
				}
		}


		internal override void RecReduceToRuntimeInformation()
		{
			if (HasElements)
				foreach (ModuleEntryElementBase element in elements)
					element.RecReduceToRuntimeInformation();
		}


		public override bool IsEmpty
		{
			get { return !HasElements; }
		}


		public override void RemoveEmptyDescendants()
		{
			base.RemoveEmptyDescendants();
			// Iterates over a copy because RemoveElement changes the list, which would make the
			// list's enumerator throw.
			if (HasElements)
				foreach (ModuleEntryElementBase element in elements.ToArray())
				{
					element.RemoveEmptyDescendants();
					if (element.IsEmpty)
						RemoveElement(element);
				}
		}


		private void AddElementToMap(ModuleEntryElementBase element)
		{
			// A new map starts empty, so the duplicate check only runs from the second entry on;
			// each Key must be unique ignoring case.
			if (elementsByKey == null)
				elementsByKey  = new Dictionary<string, ModuleEntryElementBase>(StringComparer.InvariantCultureIgnoreCase);
			else if (elementsByKey.ContainsKey(element.Key))
				throw new FileFormatException(string.Format("Duplicate definition of key \"{0}\" in module \"{1}\" in file \"{2}\"!", element.Key, Name, Root.FilePath));
			elementsByKey[element.Key] = element;
		}
	}


	/// <summary>
	/// A keyed message with optional number, type and handling attributes and one info element per
	/// language; a number of zero and Unknown enum values mean absent.
	/// </summary>
	public class MessageElement : ModuleEntryElementBase
	{
		private int messageNumber;
		private string followingMessageKey;
		private string developer;
		private List<MessageInfoElement> messageInfos;
		/// <summary>
		/// Keyed by UsedLanguageCode ignoring case, so an info without xml:lang is filed under the
		/// root's default language.
		/// </summary>
		private Dictionary<string, MessageInfoElement> messageInfosByLanguage;
		private MessageType messageType = MessageType.Unknown;
		private StopAction stopAction = StopAction.Unknown;
		private SignalHandling signalHandling = SignalHandling.Unknown;
		private Blocking blocking = Blocking.Unknown;


		public MessageElement()
		{
		}


		public MessageElement(string key) : base(key)
		{
		}


		[XmlAttribute("number")]
		public string MessageNumberString
		{
			get
			{
				// A number of zero or less is returned as null, which makes XmlSerializer omit the
				// attribute; e.g. 0 gives no number attribute, 42 gives "42".
				if (messageNumber <= 0)
					return null;
				return messageNumber.ToString();
			}
			set { messageNumber = Helpers.ParseInt(value, 0); }
		}


		[XmlAttribute("type")]
		public string MessageTypeString
		{
			get
			{
				// Same pattern for each enum attribute: Unknown is returned as null so the
				// attribute is left out, and the setter parses with Unknown as the fallback
				// argument.
				if (messageType == MessageType.Unknown)
					return null;
				return messageType.ToString();
			}
			set { messageType = Helpers.ParseEnum(value, MessageType.Unknown); }
		}


		[XmlAttribute("stopAction")]
		public string StopActionString
		{
			get
			{
				if (stopAction == StopAction.Unknown)
					return null;
				return stopAction.ToString();
			}
			set { stopAction = Helpers.ParseEnum(value, StopAction.Unknown); }
		}


		[XmlAttribute("signalHandling")]
		public string SignalHandlingString
		{
			get
			{
				if (signalHandling == SignalHandling.Unknown)
					return null;
				return signalHandling.ToString();
			}
			set { signalHandling = Helpers.ParseEnum(value, SignalHandling.Unknown); }
		}


		[XmlAttribute("blocking")]
		public string BlockingString
		{
			get
			{
				if (blocking == Blocking.Unknown)
					return null;
				return blocking.ToString();
			}
			set { blocking = Helpers.ParseEnum(value, Blocking.Unknown); }
		}


		[XmlAttribute("followingMessage")]
		public string FollowingMessageKey
		{
			get { return followingMessageKey; }
			set { followingMessageKey = value; }
		}


		[XmlAttribute("developer")]
		public string Developer
		{
			get { return developer; }
			set { developer = value; }
		}


		[XmlElement("messageInfo", typeof(MessageInfoElement))]
		public List<MessageInfoElement> MessageInfos
		{
			get { return messageInfos; }
			set { messageInfos = value; }
		}


		[XmlIgnore]
		public int MessageNumber
		{
			get { return messageNumber; }
			set { messageNumber = value; }
		}


		[XmlIgnore]
		public MessageType MessageType
		{
			get { return messageType; }
			set { messageType = value; }
		}


		[XmlIgnore]
		public StopAction StopAction
		{
			get { return stopAction; }
			set { stopAction = value; }
		}


		[XmlIgnore]
		public SignalHandling SignalHandling
		{
			get { return signalHandling; }
			set { signalHandling = value; }
		}


		[XmlIgnore]
		public Blocking Blocking
		{
			get { return blocking; }
			set { blocking = value; }
		}


		[XmlIgnore]
		public bool HasMessageInfos
		{
			get { return messageInfos != null && messageInfos.Count > 0; }
		}


		public MessageInfoElement GetMessageInfoByLanguage(string languageCode)
		{
			if (string.IsNullOrEmpty(languageCode))
				throw new ArgumentNullException("languageCode");
			// Lookup ignores case and returns null until OnCreated or AddMessageInfo has filled
			// the map.
			if (messageInfosByLanguage != null && messageInfosByLanguage.ContainsKey(languageCode))
				return messageInfosByLanguage[languageCode];
			return null;
		}


		public void AddMessageInfo(MessageInfoElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			// Attached before mapping, because UsedLanguageCode falls back to the root's default
			// language and duplicate errors read the parent module's name and file path.
			element.OnCreated(this);
			AddMessageInfoToMap(element);
			if (messageInfos == null)
				messageInfos = new List<MessageInfoElement>();
			messageInfos.Add(element);
		}


		public void RemoveMessageInfo(MessageInfoElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (HasMessageInfos && messageInfos.Contains(element))
			{
				// Removes under the current UsedLanguageCode, which for an info without its own
				// code depends on the root's default language.
				messageInfosByLanguage.Remove(element.UsedLanguageCode);
				messageInfos.Remove(element);
			}
		}


		public override IList<LocalizedElementBase> GetAllLocalizedElements(ElementFilter filter)
		{
			IList<LocalizedElementBase> localizedElements = base.GetAllLocalizedElements(filter);
			// Infos are appended after whatever the base collected, and only when the filter
			// includes the MessageInfos flag; a filter without that flag yields just the base
			// result.
			if (HasMessageInfos && (filter & ElementFilter.MessageInfos) == ElementFilter.MessageInfos)
				foreach (MessageInfoElement element in messageInfos)
					localizedElements.Add(element);
			return localizedElements;
		}


		internal override void OnCreated(ElementBase parent)
		{
			base.OnCreated(parent);
			if (HasMessageInfos)
				foreach (MessageInfoElement element in messageInfos)
				{
					// The base runs first so this message has its parent; each info is then
					// attached and mapped by language.
					element.OnCreated(this);
					AddMessageInfoToMap(element);
				}
		}


		internal override void RecReduceToRuntimeInformation()
		{
			base.RecReduceToRuntimeInformation();
			// ContainsTextInDeveloperLanguage is read after the base reduction; when it is false
			// the number and type are cleared as well, otherwise they are the only message
			// attributes kept.
			if (!ContainsTextInDeveloperLanguage)
			{
				messageNumber = 0;
				messageType = MessageType.Unknown;
			}
			signalHandling = SignalHandling.Unknown;
			stopAction = StopAction.Unknown;
			blocking = Blocking.Unknown;
			followingMessageKey = null;
			developer = null;
			// List and map are cleared together so lookups and HasMessageInfos agree.
			messageInfos = null;
			messageInfosByLanguage = null;
		}


		public override bool IsEmpty
		{
			get
			{
				// Empty only when the inherited part is empty, there are no infos and every
				// attribute is at its absent value; a positive number alone keeps the message.
				return base.IsEmpty && !HasMessageInfos && messageNumber <= 0 && messageType == MessageType.Unknown && signalHandling == SignalHandling.Unknown && stopAction == StopAction.Unknown && blocking == Blocking.Unknown && string.IsNullOrEmpty(followingMessageKey) && string.IsNullOrEmpty(developer);
			}
		}


		public override void RemoveEmptyDescendants()
		{
			base.RemoveEmptyDescendants();
			if (HasMessageInfos)
				foreach (MessageInfoElement element in messageInfos.ToArray())
				{
					element.RemoveEmptyDescendants();
					if (element.IsEmpty)
						RemoveMessageInfo(element);
				}
		}


		private void AddMessageInfoToMap(MessageInfoElement element)
		{
			// With default language en, an info with xml:lang="EN" and one with no code both map
			// to en, so the second throws a FileFormatException.
			if (messageInfosByLanguage == null)
				messageInfosByLanguage  = new Dictionary<string, MessageInfoElement>(StringComparer.InvariantCultureIgnoreCase);
			else if (messageInfosByLanguage.ContainsKey(element.UsedLanguageCode))
				throw new FileFormatException(string.Format("Duplicate definition of messageInfo in language \"{0}\" for key \"{1}\" in module \"{2}\" in file \"{3}\"!", element.UsedLanguageCode, Key, ParentModule.Name, Root.FilePath));
			messageInfosByLanguage[element.UsedLanguageCode] = element;
		}
	}


	/// <summary>
	/// Adds an xml:lang code that, when absent, is resolved through the root's default language.
	/// </summary>
	public abstract class LocalizedElementBase : ElementBase
	{
		private string languageCode;

		protected LocalizedElementBase()
		{
		}

		protected LocalizedElementBase(string languageCode)
		{
			if (string.IsNullOrEmpty(languageCode))
				throw new ArgumentNullException("languageCode");
			LanguageCode = languageCode;
		}


		[XmlAttribute("lang", Namespace=XmlNamespace)]
		public string LanguageCode
		{
			get { return languageCode; }
			set
			{
				// The code can be set while empty; after that the only change allowed is clearing
				// it to null when it equals the default language. With default en: en to null
				// passes, en to de throws, de to null throws.
				if (!string.IsNullOrEmpty(languageCode) && (value != null || !IsDefaultLanguage))
					throw new InvalidOperationException("Attempt to change immutable property \"LanguageCode\"!");
				languageCode = value;
			}
		}
		
		
		[XmlIgnore]
		public string UsedLanguageCode
		{
			get
			{
				// Falls back to the default language, which is null when the element is not
				// attached under a ResourcesElement.
				if (!string.IsNullOrEmpty(languageCode))
					return languageCode;
				return DefaultLanguageCode;
			}
		}
		
		
		[XmlIgnore]
		public string DefaultLanguageCode
		{
			get
			{
				ResourcesElement root = Root;
				if (root == null)
					return null;
				return root.DefaultLanguageCode;
			}
		}
		
		
		[XmlIgnore]
		public bool IsDefaultLanguage
		{
			// Compared through Helpers.AreCodesEqual; false when either code is missing, including
			// before the element is attached.
			get { return !string.IsNullOrEmpty(languageCode) && !string.IsNullOrEmpty(DefaultLanguageCode) && Helpers.AreCodesEqual(languageCode, DefaultLanguageCode); }
		}
		
		
		[XmlIgnore]
		public bool IsDeveloperLanguage
		{
			get { return !string.IsNullOrEmpty(languageCode) && Helpers.IsDeveloperLanguage(languageCode); }
		}
	}

	/// <summary>
	/// Holds cause, effect and remedy texts for one language in a map keyed by MessageInfoKind.
	/// </summary>
	public class MessageInfoElement : LocalizedElementBase
	{
		private Dictionary<MessageInfoKind, string> infos = new Dictionary<MessageInfoKind, string>();

		public MessageInfoElement()
		{
		}


		public MessageInfoElement(string languageCode) : base(languageCode)
		{
		}


		[XmlElement("cause")]
		public string Cause
		{
			// An unset kind returns null, which makes XmlSerializer skip the child element.
			get { return GetInfo(MessageInfoKind.Cause); }
			set { SetInfo(MessageInfoKind.Cause, value); }
		}

		[XmlElement("effect")]
		public string Effect
		{
			get { return GetInfo(MessageInfoKind.Effect); }
			set { SetInfo(MessageInfoKind.Effect, value); }
		}

		[XmlElement("remedy")]
		public string Remedy
		{
			get { return GetInfo(MessageInfoKind.Remedy); }
			set { SetInfo(MessageInfoKind.Remedy, value); }
		}


		public string GetInfo(MessageInfoKind kind)
		{
			if (! infos.ContainsKey(kind))
				return null;
			return infos[kind];
		}


		public void SetInfo(MessageInfoKind kind, string value)
		{
			// Null removes the kind so GetInfo returns null; an empty string is stored but still
			// counts as empty for IsEmpty.
			if (value == null)
				infos.Remove(kind);
			else
				infos[kind] = value;
		}


		public override bool IsEmpty
		{
			get
			{
				// Checks every MessageInfoKind value, so a kind with no XML property still counts
				// if it was set through SetInfo.
				foreach (MessageInfoKind kind in Enum.GetValues(typeof(MessageInfoKind)))
					if (!string.IsNullOrEmpty(GetInfo(kind)))
						return false;
				return true;
			}
		}
	}
	
	
	public abstract class ContentElementBase : LocalizedElementBase
	{
		private string content;

		public ContentElementBase()
		{
		}

		protected ContentElementBase(string languageCode) : base(languageCode)
		{
		}


		[XmlText]
		public string Content
		{
			// Never returns null, but IsEmpty reads the field, so null and empty content both
			// count as empty.
			get { return content ?? string.Empty; }
			set { content = value; }
		}


		public override bool IsEmpty
		{
			get { return string.IsNullOrEmpty(content); }
		}
	}


	public class DescriptionElement : ContentElementBase
	{
		public DescriptionElement()
		{
		}


		public DescriptionElement(string languageCode) : base(languageCode)
		{
		}
	}

	/// <summary>
	/// Holds the optional bounding boxes block and drops it once it has no boxes.
	/// </summary>
	public class MetaElement : ElementBase
	{
		private BoundingBoxesElement boundingBoxes;


		[XmlElement("boundingBoxes", typeof(BoundingBoxesElement))]
		public BoundingBoxesElement BoundingBoxes
		{
			get { return boundingBoxes; }
			set { boundingBoxes = value; }
		}
		
		
		[XmlIgnore]
		public bool HasBoundingBoxes
		{
			get { return boundingBoxes != null && boundingBoxes.HasBoundingBoxes; }
		}


		internal override void OnCreated(ElementBase parent)
		{
			base.OnCreated(parent);
			// Only a present block is attached; its OnCreated then attaches and maps its boxes.
			if (boundingBoxes != null)
				boundingBoxes.OnCreated(this);
		}


		public override bool IsEmpty
		{
			get { return !HasBoundingBoxes; }
		}


		public override void RemoveEmptyDescendants()
		{
			base.RemoveEmptyDescendants();
			if (boundingBoxes != null)
			{
				boundingBoxes.RemoveEmptyDescendants();
				if (boundingBoxes.IsEmpty)
					boundingBoxes = null;
			}
		}
		
		
		internal override void RecReduceToRuntimeInformation()
		{
			base.RecReduceToRuntimeInformation();
			// Runtime reduction prunes the same way as RemoveEmptyDescendants: empty boxes are
			// removed first, and a block left with none is dropped.
			if (boundingBoxes != null)
			{
				boundingBoxes.RemoveEmptyDescendants();
				if (boundingBoxes.IsEmpty)
					boundingBoxes = null;
			}
		}
	}

	/// <summary>
	/// A list of bounding boxes with a case-insensitive key map; boxes can be added and removed
	/// only from within this assembly.
	/// </summary>
	public class BoundingBoxesElement : ElementBase
	{
		private List<BoundingBoxElement> boundingBoxes;
		private Dictionary<string, BoundingBoxElement> boundingBoxesByKey;

		[XmlElement("boundingBox", typeof(BoundingBoxElement))]
		public List<BoundingBoxElement> BoundingBoxes
		{
			get { return boundingBoxes; }
			set { boundingBoxes = value; }
		}


		[XmlIgnore]
		public bool HasBoundingBoxes
		{
			get { return boundingBoxes != null && boundingBoxes.Count > 0; }
		}


		public BoundingBoxElement GetBoundingBoxByKey(string key)
		{
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");
			if (boundingBoxesByKey != null && boundingBoxesByKey.ContainsKey(key))
				return boundingBoxesByKey[key];
			return null;
		}


		internal void AddBoundingBox(BoundingBoxElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			// The map is updated before the list, so a missing or duplicate key throws without
			// adding the box.
			element.OnCreated(this);
			AddBoundingBoxToMap(element);
			if (boundingBoxes == null)
				boundingBoxes = new List<BoundingBoxElement>();
			boundingBoxes.Add(element);
		}


		internal void RemoveBoundingBox(BoundingBoxElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (HasBoundingBoxes && boundingBoxes.Contains(element))
			{
				boundingBoxesByKey.Remove(element.Key);
				boundingBoxes.Remove(element);
			}
		}
		

		internal override void OnCreated(ElementBase parent)
		{
			base.OnCreated(parent);
			if (HasBoundingBoxes)
				foreach (BoundingBoxElement element in boundingBoxes)
				{
					element.OnCreated(this);
					AddBoundingBoxToMap(element);
				}
		}


		public override bool IsEmpty
		{
			get { return !HasBoundingBoxes; }
		}


		public override void RemoveEmptyDescendants()
		{
			base.RemoveEmptyDescendants();
			if (HasBoundingBoxes)
				foreach (BoundingBoxElement element in boundingBoxes.ToArray())
				{
					element.RemoveEmptyDescendants();
					if (element.IsEmpty)
						RemoveBoundingBox(element);
				}
		}


		private void AddBoundingBoxToMap(BoundingBoxElement element)
		{
			// A missing key is rejected here before the map is touched, so every mapped box has a
			// non-empty key.
			if (string.IsNullOrEmpty(element.Key))
				throw new FileFormatException(string.Format("Attribute \"key\" is missing for boundingBox in file \"{0}\"!", Root.FilePath));
			if (boundingBoxesByKey == null)
				boundingBoxesByKey = new Dictionary<string, BoundingBoxElement>(StringComparer.InvariantCultureIgnoreCase);
			else if (boundingBoxesByKey.ContainsKey(element.Key))
				throw new FileFormatException(string.Format("Duplicate definition of key \"{0}\" for boundingBox in file \"{1}\"!", element.Key, Root.FilePath));
			boundingBoxesByKey[element.Key] = element;
		}
	}
}
