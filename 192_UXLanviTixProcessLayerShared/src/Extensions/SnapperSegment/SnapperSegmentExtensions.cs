using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperSegment
{
	/// <summary>
	/// Represents the static main class for managing Snapper Segments (like IsClosed  e.g.)
	/// Contains an implementation of an <see cref="ISnapperSegmentExtensions"/> acceesing the implementation.
	/// </summary>
	public static class SnapperSegmentExtensions
	{
		/// <summary>The actual implementation.</summary>
		public static ISnapperSegmentExtensions Implementation { get; set; } = new SnapperSegmentExtensionsImplementation();

		/// <summary>
		/// Determines whether this instance is closed.
		/// </summary>
		/// <param name="segment">The segment.</param>
		public static bool IsClosed(this ISnapperSegment segment)
		{
			// A null segment gives false in the default implementation instead of throwing.
			return Implementation.IsClosed(segment);
		}
	}
}
