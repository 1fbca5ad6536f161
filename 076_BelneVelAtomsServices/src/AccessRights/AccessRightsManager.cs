/*
 * Computes an object's effective access rights by OR-ing the answers of tool, user and environment
 * providers, which the constructor splits out of one provider list. It also writes tool-specific
 * rights back onto domain objects as IAccessRight entries. After construction exactly one tool
 * provider is present, because a default one is added when none is configured. The Is* checks
 * reduce the combined bits to yes or no, with a Deny bit overriding its Grant bit.
 * SetAccessRightsForTool reads the tool's current rights, applies the masks, then updates the
 * matching stored entry or creates one through AddRights.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.AccessRights.Implementation;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.AtomsServices.AccessRights
{
	public class AccessRightsManager : IAccessRightsManager
	{
		#region Constructors

		public AccessRightsManager([NotNull] IObjectStore objectStore, [NotNull] IList<IAccessRightsProvider> providers)
		{
			if (objectStore == null)
			{
				throw new ArgumentNullException("objectStore");
			}

			this.ObjectStore = objectStore;

			if (providers == null)
			{
				throw new ArgumentNullException("providers");
			}

			// A provider with domain None would fall into none of the three groups below and would
			// never be asked, so it is rejected up front.
			if (providers.Any(p => p.ProviderType == AccessRightsDomain.None))
			{
				throw new AccessRightsException(ExceptionSource.None,
					"Provider with undefined provider type found!");
			}

			List<IAccessRightsProvider> toolProviders =
				providers.Where(p => p.ProviderType == AccessRightsDomain.Tool).ToList();

			// Zero tool providers is filled with a default backed by the same object store, and
			// more than one is rejected, so toolAccessProviders always holds one entry.
			if (toolProviders.Count == 0)
			{
				toolProviders.Add(new DefaultToolAccessRightsProvider(objectStore));
			}
			else if (toolProviders.Count > 1)
			{
				throw new AccessRightsException(ExceptionSource.None,
					"Too many tool access right providers defined!");
			}

			this.toolAccessProviders = new ReadOnlyCollection<IAccessRightsProvider>(toolProviders);

			this.userAccessProviders =
				new ReadOnlyCollection<IAccessRightsProvider>(
					providers.Where(p => p.ProviderType == AccessRightsDomain.User).ToList());

			this.environmentAccessProviders =
				new ReadOnlyCollection<IAccessRightsProvider>(
					providers.Where(p => p.ProviderType == AccessRightsDomain.Environment).ToList());
		}

		/// <summary>
		/// Reads the provider list from the component framework's configuration, then lets the main
		/// constructor validate and group it.
		/// </summary>
		public AccessRightsManager(IObjectStore objectStore, ISyritiaComponentFramework componentFramework) : this(objectStore,
			AccessRightsConfigurationReader.CreateAccessRightsProviderList(componentFramework))
		{
		}

		#endregion

		#region Static members

		/// <summary>
		/// Returns one cached manager shared through a static field. It is rebuilt, with the
		/// provider configuration read again, on the first call and whenever the given store is not
		/// Equals to the cached instance's store.
		/// </summary>
		public static object GetInstance(IObjectStore objectStore, ISyritiaComponentFramework componentFramework)
		{
			// instance == null ==> first call!!
			if (instance == null || !objectStore.Equals(instance.ObjectStore))
			{
				IList<IAccessRightsProvider> providers =
					AccessRightsConfigurationReader.CreateAccessRightsProviderList(componentFramework);
				instance = new AccessRightsManager(objectStore, providers);
			}

			return instance;
		}

		#endregion

		#region Instance Properties

		public Guid CurrentTool
		{
			get { return TheApplication.CurrentToolGuid; }
		}

		/// <summary>
		/// Collects all the <see cref="IAccessRightsProvider"/>s.
		/// </summary>
		/// <value>The tool, user and environment providers.</value>
		public ICollection<IAccessRightsProvider> Providers
		{
			get
			{
				// Builds a new read-only list on every get, in tool, user, environment order, so
				// Add or Remove on the result throws NotSupportedException.
				return new ReadOnlyCollection<IAccessRightsProvider>(this.toolAccessProviders.Concat(this.userAccessProviders)
					.Concat(this.environmentAccessProviders).ToList());
			}
		}

		/// <summary>
		/// Gets the object store.
		/// </summary>
		/// <value>The object store.</value>
		private IObjectStore ObjectStore { get; set; }

		#endregion

		#region Other members

		public void AddRights(IDomainObject domainObject, string accessRightIdentifier, AccessRightMode accessRightMode)
		{
			AddRights(domainObject, accessRightIdentifier, accessRightIdentifier, accessRightMode);
		}

		public void AddRights(IDomainObject domainObject, string accessRightName, string accessRightIdentifier,
			AccessRightMode accessRightMode)
		{
			if (domainObject == null)
			{
				throw new ArgumentNullException("domainObject");
			}

			IAccessRight accessRight;
			// A null or empty name creates an unnamed access-right object; otherwise the name is
			// passed to CreateObject.
			if (string.IsNullOrEmpty(accessRightName))
			{
				accessRight = this.ObjectStore.ObjectManager.CreateObject(typeof(IAccessRight)) as IAccessRight;
			}
			else
			{
				accessRight =
					this.ObjectStore.ObjectManager.CreateObject(typeof(IAccessRight), accessRightName) as IAccessRight;
			}

			// If CreateObject gives something that is not an IAccessRight, the cast yields null,
			// the properties are skipped and null is passed on.
			if (accessRight != null)
			{
				accessRight.Identifier = accessRightIdentifier;
				accessRight.Mode = accessRightMode;
			}

			AddRights(domainObject, accessRight);
		}

		public void AddRights(IDomainObject domainObject, IAccessRight accessRight)
		{
			if (domainObject == null)
			{
				throw new ArgumentNullException("domainObject");
			}

			// One object can match several of these interfaces, and each matching collection gets
			// the right. For the first two, the value returned by Add replaces accessRight, so a
			// later collection receives what the earlier Add returned.
			var namedDomainObject = domainObject as INamedDomainObject;
			if (namedDomainObject != null)
			{
				accessRight = namedDomainObject.AccessRights.Add(accessRight);
			}

			var propertiesNode = domainObject as IPropertiesNode;
			if (propertiesNode != null)
			{
				accessRight = propertiesNode.AccessRights.Add(accessRight);
			}

			var propertyDescription = domainObject as IPropertyDescription;
			if (propertyDescription != null)
			{
				propertyDescription.AccessRights.Add(accessRight);
			}
		}

		public IEnumerable<IAccessRight> GetAccessRightList(IDomainObject domainObject)
		{
			return AccessRightsProvider.GetAccessRightList(domainObject, false);
		}

		public AccessRights GetAccessRights(IDomainObject domainObject)
		{
			return GetAccessRights(domainObject, AccessRightsFilter.All);
		}

		public AccessRights GetAccessRights(IDomainObject domainObject, AccessRightsFilter rightsOfInterest)
		{
			// Results are OR-ed within each group and then across the groups, so a Deny bit from
			// any provider survives. Example: the tool gives GrantVisible|GrantWriteable and a
			// user provider gives DenyWriteable; the result holds all three bits, so IsWritable
			// returns false.
			AccessRights toolRights = this.toolAccessProviders.Aggregate(AccessRights.None,
				(current, arp) => current | arp.GetAccessRights(domainObject, rightsOfInterest));
			AccessRights userRights = this.userAccessProviders.Count > 0
				? this.userAccessProviders.Aggregate(AccessRights.None,
					(current, arp) => current | arp.GetAccessRights(domainObject, rightsOfInterest))
				: AccessRights.None;
			AccessRights environmentRights = this.environmentAccessProviders.Count > 0
				? this.environmentAccessProviders.Aggregate(AccessRights.None,
					(current, arp) => current | arp.GetAccessRights(domainObject, rightsOfInterest))
				: AccessRights.None;

			return toolRights | userRights | environmentRights;
		}

		public AccessRights GetAccessRightsForTool(IDomainObject domainObject, Guid toolGuid)
		{
			// Asks only the tool provider, with filter All and the Guid as a string; user and
			// environment rights are not included.
			return this.toolAccessProviders.Aggregate(AccessRights.None,
				(current, arp) => current | arp.GetAccessRights(domainObject, AccessRightsFilter.All, toolGuid.ToString()));
		}

		/// <summary>
		/// True for exactly the three types AddRights writes to; no provider is consulted.
		/// </summary>
		public bool HasAccessRights(IDomainObject domainObject)
		{
			var namedDomainObject = domainObject as INamedDomainObject;
			var propertiesNode = domainObject as IPropertiesNode;
			var propertyDescription = domainObject as IPropertyDescription;

			return namedDomainObject != null || propertiesNode != null || propertyDescription != null;
		}

		public bool IsExpandable(IDomainObject domainObject)
		{
			AccessRights accessRights = GetAccessRights(domainObject, AccessRightsFilter.All);
			return IsExpandable(accessRights);
		}

		/// <summary>
		/// Deny wins: the right holds only when the Deny bit is clear and the Grant bit is set.
		/// With neither bit set the result is false. The other Is* overloads on AccessRights follow
		/// the same rule.
		/// </summary>
		public bool IsExpandable(AccessRights accessRights)
		{
			return ((accessRights & AccessRights.DenyExpandable) == 0) &&
				   ((accessRights & AccessRights.GrantExpandable) != 0);
		}

		public bool IsRestorable(IDomainObject domainObject)
		{
			AccessRights accessRights = GetAccessRights(domainObject, AccessRightsFilter.All);
			return IsRestorable(accessRights);
		}

		public bool IsRestorable(AccessRights accessRights)
		{
			return ((accessRights & AccessRights.DenyRestorable) == 0) &&
				   ((accessRights & AccessRights.GrantRestorable) != 0);
		}

		public bool IsVisible(IDomainObject domainObject)
		{
			AccessRights accessRights = GetAccessRights(domainObject, AccessRightsFilter.All);
			return IsVisible(accessRights);
		}

		public bool IsVisible(AccessRights accessRights)
		{
			return ((accessRights & AccessRights.DenyVisible) == 0) &&
				   ((accessRights & AccessRights.GrantVisible) != 0);
		}

		public bool IsWritable(IDomainObject domainObject)
		{
			AccessRights accessRights = GetAccessRights(domainObject, AccessRightsFilter.All);
			return IsWritable(accessRights);
		}

		public bool IsWritable(AccessRights accessRights)
		{
			return ((accessRights & AccessRights.DenyWriteable) == 0) &&
				   ((accessRights & AccessRights.GrantWriteable) != 0);
		}

		public void SetAccessRightsForTool(IDomainObject domainObject, Guid toolGuid, AccessRights accessRightsToReset,
			AccessRights accessRightsToSet)
		{
			// The name is null for a Guid missing from KnownTools, and AddRights then creates an
			// unnamed right because it tests IsNullOrEmpty.
			string name = KnownTools.GetToolName(toolGuid);
			string identifier = toolGuid.ToString();

			var accessRightsList = AccessRightsProvider.GetAccessRightList(domainObject, false);

			// Bits are cleared first and then set, so a bit in both masks ends up set. Example:
			// current GrantVisible|GrantWriteable, reset GrantWriteable and set DenyWriteable give
			// GrantVisible|DenyWriteable.
			AccessRights accessRightsCurrent = (GetAccessRightsForTool(domainObject, toolGuid) & ~accessRightsToReset) |
											   accessRightsToSet;

			// The ToolSpecific mark makes ConvertDomain place this mode in the tool domain, and it
			// is also what lets the lookup below find the entry again.
			var newAccessRightsMode =
				AccessRightsConverter.ConvertAccessRights(accessRightsCurrent) | AccessRightMode.ToolSpecific;

			// Because the new mode always carries ToolSpecific, this picks the first stored right
			// whose mode shares a domain bit with it and whose Identifier equals the tool Guid
			// string.
			IAccessRight accessRightToChange = accessRightsList.FirstOrDefault(ar =>
				((ar.Mode & newAccessRightsMode &
				  (AccessRightMode.UserSpecific | AccessRightMode.ToolSpecific |
				   AccessRightMode.EnvironmentSpecific)) != 0) &&
				(ar.Identifier == identifier));

			if (accessRightToChange == null)
			{
				AddRights(domainObject, name, identifier, newAccessRightsMode);
			}
			else
			{
				// The whole mode is replaced, not merged, because accessRightsCurrent already
				// includes the tool's earlier rights.
				accessRightToChange.Mode = newAccessRightsMode;
			}
		}

		/// <summary>
		/// Entries are applied in list order, and each call reads the tool's rights through the
		/// providers again before applying its masks.
		/// </summary>
		public void SetAccessRightsForTools(IDomainObject domainObject, IList<AccessRightEntry> accessRightsList)
		{
			foreach (var arEntry in accessRightsList)
			{
				SetAccessRightsForTool(domainObject, arEntry.ToolGuid, arEntry.AccessRightsToReset, arEntry.AccessRightsToSet);
			}
		}
		#endregion

		#region Static Fields

		static AccessRightsManager instance;

		#endregion

		#region Instance Fields

		readonly ReadOnlyCollection<IAccessRightsProvider> environmentAccessProviders;
		readonly ReadOnlyCollection<IAccessRightsProvider> toolAccessProviders;
		readonly ReadOnlyCollection<IAccessRightsProvider> userAccessProviders;

		#endregion
	}
}
