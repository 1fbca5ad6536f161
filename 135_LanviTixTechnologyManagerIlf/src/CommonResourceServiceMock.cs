/*
 * Resolves string, icon and image resources by id against a list of .NET resource managers that is
 * built once, in the constructor, from the "Syritia.SyritiaComponentFramework.CommonResources"
 * configuration entries. Every public overload funnels into one of the Internal* lookups, passing
 * a null culture when none is given. An id of the form "name@system" is looked up only in the
 * manager registered under that system name. Any other id is tried against each manager in
 * configuration order, and the first hit wins. A miss either throws GeneralSyritiaException or
 * logs a warning and returns null; the string overloads that return a value then replace that null
 * with the id or a default.
 */
using Syritia.Components;
using Landalia.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

namespace LanviTix.TechnologyManager.Ilf
{
	/// <summary>
	/// Mock of the SyritiaComponentFramework resource provider to be able to read resources in frameworks independet way.
	/// </summary>
	internal class CommonResourceServiceMock : ICommonResourceService2
	{
		/// <summary>
		/// Shared by every instance, so the errors and warnings from all instances go to one
		/// logger.
		/// </summary>
		private static readonly ILogger Logger = LoggerFactory.GetLogger<CommonResourceServiceMock>();

		/// <summary>
		/// Managers in configuration order; plain ids search this list from the front, so an
		/// earlier entry shadows a later one that has the same key.
		/// </summary>
		private readonly IList<ResourceManager> resourceManagers;
		/// <summary>
		/// Maps a configured SystemName to its manager for "name@system" ids, using the default
		/// case-sensitive string comparer.
		/// </summary>
		private readonly Dictionary<string, ResourceManager> namedResourceManagerDictionary;

		public CommonResourceServiceMock(ISyritiaConfigurationService configService)
		{
			namedResourceManagerDictionary = new Dictionary<string, ResourceManager>();
			resourceManagers = new List<ResourceManager>(5);
			// If the entry is missing or is not a CommonResourceConfiguration array, no managers
			// are registered and every lookup ends in the not-found path.
			CommonResourceConfiguration[] resourceConfigurations = configService.ReadConfiguration("Syritia.SyritiaComponentFramework.CommonResources") as CommonResourceConfiguration[];
			if (resourceConfigurations != null)
			{
				InitResources(resourceConfigurations);
			}
		}

		public string GetString(string resourceId)
		{
			// A missing string comes back as the id itself, so callers always get non-null text to
			// display.
			return GetString(resourceId, throwIfNotFound: false) ?? resourceId;
		}

		public string GetString(string resourceId, string defaultValue)
		{
			return GetString(resourceId, throwIfNotFound: false) ?? defaultValue;
		}

		public string GetString(string resourceId, bool throwIfNotFound)
		{
			return InternalGetString(resourceId, throwIfNotFound, null);
		}

		public string GetString(string resourceId, CultureInfo culture)
		{
			return GetString(resourceId, throwIfNotFound: false, culture) ?? resourceId;
		}

		public string GetString(string resourceId, string defaultValue, CultureInfo culture)
		{
			return GetString(resourceId, throwIfNotFound: false, culture) ?? defaultValue;
		}

		public string GetString(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			return InternalGetString(resourceId, throwIfNotFound, culture);
		}

		public Icon GetIcon(string resourceId)
		{
			return GetIcon(resourceId, throwIfNotFound: false);
		}

		public Icon GetIcon(string resourceId, bool throwIfNotFound)
		{
			return InternalGetIcon(resourceId, throwIfNotFound, null);
		}

		public Icon GetIcon(string resourceId, int width, int height)
		{
			return GetIcon(resourceId, width, height, throwIfNotFound: false);
		}

		public Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound)
		{
			return InternalGetIcon(resourceId, width, height, throwIfNotFound, null);
		}

		public Icon GetIcon(string resourceId, CultureInfo culture)
		{
			return GetIcon(resourceId, throwIfNotFound: false, culture);
		}

		public Icon GetIcon(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			return InternalGetIcon(resourceId, throwIfNotFound, culture);
		}

		public Icon GetIcon(string resourceId, int width, int height, CultureInfo culture)
		{
			return GetIcon(resourceId, width, height, throwIfNotFound: false, culture);
		}

		public Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound, CultureInfo culture)
		{
			return InternalGetIcon(resourceId, width, height, throwIfNotFound, culture);
		}

		public Image GetImage(string resourceId)
		{
			return GetImage(resourceId, throwIfNotFound: false);
		}

		public Image GetImage(string resourceId, bool throwIfNotFound)
		{
			return InternalGetImage(resourceId, throwIfNotFound, null);
		}

		public Image GetImage(string resourceId, CultureInfo culture)
		{
			return GetImage(resourceId, throwIfNotFound: false, culture);
		}

		public Image GetImage(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			return InternalGetImage(resourceId, throwIfNotFound, culture);
		}

		/// <summary>
		/// Registers one manager per usable configuration item; any item that fails is logged and
		/// skipped, and the rest still load.
		/// </summary>
		private void InitResources(CommonResourceConfiguration[] resourceConfigurations)
		{
			foreach (CommonResourceConfiguration item in resourceConfigurations)
			{
				try
				{
					Assembly assembly = Assembly.Load(item.AssemblyName);
					// The check needs the ".resources" suffix because manifest names carry it,
					// while ResourceManager takes the base name without it.
					if (assembly.GetManifestResourceInfo(item.ResourceName + ".resources") == null)
					{
						Logger.Error("Cannot find common resource '{0}' in assembly '{1}' as specified in the XML configuration file.", item
							.ResourceName, item.AssemblyName);
						continue;
					}
					ResourceManager resourceManager = new ResourceManager(item.ResourceName, assembly);
					resourceManagers.Add(resourceManager);
					if (!string.IsNullOrEmpty(item.SystemName))
					{
						// On a duplicate system name the first item keeps the name; the later
						// manager stays in the list and can still be reached through plain ids.
						if (!namedResourceManagerDictionary.ContainsKey(item.SystemName))
						{
							namedResourceManagerDictionary.Add(item.SystemName, resourceManager);
						}
						else
						{
							Logger.Error("System name '{0}' of a resource is not unique.", item.SystemName);
						}
					}
				}
				catch (FileNotFoundException)
				{
					Logger.Error("Cannot find resource assembly {0}", item.AssemblyName);
				}
				catch (ArgumentException)
				{
					// A null AssemblyName makes Assembly.Load throw ArgumentException, so that
					// case gets a message without a name.
					if (item.AssemblyName != null)
					{
						Logger.Error("Cannot find resource assembly {0}", item.AssemblyName);
					}
					else
					{
						Logger.Error("Cannot find resource assembly as specified in the XML configuration file.");
					}
				}
			}
		}

		private string InternalGetString(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			object resource = null;
			// A leading '#' marks literal text: "#Hello" returns "Hello" with no lookup.
			if (resourceId.StartsWith("#", StringComparison.Ordinal))
			{
				return resourceId.Substring(1);
			}
			if (resourceId == "-")
			{
				return resourceId;
			}
			// Only the first '@' splits the id: "Title@Core" looks up "Title" in the manager named
			// "Core", and anything after that first '@' belongs to the system name.
			int separatorIndex = resourceId.IndexOf('@');
			if (separatorIndex >= 0)
			{
				string resourceName = resourceId.Substring(0, separatorIndex);
				string key = resourceId.Substring(separatorIndex + 1);
				if (namedResourceManagerDictionary.ContainsKey(key))
				{
					resource = ((culture == null) ? namedResourceManagerDictionary[key].GetObject(resourceName) : namedResourceManagerDictionary[key].GetObject(resourceName, culture));
				}
				// If the system name is unknown or the value is not a string, the id falls through
				// to not-found, and the plain list is not searched.
				if (resource is string result)
				{
					return result;
				}
			}
			else
			{
				foreach (ResourceManager resourceManager in resourceManagers)
				{
					// Non-string values under the same key are skipped, and the search goes on to
					// the next manager.
					resource = ((culture == null) ? resourceManager.GetObject(resourceId) : resourceManager.GetObject(resourceId, culture));
					if (resource is string result)
					{
						return result;
					}
				}
			}
			if (throwIfNotFound)
			{
				throw new GeneralSyritiaException("String resource not found: '" + resourceId + "'");
			}
			Logger.Warn("String resource not found: '{0}'", resourceId);
			return null;
		}

		private Icon InternalGetIcon(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			// Unlike strings, a '#' id yields no icon and returns null at once, without throwing
			// or logging, even when throwIfNotFound is set.
			if (resourceId.StartsWith("#", StringComparison.Ordinal))
			{
				return null;
			}
			Icon icon = null;
			int separatorIndex = resourceId.IndexOf('@');
			if (separatorIndex >= 0)
			{
				string resourceName = resourceId.Substring(0, separatorIndex);
				string key = resourceId.Substring(separatorIndex + 1);
				if (namedResourceManagerDictionary.ContainsKey(key))
				{
					try
					{
						icon = ((culture == null) ? (namedResourceManagerDictionary[key].GetObject(resourceName) as Icon) : (namedResourceManagerDictionary[key].GetObject(resourceName, culture) as Icon));
					}
					catch (Exception ex)
					{
						// Read failures are logged, and the id is then treated as missing instead
						// of passing the exception on.
						Logger.Warn("Icon resource cannot be read: '{0}' - Reason: '{1}'", resourceId, ex);
					}
				}
				if (icon != null)
				{
					return icon;
				}
			}
			else
			{
				foreach (ResourceManager resourceManager in resourceManagers)
				{
					try
					{
						icon = ((culture == null) ? (resourceManager.GetObject(resourceId) as Icon) : (resourceManager.GetObject(resourceId, culture) as Icon));
					}
					catch (Exception ex)
					{
						Logger.Warn("Icon resource cannot be read: '{0}' - Reason: '{1}'", resourceId, ex);
					}
					if (icon != null)
					{
						return icon;
					}
				}
			}
			if (throwIfNotFound)
			{
				throw new GeneralSyritiaException("Icon resource not found: '" + resourceId + "'");
			}
			Logger.Warn("Icon resource not found: '{0}'", resourceId);
			return null;
		}

		/// <summary>
		/// Reuses the non-throwing unsized lookup, so a missing resource is logged there and again
		/// below before any throw.
		/// </summary>
		private Icon InternalGetIcon(string resourceId, int width, int height, bool throwIfNotFound, CultureInfo culture)
		{
			if (resourceId.StartsWith("#", StringComparison.Ordinal))
			{
				return null;
			}
			Icon icon = ((culture == null) ? GetIcon(resourceId) : GetIcon(resourceId, culture));
			if (icon != null)
			{
				if (icon.Width == width && icon.Height == height)
				{
					return icon;
				}
				// The copy is kept only if its size matches exactly; if asking for 16x16 gives a
				// copy of some other size, it is disposed and the id counts as not found.
				Icon resizedIcon = new Icon(icon, width, height);
				if (resizedIcon.Width == width && resizedIcon.Height == height)
				{
					return resizedIcon;
				}
				resizedIcon.Dispose();
			}
			if (throwIfNotFound)
			{
				throw new GeneralSyritiaException("Icon resource not found: '" + resourceId + "'");
			}
			Logger.Warn("Icon resource not found: '{0}'", resourceId);
			return null;
		}

		/// <summary>
		/// Same dispatch as the string lookup, except that a '#' id returns null and exceptions
		/// from GetObject are not caught.
		/// </summary>
		private Image InternalGetImage(string resourceId, bool throwIfNotFound, CultureInfo culture)
		{
			if (resourceId.StartsWith("#", StringComparison.Ordinal))
			{
				return null;
			}
			Image image = null;
			int separatorIndex = resourceId.IndexOf('@');
			if (separatorIndex >= 0)
			{
				string resourceName = resourceId.Substring(0, separatorIndex);
				string key = resourceId.Substring(separatorIndex + 1);
				if (namedResourceManagerDictionary.ContainsKey(key))
				{
					image = ((culture == null) ? (namedResourceManagerDictionary[key].GetObject(resourceName) as Image) : (namedResourceManagerDictionary[key].GetObject(resourceName, culture) as Image));
				}
				if (image != null)
				{
					return image;
				}
			}
			else
			{
				foreach (ResourceManager resourceManager in resourceManagers)
				{
					image = ((culture == null) ? (resourceManager.GetObject(resourceId) as Image) : (resourceManager.GetObject(resourceId, culture) as Image));
					if (image != null)
					{
						return image;
					}
				}
			}
			if (throwIfNotFound)
			{
				throw new GeneralSyritiaException("Image resource not found: '" + resourceId + "'");
			}
			Logger.Warn("Image resource not found: '{0}'", resourceId);
			return null;
		}
	}
}
