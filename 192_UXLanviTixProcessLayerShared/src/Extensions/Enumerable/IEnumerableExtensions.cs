using System.Collections;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable
{
	/// <summary>
	/// Interface to extended standard methodes of a <see cref="System.Collections.IEnumerable"/>.
	/// </summary>
	public interface IEnumerableExtensions
	{
		/// <summary>
		/// Methode to check if <see cref="IEnumerable"/> is Empty.
		/// </summary>
		/// <param name="me">This.</param>
		/// <returns>True if the IEnumerable is empty.</returns>
		bool IsNullOrEmpty(IEnumerable me);
	}
}
