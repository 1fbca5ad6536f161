/*
 * Keeps a per-thread stack of objects that are currently being worked on, so code can detect
 * re-entry on the same object. Enter fails if the object is already in the current thread's list,
 * and otherwise pushes it. Disposing the returned lock pops the last entry, so nested locks must
 * be disposed in reverse order of acquisition.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Document
{
    internal static class BusyManager
	{
		[System.ThreadStatic]
		private static List<object> _activeObjects;
 
		public static BusyLock Enter(object obj)
		{
			List<object> objects = _activeObjects;
			if (objects == null)
				objects = _activeObjects = new List<object>();
 
			for (int i = 0; i < objects.Count; i++)
			{
				// Both sides are typed object, so this compares references; two distinct objects
				// that are equal by value can both be entered.
				if (objects[i] == obj)
				{
					return BusyLock.Failed;
				}
			}
			objects.Add(obj);
			return new BusyLock(objects);
		}


		public struct BusyLock : System.IDisposable
		{
			/// <summary>
			/// Failed carries no list, so its Dispose does nothing and Success is false.
			/// </summary>
			public static readonly BusyLock Failed = new BusyLock(null);
			private readonly List<object> objectList;

			internal BusyLock(List<object> objectList)
			{
				this.objectList = objectList;
			}

			public void Dispose()
			{
				if (objectList != null)
				{
					objectList.RemoveAt(objectList.Count - 1);
				}
			}
 
			public bool Success
			{
				get
				{
					return objectList != null;
				}
			}
		}
	}
}
