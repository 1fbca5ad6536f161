namespace BelneVel.Diagnostics.Markup
{
	using System;
	using System.Windows.Markup;
	using CoreUtil.Windows;

	/// <summary>
	/// Markup extension resolves the internationalized strings
	/// for XAML user controls.
	/// </summary>
	public class ResExtension : MarkupExtension
	{
		private string key;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResExtension"/> class.
		/// </summary>
		/// <param name="key">Key of resource string</param>
		public ResExtension(string key) => this.key = key;

		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>
		/// The key.
		/// </value>
		[ConstructorArgument("key")]
		public string Key
		{
			get => key;
			set => key = value;
		}

		/// <summary>
		/// Resolving of string when this extension is applied.
		/// </summary>
		/// <param name="serviceProvider">not used</param>
		/// <returns>Localized string to display</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// In the designer the raw key is shown, because the resource lookup is skipped there.
			if (WpfHelper.InDesignMode)
			{
				return key;
			}

			// Looks up the key with the current UI culture in the Resources class of this
			// assembly.
			string result = Resources.ResourceManager.GetString(key);
			// A missing or empty entry is shown as the key wrapped in "+-+-" markers, for example
			// "+-+-Foo-+-+", so it stands out on screen.
			return string.IsNullOrEmpty(result)
				? string.Format("+-+-{0}-+-+", key)
				: result;
		}
	}
}
