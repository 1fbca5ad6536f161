/*
 * Keeps each robot team's safety tree and each robot network's time master in step with the cell's
 * object model by subscribing to list and property change events. Init binds to the cell's network
 * list, then to each network's team and controller lists, then to each team's controller list and
 * properties. A null cell unbinds all of it through Reset. The two dictionaries keep the
 * subscribed lists because removal events carry only the changed list: the handlers find the
 * vanished network or team by comparing tracked keys with current contents, then detach its
 * handlers from the same list instances. Adding or removing team controllers rebuilds that team's
 * safety tree, and a network without a time master gets one of its controllers assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.RoboTeam.SafetyTreeModel;
using BelneVel.RoboTeam.SafetyTreeModel.Interfaces;

namespace BelneVel.RoboTeam
{
	static class RoboTeamSafetyConnectionManager
	{
		#region Members

		/// <summary>
		/// Passed to SafetyTreeFactory.GetSafetyTree as its second argument on every rebuild.
		/// </summary>
		private const int MaxSafetySlaves = 16;
		/// <summary>
		/// Maps a team to its controller list and a network to its team list; removal handlers
		/// scan it.
		/// </summary>
		private static readonly Dictionary<INamedDomainObject, IDomainObjectList> domainObjectLists = new Dictionary<INamedDomainObject, IDomainObjectList>();
		/// <summary>
		/// Per object, lists by name ("RoboTeams", "Controllers"); adding the same object again
		/// replaces its entries.
		/// </summary>
		private static readonly Dictionary<INamedDomainObject, Dictionary<string, IDomainObjectList>> ExtendedDomainObjectListCache =
			new Dictionary<INamedDomainObject, Dictionary<string, IDomainObjectList>>();
		private static IObjectStore objectStore;
		private static ICell actualCell;
		/// <summary>
		/// Held so Reset can detach OnRobotsNetworksListChanged; null before Init with a cell and
		/// after Reset.
		/// </summary>
		private static IDomainObjectList robotsNetworks;

		#endregion

		#region Properties

		public static ISafetyTreeProvider SafetyTreeProvider { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Expects no bindings from an earlier call: binding a cell twice without a null-cell call
		/// in between re-adds tracked networks, and Dictionary.Add throws on the duplicate key.
		/// </summary>
		public static void Init(ICell cell, IObjectStore objectStoreValue)
		{
			if (cell == null)
			{
				Reset();
				return;
			}
			objectStore = objectStoreValue;
			// Set before CreateBindings, which already builds safety trees for existing teams.
			SafetyTreeFactory.ObjectStore = objectStore;
			actualCell = cell;
			CreateBindings();
		}

		private static void CreateBindings()
		{
			// The handler covers later additions and removals; the loop below binds the networks
			// already present.
			robotsNetworks = actualCell.RobotNetworks;
			robotsNetworks.ListChanged += OnRobotsNetworksListChanged;
			foreach (object robotsNetwork in robotsNetworks)
			{
				AddRobotsNetwork((IRobotsNetwork)robotsNetwork);
			}
		}

		/// <summary>
		/// Teams are bound only after the team-list handler is attached, and each team is bound
		/// through AddRoboTeam.
		/// </summary>
		private static void AddRobotsNetwork(IRobotsNetwork robotsNetwork)
		{
			robotsNetwork.PropertyChanged += OnRobotsNetworkPropertyChanged;
			// Caching the list instance lets RemoveRobotsNetwork and Reset unsubscribe from the
			// exact list they subscribed to, without reading the property again.
			var roboTeams = CacheDomainObjectList(robotsNetwork, "RoboTeams", robotsNetwork.RoboTeams);
			roboTeams.ListChanged += OnRoboTeamsListChanged;
			domainObjectLists.Add(robotsNetwork, roboTeams);
			CacheDomainObjectList(robotsNetwork, "Controllers", robotsNetwork.Controllers).ListChanged += OnRobotsNetworkControllerListChanged;

			foreach (IRoboTeam roboTeam in roboTeams.Cast<IRoboTeam>())
			{
				AddRoboTeam(roboTeam);
			}
		}

		/// <summary>
		/// Returns the list it was given so a call can chain straight into a subscription.
		/// </summary>
		private static IDomainObjectList CacheDomainObjectList(INamedDomainObject domainObject, string key, IDomainObjectList domainObjectList)
		{
			if (ExtendedDomainObjectListCache.TryGetValue(domainObject, out Dictionary<string, IDomainObjectList> extendedDomainObjectList))
			{
				extendedDomainObjectList[key] = domainObjectList;
			}
			else
			{
				ExtendedDomainObjectListCache[domainObject] = new Dictionary<string, IDomainObjectList>
				{
					{ key, domainObjectList }
				};
			}
			return domainObjectList;
		}

		/// <summary>
		/// Throws KeyNotFoundException if the object or key was never cached.
		/// </summary>
		private static IDomainObjectList GetDomainObjectListCache(INamedDomainObject domainObject, string key)
		{
			return ExtendedDomainObjectListCache[domainObject][key];
		}

		private static void OnRobotsNetworkPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("TimeMaster"))
			{
				SetAutoTimeMaster(sender as IRobotsNetwork);
			}
		}

		/// <summary>
		/// Dictionary.Add throws if the team is already tracked, and the team's tree is built at
		/// once rather than on the next list change.
		/// </summary>
		private static void AddRoboTeam(IRoboTeam roboTeam)
		{
			domainObjectLists.Add(roboTeam, roboTeam.Controllers);
			domainObjectLists[roboTeam].ListChanged += OnRoboTeamDeviceControllersListChanged;
			roboTeam.PropertyChanged += OnRoboTeamPropertyChanged;
			ReArrangeSafetyConnection(roboTeam);
			SetAutoTimeMaster(roboTeam.Network);
		}

		/// <summary>
		/// Keeps any existing master and does nothing when there are no controllers; otherwise the
		/// first controller wins, e.g. no master with [C1, C2] gives C1 and an info log entry.
		/// </summary>
		private static void SetAutoTimeMaster(IRobotsNetwork network)
		{
			if (network.TimeMaster != null)
			{
				return;
			}
			IList<IDeviceController> allControllers = network.GetAllControllers();
			if (allControllers.Count <= 0)
			{
				return;
			}
			network.TimeMaster = allControllers[0];
			new CoreUtil.Logging.MessageLogger("General", "BelneVel.RoboTeam.Properties.Resources").AddInfo("AutoTimeMaster", network.DisplayName, allControllers[0].DisplayName);
		}

		/// <summary>
		/// An empty list returns here, so deleting a team's last controller rebuilds nothing, and
		/// the team is found through element 0 rather than through the list itself.
		/// </summary>
		private static void OnRoboTeamDeviceControllersListChanged(object sender, ListChangedEventArgs e)
		{
			if ((sender as IDomainObjectList)?.Count <= 0)
			{
				return;
			}

			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					IDeviceController deviceController = (sender as IDomainObjectList)?[0] as IDeviceController;
					var team = deviceController?.Team;
					ReArrangeSafetyConnection(team);

					if (team?.Network.TimeMaster != null)
					{
						break;
					}
					// Unlike SetAutoTimeMaster, the newly added controller becomes master: with
					// [A] and no master, adding B at index 1 makes B the master.
					IDeviceController masterController = (sender as IDomainObjectList)?[e.NewIndex] as IDeviceController;
					team.Network.TimeMaster = masterController;
					break;
				case ListChangedType.ItemDeleted:
					ReArrangeSafetyConnection(((sender as IDomainObjectList)?[0] as IDeviceController)?.Team);
					break;
				case ListChangedType.Reset:
				case ListChangedType.ItemMoved:
				case ListChangedType.ItemChanged:
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
				case ListChangedType.PropertyDescriptorChanged:
					break;
				// Reached only for ListChangedType values outside the defined enum members.
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Rebuilds the whole tree from the team's current controllers each time, and the team must
		/// not be null.
		/// </summary>
		private static void ReArrangeSafetyConnection(IRoboTeam team)
		{
			SafetyTreeFactory.GetSafetyTree(SafetyTreeType.Default, MaxSafetySlaves).InitTree(team.Controllers);
		}

		private static void OnRobotsNetworkControllerListChanged(object sender, ListChangedEventArgs e)
		{
			IDomainObjectList controllerList = (IDomainObjectList)sender;
			// For ItemDeleted, NewIndex is the removed position, so the check needs a controller
			// still sitting there: deleting index 2 of three leaves two and returns, while
			// deleting index 0 uses the controller now at 0 to reach the network.
			int index = e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted ? e.NewIndex : -1;
			if (index < 0 || controllerList.Count < 1 || controllerList.Count - 1 < index)
			{
				return;
			}
			SetAutoTimeMaster(((IDeviceController)controllerList[index]).Network);
		}

		private static void OnRoboTeamsListChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					var domainObjectList = sender as IDomainObjectList;
					// The new team is read at NewIndex from the network's own team list.
					AddRoboTeam(domainObjectList?[e.NewIndex] as IRoboTeam);
					break;
				case ListChangedType.ItemDeleted:
					var domList = sender as IDomainObjectList;
					// The list's Context is taken as the owning network so its time master can be
					// checked after removal.
					RemoveRoboTeam(domList, domList?.Context as IRobotsNetwork);
					break;
				case ListChangedType.Reset:
				case ListChangedType.ItemMoved:
				case ListChangedType.ItemChanged:
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
				case ListChangedType.PropertyDescriptorChanged:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static void OnRobotsNetworksListChanged(object sender, ListChangedEventArgs e)
		{
			var domainObjectList = sender as IDomainObjectList;
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					AddRobotsNetwork(domainObjectList?[e.NewIndex] as IRobotsNetwork);
					break;
				case ListChangedType.ItemDeleted:
					// The cell's full network list is passed so the removed network can be found
					// by what it no longer contains.
					RemoveRobotsNetwork(domainObjectList);
					break;
				case ListChangedType.Reset:
				case ListChangedType.ItemMoved:
				case ListChangedType.ItemChanged:
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
				case ListChangedType.PropertyDescriptorChanged:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Handles only the first tracked network missing from the list, then drops its entry and
		/// the entries of its teams.
		/// </summary>
		private static void RemoveRobotsNetwork(IDomainObjectList domainObjectList)
		{
			IRobotsNetwork robotsNetwork = null;
			foreach (KeyValuePair<INamedDomainObject, IDomainObjectList> pair in domainObjectLists)
			{
				if (!(pair.Key is IRobotsNetwork))
				{
					continue;
				}
				if (domainObjectList.Contains(pair.Key as IRobotsNetwork))
				{
					continue;
				}
				robotsNetwork = (IRobotsNetwork)pair.Key;
				pair.Value.ListChanged -= OnRoboTeamsListChanged;
				robotsNetwork.PropertyChanged -= OnRobotsNetworkPropertyChanged;
				GetDomainObjectListCache(robotsNetwork, "Controllers").ListChanged -= OnRobotsNetworkControllerListChanged;
				break;
			}

			if (robotsNetwork == null)
			{
				return;
			}
			domainObjectLists.Remove(robotsNetwork);
			// Teams not tracked here are skipped, and remaining teams are detached without
			// rebuilding any safety tree.
			var roboTeams = robotsNetwork.RoboTeams;
			foreach (IRoboTeam roboTeam in roboTeams)
			{
				if (!domainObjectLists.ContainsKey(roboTeam))
				{
					continue;
				}
				domainObjectLists[roboTeam].ListChanged -= OnRoboTeamDeviceControllersListChanged;
				roboTeam.PropertyChanged -= OnRoboTeamPropertyChanged;
				domainObjectLists.Remove(roboTeam);
			}
		}

		private static void RemoveRoboTeam(IDomainObjectList domainObjectList, IRobotsNetwork robotsNetwork)
		{
			IRoboTeam team = null;
			foreach (KeyValuePair<INamedDomainObject, IDomainObjectList> pair in domainObjectLists)
			{
				if (!(pair.Key is IRoboTeam))
				{
					continue;
				}
				// Any tracked team held by no tracked network's team list counts as removed, and
				// only the first one is handled per event.
				if (domainObjectLists.Any(p => p.Key is IRobotsNetwork && p.Value.Contains(pair.Key as IRoboTeam)))
				{
					continue;
				}
				team = pair.Key as IRoboTeam;
				// Detached before the entry is removed, while the tracked list instance is still
				// at hand.
				pair.Value.ListChanged -= OnRoboTeamDeviceControllersListChanged;
				break;
			}

			if (team == null)
			{
				return;
			}
			domainObjectLists.Remove(team);
			team.PropertyChanged -= OnRoboTeamPropertyChanged;
			// Removing a team may remove the master's controllers from the network, so a master is
			// checked for again.
			SetAutoTimeMaster(robotsNetwork);
		}

		private static void OnRoboTeamPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is IRoboTeam) || !e.PropertyName.Equals("DisplayName"))
			{
				return;
			}
			var roboTeam = sender as IRoboTeam;
			// Exact, case-sensitive match, and exactly four controllers, because CreateATeam
			// writes to indices 0 to 3.
			if (roboTeam.DisplayName.Equals("A-TEAM") && roboTeam.Controllers.Count == 4)
			{
				CreateATeam(roboTeam);
			}
		}

		/// <summary>
		/// Overwrites the display names of the team's first four controllers with fixed values.
		/// </summary>
		private static void CreateATeam(IRoboTeam roboTeam)
		{
			roboTeam.Controllers[0].DisplayName = "Hannibal Smith";
			roboTeam.Controllers[1].DisplayName = "Face";
			roboTeam.Controllers[2].DisplayName = "B. A. Baracus";
			roboTeam.Controllers[3].DisplayName = "Murdock";
		}

		/// <summary>
		/// Detaches every handler recorded in domainObjectLists, then the network-list handler.
		/// objectStore and the list cache are kept, and a later Init overwrites cache entries by
		/// key.
		/// </summary>
		public static void Reset()
		{
			foreach (KeyValuePair<INamedDomainObject, IDomainObjectList> pair in domainObjectLists)
			{
				if (pair.Key is IRobotsNetwork)
				{
					IRobotsNetwork robotsNetwork = (IRobotsNetwork)pair.Key;
					pair.Value.ListChanged -= OnRoboTeamsListChanged;
					robotsNetwork.PropertyChanged -= OnRobotsNetworkPropertyChanged;
					GetDomainObjectListCache(robotsNetwork, "Controllers").ListChanged -= OnRobotsNetworkControllerListChanged;
				}
				else if (pair.Key is IRoboTeam)
				{
					pair.Value.ListChanged -= OnRoboTeamDeviceControllersListChanged;
					((IRoboTeam)pair.Key).PropertyChanged -= OnRoboTeamPropertyChanged;
				}
			}
			domainObjectLists.Clear();
			// Null when Reset runs from Init with a null cell before any binding.
			if (robotsNetworks != null)
			{
				robotsNetworks.ListChanged -= OnRobotsNetworksListChanged;
			}

			robotsNetworks = null;
			actualCell = null;
		}

		#endregion
	}
}
