/*
 * Cancelable event data for a module whose version conflicts, carrying the module and the expected
 * version; handlers can set Cancel.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStore.Model
{
	public class ModuleVersionConflictEventArgs : CancelEventArgs
	{
		public ModuleVersionConflictEventArgs(IDomainModule module, Version expectedVersion)
		{
			this.Module = module;
			this.ExpectedVersion = expectedVersion;
		}

		public IDomainModule Module { get; }
		public Version ExpectedVersion { get; }
	}
}
