namespace BelneVel.Common.XmlResources.Model
{
	/// <summary>
	/// UI text, possibly translated into other languages.
	/// </summary>
	public class UiTextElement : ModuleEntryElementBase
	{
		/// <summary>
		/// Creates a <see cref="UiTextElement"/> instance.
		/// </summary>
		public UiTextElement()
		{
		}

		/// <summary>
		/// Creates a <see cref="UiTextElement"/> instance.
		/// </summary>
		/// <param name="key">
		/// This <see cref="UiTextElement"/>'s key.
		/// </param>
		public UiTextElement(string key)
			: base(key)
		{
		}
	}
}
