namespace BelneVel.Common.Technology.InlineFormGeneration
{
	using System;
	using System.Text;

	using BelneVel.Common.Technology.TechHandler2;

	/// <summary>
	/// This is the base class of encapsulated inlineform objects.
	/// </summary>
	public abstract class ChildBase
	{
		/// <summary>
		/// Manages translations.
		/// </summary>
		protected readonly ResourceProvider resources;
		private bool isEnabled;
		private bool isVisible;

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ChildBase"/> class.
		/// </summary>
		protected ChildBase()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChildBase"/> class.
		/// </summary>
		/// <param name="generator">The generator.</param>
		/// <param name="resources">The resources.</param>
		protected ChildBase(InlineFormGenerator generator, ResourceProvider resources)
		{
			this.resources = resources;
			// The parameterless constructor skips these defaults and leaves the generator null, so
			// the IsEnabled and IsVisible setters would fail on such an instance.
			this.isEnabled = true;
			this.isVisible = true;
			this.Translate = true;

			this.Generator = generator;
		}

		#endregion Constructors and Destructors

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether this instance is enabled.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return this.isEnabled;
			}

			set
			{
				this.isEnabled = value;
				// Every change redraws the whole form; setting several flags in a row refreshes
				// once for each.
				this.Generator.RefreshInlineForm();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this inlineform element is visible.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return this.isVisible;
			}

			set
			{
				this.isVisible = value;
				this.Generator.RefreshInlineForm();
			}
		}

		/// <summary>
		/// Gets or sets the key used in XML to identify this instance.
		/// </summary>
        public string Key { 
			get;
			internal set;
		}

		/// <summary>
		/// Gets or sets the label of this element, which is beeing shown on inlineform.
		/// </summary>
		public string Label
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the key of this element.
		/// </summary>
		[Obsolete("Please use Key instead.")]
		public string Name
		{
			get
			{
				return this.Key;
			}

			set
			{
				this.Key = value;
			}
		}

        /// <summary>
		/// Gets or sets a value indicating whether or not to translate.
		/// </summary>
		public bool Translate
		{
			get;
			set;
		}

		#endregion Public Properties

		#region Properties

		/// <summary>
		/// Gets or sets the parent inlineform element.
        /// </summary>
        protected InlineFormGenerator Generator { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Translates a key.
		/// </summary>
		/// <param name="key">The key used in translation.</param>
		/// <returns>Translated string, if specified, or the key.</returns>
		internal string GetTranslation(string key)
		{
			// A null key yields an empty string, so an unset Unit or Label produces an empty XML
			// attribute.
			if (key == null)
			{
				return string.Empty;
			}

			// Translation needs both the generator flag and this element's own flag; either one
			// off returns the key unchanged.
			if (!this.Generator.Translate || !this.Translate)
			{
				return key;
			}

			// Any lookup failure or empty result falls back to the key, so a missing resource
			// shows the key text instead of failing.
			try
			{
				string s = this.resources.GetString(key);
				if (string.IsNullOrEmpty(s))
				{
					return key;
				}

				return s;
			}
			catch (Exception)
			{
				return key;
			}
		}

		/// <summary>
		/// Should converts this child into a xmlstring.
		/// </summary>
		/// <param name="xml">The stringbuilder used in xml creation.</param>
		internal abstract void CreateXml(StringBuilder xml);

		/// <summary>
		/// Converts the current value to a string.
		/// </summary>
		/// <returns>The current value formatted to a string.</returns>
		internal abstract string GetCurrentValue();

		/// <summary>
		/// Empty by default; subclasses override it to react to value changes.
		/// </summary>
		internal virtual void OnChangedCore(string oldValue, string newValue)
		{
		}

		#endregion Methods
	}
}
