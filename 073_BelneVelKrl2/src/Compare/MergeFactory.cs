namespace BelneVel.Krl2.Compare
{
	/// <summary>
	/// Entry point for creating DAT-file mergers.
	/// </summary>
	public class MergeFactory
	{
		/// <summary>
		///     Creates an instance of <see cref="IDatFileMerger" />.
		/// </summary>
		/// <param name="options">
		///     The <see cref="Options" /> are the default options for a compare. Set to <c>null</c> to
		///     use the default options.
		/// </param>
		/// <returns>An instance of <see cref="IDatFileMerger" /></returns>
		public IDatFileMerger CreateDatFileMerger(Options options)
		{
			// Passing null uses the default options, as stated in the documentation above.
			return new DatFileMerger(options);
		}

		/// <summary>
		///     Creates an instance of <see cref="IDatFileMerger" /> with default options.
		/// </summary>
		/// <returns>An instance of <see cref="IDatFileMerger" /></returns>
		public IDatFileMerger CreateDatFileMerger()
		{
			return new DatFileMerger();
		}
    }
}
