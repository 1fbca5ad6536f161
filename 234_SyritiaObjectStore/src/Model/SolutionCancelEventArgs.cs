/*
 * Cancelable event data carrying the connection string of the solution being acted on.
 */
using System.ComponentModel;

namespace Syritia.ObjectStore.Model
{
	public class SolutionCancelEventArgs : CancelEventArgs
	{
		public SolutionCancelEventArgs(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		public string ConnectionString { get; }
	}
}
