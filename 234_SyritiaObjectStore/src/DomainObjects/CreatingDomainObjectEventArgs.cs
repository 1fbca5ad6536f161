using System;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Tells that a domain object of <see cref="Type"/> is about to be created.
	/// </summary>
	public class CreatingDomainObjectEventArgs : EventArgs
	{
		public CreatingDomainObjectEventArgs(Type type)
		{
			this.Type = type;
		}

		public Type Type { get; }
	}
}
