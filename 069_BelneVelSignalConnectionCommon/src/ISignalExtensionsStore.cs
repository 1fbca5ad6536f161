using System;
using System.Collections.Generic;

using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
	/// <summary>
	/// Provides methods to store signal connection data.
	/// </summary>
	/// <remarks>Call methods in order to store signal directions for example.</remarks>
	public interface ISignalExtensionsStore
	{
		/// <summary>
		/// Saves the directions of signals.
		/// </summary>
		/// <param name="providerName">Name of the provider.</param>
		/// <param name="signalDirections">The dictionary with signal names as keys and direction objects.</param>
		void SaveDirections(String providerName, IDictionary<String, IOType> signalDirections);

		/// <summary>
		/// Loads the directions of signals.
		/// </summary>
		/// <param name="providerName">Name of the provider.</param>
		/// <returns>A dictionary with signal names as keys and the saved direction.</returns>
		IDictionary<String, IOType> LoadDirections(String providerName);

		/// <summary>
		/// Saves the flagged signals of signals.
		/// </summary>
		/// <param name="providerName">Name of the provider.</param>
		/// <param name="flagName">Name of the flag.</param>
		/// <param name="signalFullNames">The full names of all flagged.</param>
		void SaveFlaggedSignals(String providerName, String flagName, IEnumerable<String> signalFullNames);

		/// <summary>
		/// Loads the flagged signals of a provider.
		/// </summary>
		/// <param name="providerName">Name of the provider.</param>
		/// <param name="flagName">Name of the flag.</param>
		/// <returns>All flagged signals stored for the provider.</returns>
		ICollection<String> LoadFlaggedSignals(String providerName, String flagName);

		/// <summary>
		/// Saves the provider version.
		/// </summary>
		/// <param name="providerName">Name of the provider.</param>
		/// <param name="version">The version number of the provider's signal store.</param>
		void SaveProviderVersion(String providerName, Version version);

		/// <summary>
		/// Gets the provider version.
		/// </summary>
		/// <param name="providerName">Name of the provider.</param>
		/// <returns>The version of the provider.</returns>
		Version GetProviderVersion(String providerName);
	}
}
