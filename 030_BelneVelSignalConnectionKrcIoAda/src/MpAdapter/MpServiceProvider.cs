/*
 * Hands out three Multiprog services by type, creating each on first request and keeping it for
 * later calls. Settings are built from the device controller context of the UI framework service;
 * without that service the property returns null and tries again on the next request. On disposal,
 * the tool and the data provider are disposed if they implement IDisposable.
 */
using System;

using Syritia.Components;
using Syritia.UIFramework;

using BelneVel.AtomsServices;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Aif;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter {
	public class MpServiceProvider : SyritiaComponent, IServiceProvider {
		private IMpTool mpTool;
		private IMpProjectSettings mpProjectSettings;
		private IMpProjectData mpDataProvider;

		public IMpTool MpTool {
			get {
				return mpTool ?? (mpTool = new MpTool(CommonResourceService));
			}
		}

		public IMpProjectSettings MpProjectSettings {
			get {
				if (mpProjectSettings == null) {
					IUIFramework2 uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
					if (uiFramework != null) {
						IDeviceControllerContext context = DeviceControllerContext.GetContext(uiFramework);
						mpProjectSettings = new MpProjectSettings(context);
					}
				}
				return mpProjectSettings;
			}
		}

		public IMpProjectData MpDataProvider {
			get {
				return mpDataProvider ?? (mpDataProvider = new CurrentMediatorDataProvider((IMpMediator)GetService(typeof(IMpMediator))));
			}
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);

			IDisposable disposable = mpTool as IDisposable;
			if (disposable != null) {
				disposable.Dispose();
			}

			disposable = mpDataProvider as IDisposable;
			if (disposable != null) {
				disposable.Dispose();
			}
		}

		#region IServiceProvider Members
		/// <summary>
		/// Any other requested type yields null.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType) {
			if (serviceType == typeof(IMpTool)) {
				return MpTool;
			}
			if (serviceType == typeof(IMpProjectData)) {
				return MpDataProvider;
			}
			if(serviceType == typeof(IMpProjectSettings)) {
				return MpProjectSettings;
			}

			return null;
		}
		#endregion
	}
}
