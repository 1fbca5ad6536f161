/*
 * Declares small carrier types. These are an update record pairing a device controller with its
 * state, event data telling whether a bus synchronization changed anything, a jump target for an
 * editor, and the fields describing a driver offset.
 */
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServicesInterfaces;

using System;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.AtomsServices.Interfaces
{
	public class ExternalFileUpdateInfo
	{
		public IDeviceController DeviceController { get; set; }

		public UpdateState State { get; set; }
	}

	public class BusSynchronizationEventArgs : EventArgs
	{
		/// <summary>
		/// Set only through the constructor, so handlers read a fixed value.
		/// </summary>
		public bool ChangesWereMade { get; private set; }

		public BusSynchronizationEventArgs(bool changesWereMade)
		{
			this.ChangesWereMade = changesWereMade;
		}
	}

	public class MadaConfigurationJumUri : Uri
	{
		public EditorTarget TargetEditor { get; set; }

		public string FilterString { get; set; }

		public string GroupName { get; set; }

		public INamedDomainObject TargetObject { get; private set; }

		/// <summary>
		/// Chains to the private constructor, so every instance has the same fixed URI and
		/// TargetEditor is always MadaConfiguration; the target travels in the properties, not in
		/// the URI.
		/// </summary>
		public MadaConfigurationJumUri(INamedDomainObject targetObject)
			: this()
		{
			this.TargetEditor = EditorTarget.MadaConfiguration;
			this.TargetObject = targetObject;
		}

		/// <summary>
		/// Each overload adds one field on top of the shorter one.
		/// </summary>
		public MadaConfigurationJumUri(INamedDomainObject targetObject, string groupName)
			: this(targetObject)
		{
			this.GroupName = groupName;
		}

		public MadaConfigurationJumUri(INamedDomainObject targetObject, string groupName, string filterString)
			: this(targetObject, groupName)
		{
			this.FilterString = filterString;
		}

		private MadaConfigurationJumUri()
			: base("madaconfigurationjump://MadaConfiguration")
		{
		}
	}

	public class WaggonDriverOffset
	{
		public WaggonDriverOffsetType Type { get; set; }

		public uint VendorID { get; set; }

		public uint ProductCode { get; set; }

		public string VarName { get; set; }

		public int Occurrence { get; set; }

		public uint Length { get; set; }
	}

	/// <summary>
	/// just for documentation the namespace BelneVel.AtomsServices.Interfaces
	/// </summary>
	internal class NamespaceDoc
	{
	}
}
