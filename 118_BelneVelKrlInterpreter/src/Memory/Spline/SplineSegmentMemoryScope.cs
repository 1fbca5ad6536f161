using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Memory.Spline
{
	// There is a mechanism that replaces the original memory scope of the function or subprogram
	// (original) that is called in a spline segment with the spline segment's memory scope. This
	// causes the values in the spline memory scope to be used during the execution of a cartesian
	// spline and the values in the original scope to be used if not in a cartesian spline.
	//
	// Additionally it enables variable specific, temporary assignments of variables.
	//
	// The operator "=" is overloaded for spline temp variables and looks up the memory value in
	// the original scope if the variable is in the spline memory scope.
	/// <summary>
	/// Scope to retrieve the spline segment specific memory values
	/// </summary>
	/// <remarks>All values are delegated to the actual values.</remarks>
	internal class SplineSegmentMemoryScope : IMemoryAccess, IMemoryTypeAccess, IDisposable
	{
		/// <summary>
		/// Caches one temporary wrapper per variable name for the segment's lifetime, so repeated
		/// reads and writes in a segment see the same temporary.
		/// </summary>
		private readonly IMemoryAccess originalMemoryAccess;
		private readonly Dictionary<string, IMemoryValue> resolvedMemoryValues;
		private bool disposed;

		public SplineSegmentMemoryScope(IMemoryAccess originalMemoryAccess)
		{
			this.originalMemoryAccess = originalMemoryAccess;
			// Names are matched case-insensitively, as KRL identifiers are. The small capacity
			// suits segments that touch few variables.
			this.resolvedMemoryValues = new Dictionary<string, IMemoryValue>(2, StringComparer.InvariantCultureIgnoreCase);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public bool ContainsType(string name)
		{
			return originalMemoryAccess.ContainsType(name);
		}

		public bool TryGetType(string name, out ITypeDescriptor typeDescriptor)
		{
			return originalMemoryAccess.TryGetType(name, out typeDescriptor);
		}

		public ITypeDescriptor GetType(string name)
		{
			return originalMemoryAccess.GetType(name);
		}

		public IMemoryValue Get(MemoryResolveIdentifier resolveIdentifier)
		{
			return GetWrappedMemoryValueAccess(resolveIdentifier);
		}

		public bool Contains(MemoryResolveIdentifier resolveIdentifier)
		{
			return originalMemoryAccess.Contains(resolveIdentifier);
		}

		public bool TryGet(MemoryResolveIdentifier resolveIdentifier, out IMemoryValue memoryValue)
		{
			if (Contains(resolveIdentifier) == false)
			{
				memoryValue = null;
				return false;
			}

			memoryValue = Get(resolveIdentifier);
			return true;
		}

		/// <summary>
		/// Disposes the cached wrappers once. Further calls are no-ops, and the cache is not
		/// cleared.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					foreach (var value in resolvedMemoryValues.Values)
					{
						value.Dispose();
					}
				}
			}
			disposed = true;
		}

		private IMemoryValue GetWrappedMemoryValueAccess(MemoryResolveIdentifier resolveIdentifier)
		{
			IMemoryValue memoryValue;
			// Only the name is used as key, so identifiers with the same name but different
			// indices share one wrapper.
			if (resolvedMemoryValues.TryGetValue(resolveIdentifier.Name, out memoryValue) == false)
			{
				memoryValue = new SplineSegmentMemoryValue(originalMemoryAccess.Get(resolveIdentifier));
				resolvedMemoryValues.Add(resolveIdentifier.Name, memoryValue);
			}

			return memoryValue;
		}
	}
}
