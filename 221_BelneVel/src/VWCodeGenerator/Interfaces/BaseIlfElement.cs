using System;

namespace BelneVel.VWCodeGenerator.Interfaces
{
	/// <summary>
	/// Visual group modifier enum.
	/// </summary>
	public enum VisualGroupModifier
	{
		/// <summary>
		/// Default value.
		/// </summary>
		None = 0,

		/// <summary>
		/// Start of a collapsible ILF field group.
		/// </summary>
		Begin = 1,

		/// <summary>
		/// End of a collapsible ILF field group.
		/// </summary>
		End = 2
	}

	/// <summary>
	/// Interface for base ILF elements.
	/// </summary>
	public interface IBaseIlfElement : ICloneable, IDisposable
	{
		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		string Key { get; set; }

		/// <summary>
		/// Gets or sets the soft key bar.
		/// </summary>
		/// <value>The soft key bar.</value>
		string SoftkeyBar { get; set; }

		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		/// <value>The name of the file.</value>
		string FileName { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		string Value { get; set; }

		/// <summary>
		/// Gets or sets the vw value.
		/// </summary>
		/// <value>The vw value.</value>
		string VWValue { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IBaseIlfElement"/> is visible.
		/// </summary>
		/// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
		bool Visible { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IBaseIlfElement"/> is enable.
		/// </summary>
		/// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
		bool Enable { get; set; }

		/// <summary>
		/// Gets the XML string of the element's content.
		/// </summary>
		/// <value>The XML string.</value>
		string XMLString { get; }

		/// <summary>
		/// Gets or sets the parent.
		/// </summary>
		/// <value>The parent.</value>
		IInlineForm Parent { get; set; }

		/// <summary>
		/// Gets or sets the visual group modifier.
		/// </summary>
		/// <value>The visual group modifier.</value>
		VisualGroupModifier VisualGroup { get; set; }
	}
}
