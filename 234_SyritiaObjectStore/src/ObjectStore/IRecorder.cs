using System;
using System.Collections;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Records the commands executed on a store and plays them back; enumerates the recorded <see cref="ICommand"/>s.
	/// </summary>
	public interface IRecorder : IEnumerable
	{
		event EventHandler<CommandEventArgs> CommandExecuted;
		event EventHandler<CommandCancelEventArgs> CommandExecuting;

		RecorderStates State { get; }
		bool IsEmpty { get; }

		void Start();
		void Stop();
		void Play();
		void Save(string fileName);
		void Load(string fileName);
	}
}
