using System;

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
	/// Scope to reroute value writes to the spline segment's memory scope.
	/// </summary>
	internal class SplineSegmentCallMemoryScope : IMemoryAccess, IMemoryTypeAccess
	{
		/// <summary>
		/// Looks up in the original scope. Values owned by that scope are returned directly; values
		/// resolved from an outer scope come back as segment-local temporaries.
		/// </summary>
		private readonly SplineSegmentMemoryScope splineSegmentMemoryScope;
		private readonly IMemoryScope originalFunctionMemoryScope;

		public SplineSegmentCallMemoryScope(SplineSegmentMemoryScope splineSegmentMemoryScope, IMemoryScope originalFunctionMemoryScope)
		{
			this.splineSegmentMemoryScope = splineSegmentMemoryScope ?? throw new ArgumentNullException("splineSegmentMemoryScope");
			this.originalFunctionMemoryScope = originalFunctionMemoryScope ?? throw new ArgumentNullException("originalFunctionMemoryScope");
		}

		public bool ContainsType(string name)
		{
			return originalFunctionMemoryScope.ContainsType(name);
		}

		public bool TryGetType(string name, out ITypeDescriptor typeDescriptor)
		{
			return originalFunctionMemoryScope.TryGetType(name, out typeDescriptor);
		}

		public ITypeDescriptor GetType(string name)
		{
			return originalFunctionMemoryScope.GetType(name);
		}

		/// <summary>
		/// Get throws if the original scope cannot resolve the identifier; use TryGet to probe.
		/// </summary>
		public IMemoryValue Get(MemoryResolveIdentifier resolveIdentifier)
		{
			return GetWrappedMemoryValueAccess(resolveIdentifier);
		}

		public bool Contains(MemoryResolveIdentifier resolveIdentifier)
		{
			return originalFunctionMemoryScope.Contains(resolveIdentifier);
		}

		/// <summary>
		/// Existence is decided by the original scope; only then is the wrapped value resolved.
		/// </summary>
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

		private IMemoryValue GetWrappedMemoryValueAccess(MemoryResolveIdentifier resolveIdentifier)
		{
			var memoryValue = originalFunctionMemoryScope.Get(resolveIdentifier);
			// Reference equality: only values declared directly in the function's own scope bypass
			// the spline wrapper.
			if (memoryValue.Scope == originalFunctionMemoryScope)
			{
				return memoryValue;
			}

			return splineSegmentMemoryScope.Get(resolveIdentifier);
		}
	}
}
