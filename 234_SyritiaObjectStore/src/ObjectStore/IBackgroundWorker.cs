using System;
using Syritia.Components;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Runs an operation on a background thread while the caller waits, showing its progress.
	/// </summary>
	public interface IBackgroundWorker
	{
		BackgroundWorkerResult Work(string name, int delayTime, Func<IProgress, object, object> operation, object argument);
	}
}
