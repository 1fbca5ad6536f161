using System.Collections;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable
{
	/// <summary>The implementation for the <see cref="EnumerableExtensions"/>.</summary>
	public class EnumerableExtensionsImplementation : IEnumerableExtensions
	{
		/// <summary>
		/// Implementation of <see cref="EnumerableExtensions.IsNullOrEmpty"/>.
		/// </summary>
		/// <inheritdoc cref="EnumerableExtensions.IsNullOrEmpty"/>
		public bool IsNullOrEmpty(IEnumerable me)
		{
			// Only the first element is fetched, so a lazy sequence is not fully evaluated. The
			// enumerator is not disposed here.
			return me == null || !me.GetEnumerator().MoveNext();
		}
	}
}
