using System.Collections;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable
{
	/// <summary>
	/// Represents the static main class for managing <see cref="System.Collections.IEnumerable"/>
	/// Contains an implementation of an <see cref="IEnumerableExtensions"/> acceesing the implementation.
	/// </summary>
	public static class EnumerableExtensions
	{
		/// <summary>
		/// The Implementation of <see cref="EnumerableExtensions"/>
		/// </summary>
		public static IEnumerableExtensions Implementation { get; set; } = new EnumerableExtensionsImplementation();

		/// <summary>
		/// Methode to check if <see cref="IEnumerable"/> is Empty.
		/// </summary>
		/// <param name="me">This.</param>
		/// <returns>True if the IEnumerable is empty.</returns>
		public static bool IsNullOrEmpty(this IEnumerable me)
		{
			// A null enumerable counts as empty rather than throwing.
			return Implementation.IsNullOrEmpty(me);
		}
	}
}
