namespace BelneVel.Common.ApplicationServices.Configuration
{
	using System;
	using Syritia.Components;

	/// <summary>
	/// Provides extensions to the <see cref="ISyritiaConfigurationService"/> interface.
	/// </summary>
	public static class ConfigurationServiceExtensions
	{
		/// <summary>
		/// Reads a configuration section considering a set of alternative section names.
		/// If at least one of the sections is present, the first found configuration instance is returned.
		/// </summary>
		/// <param name="service">The configuration service.</param>
		/// <param name="alternativeSectionNames">The alternative section names.</param>
		/// <returns>A configuration object.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="alternativeSectionNames"/> is <see langword="null"/>.</exception>
		public static object ReadConfiguration(this ISyritiaConfigurationService service, params string[] alternativeSectionNames)
		{
			if (alternativeSectionNames == null)
			{
				throw new ArgumentNullException("alternativeSectionNames");
			}

			// Names are tried in the order given and the first non-null section wins, so list the
			// preferred name first.
			foreach (string sectionName in alternativeSectionNames)
			{
				object config = service.ReadConfiguration(sectionName);
				if (config != null)
				{
					return config;
				}
			}

			// Also reached for an empty array. When no section is found the result is null, not an
			// exception.
			return null;
		}

		/// <summary>
		/// Reads a list configuration section considering a set of alternative section names.
		/// </summary>
		/// <typeparam name="T">The type of the list items.</typeparam>
		/// <returns>The items of the first section found, or null if none is present.</returns>
		public static T[] ReadConfiguration<T>(this ISyritiaConfigurationService service, params string[] alternativeSectionNames)
		{
			return (T[])ReadConfiguration(service, alternativeSectionNames);
		}
	}
}
