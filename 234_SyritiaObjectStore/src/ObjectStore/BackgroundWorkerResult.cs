/*
 * Outcome of background work: completed, cancelled or failed.
 */
namespace Syritia.ObjectStore
{
	public enum BackgroundWorkerResult
	{
		Completed,
		Cancelled,
		Failed,
	}
}
