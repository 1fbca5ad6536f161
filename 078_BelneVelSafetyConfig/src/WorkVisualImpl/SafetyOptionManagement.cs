/*
 * Turns controller option-package events into SafetyOptionsChanged for a single controller. The
 * constructor subscribes to the process-wide handler singleton. Each event must pass three filters
 * before it is raised again: it is a create or delete rather than an update, it concerns one of
 * the listed safety option identifiers, and it comes from this controller. Dispose detaches the
 * handler from the singleton, which otherwise keeps this object subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.ControllerOptionPackageEventsImplementation;
using BelneVel.SafetyConfig.SafetyProducts;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
	public sealed class SafetyOptionManagement : ISafetyOptionManagement, IDisposable
	{
		private readonly IDeviceController deviceController;
		/// <summary>
		/// A package whose identifier matches any entry here, ignoring case, counts as a safety
		/// option.
		/// </summary>
		private readonly IEnumerable<string> safetyOptionIdentifiers = new List<string>
		{
			SafetyProduct.GetIdentifier(SafetyProductEnum.All),
			SafetyProduct.GetIdentifier(SafetyProductEnum.SICx46),
			SafetyProduct.GetIdentifier(SafetyProductEnum.SICx48),
			SafetyProduct.GetIdentifier(SafetyProductEnum.SICx32)
		};

		public SafetyOptionManagement(IDeviceController deviceController)
		{
			if (deviceController == null)
			{
				throw new ArgumentNullException("deviceController");
			}

			this.deviceController = deviceController;
			ControllerOptionPackageEventsHandler.Instance.ControllerOptionPackageOperationExecuted +=
				OnControllerOptionPackageOperationExecuted;
		}

		public event EventHandler<EventArgs> SafetyOptionsChanged;

		public void Dispose()
		{
			ControllerOptionPackageEventsHandler.Instance.ControllerOptionPackageOperationExecuted -=
				OnControllerOptionPackageOperationExecuted;
		}

		private static bool IsOptionAddedOrRemoved(ControllerOptionPackageEventsArgs eventArgs)
		{
			// A package update is rejected even when its event type is Created or Deleted.
			if (eventArgs.OptionPackageUpdate)
			{
				return false;
			}

			switch (eventArgs.ControllerOptionPackageEventType)
			{
				case ControllerOptionPackageEventTypes.OptionPackageCreated:
				case ControllerOptionPackageEventTypes.OptionPackageDeleted:
					return true;
				default:
					return false;
			}
		}

		private bool IsSafetyOptionAffected(ControllerOptionPackageEventsArgs eventArgs)
		{
			// An identifier differing only in letter case from a listed one still matches.
			return safetyOptionIdentifiers.Any(
				safetyOptionId =>
					string.Compare(eventArgs.LandaliaOptionPackage.OptionIdentifier, safetyOptionId,
						StringComparison.InvariantCultureIgnoreCase) == 0);
		}

		private void OnControllerOptionPackageOperationExecuted(object sender, ControllerOptionPackageEventsArgs eventArgs)
		{
			if (!IsOptionAddedOrRemoved(eventArgs))
			{
				return;
			}

			if (!IsSafetyOptionAffected(eventArgs))
			{
				return;
			}

			// Ignore all events originating from other controllers
			if (!eventArgs.DeviceController.Equals(deviceController))
			{
				return;
			}

			// Copying to a local means a subscriber removing itself after the null check cannot
			// cause a null invocation; the original event args are passed through unchanged.
			var handler = SafetyOptionsChanged;
			if (handler != null)
			{
				handler(this, eventArgs);
			}
		}
	}
}
