using System.Xml.Serialization;

using BelneVel.Common.XmlResources.Base;


namespace BelneVel.Common.XmlResources.Model
{
	/// <summary>
	/// UI text, possibly translated into other languages.
	/// </summary>
	public class TextElement : ContentElementBase
	{
		#region Instance construction

		/// <summary>
		/// Creates a <see cref="TextElement"/> instance.
		/// </summary>
		public TextElement()
		{
		}

		/// <summary>
		/// Creates a <see cref="TextElement"/> instance.
		/// </summary>
		/// <param name="languageCode">
		/// The language code of this instance's text.
		/// </param>
		public TextElement(string languageCode)
			: base(languageCode)
		{
		}

		#endregion

		#region Base overrides

		internal override void OnCreated(ElementBase parent)
		{
			base.OnCreated(parent);

			if (!string.IsNullOrEmpty(this.Content))
			{
				string replacedText;
				// The return value is ignored: Content becomes whatever TryReplaceParameters puts
				// out, on success or not.
				Helpers.TryReplaceParameters(this.Content, out replacedText);
				this.Content = replacedText;
			}
		}

		internal override void RecReduceToRuntimeInformation()
		{
			if (!string.IsNullOrEmpty(this.Content))
			{
				// Only runtime information is kept for texts; their content is
				// whitespace-normalized here.
				this.Content = Helpers.NormalizeWhitespaces(this.Content);
			}
		}

		#endregion
	}
}
