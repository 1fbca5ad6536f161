/*
 * Applies an XML patch document to an IUXConfiguration: it adds or removes sites and site entries,
 * or hands a site to a static method found by reflection. ApplyPatches walks the root's Patch
 * elements in order, and ApplyPatch dispatches each one by its Action attribute after checking an
 * optional Condition. Sites are addressed by slash-separated ItemId paths, which GetSite resolves
 * against the live configuration, so each patch sees the changes made by earlier ones. CreateSite,
 * FillSite and CreateSiteEntry turn Site and UxItem elements into configuration objects. The
 * Get...Index helpers turn PreviousX, BeforeX or InsertAt attributes into insertion positions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TelveVo.UX.Shared;
using System.Xml.Linq;

namespace LanviTix.ApplicationCore
{
	public class UxConfigurationPatcher
	{
		private readonly IUXConfiguration configuration;

		public UxConfigurationPatcher(IUXConfiguration configuration)
		{
			this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
		}

		public void ApplyPatches(Stream patchDocument)
		{
			ApplyPatches(XDocument.Load(patchDocument));
		}

		public void ApplyPatches(Stream patchDocument, Assembly assembly)
		{
			ApplyPatches(XDocument.Load(patchDocument), assembly);
		}

		public void ApplyPatches(XDocument patchDocument)
		{
			ApplyPatches(patchDocument, null);
		}

		public void ApplyPatches(XDocument patchDocument, Assembly assembly)
		{
			if (patchDocument.Root == null)
			{
				throw new ArgumentException("Patch document has no xml root");
			}

			// Only direct children of the root named Patch are applied, in document order. An
			// exception from one patch stops the loop and leaves the earlier patches applied.
			foreach (var patch in patchDocument.Root.Elements("Patch"))
			{
				ApplyPatch(patch, assembly);
			}
		}

		/// <summary>
		/// A missing attribute yields defaultValue. Enums parse case-insensitively by name, and
		/// other types convert with the invariant culture, so Priority="3" becomes 3 and
		/// Excluded="true" becomes true. A value that cannot be converted throws.
		/// </summary>
		private static T GetAttributeValue<T>(XElement element, string name, T defaultValue)
		{
			var attribute = element.Attribute(name);
			if (attribute == null)
			{
				return defaultValue;
			}

			if (typeof(T).IsEnum)
			{
				return (T)Convert.ChangeType(Enum.Parse(typeof(T), attribute.Value, true), typeof(T));
			}

			return (T)Convert.ChangeType(attribute.Value, typeof(T), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns the position of the named entry, so the new entry goes before it: entries
		/// [A,B,C] with "B" give 1. With no match it returns 0, the front of the list.
		/// </summary>
		private static int GetBeforeEntryInsertIndex(System.Collections.IEnumerable entries, string beforeEntryName)
		{
			int result = 0;
			foreach (UXSiteEntryConfigElement entryConfigElement in entries)
			{
				if (beforeEntryName.Equals(entryConfigElement.ItemId, StringComparison.InvariantCultureIgnoreCase))
				{
					return result;
				}
				result++;
			}

			return 0;
		}

		/// <summary>
		/// Returns the position just after the named entry: with [A,B,C], "B" gives 2, and an
		/// unknown name gives 3, the end.
		/// </summary>
		private static int GetPreviousEntryInsertIndex(System.Collections.IEnumerable entries, string previousEntryName)
		{
			int result = 0;
			foreach (UXSiteEntryConfigElement entryConfigElement in entries)
			{
				result++;
				if (previousEntryName.Equals(entryConfigElement.ItemId, StringComparison.InvariantCultureIgnoreCase))
				{
					return result;
				}
			}

			return result;
		}

		/// <summary>
		/// Works like the entry version, except that an unknown name gives the count, so the site
		/// is appended; [A,B,C] with "B" gives 1.
		/// </summary>
		private static int GetBeforeSiteInsertIndex(System.Collections.IEnumerable sites, string beforeSiteName)
		{
			int result = 0;
			foreach (UXSiteConfigElement siteConfigElement in sites)
			{
				if (beforeSiteName.Equals(siteConfigElement.ItemId, StringComparison.InvariantCultureIgnoreCase))
				{
					return result;
				}
				result++;
			}

			return result;
		}

		/// <summary>
		/// Gives the position after the named site, or the count when no site matches: [A,B,C] with
		/// "A" gives 1.
		/// </summary>
		private static int GetPreviousSiteInsertIndex(System.Collections.IEnumerable sites, string previousSiteName)
		{
			int result = 0;
			foreach (UXSiteConfigElement siteConfigElement in sites)
			{
				result++;
				if (previousSiteName.Equals(siteConfigElement.ItemId, StringComparison.InvariantCultureIgnoreCase))
				{
					return result;
				}
			}

			return result;
		}

		/// <summary>
		/// Clamps into 0..maxIndex; with maxIndex 3, -5 becomes 0 and 7 becomes 3.
		/// </summary>
		private static int CalculateIndex(int index, int maxIndex)
		{
			int result = index;
			if (index < 0)
			{
				result = 0;
			}

			if (index > maxIndex)
			{
				result = maxIndex;
			}

			return result;
		}

		/// <summary>
		/// Builds the path GetSite expects: parent "Main" and ItemId "Tools" give "Main/Tools", and
		/// with no parent the path is just the ItemId.
		/// </summary>
		private static string GetSiteId(XElement siteElement, string parent)
		{
			string result = GetAttributeValue(siteElement, "ItemId", string.Empty);

			if (!string.IsNullOrEmpty(parent))
			{
				result = result.Insert(0, parent + "/");
			}

			return result;
		}

		/// <summary>
		/// PreviousEntryName wins over BeforeEntryName; with neither, the entry is appended at the
		/// end.
		/// </summary>
		private static int GetInsertIndex(XElement patchElement, UXSiteConfigElement parentElement)
		{
			string? previousEntryName = patchElement.Attribute("PreviousEntryName")?.Value;
			string? beforeEntryName = patchElement.Attribute("BeforeEntryName")?.Value;

			int insertIndex;
			if (!string.IsNullOrWhiteSpace(previousEntryName))
			{
				insertIndex = GetPreviousEntryInsertIndex(parentElement.UXSiteEntries, previousEntryName);
			}
			else if (!string.IsNullOrWhiteSpace(beforeEntryName))
			{
				insertIndex = GetBeforeEntryInsertIndex(parentElement.UXSiteEntries, beforeEntryName);
			}
			else
			{
				insertIndex = parentElement.UXSiteEntries.Count;
			}

			return insertIndex;
		}

		private void ApplyPatch(XElement patchElement, Assembly assembly)
		{
			string? action = patchElement.Attribute("Action")?.Value;

			// The action is required even when the condition would skip the patch, because it is
			// checked first.
			if (string.IsNullOrEmpty(action))
			{
				throw new InvalidOperationException($"No patch action specified for patch {patchElement}.");
			}

			if (!CheckCondition(patchElement))
			{
				return;
			}

			// Action names match case-insensitively, so "addSite" selects AddSite.
			switch (action.ToUpperInvariant())
			{
				case "ADDSITE":
					AddSite(patchElement);
					break;
				case "REMOVESITE":
					RemoveSite(patchElement);
					break;
				case "ADDENTRY":
					AddEntry(patchElement);
					break;
				case "REMOVEENTRY":
					RemoveEntry(patchElement);
					break;
				case "CUSTOM":
					CustomPatch(patchElement, assembly);
					break;
				default:
					throw new InvalidOperationException($"Unknown patch action specified for patch {patchElement}.");
			}
		}

		/// <summary>
		/// The only accepted condition form is "FileNotExists:&lt;relative path&gt;". The path is
		/// resolved against the folder of the assembly of this object's type, or against the
		/// current directory when that folder is unavailable. The patch runs only while that file
		/// is absent, and any other condition text throws.
		/// </summary>
		private bool CheckCondition(XElement patchElement)
		{
			string? condition = patchElement.Attribute("Condition")?.Value;

			if (string.IsNullOrWhiteSpace(condition))
			{
				return true;
			}

			if (!condition.StartsWith("FileNotExists:", StringComparison.InvariantCultureIgnoreCase))
			{
				throw new InvalidOperationException("Unknown condition " + condition + ".");
			}

			return !File.Exists(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location) ?? Environment.CurrentDirectory, condition.Substring("FileNotExists:".Length)));
		}

		/// <summary>
		/// Creates the site only if its path does not already resolve. An existing site keeps its
		/// current children and just gets the Site element's uxEntries and uxSites appended by
		/// FillSite.
		/// </summary>
		private void AddSite(XElement patchElement)
		{
			string? parent = patchElement.Attribute("Parent")?.Value;

			UXSiteConfigElement? parentElement = null;
			if (!string.IsNullOrWhiteSpace(parent))
			{
				// An explicit Parent that does not resolve is an error here, whereas RemoveSite
				// ignores it.
				parentElement = GetSite(parent);
				if (parentElement == null)
				{
					throw new InvalidOperationException($"Parent element not found for patch {patchElement}.");
				}
			}

			XElement siteElement = patchElement.Element("Site");

			UXSiteConfigElement site = GetSite(GetSiteId(siteElement, parent));
			if (site == null)
			{
				// Created without children, so they can be filled once the site is reachable
				// through GetSite.
				UXSiteConfigElement siteConfigElement = CreateSite(siteElement, false);
				string? previousSiteName = patchElement.Attribute("PreviousSiteName")?.Value;
				string? beforeSiteName = patchElement.Attribute("BeforeSiteName")?.Value;
				string? insertionIndex = patchElement.Attribute("InsertAt")?.Value;

				// The index is computed against the parent's child sites, or against the top-level
				// site list when there is no parent.
				int insertIndex = GetIndex(previousSiteName, beforeSiteName, parentElement != null ? parentElement.UXSites.ToList() : configuration.Sites, insertionIndex);

				// Top-level sites are registered as Landscape through the configuration, and only
				// that case uses the command. Nested sites are inserted directly into the parent's
				// list.
				UXSiteSetup command = new UXSiteSetup
				{
					EntryId = siteConfigElement.ItemId,
					EntryIndex = insertIndex,
					UXSiteIdPath = (parentElement != null ? parentElement.ItemId + "/" : string.Empty) + siteConfigElement.ItemId,
					UXSiteCaption = siteConfigElement.TitleKey,
					UXSiteType = parentElement == null ? UXSiteType.Landscape : UXSiteType.Normal
				};

				if (parentElement != null)
				{
					parentElement.UXSites.Insert(insertIndex, siteConfigElement);
				}
				else
				{
					configuration.RegisterSite(command, insertIndex);
				}

				// The site is looked up again through the configuration and its entries and child
				// sites are cleared, so FillSite below starts from empty lists.
				site = GetSite(GetSiteId(siteElement, parent));
				if (site != null)
				{
					site.UXSiteEntries.Clear();
					site.UXSites.Clear();
				}
			}

			if (site != null)
			{
				FillSite(siteElement, site);
			}
		}

		/// <summary>
		/// Checks PreviousSiteName first, then BeforeSiteName, then a numeric InsertAt clamped to
		/// 0..count. Anything else, including an InsertAt that is not an integer, appends.
		/// </summary>
		private int GetIndex(string previousSiteName, string? beforeSiteName, IList<UXSiteConfigElement> sites, string? insertionIndex)
		{
			int result;
			if (!string.IsNullOrWhiteSpace(previousSiteName))
			{
				result = GetPreviousSiteInsertIndex(sites, previousSiteName);
			}
			else if (!string.IsNullOrWhiteSpace(beforeSiteName))
			{
				result = GetBeforeSiteInsertIndex(sites, beforeSiteName);
			}
			else
			{
				if (!string.IsNullOrWhiteSpace(insertionIndex) && int.TryParse(insertionIndex, out int val))
				{
					// With 4 sites, InsertAt="10" gives 4 and "-1" gives 0.
					result = CalculateIndex(val, sites.Count);
				}
				else
				{
					result = sites.Count;
				}
			}

			return result;
		}

		private void AddEntry(XElement patchElement)
		{
			// Parent is required because the entry is inserted into that site's entry list.
			string? parent = patchElement.Attribute("Parent")?.Value;
			if (string.IsNullOrWhiteSpace(parent))
			{
				throw new InvalidOperationException($"No parent specified for patch {patchElement}.");
			}

			UXSiteConfigElement site = GetSite(parent);
			if (site == null)
			{
				throw new InvalidOperationException($"Parent element not found for patch {patchElement}.");
			}

			// A patch without a UxItem child throws ArgumentNullException from CreateSiteEntry.
			XElement itemElement = patchElement.Element("UxItem");

			UXSiteEntryConfigElement entry = CreateSiteEntry(itemElement);

			int insertIndex = GetInsertIndex(patchElement, site);

			site.UXSiteEntries.Insert(insertIndex, entry);
		}

		/// <summary>
		/// Requires ApplyPatches to have been called with an assembly.
		/// </summary>
		private void CustomPatch(XElement patchElement, Assembly? assembly)
		{
			if (assembly == null)
			{
				throw new InvalidOperationException("Source assembly not specified for custom patch.");
			}

			string? parent = patchElement.Attribute("Parent")?.Value;
			if (string.IsNullOrWhiteSpace(parent))
			{
				throw new InvalidOperationException($"No parent specified for patch {patchElement}.");
			}

			UXSiteConfigElement? site = GetSite(parent);
			if (site == null)
			{
				throw new InvalidOperationException($"Parent element not found for patch {patchElement}.");
			}

			string? type = patchElement.Attribute("Type")?.Value;
			if (string.IsNullOrWhiteSpace(type))
			{
				throw new InvalidOperationException($"No type specified for custom patch {patchElement}.");
			}

			string? method = patchElement.Attribute("Method")?.Value;
			if (string.IsNullOrWhiteSpace(method))
			{
				throw new InvalidOperationException($"No method specified for custom patch {patchElement}.");
			}

			// The type name is matched case-insensitively, and a missing type throws. The method
			// must be static, public or not, and is invoked with the parent site as its only
			// argument.
			MethodInfo? patchMethod = assembly.GetType(type, true, true)?.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (patchMethod == null)
			{
				throw new InvalidOperationException($"Method {method} not found in type {type} for custom patch {patchElement}.");
			}

			patchMethod.Invoke(null, new object[] { site });
		}

		/// <summary>
		/// A Parent that does not resolve, or a Name that matches nothing, is skipped silently;
		/// only the first site with that ItemId is removed.
		/// </summary>
		private void RemoveSite(XElement patchElement)
		{
			string? name = patchElement.Attribute("Name")?.Value;

			if (string.IsNullOrEmpty(name))
			{
				throw new InvalidOperationException($"No name specified for patch {patchElement}.");
			}
			string? parent = patchElement.Attribute("Parent")?.Value;

			UXSiteConfigElement? parentElement = null;
			if (!string.IsNullOrWhiteSpace(parent))
			{
				parentElement = GetSite(parent);
				if (parentElement == null)
				{
					return;
				}
			}

			if (parentElement == null)
			{
				// Top-level removal goes through DirtySiteRemove with the index found in Sites, so
				// that list and the configuration's cached site list must keep the same order.
				List<UXSiteConfigElement> sites = configuration.Sites;
				for (int i = 0; i < sites.Count; i++)
				{
					if (name.Equals(sites[i].ItemId, StringComparison.InvariantCultureIgnoreCase))
					{
						DirtySiteRemove(configuration, i);
						return;
					}
				}
			}
			else
			{
				for (int i = 0; i < parentElement.UXSites.Count; i++)
				{
					if (name.Equals(parentElement.UXSites[i].ItemId, StringComparison.InvariantCultureIgnoreCase))
					{
						parentElement.UXSites.RemoveAt(i);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Name and Parent are required, but a missing parent site or an unmatched name is ignored;
		/// only the first matching entry is removed.
		/// </summary>
		private void RemoveEntry(XElement patchElement)
		{
			string? name = patchElement.Attribute("Name")?.Value;
			if (string.IsNullOrEmpty(name))
			{
				throw new InvalidOperationException($"No name specified for patch {patchElement}.");
			}

			string? parent = patchElement.Attribute("Parent")?.Value;
			if (string.IsNullOrWhiteSpace(parent))
			{
				throw new InvalidOperationException($"No parent specified for patch {patchElement}.");
			}

			UXSiteConfigElement? site = GetSite(parent);
			if (site == null)
			{
				return;
			}

			for (int i = 0; i < site.UXSiteEntries.Count; i++)
			{
				if (name.Equals(site.UXSiteEntries[i].ItemId, StringComparison.InvariantCultureIgnoreCase))
				{
					site.UXSiteEntries.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// With fillWithChildren set, nested Site elements build their own subtrees recursively
		/// through FillSite.
		/// </summary>
		private UXSiteConfigElement CreateSite(XElement element, bool fillWithChildren = true)
		{
			if (element == null)
			{
				throw new ArgumentNullException(nameof(element));
			}

			UXSiteConfigElement uXSiteConfigElement = new UXSiteConfigElement();
			uXSiteConfigElement.ItemId = GetAttributeValue(element, "ItemId", string.Empty);
			uXSiteConfigElement.Type = GetAttributeValue(element, "Type", string.Empty);
			uXSiteConfigElement.TitleKey = GetAttributeValue(element, "TitleKey", string.Empty);
			uXSiteConfigElement.IconKey = GetAttributeValue(element, "IconKey", string.Empty);
			// Attributes missing from the element fall back to empty strings, and Excluded falls
			// back to false.
			uXSiteConfigElement.Excluded = GetAttributeValue(element, "Excluded", defaultValue: false);

			if (fillWithChildren)
			{
				FillSite(element, uXSiteConfigElement);
			}

			return uXSiteConfigElement;
		}

		/// <summary>
		/// Children are only appended and never replace what the site already has; uxEntries holds
		/// UxItem elements and uxSites holds Site elements.
		/// </summary>
		private void FillSite(XElement element, UXSiteConfigElement site)
		{
			XElement uxEntries = element.Element("uxEntries");
			if (uxEntries != null)
			{
				foreach (XElement uxItem in uxEntries.Elements("UxItem"))
				{
					site.UXSiteEntries.Add(CreateSiteEntry(uxItem));
				}
			}

			XElement uxSites = element.Element("uxSites");
			if (uxSites != null)
			{
				foreach (XElement uxSite in uxSites.Elements("Site"))
				{
					site.UXSites.Add(CreateSite(uxSite));
				}
			}
		}

		private UXSiteEntryConfigElement CreateSiteEntry(XElement itemElement)
		{
			if (itemElement == null)
			{
				throw new ArgumentNullException(nameof(itemElement));
			}

			UXSiteEntryConfigElement uXSiteEntryConfigElement = new UXSiteEntryConfigElement();
			uXSiteEntryConfigElement.ItemId = GetAttributeValue(itemElement, "ItemId", string.Empty);
			// Missing attributes give empty strings, false for RowStart and 0 for Priority.
			uXSiteEntryConfigElement.RowStart = GetAttributeValue(itemElement, "RowStart", defaultValue: false);
			uXSiteEntryConfigElement.Url = GetAttributeValue(itemElement, "Url", string.Empty);
			uXSiteEntryConfigElement.CaptionKey = GetAttributeValue(itemElement, "CaptionKey", string.Empty);
			uXSiteEntryConfigElement.IconKey = GetAttributeValue(itemElement, "IconKey", string.Empty);
			uXSiteEntryConfigElement.Priority = GetAttributeValue(itemElement, "Priority", 0);
			uXSiteEntryConfigElement.SubItemsKey = GetAttributeValue(itemElement, "SubItemsKey", string.Empty);
			uXSiteEntryConfigElement.ControlType = GetAttributeValue(itemElement, "ControlType", string.Empty);
			uXSiteEntryConfigElement.ToolTipHeaderKey = GetAttributeValue(itemElement, "ToolTipHeaderKey", string.Empty);
			uXSiteEntryConfigElement.ToolTipContentKey = GetAttributeValue(itemElement, "ToolTipContentKey", string.Empty);
			uXSiteEntryConfigElement.TitleKey = GetAttributeValue(itemElement, "TitleKey", string.Empty);
			uXSiteEntryConfigElement.ToolSize = GetAttributeValue(itemElement, "ToolSize", string.Empty);
			uXSiteEntryConfigElement.EntityName = GetAttributeValue(itemElement, "EntityName", string.Empty);

			return uXSiteEntryConfigElement;
		}

		/// <summary>
		/// Splits on '/' or '\' and drops empty parts, so "A//B/" is the same as "A/B". The first
		/// id is looked up among the top-level Sites and each later id among the previous site's
		/// children, all case-insensitively. Any missing step, or a path with no ids, returns null.
		/// </summary>
		private UXSiteConfigElement? GetSite(string path)
		{
			string[] idPath = path.Split(new char[2] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
			UXSiteConfigElement? parent = null;
			UXSiteConfigElement? current = null;
			foreach (string id in idPath)
			{
				// parent becomes the site found for the previous id before the next lookup.
				if (current != null)
				{
					parent = current;
				}

				current = parent == null
					? configuration.Sites.FirstOrDefault(i => id.Equals(i.ItemId, StringComparison.InvariantCultureIgnoreCase))
					: parent.UXSites.Cast<UXSiteConfigElement>()
						.FirstOrDefault(i => id.Equals(i.ItemId, StringComparison.InvariantCultureIgnoreCase));
				if (current == null)
				{
					return null;
				}
			}

			return current;
		}

		/// <summary>
		/// Removes the top-level site by reaching the configuration's private _sitesCache field and
		/// its _sites list through reflection, then deleting index i there. If either field is
		/// missing or not of the expected shape, it throws.
		/// </summary>
		private void DirtySiteRemove(IUXConfiguration uxConfiguration, int i)
		{
			object? cachedConfig = uxConfiguration.GetType().GetField("_sitesCache", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(configuration);

			if (cachedConfig == null)
			{
				throw new InvalidOperationException("Could not get Sites from UXConfiguration.");
			}

			IList<UXSiteConfigElement>? sites = cachedConfig.GetType().GetField("_sites", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(cachedConfig) as IList<UXSiteConfigElement>;

			if (sites == null)
			{
				throw new InvalidOperationException("Could not get Sites from UXConfiguration.");
			}

			sites.RemoveAt(i);
		}
	}
}
