/*
 * Defines a persisted domain object that pairs a language key with a text string. The factory
 * Create methods forward to the matching constructors, and the copy and clone constructors copy
 * both strings through the private SetState overload. The strings are saved and loaded both
 * through ISerializable and through the store's IFieldReader/IFieldWriter hooks, under the same
 * keys.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using Syritia.ObjectStore;
using Syritia.Atom;

namespace BelneVel.Atoms
{
	/// <summary>
	/// Implementation of <see cref="ILanguageText"/>.
	/// </summary>
	[Serializable()]
	public class LanguageText : DomainObject, ISerializable, IPersistentObject, ILanguageText
	{
		#region TypeData accessor
		/// <summary>
		/// Evaluated once per type, for example "BelneVel.Atoms.LanguageText, BelneVel.AtomsImpl",
		/// and returned by the explicit IPersistentObject.TypeInfo.
		/// </summary>
		static readonly string TypeInfoString = typeof(LanguageText).FullName + ", BelneVel.AtomsImpl";
		[KeepImplementation()]
		string IPersistentObject.TypeInfo { get { return TypeInfoString; } }
		#endregion

		#region Persistent fields
		[Persistent()]
		private string _LanguageKey;
		[Persistent()]
		private string _Text;
		#endregion

		#region Constructors
		/// <summary>
		/// Serialization constructor.
		/// </summary>
		public LanguageText() { }
		/// <summary>
		/// Constructor used for initial blank activation.
		/// </summary>
		public LanguageText(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent) { }
		/// <summary>
		/// Constructor used for normal creation.
		/// </summary>
		public LanguageText(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) { }
		/// <summary>
		/// Constructor used for copy
		/// </summary>
		public LanguageText(LanguageText original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args) : base(original, parent, args)
		{
			// Because original is typed LanguageText, overload resolution picks the private
			// SetState(LanguageText), so only _LanguageKey and _Text are copied here.
			this.SetState(original);
		}
		/// <summary>
		/// Constructor used for clone
		/// </summary>
		public LanguageText(LanguageText original) : base(original)
		{
			SetState(original);
		}
		/// <summary>
		/// Constructor used for deserialization.
		/// </summary>
		public LanguageText(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// SerializationInfo throws for a missing name, so these keys must stay in step with
			// GetObjectData.
			this._LanguageKey = (string)info.GetString("_LanguageKey");
			this._Text = (string)info.GetString("_Text");
		}
		#endregion

		#region Properties
		public virtual string LanguageKey
		{
			get { return this._LanguageKey; }
			set { SetField<string>("LanguageKey", ref this._LanguageKey, value); }
		}

		public virtual string Text
		{
			get { return this._Text; }
			// Setters go through SetField with the property name, while SetState writes the fields
			// directly and raises OnPropertyChanged itself.
			set { SetField<string>("Text", ref this._Text, value); }
		}
		#endregion

		#region Methods
		public override Type InterfaceType
		{
			get { return typeof(ILanguageText); }
		}

		public override AutomationObject Clone()
		{
			return new LanguageText(this);
		}

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// The as cast gives null for any original that is not a LanguageText, and the private
			// overload dereferences it, so only LanguageText originals are valid.
			SetState(original as LanguageText);
		}

		private void SetState(LanguageText original)
		{
			// Each field is compared separately with string !=, which compares values. For
			// example, originals that differ only in _Text raise only "Text".
			if (_LanguageKey != original._LanguageKey)
			{
				this._LanguageKey = original._LanguageKey;
				OnPropertyChanged("LanguageKey");
			}
			if (_Text != original._Text)
			{
				this._Text = original._Text;
				OnPropertyChanged("Text");
			}
		}
		#endregion

		#region Factory Methods
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new LanguageText(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
		{
			// Throws InvalidCastException if original is not a LanguageText.
			return new LanguageText((LanguageText)original, parent, args);
		}

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new LanguageText(root, name, args);
		}
		#endregion

		#region Save and Load
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_LanguageKey", this._LanguageKey);
			info.AddValue("_Text", this._Text);
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// Keys and order mirror OnWriting, with the base fields read first.
			this._LanguageKey = reader.ReadValue<string>("_LanguageKey");
			this._Text = reader.ReadValue<string>("_Text");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			writer.Write("_LanguageKey", this._LanguageKey);
			writer.Write("_Text", this._Text);
		}
		#endregion
	}
}
