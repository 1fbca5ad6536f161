using Syritia.Components;
using Syritia.ObjectStore;


namespace BelneVel.AtomsServices.FileInfoProvider
{
	public static class SolutionInfoServiceAccess
	{
		/// <summary>
		/// For this class we don't want to use the AddOn.
		/// That way it can also be tested with the standard Syritia app.
		/// No Services without supported objects are loaded, thats the reason why we cant use the correct service, but just the interface
		/// </summary>
		/// <param name="objectStore"></param>
		/// <returns></returns>
		public static ISolutionInfo GetSolutionInfo(IObjectStore objectStore)
		{
			// The solution must implement ISolutionInfoService; if it does not, the cast throws
			// InvalidCastException.
			var service = (ISolutionInfoService)objectStore.Solution;
			return service.GetMetadata();
		}
	}
}
