/*
 * Defines the exception for a missing Multiprog installation; Create takes its message from the
 * resource string "Multiprog.NotInstalled" through the given resource service.
 */
using System;

using Syritia.Components;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter {
	public class MpNotInstalledEception : Exception {
		public MpNotInstalledEception() {
		}

		public MpNotInstalledEception(string message) : base(message) {
		}

		public MpNotInstalledEception(string message, Exception innerException) : base(message, innerException) {
		}

		public static MpNotInstalledEception Create(ICommonResourceService2 resourceService) {
			return new MpNotInstalledEception(resourceService.GetString("Multiprog.NotInstalled"));
		}
	}
}
