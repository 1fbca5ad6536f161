/*
 * Event data carrying the project that an event concerns.
 */
using System;

namespace Syritia.ObjectStore.Model
{
	public class ProjectEventArgs : EventArgs
	{
		public ProjectEventArgs(IProject project)
		{
			this.Project = project;
		}

		public IProject Project { get; }
	}
}
