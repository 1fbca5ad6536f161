namespace BelneVel.SafetyConfig.Common.Descriptions
{
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using BelneVel.CoreUtil.Attributes;

	/// <summary>
	/// This class is a cache for <see cref="DeviceDescriptionRepository"/>s.
	/// </summary>
	[ExcludeFromAutomaticTest]
	public static class DeviceDescriptionRepositoryCache
	{
		/// <summary>
		/// Entries are never removed, so each repository lives for the rest of the process.
		/// </summary>
		private static readonly Dictionary<string, DeviceDescriptionRepository> SingletonCache = new Dictionary<string, DeviceDescriptionRepository>();

		/// <summary>
		/// Tries to get a <see cref="DeviceDescriptionRepository"/> for the combination <paramref name="devDescriptionBaseDirectory"/> and <paramref name="currentCulture"/>>.
		/// </summary>
		/// <param name="devDescriptionBaseDirectory">The directory containing the device description files.</param>
		/// <param name="currentCulture">The current user cultuere.</param>
		/// <returns>A cached DeviceDescriptionRepository, or a newly created one that is added to the cache.</returns>
		public static DeviceDescriptionRepository GetCachedRepository(string devDescriptionBaseDirectory, CultureInfo currentCulture)
		{
			// The key is the directory and culture name joined by ';', for example
			// "Descriptions;de-DE". The path is used as given, so two spellings of the same folder
			// produce two repositories.
			var cacheKeySb = new StringBuilder(devDescriptionBaseDirectory);
			cacheKeySb.Append(";");
			cacheKeySb.Append(currentCulture.Name);

			var cacheKey = cacheKeySb.ToString();

			DeviceDescriptionRepository deviceDescriptionRepository;

			if (SingletonCache.TryGetValue(cacheKey, out deviceDescriptionRepository))
			{
				return deviceDescriptionRepository;
			}

			deviceDescriptionRepository = new DeviceDescriptionRepository(devDescriptionBaseDirectory, currentCulture, "en-US");

			SingletonCache[cacheKey] = deviceDescriptionRepository;

			return deviceDescriptionRepository;
		}
	}
}
