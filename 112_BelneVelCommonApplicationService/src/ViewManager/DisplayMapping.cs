namespace BelneVel.Common.ApplicationServices.ViewManager
{
	using System;

	/// <summary>
	/// Information about a display mapping
	/// </summary>
	public class DisplayMapping
	{
		private string category;
		private string source;
		private DisplaySource target;

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayMapping"/> class.
		/// </summary>
		/// <param name="category">Category of the mapping.</param>
		/// <param name="source">Name of the source</param>
		/// <param name="target">Target display source name</param>
		public DisplayMapping(string category, string source, DisplaySource target)
		{
			// Empty strings are rejected as well as null, and both are reported as
			// ArgumentNullException. All three values are fixed after construction, so a mapping
			// never holds a missing category, source or target.
			if (string.IsNullOrEmpty(category))
			{
				throw new ArgumentNullException("category");
			}

			if (string.IsNullOrEmpty(source))
			{
				throw new ArgumentNullException("source");
			}

			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			this.category = category;
			this.source = source;
			this.target = target;
		}

		/// <summary>
		/// Gets the category name.
		/// </summary>
		public string Category
		{
			get
			{
				return this.category;
			}
		}

		/// <summary>
		/// Gets the display source name.
		/// </summary>
		public string Source
		{
			get
			{
				return this.source;
			}
		}

		/// <summary>
		/// Gets the target display source.
		/// </summary>
		public DisplaySource Target
		{
			get
			{
				return this.target;
			}
		}
	}
}
