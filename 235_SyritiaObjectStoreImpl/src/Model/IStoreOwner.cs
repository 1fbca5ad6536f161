using System;
using System.Collections.Generic;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// What the objects of a root report to the store that holds it.
	/// </summary>
	internal interface IStoreOwner : IObjectStore
	{
		Type ResolveImplementation(Type type);
		void CheckWritable(AutomationObject obj);
		void RecordMemento(AutomationObject obj);
		void RecordUndo(Action undo, Action redo);
		void OnObjectChanged(AutomationObject obj);
		void OnObjectsAdded(IList<AutomationObject> added);
		void OnObjectsRemoved(IList<AutomationObject> removed);
	}
}
