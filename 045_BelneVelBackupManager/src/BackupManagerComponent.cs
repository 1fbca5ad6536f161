/*
 * Acts as a service provider. A request for ICredentialProvider returns one
 * SimpleCredentialProvider, created on the first request and reused after that; every other type
 * is passed on to ComponentFramework.
 */
using System;
using BelneVel.OnlineServicesFacade;
using Syritia.Components;

namespace BelneVel.BackupManager
{
	public class BackupManagerComponent : SyritiaComponent, IServiceProvider
	{
		private ICredentialProvider credentialProvider;

		public BackupManagerComponent() {
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(OnlineServicesFacade.ICredentialProvider))
				return credentialProvider ?? (credentialProvider = new SimpleCredentialProvider());
			return ComponentFramework.GetService(serviceType);
		}
	}
}
