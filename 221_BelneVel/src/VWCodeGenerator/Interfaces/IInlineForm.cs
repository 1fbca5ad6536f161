using System;

namespace BelneVel.VWCodeGenerator.Interfaces
{
	/// <summary>
	/// Interface for inline forms elements
	/// </summary>
	public interface IInlineForm : ICloneable, IDisposable
	{
		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		string Title { get; set; }

		/// <summary>
		/// Gets or sets the def F field.
		/// </summary>
		/// <value>The def F field.</value>
		int DefFlield { get; set; }

		/// <summary>
		/// Gets the XML string, which represents the instance's content.
		/// </summary>
		/// <value>The XML string.</value>
		string XMLString { get; }

		/// <summary>
		/// Gets or sets the fields.
		/// </summary>
		/// <value>The fields.</value>
		ILFFieldCollection Fields { get; set; }

		/// <summary>
		/// Gets the soft key bar.
		/// </summary>
		/// <value>The soft key bar.</value>
		string SoftkeyBar { get; }
	}
}
