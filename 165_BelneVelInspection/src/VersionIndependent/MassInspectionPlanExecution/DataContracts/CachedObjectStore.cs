/*
 * Pairs a read-only object store with a settable flag that says whether the store is currently
 * free.
 */
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts
{
	public class CachedObjectStore
	{
		public CachedObjectStore(IReadOnlyObjectStore readOnlyObjectStore)
		{
			this.ReadOnlyObjectStore = readOnlyObjectStore;
			// A new wrapper always starts out marked free; nothing in this class changes the flag
			// afterwards.
			this.IsFree = true;
		}

		public bool IsFree { get; set; }

		public IReadOnlyObjectStore ReadOnlyObjectStore { get; set; }
	}
}
