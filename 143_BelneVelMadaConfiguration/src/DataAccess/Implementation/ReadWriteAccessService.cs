/*
 * Collects and runs writes of model values in one save transaction: a caller calls BeginSave,
 * passes values through the Save overloads, then calls Commit and EndSave. Each Save builds a
 * model path, looks it up in the access database and asks up to two handlers for actions. The
 * handlers are chosen by the URI schemes of the item's TargetPath and ModelPath, and AddAction
 * sorts their actions into write, global and finalize lists. Commit lets every handler add to the
 * write list, runs it in order, then runs the global actions by priority. EndSave runs the
 * finalize actions and empties all three lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Reflection;

namespace BelneVel.MadaConfiguration.DataAccess.Implementation
{
	public class ReadWriteAccessService : IReadWriteAccessService
	{
		/// <summary>
		/// Keyed by URI scheme; lookups use Uri.Scheme, which is lower case, so a krlVar target is
		/// looked up as krlvar.
		/// </summary>
		internal IDictionary<string, IReadWriteAccessHandler> Handlers { get; private set; }

		/// <summary>
		/// All pending actions which are executed synchronous.
		/// </summary>
		[NotNull]
		protected List<DataAccessAction> WriteActions { get; private set; }

		/// <summary>
		/// All pending actions which are executed after the <see cref="WriteActions"/> synchronous .
		/// </summary>
		[NotNull]
		protected List<DataAccessAction> GlobalActions { get; private set; }


		/// <summary>
		/// All pending actions which are executed after the <see cref="GlobalActions"/> synchronous .
		/// </summary>
		[NotNull]
		protected List<DataAccessAction> FinalizeActions { get; private set; }

		#region private helper
		/// <summary>
		/// Execute each action in order of its priority.
		/// </summary>
		protected void ExecuteGlobalActions()
		{
			// Every global action is attempted even after one throws; each error is logged and
			// only the first is rethrown after the loop. OrderBy is stable, so actions with equal
			// Priority keep the order they were added in.
			Exception exception = null;

			foreach (var action in GlobalActions.OrderBy(a => a.Priority))
			{
				try
				{
					action.Execute();
				}
				catch (Exception ex)
				{
					DebugLogger.WriteError(ex);

					if (exception == null)
						exception = ex;
				}
			}

			if (exception != null)
				throw exception;
		}

		protected void ExecuteFinalizeActions()
		{
			// Same policy as the global actions: all finalize actions run by ascending Priority
			// and the first failure is rethrown after the last one.
			Exception exception = null;

			foreach (var action in FinalizeActions.OrderBy(a => a.Priority))
			{
				try
				{
					action.Execute();
				}
				catch (Exception ex)
				{
					DebugLogger.WriteError(ex);

					if(exception == null)
						exception = ex;
				}
			}

			if (exception != null)
				throw exception;
		}

		protected void ExecuteWriteActions()
		{
			// Write actions run in insertion order with no catch, so the first failure skips the
			// rest and, through Commit, the global actions too.
			foreach (var action in WriteActions)
			{
				action.Execute();
			}
		}

		protected void PrepareActions()
		{
			// Each handler receives the shared WriteActions list and may add to it before any
			// write runs; handlers are visited in the dictionary's enumeration order.
			foreach (var handler in Handlers.Values)
			{
				handler.PrepareActions(WriteActions);
			}
		}
		#endregion


		protected void AddAction(DataAccessAction action)
		{
			// Data actions are always appended, duplicates included. Global and finalize actions
			// are kept once per runtime type, so a later action of an already queued class is
			// dropped even if its data differs. Any other ActionType throws
			// ArgumentOutOfRangeException.
			switch (action.ActionType)
			{
				case DataAccessActionType.Data:
					WriteActions.Add(action);
					break;
				case DataAccessActionType.Global:
					if (GlobalActions.All(a => a.GetType() != action.GetType()))
						GlobalActions.Add(action);
					break;
				case DataAccessActionType.Finalize:
					if (FinalizeActions.All(a => a.GetType() != action.GetType()))
						FinalizeActions.Add(action);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Collects all write actions and store it locally.
		/// </summary>
		private void CollectWriteActions(object newValue, IReadWriteAccessHandler readWriteAccessHandler, ReadWriteAccessItem readWriteAccessItem, INamedDomainObject domainObject)
		{
			if (readWriteAccessHandler == null)
			{
				throw new ArgumentNullException(nameof(readWriteAccessHandler));
			}

			// Each returned action goes through AddAction, so it lands in the list matching its
			// ActionType.
			var actions = readWriteAccessHandler.GetWriteActions(domainObject, readWriteAccessItem, newValue);
			foreach (var item in actions)
			{
				AddAction(item);
			}
		}

		/// <summary>
		/// Gets the access handler for the provided attribute.
		/// </summary>
		/// <param name="propertyOwner">Domain object</param>
		/// <param name="propertyName">property name from domain object as <see cref="string"/>.</param>
		private IReadWriteAccessHandler GetAccessHandler(IDomainObject propertyOwner, string propertyName, out ReadWriteAccessItem readWriteAccessItem, out INamedDomainObject domainObject)
		{
			readWriteAccessItem = GetAccessItem(propertyOwner, propertyName, out domainObject);
			return GetReadWriteAccessHandlerInternal(readWriteAccessItem);
		}

		private IReadWriteAccessHandler GetAccessHandler(IPropertiesNode node, out ReadWriteAccessItem readWriteAccessItem, out INamedDomainObject domainObject)
		{
			readWriteAccessItem = GetAccessItem(node, out domainObject);
			return GetReadWriteAccessHandlerInternal(readWriteAccessItem);
		}

		private IReadWriteAccessHandler GetAccessHandler(IPropertyDescription description, out ReadWriteAccessItem readWriteAccessItem, out INamedDomainObject domainObject)
		{
			readWriteAccessItem = GetAccessItem(description, out domainObject);
			return GetReadWriteAccessHandlerInternal(readWriteAccessItem);
		}

		private ReadWriteAccessItem GetAccessItem(IDomainObject propertyOwner, string propertyName, out INamedDomainObject domainObject)
		{
			var path = GetPath(propertyOwner, propertyName, out domainObject);
			return GetReadWriteAccessItem(path);
		}

		private ReadWriteAccessItem GetAccessItem(IPropertiesNode node, out INamedDomainObject domainObject)
		{
			var path = node.GetPath(out domainObject);
			return GetReadWriteAccessItem(path);
		}

		private ReadWriteAccessItem GetAccessItem(IPropertyDescription description, out INamedDomainObject domainObject)
		{
			var path = description.GetPath(out domainObject);
			return GetReadWriteAccessItem(path);
		}

		private IReadWriteAccessHandler GetReadWriteAccessHandlerInternal([NotNull] ReadWriteAccessItem readWriteAccessItem)
		{
			if (readWriteAccessItem == null)
			{
				throw new ArgumentNullException(nameof(readWriteAccessItem));
			}

			if (!string.IsNullOrEmpty(readWriteAccessItem.TargetPath))
			{
				var url = new Uri(readWriteAccessItem.TargetPath);
				if (Handlers.ContainsKey(url.Scheme))
				{
					return Handlers[url.Scheme];
				}
			}
			return null;
		}

		/// <summary>
		/// Matches ModelPath ignoring case and takes the first hit. An unknown path gets a fresh
		/// item with only ModelPath set, so it finds no target handler, but SaveInternal still asks
		/// the ModelPath-scheme handler.
		/// </summary>
		private ReadWriteAccessItem GetReadWriteAccessItem(string path)
		{
			var item = accessDatabase.Items.FirstOrDefault(rwa => rwa.ModelPath.Equals(path, StringComparison.InvariantCultureIgnoreCase));
			if (item == null)
			{
				item = new ReadWriteAccessItem { ModelPath = path };
			}
			return item;
		}
		/// <summary>
		/// Gets the path to the property in the domain object.
		/// </summary>
		/// <param name="propertyOwner">The property owner.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="domainObject">The root domain object containing the propertyOwner.</param>
		/// <returns>The path to the property in the domain object.</returns>
		private static string GetPath(IDomainObject propertyOwner, string propertyName, out INamedDomainObject domainObject)
		{
			var path = GetPureName(propertyOwner.Name) + "#" + propertyName;
			var currentOwner = propertyOwner;
			domainObject = propertyOwner as INamedDomainObject;

			while (currentOwner != null && domainObject == null)
			{
				domainObject = currentOwner.Parent as INamedDomainObject;
				if (domainObject == null)
				{
					path = GetPureName(currentOwner.Name) + "/" + path;
					currentOwner = currentOwner.Parent;
				}
			}
			// Without a named ancestor the path gets no scheme, and new Uri on it in SaveInternal
			// throws UriFormatException.
			if (domainObject != null)
			{
				path = $"wov://{domainObject.InterfaceType.Name}/" + path;
			}
			return path;
		}

		/// <summary>
		/// Drops everything up to and including the first '#', so Drive#A1 gives A1. A name without
		/// '#' is kept whole, because IndexOf returns -1 and Substring(0) is the full string.
		/// </summary>
		private static string GetPureName(string name)
		{
			if (name == null)
			{
				return string.Empty;
			}
			return name.Substring(name.IndexOf('#') + 1);
		}

		/// <summary>
		/// Two handlers may contribute: the one for the TargetPath scheme, then the one TryGetValue
		/// finds for the ModelPath scheme. If both schemes map to the same handler, it is asked
		/// twice.
		/// </summary>
		private void SaveInternal(object newValue, INamedDomainObject domainObject, ReadWriteAccessItem readWriteAccessItem, IReadWriteAccessHandler readWriteAccessHandler)
		{
			if (readWriteAccessHandler != null)
			{
				CollectWriteActions(newValue, readWriteAccessHandler, readWriteAccessItem, domainObject);
			}
			var url = new Uri(readWriteAccessItem.ModelPath);
			if (Handlers.TryGetValue(url.Scheme, out readWriteAccessHandler))
			{
				CollectWriteActions(newValue, readWriteAccessHandler, readWriteAccessItem, domainObject);
			}
		}

		/// <summary>
		/// Loaded once per instance, and only from the embedded ReadWriteAccessDatabase.xml;
		/// without that resource the list is empty and every lookup falls back to a bare item.
		/// </summary>
		private readonly ReadWriteAccessDatabase accessDatabase;
		#region constructor
		public ReadWriteAccessService(IDictionary<string, IReadWriteAccessHandler> handlers)
		{
			Handlers = handlers;
			accessDatabase = Initialize();
			WriteActions = new List<DataAccessAction>(20);
			GlobalActions = new List<DataAccessAction>(5);
			FinalizeActions = new List<DataAccessAction>(5);
		}

		private static ReadWriteAccessDatabase Initialize()
		{
			var data = new ReadWriteAccessDatabase();
			data.InitializeFromEmbeddedFile("ReadWriteAccessDatabase.xml");
			return data;
		}
		#endregion

	    #region save step
        /// <summary>
        /// True from BeginSave until Commit or EndSave resets it; Commit and every Save overload
        /// require it.
        /// </summary>
        public bool IsSaving { get; protected set; }

        /// <summary>
        /// Rejects a nested save and clears leftovers from a save that was never ended. Commit
        /// already resets IsSaving, so BeginSave between Commit and EndSave is allowed and discards
        /// the pending finalize actions.
        /// </summary>
        public virtual void BeginSave()
        {
            if (IsSaving)
            {
                throw new InvalidOperationException("Save operation already running!");
            }

            IsSaving = true;

            WriteActions.Clear();
            GlobalActions.Clear();
            FinalizeActions.Clear();
        }

		/// <summary>
		/// Handlers prepare first so their additions run with the writes, and global actions run
		/// only if every write succeeded. A failure is logged and rethrown, so true only means
		/// success. IsSaving is reset either way, and finalize actions are left for EndSave.
		/// </summary>
		public virtual bool Commit()
		{
			if (!IsSaving)
			{
				throw new InvalidOperationException("Save operation must be started!");
			}

			try
			{
				PrepareActions();

				ExecuteWriteActions();

				ExecuteGlobalActions();
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
				throw;
			}
			finally
			{
				IsSaving = false;
			}

			return true;
		}

		/// <summary>
		/// Does not check IsSaving, so it can follow a failed Commit; the finally block empties all
		/// lists even when a finalize action throws.
		/// </summary>
		public void EndSave()
		{
			try
			{
				ExecuteFinalizeActions();
			}
			finally
			{
				IsSaving = false;

				WriteActions.Clear();
				GlobalActions.Clear();
				FinalizeActions.Clear();
			}
		}
		#endregion

		#region save for domain objects
        /// <summary>
        /// Each Save overload only queues actions; nothing reaches a target until Commit runs them.
        /// </summary>
        public void Save(IPropertyDescription description, object newValue)
        {
            if (!IsSaving)
            {
                throw new InvalidOperationException("Save operation must be started!");
            }

            ReadWriteAccessItem item;
            INamedDomainObject domainObject;
            var accessHandler = GetAccessHandler(description, out item, out domainObject);
            SaveInternal(newValue, domainObject, item, accessHandler);
        }

        public void Save(IPropertiesNode node, object newValue)
		{
            if (!IsSaving)
            {
                throw new InvalidOperationException("Save operation must be started!");
            }

            ReadWriteAccessItem item;
            INamedDomainObject domainObject;
            var accessHandler = GetAccessHandler(node, out item, out domainObject);
            SaveInternal(newValue, domainObject, item, accessHandler);
        }

        public void Save(IDomainObject propertyOwner, string propertyName, object newValue)
        {
            if (!IsSaving)
            {
                throw new InvalidOperationException("Save operation must be started!");
            }

            ReadWriteAccessItem item;
            INamedDomainObject domainObject;
            var accessHandler = GetAccessHandler(propertyOwner, propertyName, out item, out domainObject);
            SaveInternal(newValue, domainObject, item, accessHandler);

		}
		#endregion

		/// <summary>
		/// Returns true for any argument; derived classes can override it.
		/// </summary>
		public virtual bool IsWriteable(IDomainObject property)
		{
			return true;
		}
	}
}
