namespace BelneVel.KrcOnline
{
	using System.Collections.Generic;

	/// <summary>
	/// Interface to implement persistence of eventually sent addresses
	/// </summary>
	public interface IAddressPersistenceAdapter
	{
		/// <summary>
		/// Gets all addresses.
		/// </summary>
		IEnumerable<string> GetAllAddresses();

		/// <summary>
		/// Called after an address has been reached
		/// </summary>
		/// <param name="address">The address which has been reached</param>
		/// <returns>
		///   <c>true</c> if the cached address should be deleted, <c>false</c> if the cached address should be kept.
		/// </returns>
		bool Reached( string address );

		/// <summary>
		/// Called after some changes happened
		/// </summary>
		void Save();

		/// <summary>
		/// Called after an address has not been reachable
		/// </summary>
		/// <param name="address">The address which however is not reachable (anymore)</param>
		/// <returns>
		///   <c>true</c> if the cached address should be deleted, <c>false</c> if the cached address should be kept.
		/// </returns>
		bool NotReached( string address );
	}
}
