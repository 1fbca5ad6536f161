/*
 * Event data carrying a solution's connection string.
 */
using System;

namespace Syritia.ObjectStore.Model
{
	public class SolutionEventArgs : EventArgs
	{
		public SolutionEventArgs(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		public string ConnectionString { get; }
	}
}
