/*
 * Keeps the team registry shared by cooperating controllers. It holds each controller's sync and
 * variables handlers, lookups by local name and by address, the names each controller read from
 * its $COOP_KRC table, sync-label queues keyed by sync id, and per-id workspace semaphores.
 * RegisterController reads $COOP_KRC, builds both handlers and fills the maps under
 * controllersLock, then refreshes every variables handler; UnregisterController removes the
 * entries and refreshes again. Sync-label queues are created lazily and are read or reset under
 * the separate syncLabelLock, which the shown code never takes while holding controllersLock.
 * Dispose empties every map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using Landalia.Logging;

namespace BelneVel.KrlController.Extensions
{
	/// <summary>
	/// The RoboTeamSyncManager is used to keep track of all controller instances in the current
	/// RoboTeam and manages all communication between them.
	/// </summary>
	internal class RoboTeamSyncManager : IRoboTeamSyncManager, IDisposable
	{
		private static readonly ILogger Logger = LoggerFactory.GetLogger<RoboTeamSyncManager>();

		private bool disposed;

		/// <summary>
		/// Local name of each registered controller mapped to the names found in its $COOP_KRC;
		/// like the other name maps and the sync ids, keys ignore case.
		/// </summary>
		private readonly Dictionary<string, HashSet<string>> controllers = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Guards controllers, controllerToHandler, controllerToVariablesHandler, nameToController
        /// and addressToController.
        /// </summary>
        private readonly object controllersLock = new object();

		/// <summary>
		/// Guarded by controllersLock on every read and write.
		/// </summary>
		private readonly Dictionary<IKrlController, ControllerSyncHandler> controllerToHandler = new Dictionary<IKrlController, ControllerSyncHandler>();

		/// <summary>
		/// One variables handler per registered controller; it is disposed when the controller is
		/// unregistered or the manager is disposed.
		/// </summary>
		private readonly Dictionary<IKrlController, ControllerRoboTeamVariablesHandler> controllerToVariablesHandler = new Dictionary<IKrlController, ControllerRoboTeamVariablesHandler>();

		/// <summary>
		/// Filled only when the controller's local name, or local address for the next map, is not
		/// blank.
		/// </summary>
		private readonly Dictionary<string, IKrlController> nameToController = new Dictionary<string, IKrlController>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, IKrlController> addressToController = new Dictionary<string, IKrlController>(StringComparer.OrdinalIgnoreCase);

		private readonly object syncLabelLock = new object();
		/// <summary>
		/// One queue per sync id, created by the first InitializeSyncLabel call for that id and
		/// kept until Dispose.
		/// </summary>
		private readonly Dictionary<string, SyncLabelQueue> syncLabels = new Dictionary<string, SyncLabelQueue>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// A concurrent dictionary, so workspace lookups need no lock; entries are removed only by
		/// Dispose.
		/// </summary>
		private readonly ConcurrentDictionary<int, SemaphoreSlim> workSpaces = new ConcurrentDictionary<int, SemaphoreSlim>();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Throws if controllerName was not registered. The queue for a new syncId takes the known
		/// names of the controller that creates it: if A knows {A,B} and B knows {A,B,C}, and A
		/// initializes "s1" first, the queue for "s1" is built with {A,B}, and B reuses it.
		/// </summary>
		public ISyncLabel InitializeSyncLabel(string controllerName, string syncId)
		{
			EnsureNotDisposed();

			// Verify received controller as valid using the list of registered controllers.
			HashSet<string> knownControllerNames;
			lock (controllersLock)
			{
				if (!controllers.TryGetValue(controllerName, out knownControllerNames))
				{
					throw new InvalidOperationException("Unknown controller " + controllerName);
				}
			}

			lock (syncLabelLock)
			{
                SyncLabelQueue labelQueue;
                if (!syncLabels.TryGetValue(syncId, out labelQueue))
                {
                    labelQueue = new SyncLabelQueue(syncId, knownControllerNames);
					syncLabels.Add(syncId, labelQueue);
                }

                return labelQueue.InitializeReference(controllerName);
			}
		}

		public ISyncLabel GetLabel(string controllerName, string syncId)
		{
			EnsureNotDisposed();

			lock (syncLabelLock)
			{
				if (syncLabels.TryGetValue(syncId, out SyncLabelQueue label))
				{
					// Returns null when no controller has initialized this syncId yet.
					return label.GetActiveSyncLabel(controllerName);
				}

				return null;
			}
		}

		public bool ResetAllSyncLabels(string controllerName)
		{
			// Collected into an array first, so the lazy enumerator finishes and releases
			// syncLabelLock before any Reset runs; returns true when at least one label was reset.
			ISyncLabel[] resetableLabels = GetResetableSyncLabels(controllerName).ToArray();
			foreach (ISyncLabel label in resetableLabels)
			{
				label.Reset(controllerName);
				Logger.Trace($"{controllerName} canceled sync point '{label.Id}'.");
			}

			return resetableLabels.Length > 0;
		}

		public void RegisterController(IKrlController controller)
		{
			EnsureNotDisposed();

			// Verify that we can retrieve the KrlInterpreterHostBase.
			if (!(controller is KrlModelController krlController))
			{
				// Only KrlModelController exposes the MemoryManager needed to read $COOP_KRC.
				throw new ArgumentOutOfRangeException(nameof(controller), "Controller must be of type KrlModelController");
			}

			CoopInfo coopInfo;
			lock (controllersLock)
			{
                // $COOP_KRC index 1 is treated as the local controller, because CoopInfo.Add sets
                // LocalName and LocalAddress only for index 1.
                coopInfo = GetCoopInfo(krlController.MemoryManager);
				IDictionary<int, string> indexToNameDictionary = GetIndexToNameDictionary(krlController.MemoryManager);

				if (coopInfo.IsEmpty())
				{
					throw new ArgumentOutOfRangeException(nameof(controller), "Controller has no valid robo team config");
				}

				ControllerSyncHandler syncHandler = new ControllerSyncHandler(krlController, coopInfo, indexToNameDictionary, this);

				// Dictionary.Add throws for a controller, local name or local address that is
				// already present.
				controllerToHandler.Add(controller, syncHandler);
				if (coopInfo.HasLocalName())
				{
					nameToController.Add(coopInfo.LocalName, controller);
				}

				if (coopInfo.HasLocalAddress())
				{
					addressToController.Add(coopInfo.LocalAddress, controller);
				}

				var variablesHandler = new ControllerRoboTeamVariablesHandler(krlController.MemoryManager, coopInfo, this);
				controllerToVariablesHandler.Add(controller, variablesHandler);

				// Throws InvalidOperationException if a controller with the same local name,
				// ignoring case, is already listed.
				RegisterControllerNames(coopInfo.LocalName, indexToNameDictionary.Values);
			}

			// Runs after the locked block and takes controllersLock again itself; it refreshes
			// every registered handler, not only the new one.
			RefreshRoboTeamVariables();
            Logger.Debug($"Controller '{coopInfo.LocalName}' was added to RoboTeam ({GetHashCode()})");
        }

		public SemaphoreSlim GetWorkspaceSemaphore(int spaceId)
		{
			EnsureNotDisposed();

			// Each space id gets a semaphore with initial and maximum count 1, so only one holder
			// at a time; GetOrAdd returns the same stored instance to every caller.
			return workSpaces.GetOrAdd(spaceId, i => new SemaphoreSlim(1, 1));
		}

        /// <summary>
        /// Does no disposal check. The sync handler's Name and Address are the keys used to remove
        /// the controller from the name, address and known-names maps.
        /// </summary>
        public void UnregisterController(IKrlController controller)
        {
			lock (controllersLock)
			{
				if (controllerToHandler.TryGetValue(controller, out var controllerNameAndAddress))
				{
                    controllers.Remove(controllerNameAndAddress.Name);
                    controllerToHandler.Remove(controller);

                    nameToController.Remove(controllerNameAndAddress.Name);
                    addressToController.Remove(controllerNameAndAddress.Address);
                    Logger.Debug($"Controller '{controllerNameAndAddress.Name}' was removed from RoboTeam ({GetHashCode()}).");
                }

				if (controllerToVariablesHandler.TryGetValue(controller, out var variablesHandler))
				{
                    controllerToVariablesHandler.Remove(controller);
                    // Disposed after removal from the map, while still under the lock.
                    variablesHandler.Dispose();
                }
			}
			
			RefreshRoboTeamVariables();
		}

		public ControllerSyncHandler GetSyncHandlerByController(IKrlController controller)
		{
			EnsureNotDisposed();
			// Read under controllersLock, like the other lookups.
			lock (controllersLock)
			{
				return controllerToHandler.TryGetValue(controller, out ControllerSyncHandler syncHandler) ? syncHandler : null;
			}
		}

		public ControllerSyncHandler GetSyncHandlerByName(string controllerName)
		{
			lock (controllersLock)
			{
				if (nameToController.TryGetValue(controllerName, out IKrlController krlController))
				{
					if (controllerToHandler.TryGetValue(krlController, out ControllerSyncHandler syncHandler))
					{
						return syncHandler;
					}
				}
			}

			return null;
		}

		public IKrlController GetControllerByName(string controllerName)
		{
			lock (controllersLock)
			{
				if (nameToController.TryGetValue(controllerName, out IKrlController krlController))
				{
					return krlController;
				}
			}

			return null;
		}

		public IKrlController GetControllerByAddress(string controllerAddress)
		{
			lock (controllersLock)
			{
				if (addressToController.TryGetValue(controllerAddress, out IKrlController krlController))
				{
					return krlController;
				}
			}

			return null;
		}

		public ControllerSyncHandler GetSyncHandler(string nameOrAddress)
		{
			lock (controllersLock)
			{
				// Names are checked before addresses, so a string that is both one controller's
				// name and another's address resolves to the named one.
				if (nameToController.TryGetValue(nameOrAddress, out IKrlController krlController) ||
				    addressToController.TryGetValue(nameOrAddress, out krlController))
				{
					if (controllerToHandler.TryGetValue(krlController, out ControllerSyncHandler syncHandler))
					{
						return syncHandler;
					}
				}
			}

			return null;
		}

		public bool IsControllerReachable(string controllerName)
		{
			// Reachable here means registered under this name in this manager, which needs a
			// non-blank local name.
			return GetSyncHandlerByName(controllerName) != null;
		}

		public ControllerRoboTeamVariablesHandler GetVariablesHandlerByController(IKrlController controller)
		{
			lock (controllersLock)
			{
				if (controllerToVariablesHandler.TryGetValue(controller, out ControllerRoboTeamVariablesHandler variablesHandler))
				{
					return variablesHandler;
				}
			}
			return null;
		}

		public ControllerRoboTeamVariablesHandler GetVariablesHandlerByName(string controllerName)
		{
			lock (controllersLock)
			{
				if (nameToController.TryGetValue(controllerName, out IKrlController controller) &&
				    controllerToVariablesHandler.TryGetValue(controller, out ControllerRoboTeamVariablesHandler variablesHandler))
				{
					return variablesHandler;
				}
			}

			return null;
		}

		public void RefreshSlaveVariables()
		{
			lock (controllersLock)
			{
				// Only the slave part of the refresh; RefreshRoboTeamVariables also calls
				// RefreshVariables.
				foreach (ControllerRoboTeamVariablesHandler variablesHandler in controllerToVariablesHandler.Values)
				{
					variablesHandler.RefreshSlaveVariables();
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					lock (controllersLock)
					{
						controllers.Clear();
						controllerToHandler.Clear();
						// Variables handlers are disposed before their map is cleared; sync
						// handlers are only dropped from their map.
						foreach (ControllerRoboTeamVariablesHandler variablesHandler in controllerToVariablesHandler.Values)
						{
							variablesHandler.Dispose();
						}

						controllerToVariablesHandler.Clear();
						nameToController.Clear();
						addressToController.Clear();
					}

					lock (syncLabelLock)
					{
						syncLabels.Clear();
					}

					workSpaces.Clear();
				}
			}

			// Set even when disposing is false, so repeated calls do nothing.
			disposed = true;
		}

		/// <summary>
		/// Takes no lock of its own; its caller in this class already holds controllersLock. Names
		/// that differ only in case count as duplicates.
		/// </summary>
		internal void RegisterControllerNames(string name, IEnumerable<string> knownControllerNames)
		{
			if (controllers.ContainsKey(name))
			{
				throw new InvalidOperationException("The controller " + name + " was already registered");
			}

			controllers[name] = new HashSet<string>(knownControllerNames);
		}

		/// <summary>
		/// An iterator: EnsureNotDisposed and the lock run only when enumeration starts, and
		/// syncLabelLock stays held until enumeration ends. Each queue contributes at most one
		/// label.
		/// </summary>
		private IEnumerable<ISyncLabel> GetResetableSyncLabels(string name)
		{
			EnsureNotDisposed();

			lock (syncLabelLock)
			{
				foreach (SyncLabelQueue labelQueue in syncLabels.Values)
				{
					SyncLabel label = labelQueue.GetIncompleteLabels(name);
					if (label != null)
					{
						yield return label;
					}
				}
			}
		}

		private void EnsureNotDisposed()
		{
			if (disposed)
			{
				throw new ObjectDisposedException(nameof(RoboTeamSyncManager));
			}
		}


		private CoopInfo GetCoopInfo(IMemoryManager memoryManager)
		{
			CoopInfo coopInfo = new CoopInfo();

			// Assume that all registered controllers will already appear in $COOP_KRC during controller initialization
			if (memoryManager.GetGlobalScope().TryGetValue("$COOP_KRC", Requesters.Default, out IArray coopKrcArray) && coopKrcArray.Length > 0)
			{
				// KRL arrays are 1-based, hence 1 through Length.
				for (int j = 1; j <= coopKrcArray.Length; j++)
				{
					IStructure coopEntry = coopKrcArray.GetValue<IStructure>(j);
					string name = coopEntry.GetValue<IArray>("NAME")?.GetStringValue();
					string address = coopEntry.GetValue<IArray>("IP_ADDR")?.GetStringValue();

					// Stops at the first entry where both name and address are blank; an entry
					// with only one of them is still added. Example: R1/addr1, R2/addr2,
					// blank/blank gives indices 1 and 2, with local name R1.
					if (string.IsNullOrWhiteSpace(name) && string.IsNullOrWhiteSpace(address))
					{
						break;
					}

					coopInfo.Add(j, name, address);
				}
			}

			return coopInfo;
		}

		private IDictionary<int, string> GetIndexToNameDictionary(IMemoryManager memoryManager)
		{
			Dictionary<int, string> nameDictionary = new Dictionary<int, string>();

			// Assume that all registered controllers will already appear in $COOP_KRC during controller initialization
			if (memoryManager.GetGlobalScope().TryGetValue("$COOP_KRC", Requesters.Default, out IArray coopKrcArray) && coopKrcArray.Length > 0)
			{
				for (int j = 1; j <= coopKrcArray.Length; j++)
				{
					IStructure coopEntry = coopKrcArray.GetValue<IStructure>(j);
					string name = coopEntry.GetValue<IArray>("NAME")?.GetStringValue();

					// Stop iteration if empty entry is reached
					if (string.IsNullOrWhiteSpace(name))
					{
						// Stops at the first blank name even if that entry has an address.
						// Example: R1, then blank name with an address, then R3 gives only {1:
						// R1}, while GetCoopInfo keeps all three entries.
						return nameDictionary;
					}

					nameDictionary.Add(j, name);
				}
			}

			return nameDictionary;
		}

		private void RefreshRoboTeamVariables()
		{
			// Reads controllerToVariablesHandler under controllersLock.
			lock (controllersLock)
			{
				// Each handler gets RefreshVariables before RefreshSlaveVariables, all under
				// controllersLock.
				foreach (ControllerRoboTeamVariablesHandler variablesHandler in controllerToVariablesHandler.Values)
				{
					variablesHandler.RefreshVariables();
					variablesHandler.RefreshSlaveVariables();
				}
			}
		}
	}
}
