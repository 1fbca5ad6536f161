/*
 * Binds one generic EtherCAT device DTM to an EcSlave in the configuration owned by an
 * EcCommunicationDtm, and converts data both ways between the DTM's FDT parameter objects
 * (UserDefinedBus, EtherCatDeviceData) and the slave's configuration sections: settings,
 * distributed clock, PDOs and their assignments, modules and slots, and CoE/AoE init commands.
 * Most members lock the object returned by EcCtk.GetSyncObject(FindSyncObject()). That object is
 * the communication DTM's SyncObject once SetCommunicationDtm has been called, and the global
 * EcCtk.SyncObject before that. Most write paths change a slave section and then call the
 * communication DTM's UpdateDependencies. A temporary slave, loaded from an in-memory copy of the
 * configuration, can stand in for the real slave for module, slot and PDO edits until
 * DestroyTempSlave clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using EcCore;
using EcEniEngine;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock;
using BelneVel.Dtms.Common.Interfaces.EtherCat.GeneralSettings;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;
using DataType = BelneVel.Dtms.EtherCat.DeviceModel.DataType;
using Transition = BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Transition;
using VendorSpecific = BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.VendorSpecific;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	/// <summary>
	/// Most methods dereference commDtm and Slave without checking them, so SetCommunicationDtm and
	/// SetSlave must have run before those methods are used.
	/// </summary>
	internal class EcDeviceDtm
	{
		#region construction

		/// <summary>
		/// The helper is built once from the same DTM; the identity getters below (address, name,
		/// vendor id, product code and so on) delegate to it and read the DTM's stored values
		/// rather than the slave's.
		/// </summary>
		public EcDeviceDtm(GenericEtherCatDeviceDtm dtm)
		{
			this.dtm = dtm;
			this.dtmHelper = new GenericEtherCatDeviceDtmHelper(dtm);
		}
		
		#endregion

		#region fields

		/// <summary>
		/// The device DTM that owns this object; its UserDefinedBus holds the persisted FDT
		/// parameters that the conversion methods read.
		/// </summary>
		private readonly GenericEtherCatDeviceDtm dtm;
		/// <summary>
		/// Stays null until SetCommunicationDtm is called; IsConnectedToNetwork and FindSyncObject
		/// both depend on this.
		/// </summary>
		private EcCommunicationDtm commDtm;
		/// <summary>
		/// The slave in the communication DTM's live configuration that this DTM maps to.
		/// </summary>
		private EcSlave Slave;
		/// <summary>
		/// A slave from a separately loaded copy of the configuration, set by CreateTempSlave;
		/// GetTempSlave prefers it over Slave while it is non-null.
		/// </summary>
		private EcSlave TmpSlave;

		#endregion

		#region properties

		internal GenericEtherCatDeviceDtmHelper Dtm
		{
			get { return this.dtmHelper; }
		}

		private readonly GenericEtherCatDeviceDtmHelper dtmHelper;

		#endregion

		#region SetAdress / GetAdress

		/// <summary>
		/// This is the address stored in the DTM, which can differ from Slave.Address; UpdateDtm
		/// and WriteEtherCatData compare the two.
		/// </summary>
		internal uint GetAddress()
		{
			return this.Dtm.GetAddress();
		}

		/// <summary>
		/// Changes only the configured slave's address; the address stored in the DTM is not
		/// touched.
		/// </summary>
		public void SetAddress(uint address)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				this.Slave.Address = address;
			}
		}

		#endregion

		#region get/set Parent Dtm

		internal EcCommunicationDtm GetCommunicationDtm()
		{
			return this.commDtm;
		}
		/// <summary>
		/// Prefers the attached communication DTM and otherwise asks the helper to look one up,
		/// without storing the result in commDtm.
		/// </summary>
		internal EcCommunicationDtm FindCommunicationDtm()
		{
			if (null != this.commDtm)
			{
				return this.commDtm;
			}

			return this.Dtm.FindCommunicationDtm();
		}

		/// <summary>
		/// Picks the lock object: the communication DTM's SyncObject when attached, otherwise the
		/// global EcCtk.SyncObject, so a DTM that is not yet attached still serialises against
		/// other unattached DTMs.
		/// </summary>
		internal object FindSyncObject()
		{
			var ecEditor = this.commDtm;
			if (null != ecEditor)
			{
				return ecEditor.SyncObject;
			}

			return EcCtk.SyncObject;
		}

		#endregion

		#region get/set slaves

		public EcSlave GetSlave()
		{
			return this.Slave;
		}

		public void SetSlave(EcSlave slave)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				this.Slave = slave;
			}
		}

		#endregion

		#region get/set Dc

		/// <summary>
		/// Returns null when the stored bus data has no DistributedClock section. Otherwise it
		/// starts from the slave's current DC view (the op-mode list from GetDc) and lets
		/// ConvertToDc pick the op mode that matches the stored values, passing the communication
		/// DTM's UpgradeFromVersion so older stored data is matched by the legacy rule.
		/// </summary>
		public EcDc GetDcSettings()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				if (null == dtm.UserDefinedBus
				    || null == dtm.UserDefinedBus.ecat_EtherCAT
				    || null == dtm.UserDefinedBus.ecat_EtherCAT.DistributedClock)
				{
					return null;
				}

				var settings = dtm.EcDeviceDtm.GetDc();
				ConvertToDc(dtm.UserDefinedBus.ecat_EtherCAT.DistributedClock, settings, this.commDtm.UpgradeFromVersion);
				return settings;
			}
		}

		#endregion

		#region get dtm

		internal GenericEtherCatDeviceDtm GetDtm()
		{
			return this.dtm;
		}

		#endregion

		#region get hc identification

		internal ushort? GetHcIdentificationValue()
		{
			return this.Dtm.GetHcIdentificationValue();
		}

		#endregion

		#region get name

		internal string GetName()
		{
			return this.Dtm.GetName();
		}

		#endregion

		#region get pdos

		internal Pdo[] GetPdosFromUserDefinedBus()
		{
			return this.Dtm.GetPdosFromUserDefinedBus();
		}

		#endregion

		#region get/set ItemDtm

		internal string GetPreviousPortName()
		{
			return this.Dtm.GetPreviousPortName();
		}
		/// <summary>
		/// Resolves the stored previous-port system tag to a sibling DTM in commDtm.Dtms by
		/// comparing SystemTag values; returns null when there is no identity, no tag, or no
		/// sibling with that tag.
		/// </summary>
		public EcDeviceDtm GetPreviousSlave()
		{
			if (null == dtm.UserDefinedBus
			    || null == dtm.UserDefinedBus.ecat_EtherCAT
			    || null == dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity)
			{
				return null;
			}
			var previousPort = dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity.PreviousPort;
			if (null == previousPort || null == previousPort.fdt_systemTag)
			{
				return null;
			}

			foreach (var itemDtm in this.commDtm.Dtms)
			{
				// This local dtm is the sibling's DTM and hides the field of the same name inside
				// the loop.
				var dtm = itemDtm.GetDtm();
				if ((null != dtm) && (null != dtm.SystemTag) && dtm.SystemTag.Equals(previousPort.fdt_systemTag))
				{
					return itemDtm;
				}
			}

			return null;
		}

		#endregion

		#region get productCode

		internal uint GetProductCode()
		{
			return this.Dtm.GetProductCode();
		}

		#endregion

		#region get revisionNo

		internal uint GetRevisionNo()
		{
			return this.Dtm.GetRevisionNo();
		}

		#endregion

		#region get/set settings

		/// <summary>
		/// Builds settings from the stored identity section and returns null if it is missing. Hash
		/// stays unset, so SetSettingsNoSync treats these settings as changed and writes them.
		/// </summary>
		public EcSettings GetSettingsFromUserDefinedBus()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				if (null == dtm.UserDefinedBus
					|| null == dtm.UserDefinedBus.ecat_EtherCAT
					|| null == dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity)
				{
					return null;
				}

				var settings = new EcSettings();
				ConvertToSettings(dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity, settings);
				return settings;
			}
		}

		#endregion

		#region get systemTag

		internal string GetSystemTag()
		{
			return this.Dtm.GetSystemTag();
		}

		#endregion

		#region get vendorId

		internal uint GetVendorId()
		{
			return this.Dtm.GetVendorId();
		}

		#endregion

		#region has previous slave

		/// <summary>
		/// Returns false when no previous-port tag is stored, or when the tag equals the
		/// communication DTM's own system tag, meaning the device is attached directly to the bus.
		/// A true result does not guarantee that GetPreviousSlave finds a matching sibling.
		/// </summary>
		public bool HasPreviousSlave()
		{
			if (null == dtm.UserDefinedBus
				|| null == dtm.UserDefinedBus.ecat_EtherCAT
				|| null == dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity)
			{
				return false;
			}
			var previousPort = dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity.PreviousPort;
			if (null == previousPort || null == previousPort.fdt_systemTag)
			{
				return false;
			}
			if (commDtm.GetSystemTag().Equals(previousPort.fdt_systemTag))
			{
				return false;
			}
			return true;
		}

		#endregion

		#region is device description valid

		internal bool IsDeviceDescriptionValid()
		{
			return this.Dtm.IsDeviceDescriptionValid();
		}

		#endregion

		#region is head of hc group

		internal bool IsHeadOfHcGroup()
		{
			return this.Dtm.IsHeadOfHcGroup();
		}

		#endregion

		#region set parent dtm

		/// <summary>
		/// Takes no lock. Passing null detaches the DTM: IsConnectedToNetwork then returns false
		/// and FindSyncObject falls back to the global lock object.
		/// </summary>
		public void SetCommunicationDtm(EcCommunicationDtm commDtm)
		{
			this.commDtm = commDtm;
		}

		#endregion

		#region ToString

		/// <summary>
		/// D4 pads the address with zeros to at least four digits; for example, name "Drive" with
		/// address 5 gives "Drive (0005)".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} ({1:D4})", this.GetName(), this.GetAddress());
		}

		#endregion

		#region UpdateSlaveInstance

		/// <summary>
		/// Rebinds Slave when the held reference is no longer in the device's slave list, by
		/// looking up a slave with the same UniqueId. If no slave matches, the old reference is
		/// kept.
		/// </summary>
		public void UpdateSlaveInstance()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				if (commDtm.Device.Slaves.Any(s => s == this.Slave))
				{
					return;
				}

				var slave = this.commDtm.Device.Slaves.FirstOrDefault(s => s.UniqueId == this.Slave.UniqueId);
				if (null != slave)
				{
					this.Slave = slave;
				}
			}
		}

		#endregion

		#region SetSlaveSettings

		/// <summary>
		/// Returns null without a slave. The Hash is computed over the slave's current settings
		/// object; SetSettingsNoSync later compares it against a fresh hash to tell whether
		/// anything changed.
		/// </summary>
		public EcSettings GetSettings()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = this.dtm.EcDeviceDtm.Slave;
				if (null == slave)
				{
					return null;
				}

				var settings = new EcSettings
				{
					Hash = EcTypeSerializer.GenerateHash(slave.SettingsData.Settings),
					CheckVendorId = slave.SettingsData.Settings.CheckVendorId,
					CheckProductCode = slave.SettingsData.Settings.CheckProductCode,
					UseLrdLwr = slave.SettingsData.Settings.UseLrdLwr,
					CheckRevisionNumber = slave.SettingsData.Settings.CheckRevisionNo
				};

				return settings;
			}
		}
		/// <summary>
		/// Dependencies are recalculated only when SetSettingsNoSync reports that it wrote
		/// something.
		/// </summary>
		public void SetSettings(EcSettings settings)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = dtm.EcDeviceDtm.Slave;
				var changed = SetSettingsNoSync(slave, settings);
				if (!changed) { return; }

				this.commDtm.UpdateDependencies();
			}
		}

		/// <summary>
		/// Takes no lock, so callers must hold the sync object. The four values are assigned to the
		/// settings object first, and the hash of the result is then compared with settings.Hash.
		/// If settings came from GetSettings and nothing was edited, the hashes are equal and the
		/// method returns false without writing. A null Hash always leads to a write and a true
		/// result.
		/// </summary>
		internal static bool SetSettingsNoSync(EcSlave slave, EcSettings settings)
		{
			slave.SettingsData.Settings.CheckVendorId = settings.CheckVendorId;
			slave.SettingsData.Settings.CheckProductCode = settings.CheckProductCode;
			slave.SettingsData.Settings.UseLrdLwr = settings.UseLrdLwr;
			slave.SettingsData.Settings.CheckRevisionNo = settings.CheckRevisionNumber;

			var slaveSettingsHash = EcTypeSerializer.GenerateHash(slave.SettingsData.Settings);
			if (null != settings.Hash && settings.Hash.Equals(slaveSettingsHash))
			{
				return false;
			}

			// write changes to slave
			slave.SettingsData.Write(slave.SettingsData.Settings, false);
			return true;
		}

		#endregion

		#region Dc

		public void SetDc(EcDc dc)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = dtm.EcDeviceDtm.Slave;
				var changed = SetDc(slave, dc);
				if (!changed) { return; }

				this.commDtm.UpdateDependencies();
			}
		}

		/// <summary>
		/// Returns false without touching anything when the slave does not support DC. Otherwise it
		/// replaces the op mode with the converted one and applies the same hash-comparison rule as
		/// SetSettingsNoSync.
		/// </summary>
		internal static bool SetDc(EcSlave slave, EcDc dc)
		{
			if (!slave.IsSupportedByEniSlave(EcEniEngine.EcEniSlave.EFeature.Dc))
			{
				return false;
			}

			slave.DcData.Settings.OpMode = ConvertOpMode(slave, dc.OpMode);
			var slaveSettingsHash = EcTypeSerializer.GenerateHash(slave.DcData.Settings);

			if (null != dc.Hash && dc.Hash.Equals(slaveSettingsHash))
			{
				return false;
			}

			slave.DcData.Write(slave.DcData.Settings, false);
			return true;
		}

		/// <summary>
		/// Returns null without a slave or without DC support. Every slave op mode is converted,
		/// and IsReferenceClock is true only when the process image's reference clock has this
		/// slave's address. A predefined current mode is taken from the converted list by name, so
		/// it is the same object as one list entry, or null if no name matches. A user-defined mode
		/// is converted separately and is not one of the list entries.
		/// </summary>
		public EcDc GetDc()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = this.dtm.EcDeviceDtm.Slave;
				if ((null == slave) || !slave.IsSupportedByEniSlave(EcEniEngine.EcEniSlave.EFeature.Dc))
				{
					return null;
				}

				var convertedOpModes = new List<EcDcOpMode>();
				foreach (var opMode in slave.DcData.OpModes)
				{
					convertedOpModes.Add(ConvertOpMode(slave,opMode));
				}

				var referenceClock = slave.Device.ProcessImage.GetReferenceClock();
				var settings = new EcDc
				{
					Hash = EcTypeSerializer.GenerateHash(slave.DcData.Settings),
					IsReferenceClock = null != referenceClock && referenceClock.Address == slave.Address,
					OpModes = convertedOpModes,
					OpMode = (!slave.DcData.Settings.OpMode.IsUserDefined)
						? convertedOpModes.FirstOrDefault(o => o.Name.Equals(slave.DcData.Settings.OpMode.Name))
						: ConvertOpMode(slave, slave.DcData.Settings.OpMode)
				};

				return settings;
			}
		}

		/// <summary>
		/// Converts a slave-side op mode into the FDT view. Register flags are copied directly, and
		/// the two sync units are calculated through EcSlaveCfgDcV1 for this slave.
		/// </summary>
		public static EcDcOpMode ConvertOpMode(EcSlave slave, EcSlaveCfgDc.OpModeEntry mode)
		{
			var convertedOpMode = new EcDcOpMode
			{
				IsPreDefined = !mode.IsUserDefined,
				Name = mode.Name,
				Description = mode.Description,
				UseSyncUnits = mode.RegHelper.SyncOutEnabled,
				AssignActivate = mode.RegHelper.AssignActivate,
				Latch0Enabled = mode.RegHelper.Latch0Enabled,
				Latch1Enabled = mode.RegHelper.Latch1Enabled,
				SyncUnit0 = ConvertSync0Unit(slave, mode),
				SyncUnit1 = ConvertSync1Unit(slave, mode),
			};

			return convertedOpMode;
		}

		/// <summary>
		/// Converts the FDT op mode back into a slave entry. Only the SyncOut and latch flags are
		/// set on the register helper directly; AssignActivate is not copied from mode here, and
		/// the sync-unit values go in through UpdateSyncUnit0 and UpdateSyncUnit1.
		/// </summary>
		public static EcSlaveCfgDc.OpModeEntry ConvertOpMode(EcSlave slave, IDistributedClockOpMode mode)
		{
			var opModeEntry = new EcSlaveCfgDc.OpModeEntry
			{
				IsUserDefined = !mode.IsPreDefined,
				Name = mode.Name,
				Description = mode.Description
			};

			opModeEntry.RegHelper.SyncOutEnabled = mode.UseSyncUnits;
			opModeEntry.RegHelper.Latch0Enabled = mode.Latch0Enabled;
			opModeEntry.RegHelper.Latch1Enabled = mode.Latch1Enabled;

			var syncUnit0 = ConvertSyncUnit(mode.SyncUnit0);
			if (null == syncUnit0) { return null; }
			var syncUnit1 = ConvertSyncUnit(mode.SyncUnit1);
			if (null == syncUnit1) { return null; }

			var slaveCfgDcV1 = EcSlaveCfgDcV1.Create(slave);
			slaveCfgDcV1.UpdateSyncUnit0(opModeEntry, syncUnit0);
			slaveCfgDcV1.UpdateSyncUnit1(opModeEntry, syncUnit1);

			return opModeEntry;
		}

		/// <summary>
		/// Returns null when the calculation gives no unit; Enabled is true for every cycle-time
		/// mode except DISABLED.
		/// </summary>
		private static EcDcSync0Unit ConvertSync0Unit(EcSlave slave, EcSlaveCfgDc.OpModeEntry mode)
		{
			var syncUnit = EcSlaveCfgDcV1.Create(slave).CalculateSyncUnit0(mode);

			if (null == syncUnit)
			{
				return null;
			}

			return new EcDcSync0Unit
			{
				Enabled = (EcSlaveCfgDcV1.ECylceTime.DISABLED != syncUnit.Mode),
				CycleTime = syncUnit.CycleTime,
				ShiftTime = syncUnit.ShiftTime
			};
		}
		private static EcDcSync1Unit ConvertSync1Unit(EcSlave slave, EcSlaveCfgDc.OpModeEntry mode)
		{
			var syncUnit = EcSlaveCfgDcV1.Create(slave).CalculateSyncUnit1(mode);

			if (null == syncUnit)
			{
				return null;
			}

			return new EcDcSync1Unit
			{
				Enabled = (EcSlaveCfgDcV1.ECylceTime.DISABLED != syncUnit.Mode),
				CycleTime = syncUnit.CycleTime,
				ShiftTime = syncUnit.ShiftTime
			};
		}

		/// <summary>
		/// An enabled FDT sync unit is always mapped to CUSTOM mode and a disabled one to DISABLED;
		/// the times are copied unscaled.
		/// </summary>
		private static EcSlaveCfgDcV1.SyncUnit ConvertSyncUnit(IDistributedClockSyncUnit syncUnit)
		{
			return new EcSlaveCfgDcV1.SyncUnit
			{
				Mode = syncUnit.Enabled ? EcSlaveCfgDcV1.ECylceTime.CUSTOM : EcSlaveCfgDcV1.ECylceTime.DISABLED,
				CycleTime = syncUnit.CycleTime,
				ShiftTime = syncUnit.ShiftTime
			};
		}

		/// <summary>
		/// Chooses dc.OpMode from dc.OpModes in three stages: a legacy guess for stored data
		/// upgraded from a version below 9, then an exact match on flags and scaled times, and
		/// finally the user-defined mode filled from the stored values. If no stage matches and
		/// there is no user-defined mode, dc.OpMode keeps the value it had.
		/// </summary>
		public static void ConvertToDc(DistributedClock distributedClock, EcDc dc, uint? upgradeFromVersion)
		{
			if (upgradeFromVersion.HasValue && upgradeFromVersion.Value < 9)
			{
				// Syncs were used to cycle the slaves. Assign Activate was never written.
				// This value caused different operation modes in pure dtm version compared to its predecessor dtm.
				// Guess the operation mode by its cycleTimes
				if (0 == distributedClock.assignActivate)
				{
					// The legacy guess runs only when assignActivate is zero and at least one
					// stored sync time lies strictly between 0 and 1000.
					if ((  (distributedClock.sync0CycleTime > 0) && (distributedClock.sync0CycleTime < 1000)
						|| ((distributedClock.sync0ShiftTime > 0) && (distributedClock.sync0ShiftTime < 1000))
						|| ((distributedClock.sync1CycleTime > 0) && (distributedClock.sync1CycleTime < 1000))
						|| ((distributedClock.sync1ShiftTime > 0) && (distributedClock.sync1ShiftTime < 1000))))
					{
						// Times are compared after truncation to uint and without the ×1000
						// scaling used below; for example, a mode with Sync0 CycleTime 500.0
						// matches a stored sync0CycleTime of 500.
						var o = dc.OpModes.FirstOrDefault(p => 
							((uint)p.SyncUnit0.CycleTime == distributedClock.sync0CycleTime)
							&& ((uint)p.SyncUnit1.CycleTime == distributedClock.sync1CycleTime)
							&& ((uint)p.SyncUnit0.ShiftTime == distributedClock.sync0ShiftTime)
							&& ((uint)p.SyncUnit1.ShiftTime == distributedClock.sync1ShiftTime));

						if (null != o)
						{
							dc.OpMode = o;
							return;
						}
					}
				}
			}

			foreach (var p in dc.OpModes)
			{
				// Bits of assignActivate map to flags: 0x10 to Latch0, 0x20 to Latch1, 0x200 to
				// Sync0 enabled, and 0x400 to Sync1 enabled. Times are compared only for an
				// enabled unit, with the mode's value scaled by 1000. For example, with
				// assignActivate 0x210, a mode with Latch0 and Sync0 on, Sync0 CycleTime 1.0 and
				// ShiftTime 0 matches stored sync0CycleTime 1000 and sync0ShiftTime 0.
				if ((p.UseSyncUnits == distributedClock.enabled)
					&& (p.Latch0Enabled == ((distributedClock.assignActivate & 0x10) == 0x10))
					&& (p.Latch1Enabled == ((distributedClock.assignActivate & 0x20) == 0x20))
					&& (p.SyncUnit0.Enabled == ((distributedClock.assignActivate & 0x200) == 0x200))
					&& (!p.SyncUnit0.Enabled || ((p.SyncUnit0.CycleTime * 1000.0 == distributedClock.sync0CycleTime)
					    && (p.SyncUnit0.ShiftTime * 1000.0 == distributedClock.sync0ShiftTime)))
					&& (p.SyncUnit1.Enabled == ((distributedClock.assignActivate & 0x400) == 0x400))
					&& (!p.SyncUnit1.Enabled || ((p.SyncUnit1.CycleTime * 1000.0 == distributedClock.sync1CycleTime)
						&& (p.SyncUnit1.ShiftTime * 1000.0 == distributedClock.sync1ShiftTime))))
				{
					dc.OpMode = p;
					return;
				}
			}

			// No predefined mode matched, so the stored values are written into the user-defined
			// mode using the same bit mapping, and the times are divided by 1000 (stored 2500
			// becomes 2.5).
			var userDefinedMode = dc.OpModes.FirstOrDefault(o => o.IsUserDefined);
			if (null == userDefinedMode) { return; }

			userDefinedMode.UseSyncUnits = distributedClock.enabled;
			userDefinedMode.Latch0Enabled = (distributedClock.assignActivate & 0x10) == 0x10;
			userDefinedMode.Latch1Enabled = (distributedClock.assignActivate & 0x20) == 0x20;
			userDefinedMode.SyncUnit0.Enabled = (distributedClock.assignActivate & 0x200) == 0x200;
			userDefinedMode.SyncUnit0.CycleTime = distributedClock.sync0CycleTime / 1000.0;
			userDefinedMode.SyncUnit0.ShiftTime = distributedClock.sync0ShiftTime / 1000.0;
			userDefinedMode.SyncUnit1.Enabled = (distributedClock.assignActivate & 0x400) == 0x400;
			userDefinedMode.SyncUnit1.CycleTime = distributedClock.sync1CycleTime / 1000.0;
			userDefinedMode.SyncUnit1.ShiftTime = distributedClock.sync1ShiftTime / 1000.0;

			dc.OpMode = userDefinedMode;
		}

		/// <summary>
		/// Inverse of the fallback in ConvertToDc: times are multiplied by 1000 and truncated (1.5
		/// becomes 1500), cycle times as uint and shift times as int, so negative shifts survive.
		/// AssignActivate is copied as-is from the op mode, and unknownFrmw is always cleared.
		/// </summary>
		public static void ConvertFromDc(EcDc dc, DistributedClock distributedClock)
		{
			distributedClock.enabled = dc.OpMode.UseSyncUnits;
			distributedClock.assignActivate = dc.OpMode.AssignActivate;
			distributedClock.unknownFrmw = false;
			distributedClock.referenceClock = dc.IsReferenceClock;
			distributedClock.sync0CycleTime = unchecked((uint) (dc.OpMode.SyncUnit0.CycleTime*1000));
			distributedClock.sync1CycleTime = unchecked((uint) (dc.OpMode.SyncUnit1.CycleTime*1000));

			distributedClock.sync0ShiftTime = unchecked((int) (dc.OpMode.SyncUnit0.ShiftTime * 1000));
			distributedClock.sync1ShiftTime = unchecked((int) (dc.OpMode.SyncUnit1.ShiftTime * 1000));
		}
		#endregion

		#region Settings

		/// <summary>
		/// Only the three check flags are copied; UseLrdLwr and Hash keep whatever the settings
		/// object already holds.
		/// </summary>
		public static void ConvertToSettings(EtherCATDeviceIdentity identity, EcSettings settings)
		{
			settings.CheckVendorId = identity.checkVendorId;
			settings.CheckProductCode = identity.checkProductCode;
			settings.CheckRevisionNumber = ConvertToCheckType(identity.checkRevisionNumber);
		}

		public static void ConvertFromSettings(EcSettings settings, EtherCATDeviceIdentity identity)
		{
			identity.checkVendorId = settings.CheckVendorId;
			identity.checkProductCode = settings.CheckProductCode;
			// ConvertFromCheckType stores any type other than GEQ and EQ, including NONE, as GT;
			// reading it back through ConvertToCheckType gives NONE, so NONE survives a round
			// trip.
			identity.checkRevisionNumber = ConvertFromCheckType(settings.CheckRevisionNumber);

			switch (settings.CheckRevisionNumber)
			{
				case ECheckType.GEQ:
				{
					identity.checkRevisionNumber = checkRevisionNumber.EQ_OR_G;
					break;
				}
				case ECheckType.EQ:
				{
					identity.checkRevisionNumber = checkRevisionNumber.EQ;
					break;
				}
			}
		}

		/// <summary>
		/// EQ_OR_G maps to GEQ and EQ to EQ; every other stored value, GT included, maps to NONE.
		/// </summary>
		public static ECheckType ConvertToCheckType(checkRevisionNumber checkRevisionNumber)
		{
			switch (checkRevisionNumber)
			{
				case checkRevisionNumber.EQ_OR_G:
				{
					return ECheckType.GEQ;
				}
				case checkRevisionNumber.EQ:
				{
					return ECheckType.EQ;
				}
				default:
				{
					return ECheckType.NONE;
				}
			}
		}

		public static checkRevisionNumber ConvertFromCheckType(ECheckType checkType)
		{
			switch (checkType)
			{
				case ECheckType.GEQ:
				{
					return checkRevisionNumber.EQ_OR_G;
				}
				case ECheckType.EQ:
				{
					return checkRevisionNumber.EQ;
				}
				default:
				{
					return checkRevisionNumber.GT;
				}
			}
		}

		#endregion

		#region GetDataOfSlaveByDtm

		/// <summary>
		/// Returns null without a slave. Otherwise the port array has one entry per ENI port, in
		/// the same order, with its short name and ESI label.
		/// </summary>
		internal EcCtk.SlaveData GetDataOfSlaveByDtm()
		{
		    lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = this.Slave;
				if (null != slave)
				{
					var data = new EcCtk.SlaveData
					{
						Ports = new EcCtk.SlaveDataPort[slave.EniSlave.Ports.Count]
					};

					for (var i = 0; i < slave.EniSlave.Ports.Count; i++)
					{
						var ePort = slave.EniSlave.Ports[i];
						data.Ports[i] = new EcCtk.SlaveDataPort
						{
							Name = EcEniSlave.SlavePort.GetPortShortName(ePort.Name),
							Label = EcEniSlave.SlavePort.GetPortEsiLabel(slave.EniSlave, ePort)
						};
					}

					return data;
				}
			}

			return null;
		}

		/// <summary>
		/// Locks around the static reader so the slave's ENI data is read under the same sync
		/// object as the other members.
		/// </summary>
		internal EcCtk.VendorSpecificSlaveData GetVendorSpecificDataOfSlaveByDtm()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				return GetVendorSpecificDataOfSlave(this.Slave);
			}
		}

		/// <summary>
		/// Reads mailbox poll time, FSoE address support and connector colours from the BelneVel
		/// part of the ESI vendor-specific data. Returns null when any part is missing or cannot be
		/// read.
		/// </summary>
		internal static EcCtk.VendorSpecificSlaveData GetVendorSpecificDataOfSlave(EcSlave slave)
		{
			if ((null == slave) || (null == slave.EniSlave) || (null == slave.EniSlave.VendorSpecific))
			{
				return null;
			}

			// The node is wrapped in a reader and read into an XPathDocument rooted at that
			// element, so the "VendorSpecific" query below selects it as a child of the document
			// root.
			using (var reader = new XmlNodeReader(slave.EniSlave.VendorSpecific))
			{
				reader.MoveToContent();
				var doc = new XPathDocument(reader.ReadSubtree());
				var vendorSpecific = doc.CreateNavigator().SelectSingleNode("VendorSpecific");

				if (null != vendorSpecific)
				{
					var kRoboter = vendorSpecific.SelectSingleNode("BelneVel");
					if (null != kRoboter)
					{
						// Deserialises only the selected vendor child; a null result or a missing
						// inner element leads to the null return at the end.
						var landaliaRobVendorSpecific = SerializerHelper.TryRead<VendorSpecific>(kRoboter.ReadSubtree());
						if ((null != landaliaRobVendorSpecific) && (null != landaliaRobVendorSpecific.BelneVel))
						{
							var data = landaliaRobVendorSpecific.BelneVel;
							var vendSpecificData = new EcCtk.VendorSpecificSlaveData
							{
								MailboxPollTime = (null != data.Mailbox && data.Mailbox.PollTimeSpecified) ? data.Mailbox.PollTime : default(ushort?),
								WriteFSoESlaveAddressSupported = (null != data.Mailbox && data.Mailbox.WriteFSoESlaveAddressSupportedSpecified) ? data.Mailbox.WriteFSoESlaveAddressSupported : default(bool?)
							};

							// Ports stays unset when there are no connectors; otherwise each
							// connector gives one port with its referenced port name and colour,
							// in document order.
							if (data.Connectors != null && data.Connectors.Length > 0)
							{
								vendSpecificData.Ports = new EcCtk.VendorSpecificSlaveDataPort[data.Connectors.Length];
								for (int i = 0; i < data.Connectors.Length; i++)
								{
									vendSpecificData.Ports[i] = new EcCtk.VendorSpecificSlaveDataPort
									{
										Name = data.Connectors[i].ReferencedPort,
										Color = data.Connectors[i].Color
									};
								}
							}

							return vendSpecificData;
						}
					}
				}
			}

			return null;
		}

		#endregion

		#region IsConnectedToNetwork

		/// <summary>
		/// Being attached to a communication DTM is what counts as connected here; no device or bus
		/// state is checked.
		/// </summary>
		public bool IsConnectedToNetwork()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				return (null != this.commDtm);
			}
		}

		#endregion

		#region Temp Slave

		/// <summary>
		/// Saves the communication DTM's configuration into memory, loads that copy into a fresh
		/// EcAppInstance, and picks from its first device the slave with this slave's address.
		/// Edits made to that copy do not reach the live configuration on their own. If saving or
		/// loading fails, or the copy has no device, TmpSlave keeps its previous value. If no slave
		/// has the address, TmpSlave becomes null and GetTempSlave falls back to Slave.
		/// </summary>
		public void CreateTempSlave()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				using (var configStream = new MemoryStream())
				{
					if (!this.commDtm.AppInstance.Configuration.Save(configStream, true))
					{
						return;
					}

					var appInstance = new EcAppInstance(EcCtk.Instance.ErrorHandler, null);
					// ToArray copies the saved bytes, so the loading stream is independent of
					// configStream.
					if (!appInstance.Configuration.Load(new MemoryStream(configStream.ToArray()), "CtkConfig") ||
					    appInstance.Configuration.Devices.Count == 0)
					{
						return;
					}

					this.TmpSlave = appInstance.Configuration.Devices[0].Slaves.FirstOrDefault(s => s.Address == this.Slave.Address);
				}
			}
		}

		/// <summary>
		/// After this, GetTempSlave returns the live slave again.
		/// </summary>
		public void DestroyTempSlave()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				this.TmpSlave = null;
			}
		}

		#endregion

		#region IsModuleAllowed

		/// <summary>
		/// Returns false when the slave has no MDP support or when the slot number or module ident
		/// is not found; otherwise the MDP data decides.
		/// </summary>
		public bool IsModuleAllowed(uint slotNr, uint moduleIdent)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				if (!this.Slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp))
				{
					return false;
				}

				var slot = this.Slave.MdpData.FindSlot(slotNr);
				var module = this.Slave.MdpData.FindModuleEntry(moduleIdent);

				if ((null == slot) || (null == module))
				{
					return false;
				}

				return this.Slave.MdpData.IsModuleAllowed(slot, module);
			}
		}

		#endregion

		#region GetSyncManagers

		/// <summary>
		/// Returns a new list with one entry per sync manager, in order; the configuration's Type
		/// value is cast numerically to ESyncManagerType.
		/// </summary>
		public IEnumerable<EcSm> GetSyncManagers()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var syncManagers = new List<EcSm>();

				foreach (var syncManager in this.Slave.PdosData.SyncManagers)
				{
					syncManagers.Add(new EcSm
					{
						SmType = (ESyncManagerType)syncManager.Type
					});
				}

				return syncManagers;
			}
		}

		#endregion

		#region GetVariables

		/// <summary>
		/// The returned list is built inside the lock and is a snapshot, so later configuration
		/// changes do not show up in it.
		/// </summary>
		public IEnumerable<EcVariable> GetVariables(bool calcAbsOffsets)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				return ConvertFromVariables(this.Slave.VariablesData.Variables, calcAbsOffsets);
			}
		}

		/// <summary>
		/// AbsOffset is calculated only when calcAbsOffsets is true; otherwise it keeps its
		/// default.
		/// </summary>
		private static IEnumerable<EcVariable> ConvertFromVariables(IEnumerable<EcSlaveCfgVariables.Variable> ecVariables, bool calcAbsOffsets)
		{
			var variables = new List<EcVariable>();
            foreach (var var in ecVariables)
            {
				var fdtVar = new EcVariable
				{
					Pdo = var.Pdo,
					PdoEntry = var.PdoEntry,
					Name = var.FullName,
					Offset = var.Offset,
					Size = var.Size,
					DataType = var.DataType,
					IsInput = var.IsInput,
					IsAlignmentEntry = var.IsAlignmentEntry,
					Comment = var.Comment,
					PdoIndex = var.PdoIndex,
					PdoEntryIndex = var.PdoEntryIndex,
					PdoEntrySubIndex = var.PdoEntrySubIndex
				};

				if (calcAbsOffsets)
				{
					fdtVar.AbsOffset = EcSlaveCfgVariables.CalcAbsoluteBitOffsetOfVariable(var);
				}

				variables.Add(fdtVar);
			}

			return variables;
		}

		#endregion

		#region RemoveDtmFromMem

		public void RemoveDtmFromMem()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				if (null != this.commDtm)
				{
					this.commDtm.Dtms.Remove(this);
				}
			}
		}

		#endregion

		#region diag functions

		/// <summary>
		/// Looks up the online diagnosis slave by the DTM's stored address, not by Slave.Address,
		/// and takes no lock.
		/// </summary>
		public EcSlave GetDiagSlave()
		{
			return this.commDtm.GetDiagSlaveByAddress(this.GetAddress());
		}

		/// <summary>
		/// With online set, the diagnosis slave is fetched before the lock is taken and is the
		/// slave that gets checked; otherwise the configured slave is used. A missing slave or an
		/// unlisted feature gives false.
		/// </summary>
		public bool IsSupported(EFeature feature, bool online = false)
		{
			var diagSlave = online ? this.GetDiagSlave() : null;

			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = online ? diagSlave : this.dtm.EcDeviceDtm.Slave;
				if (null == slave)
				{
					return false;
				}

				switch (feature)
				{
					case EFeature.ECoe:
					{
						// CoE counts as supported when the ESI describes an object dictionary or
						// the slave itself reports CoE.
						return
							(slave.IsSupportedByEniSlave(EcEniEngine.EcEniSlave.EFeature.Od) ||
							 slave.IsSupported(EcSlave.EFeature.CoE));
					}
					case EFeature.ECoeCompleteAccess:
					{
						return slave.IsSupportedByEniSlave(EcEniEngine.EcEniSlave.EFeature.CoeCompleteAccess);
					}
					case EFeature.EFoe:
					{
						return slave.IsSupportedByEniSlave(EcEniEngine.EcEniSlave.EFeature.Foe);
					}
					case EFeature.EDc:
					{
						return slave.IsSupportedByEniSlave(EcEniEngine.EcEniSlave.EFeature.Dc);
					}
					case EFeature.EModule:
					{
						// Modules are supported with MDP. With only ModulePara they count as
						// supported only when the coupler slot 0 exposes at least one parameter.
						if (slave.IsSupportedByEniSlave(EcEniEngine.EcEniSlave.EFeature.Mdp))
						{
							return true;
						}
						if (!slave.IsSupportedByEniSlave(EcEniEngine.EcEniSlave.EFeature.ModulePara))
						{
							return false;
						}
						var couplerModule = new EcModuleEntryCoupler(slave);
						var parameters = couplerModule.GetParameters(0);
						return parameters.Any();
					}
					case EFeature.EWriteFSoESlaveAddress:
					{
						// True only when the vendor-specific data states the flag explicitly and
						// its value is true.
						var data = GetVendorSpecificDataOfSlave(slave);
						return null != data && data.WriteFSoESlaveAddressSupported.HasValue && data.WriteFSoESlaveAddressSupported.Value;
					}
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Issues a GUI warning when the VendorSpecific element contains any child other than
		/// BelneVel. A null node list also triggers the warning.
		/// </summary>
		public void CheckForNonLandaliaVendorSpecificElement()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				if (this.Slave.EniSlave.VendorSpecific == null)
				{
					return;
				}

				// The leading // makes the query search the node's whole document rather than only
				// the subtree below VendorSpecific.
				var firstChildList = this.Slave.EniSlave.VendorSpecific.SelectNodes("//VendorSpecific/*[not(self::BelneVel)]");
				if (firstChildList == null || firstChildList.Count > 0)
				{
					this.commDtm.GetDtm().NotifyGuiWarning("VendorSpecificElementNotSupported", this.Slave.Name);
				}
			}
		}

		#endregion

		/// <summary>
		/// Takes no lock, so callers must already hold the sync object.
		/// </summary>
		internal EcSlave GetTempSlave()
		{
			if (this.TmpSlave != null)
			{
				return this.TmpSlave;
			}
			return this.Slave;
		}

		#region GetPdos

		/// <summary>
		/// Reads from the temporary slave when one exists, so a preview reflects uncommitted module
		/// or assignment edits.
		/// </summary>
		public IEnumerable<EcPdo> GetPdos()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = GetTempSlave();

				return ConvertFromPdos(slave.PdosData.Pdos);
			}
		}

		/// <summary>
		/// Indices are cast to ushort, the sync manager to byte, excluded PDO indices to ushort,
		/// and a missing entry subindex becomes 0.
		/// </summary>
		private static IEnumerable<EcPdo> ConvertFromPdos(IEnumerable<EcSlaveCfgPdo.Pdo> ecPdos)
		{
			var fdtEcPdos = new List<EcPdo>();

			foreach (var ecPdo in ecPdos)
			{
				var fdtEcPdo = new EcPdo
				{
					Pdo = ecPdo,
					Index = (ushort)ecPdo.Index,
					Name = ecPdo.Name,
					IsOutput = ecPdo.IsOutput,
					Fixed = ecPdo.Fixed,
					BitLen = ecPdo.BitLen,
					Mandatory = ecPdo.Mandatory,
					SyncManager = (ecPdo.Sm.HasValue) ? (byte?) ecPdo.Sm.Value : null,
					Excludes = ecPdo.Excluded.Select(exclude => (ushort) exclude).ToArray()
				};

				var entries = new List<EcPdoEntry>();

				foreach (var entry in ecPdo.PdoEntries)
				{
					entries.Add(new EcPdoEntry
					{
						PdoEntry = entry,
						Index = (ushort)entry.Index,
						SubIndex = entry.Subindex ?? 0,
						Name = entry.Name,
						BitSize = entry.BitLen,
						DataType = entry.Datatype
					});
				}

				fdtEcPdo.Entries = entries.ToArray();
				fdtEcPdos.Add(fdtEcPdo);
			}

			return fdtEcPdos;
		}

		#endregion
		#region GetCoeInits

		/// <summary>
		/// Commands are converted into the FDT schema type and then wrapped; the result is a new
		/// list.
		/// </summary>
		public IEnumerable<EcCoeInitCmd> GetCoeInitCmds()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var initCmds = new List<CoEInitCmd>();
                ConvertFromCoeInits(initCmds);
				return initCmds.Select(initCmd => new EcCoeInitCmd { InitCmd = initCmd }).ToList();
			}
		}

		/// <summary>
		/// Skips commands that the CoE data marks as generated only, so only the other commands are
		/// reported. Index and subindex are cast to ushort and byte. Each transition keeps its
		/// position, and any transition without a mapping becomes Unknown.
		/// </summary>
		private void ConvertFromCoeInits(List<CoEInitCmd> newInitCmds)
		{
            foreach (var initCmd in this.Slave.CoeData.InitCmds)
            {
                if (this.Slave.CoeData.IsGeneratedOnlyInitCmd(initCmd))
                {
                    continue;
                }

                var convertInitCmd = new CoEInitCmd
                {
                    odIndex = (ushort)initCmd.Index,
                    odSubIndex = (byte)initCmd.SubIndex,
                    fdt_binData = initCmd.Data,
                    fdt_name = initCmd.Comment,
                    fixed_1 = initCmd.Fixed,
                    completeAccess = initCmd.CompleteAccess
                };

                convertInitCmd.Transition = new Transition[initCmd.Transition.Count];
                for (int i = 0; i < initCmd.Transition.Count; i++)
                {
                    convertInitCmd.Transition[i] = new Transition
                    {
                        transitionType = ConvertFromTransition(initCmd.Transition[i])
                    };
                }

                newInitCmds.Add(convertInitCmd);
            }
		}

		#endregion
		#region GetAoeInits

		/// <summary>
		/// ListIndex is each command's position in initCmds, found by IndexOf on that same list.
		/// </summary>
		public IEnumerable<EcAoeInitCmd> GetAoeInitCmds()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var initCmds = new List<AoEInitCmd>();
				ConvertFromAoeInits(initCmds);
				return initCmds.Select(initCmd => new EcAoeInitCmd { ListIndex = initCmds.IndexOf(initCmd), InitCmd = initCmd }).ToList();
			}
		}

		/// <summary>
		/// Same filtering and transition mapping as the CoE variant; AoE commands have no index,
		/// subindex or complete-access flag to copy.
		/// </summary>
		private void ConvertFromAoeInits(List<AoEInitCmd> newInitCmds)
		{
            foreach (var initCmd in this.Slave.AoeData.InitCmds)
            {
                if (this.Slave.AoeData.IsGeneratedOnlyInitCmd(initCmd))
                {
                    continue;
                }

                var convertInitCmd = new AoEInitCmd
                {
                    fixed_1 = initCmd.Fixed,
                    fdt_name = initCmd.Comment,
                    fdt_binData = initCmd.Data
                };

                convertInitCmd.Transition = new Transition[initCmd.Transition.Count];
                for (int i = 0; i < initCmd.Transition.Count; i++)
                {
                    convertInitCmd.Transition[i] = new Transition
                    {
                        transitionType = ConvertFromTransition(initCmd.Transition[i])
                    };
                }

                newInitCmds.Add(convertInitCmd);
            }
		}

		#endregion
		#region GetModules

		/// <summary>
		/// Uses the temporary slave when present and returns an empty list without MDP support.
		/// </summary>
		public IEnumerable<EcModule> GetModules()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = GetTempSlave();
				var modules = new List<EcModule>();

				if (!slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp))
				{
					return modules;
				}

				foreach (var module in slave.MdpData.Modules)
				{
					modules.Add(new EcModule(slave, module));
				}

				return modules;
			}
		}

		#endregion

		#region GetSlots

		/// <summary>
		/// Returns an empty list unless MDP or ModulePara is supported. When it is, the coupler
		/// slot comes first, followed by the real MDP slots if MDP is supported; ReadEtherCatData
		/// skips the coupler entry.
		/// </summary>
		public IEnumerable<EcSlot> GetSlots()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = GetTempSlave();
				var slots = new List<EcSlot>();

				if (!slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp) &&
				    !slave.IsSupportedByEniSlave(EcEniSlave.EFeature.ModulePara))
				{
					return slots;
				}

				// Add "virtual" Slots...
				slots.Add(new EcSlotCoupler(slave));

				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp))
				{
					// ... and "real" Slots
					foreach (var slot in slave.MdpData.Slots)
					{
						slots.Add(new EcSlot(slave, slot));
					}
				}

				return slots;
			}
		}

		#endregion

		#region AssignModules

		/// <summary>
		/// Works on the temporary slave when one exists and returns false only when it lacks MDP
		/// support. After the assignment and the dependency update, every used slot gets a custom
		/// module name, for example slot 2 holding module "AI4" becomes "Module 2 (AI4)". The
		/// communication DTM's dependencies are recalculated only when the edited slave is the live
		/// one; a temporary slave's changes stay in the copy.
		/// </summary>
		public bool AssignModules(Dictionary<uint, uint> moduleAssignments)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var masterSlave = this.dtm.EcDeviceDtm.Slave;
				var tmpSlave = GetTempSlave();
				if (!tmpSlave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp))
				{
					return false;
				}

				// Assign Modules to Slots
				tmpSlave.MdpData.AssignModuleEntries(moduleAssignments);

				// Update TempConfiguration
				tmpSlave.UpdateSlaveDependencies(false);

				// Set Module Name after UpdateSlaveDependency. Name is NOT synced anymore!
				foreach (var usedSlotModule in tmpSlave.MdpData.SlotModulePairs)
				{
					var moduleName = string.Format("Module {0} ({1})", usedSlotModule.Slot.Nr, usedSlotModule.ModuleEntry.Name);

					tmpSlave.MdpData.SetCustomModuleName(usedSlotModule.Slot, moduleName, false);
				}

				if (tmpSlave == masterSlave)
				{
					this.commDtm.UpdateDependencies();
				}
				else
				{
					// Update EcEditor MasterConfiguration to use the real settings in ENI... But use SlaveInstance from TempConfiguration
					tmpSlave.UpdateSlaveDependencies(false);

					return true;
				}
			}

			return true;
		}

		#endregion

		#region UpdateModuleParameters

		/// <summary>
		/// Works on the temporary slave when present and returns early when MDP and ModulePara are
		/// both unsupported or no parameter value changed. When anything changed, the communication
		/// DTM's dependencies are recalculated even if only the temporary slave was edited.
		/// </summary>
		public void SetModuleParameterValues(Dictionary<EcParameterEntry, object> moduleParameterValues)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var masterSlave = this.dtm.EcDeviceDtm.Slave;
				var tmpSlave = GetTempSlave();

				if (!tmpSlave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp) &&
				    !tmpSlave.IsSupportedByEniSlave(EcEniSlave.EFeature.ModulePara))
				{
					return;
				}

				var changed = false;
				foreach (var moduleParameterEntry in moduleParameterValues)
				{
					// Change values in InitCommands
					var currentChanged = EcModuleEntryCoupler.SetParameterEntry(tmpSlave, moduleParameterEntry.Key, moduleParameterEntry.Value);

					if (currentChanged)
					{
						changed = true;
					}
				}

				if (!changed)
				{
					return;
				}

				if (tmpSlave != masterSlave)
				{
					// Update EcEditor MasterConfiguration to use the real settings in ENI... But use SlaveInstance from TempConfiguration
					tmpSlave.UpdateSlaveDependencies(false);
				}

				this.commDtm.UpdateDependencies();
			}
		}

		/// <summary>
		/// Returns null without a slave. Otherwise it builds labelled parts: settings hash always,
		/// DC hash when supported, "slot=ident;" pairs for assigned MDP modules, and module
		/// parameters that have a matching CoE init command. The parts are joined with a trailing
		/// ";" each, for example "Settings: a;Dc: b;", and hashed as one string, so any change in a
		/// part changes the result.
		/// </summary>
		public string GetConfigHashOfDtm()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = this.dtm.EcDeviceDtm.Slave;
				if (null == slave)
				{
					return null;
				}

				var hashCollection = new List<string>();

				var values = this.GetSettings();
				hashCollection.Add("Settings: " + values.Hash);

				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Dc))
				{
					var valuesDc = this.GetDc();
					hashCollection.Add("Dc: " + valuesDc.Hash);
				}

				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp))
				{
					var modules = string.Empty;
					foreach (var usedSlotModule in slave.MdpData.SlotModulePairs)
					{
						if (null != usedSlotModule.Slot.ModuleEntry)
						{
							modules += string.Format("{0}={1};", usedSlotModule.Slot,
								usedSlotModule.Slot.ModuleEntry.ModuleIdent);
						}
					}

					hashCollection.Add("Modules: " + modules);
				}

				if (this.IsSupported(EFeature.EModule))
				{
					var moduleParameters = string.Empty;
					foreach (var slot in this.GetSlots().ToArray())
					{
						var uiCoupler = EcModuleEntryCoupler.GetParametersOfSlave(slave, slot.GetNr());
						foreach (var parameter in uiCoupler)
						{
							foreach (var entry in parameter.Entries)
							{
								var entryFound = slave.CoeData.InitCmds.Any(i => 
									i.Index == parameter.Index && i.SubIndex == entry.OdSubEntry.SubIndex);

								if (!entryFound)
								{
									continue;
								}
								moduleParameters += string.Format("0x{0}:{1}={2};", parameter.Index, entry.OdSubEntry.SubIndex, entry.Value);
							}
						}
					}
					hashCollection.Add("ModuleParameters: " + moduleParameters);
				}

				var joined = hashCollection.Aggregate("", (current, entry) => current + (entry + ";"));
				return EcTypeSerializer.GenerateHash(joined);
			}
		}

		#endregion

		#region CoeOd

		/// <summary>
		/// Returns null on any failure, otherwise a flat list of rows. In online mode it reads the
		/// diagnosis slave's dictionary, and in offline mode the configured slave's CoE data, which
		/// here requires ModulePara support.
		/// </summary>
		public List<EcCoeOdEntry> GetCoeOd(bool online, bool loadIndicesOnly)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var result = new List<EcCoeOdEntry>();

				if (online)
				{
					var slave = this.GetDiagSlave();

					if (null == slave)
					{
						return null;
					}

					// When the diagnosis slave has not yet been classified as having SDO info or
					// not, the flag is set once: from the ESI when it describes an object
					// dictionary, otherwise by asking the slave.
					if (!slave.IsSupported(EcSlave.EFeature.SdoInfo) &&
					    !slave.IsSupported(EcSlave.EFeature.NoSdoInfo))
					{
						if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Od))
						{
							if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.SdoInfo))
							{
								slave.SetSupported(EcSlave.EFeature.SdoInfo);
							}
							else
							{
								slave.SetSupported(EcSlave.EFeature.NoSdoInfo);
							}
						}
						else
						{
							// Since CoE is supported obligatory
							if (slave.IsSdoInfoSupported())
							{
								slave.SetSupported(EcSlave.EFeature.SdoInfo);
							}
							else
							{
								slave.SetSupported(EcSlave.EFeature.NoSdoInfo);
							}
						}
					}

					if (!slave.IsSupported(EcSlave.EFeature.CoE))
					{
						return null;
					}

					var diag = EcSlaveDiagCoe.Create(slave);
					var readOd = diag != null && diag.ReadOdEnties(false, loadIndicesOnly);
					if (!readOd)
					{
						return null;
					}

					foreach (var originalOdEntry in diag.OdEntries)
					{
						foreach (var originalOdSubEntry in originalOdEntry.SubEntries)
						{
							var odEntry = new EcCoeOdEntry
							{
								Index = (ushort) originalOdEntry.Index,
								SubIndex = (int) (loadIndicesOnly || originalOdEntry.SubEntries.Count == 1 ? uint.MaxValue : originalOdSubEntry.SubIndex),
								Name = loadIndicesOnly || originalOdEntry.SubEntries.Count == 1 ? originalOdEntry.Name : originalOdEntry.Name + " -> " + originalOdSubEntry.Name,
								Value = originalOdSubEntry.ValueAsString,
								Comment = string.Empty
							};

							result.Add(odEntry);
							// With loadIndicesOnly only the first subentry is visited, so each
							// object yields exactly one row.
							if (loadIndicesOnly)
							{
								break;
							}
						}
					}

					return result;
				}
				else
				{
					var slave = this.dtm.EcDeviceDtm.Slave;
					if (null == slave)
					{
						return null;
					}
					if (!slave.IsSupportedByEniSlave(EcEniSlave.EFeature.ModulePara))
					{
						return null;
					}

					foreach (var originalOdEntry in slave.CoeData.OdEntries)
					{
						foreach (var originalOdSubEntry in originalOdEntry.SubEntries)
						{
							var odEntry = new EcCoeOdEntry
							{
								Index = (ushort) originalOdEntry.Index,
								SubIndex = (int) (originalOdEntry.SubEntries.Count == 1 ? uint.MaxValue : originalOdSubEntry.SubIndex),
								Name = originalOdEntry.SubEntries.Count == 1 ? originalOdEntry.Name : originalOdEntry.Name + " -> " + originalOdSubEntry.Name,
								Value = originalOdSubEntry.ValueAsString,
								Comment = string.Empty
							};

							result.Add(odEntry);
						}
					}
					return result;
				}

			}
		}

		#endregion

		#region ChangePdoAssignments

		/// <summary>
		/// Applies the assignments to the temporary slave when present, then recalculates the
		/// communication DTM's dependencies unconditionally.
		/// </summary>
		public void ChangePdoAssignments(Dictionary<ushort, byte?> pdoAssignments)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				ChangePdoAssignments2(pdoAssignments, true);
				this.commDtm.UpdateDependencies();
			}
		}

		/// <summary>
		/// UpdateEniEngineOnly is raised on the communication DTM only for the duration of the
		/// change, so updates triggered inside it see the flag set.
		/// </summary>
		public void ChangePdoAssignmentsEx(Dictionary<ushort, byte?> assignments, bool useTempSlave = true)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				this.commDtm.UpdateEniEngineOnly = true;
				ChangePdoAssignments2(assignments, useTempSlave);
				this.commDtm.UpdateEniEngineOnly = false;
			}
		}

		/// <summary>
		/// With useTempSlave set and a temporary slave present, a change only updates that slave's
		/// dependencies. In every other case, a change makes the communication DTM recalculate;
		/// this includes useTempSlave with no temporary slave, because GetTempSlave then returns
		/// the live slave.
		/// </summary>
		private void ChangePdoAssignments2(Dictionary<ushort, byte?> pdoAssignments, bool useTempSlave)
		{
			var slave = this.Slave;
			slave = useTempSlave ? GetTempSlave() : slave;

			var changed = ChangePdoAssignments(slave, pdoAssignments);
			if (changed)
			{
				if (useTempSlave && (null != this.TmpSlave))
				{
					slave.UpdateSlaveDependencies(false);
				}
				else
				{
					this.commDtm.UpdateDependencies();
				}
			}
		}

		/// <summary>
		/// PDOs missing from the map are left alone. For each listed PDO, a null value unassigns
		/// it, a value assigns or moves it, and an unchanged sync manager is skipped. For example,
		/// {0x1600: null} for a PDO on sync manager 2 unassigns it and returns true.
		/// </summary>
		private static bool ChangePdoAssignments(EcSlave slave, Dictionary<ushort, byte?> pdoAssignments)
		{
			var changed = false;
			foreach (var pdo in slave.PdosData.Pdos)
			{
				if (!pdoAssignments.ContainsKey((ushort)pdo.Index))
				{
					continue;
				}

				var assignment = pdoAssignments[(ushort)pdo.Index];
				if (pdo.Sm != null && assignment == null)
				{
					//unassign
					ChangePdoAssignments(slave, pdo, null);
					changed = true;
				}
				else if (pdo.Sm == null && assignment != null)
				{
					//assign
					ChangePdoAssignments(slave, pdo, assignment == null ? null : assignment);
					changed = true;
				}
				else if (pdo.Sm != null && assignment != null)
				{
					if(pdo.Sm.Value != assignment.Value)
					{
						//change assignment
						ChangePdoAssignments(slave, pdo, assignment == null ? null : assignment);
						changed = true;
					}
				}
			}
			return changed;
		}

		/// <summary>
		/// Sets the sync manager on the PDO object and writes that PDO back, passing true as the
		/// last write argument.
		/// </summary>
		private static void ChangePdoAssignments(EcSlave slave, EcSlaveCfgPdo.Pdo pdo, uint? sm)
		{
			pdo.Sm = sm;
			slave.PdosData.Write(pdo, null, null, true);
		}

		#endregion

		#region RemoveDtm

		/// <summary>
		/// Removes this slave and everything tied to it: its entry in the DTM list, the HC group it
		/// heads, the slave itself, and the cyclic task whose Comment equals the slave name
		/// (UpdateDtm keeps that comment in step with renames). It then marks the topology as
		/// changing and recalculates dependencies. Nothing happens when there is no slave.
		/// </summary>
		public void RemoveDtm()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = dtm.EcDeviceDtm.Slave;
				if (null == slave) { return; }
				var itemDtm = this.commDtm.Dtms.FirstOrDefault(s => s.Slave == slave);
				if (null != itemDtm)
				{
					this.commDtm.Dtms.Remove(itemDtm);
				}

			    var device = slave.Device;

			    // remove group of detached head of hc
			    if (device.GroupsData.IsHeadOfDetachedHcGroup(slave))
			    {
			        var group = device.GroupsData.GetGroupByHeadSlave(slave);
			        if (null != group)
			        {
			            device.GroupsData.Groups.Remove(group);
			            device.UpdateDependencies(false);
			        }
			    }
			        // no detached head of hc
			    else
			    {
			        var group = device.GroupsData.GetGroupByHeadSlave(slave);
			        if (null != group)
			        {
			            device.GroupsData.Remove(group, true, false);
			        }
			    }

			    // remove cfgSlave
                device.RemoveSlave(slave, false);

				// remove cyclic task
				var task = device.SettingsData.Settings.CyclicTasks.FirstOrDefault(t => ((t.Comment != null) && t.Comment.Equals(slave.Name)));
				if (null != task) 
				{
					device.SettingsData.Settings.CyclicTasks.Remove(task);
					device.SettingsData.Write(device.SettingsData.Settings, false);
				}

				this.commDtm.SetTopologyAsChangeInProgress();

				this.commDtm.UpdateDependencies();
			}
		}

		/// <summary>
		/// Rewires the slave's P0 tree entry so that it hangs from the port the DTM names on its
		/// previous device. It returns early when there is no previous DTM, P0 is unconnected, the
		/// neighbour is already the right slave, the port name cannot be parsed, no slave has the
		/// previous DTM's address, that port is already occupied, or the slave has no source entry
		/// in the tree.
		/// </summary>
		private void UpdatePreviousPort(EcSlave slave)
		{
			var previousSlave = this.GetPreviousSlave();
			if (null == previousSlave)
			{
				return;
			}

			var device = slave.Device;

			var connectedParent = device.Tree.GetConnectedSlave(slave, EcSlave.SlavePort.PortName.P0);
			var parentSlave = connectedParent as EcSlave;
			if (null == connectedParent)
			{
				return;
			}

			// is connected with wrong one, or directly with the bus
			if ((null == parentSlave) || (parentSlave.Address != previousSlave.GetAddress()))
			{
				var parentDtmPortName = this.GetPreviousPortName();
				if (parentDtmPortName == null)
				{
					return;
				}

				var ePortName = EcEniSlave.SlavePort.ParseShortName(parentDtmPortName);
				if (ePortName == EcEniSlave.SlavePort.PortName.UNKNOWN)
				{
					return;
				}

				var parentSlaveByPrevsiousSlavesAddress = device.Slaves.FirstOrDefault(s => s.Address == previousSlave.GetAddress());
				if (null == parentSlaveByPrevsiousSlavesAddress)
				{
					return;
				}
				
				// is already existing (connected) -> return
				if (device.Tree.Entries.Any(e => e.Dst == parentSlaveByPrevsiousSlavesAddress && e.TypeDataAsUint == EcTree.PortNameToPort(ePortName)))
				{
					return;
				}

				var entry = device.Tree.Entries.FirstOrDefault(e => e.Src == slave);
				if (null == entry)
				{
					return;
				}

				// set entry to correct port
				entry.Dst = parentSlaveByPrevsiousSlavesAddress;
				entry.TypeDataAsUint = EcTree.PortNameToPort(ePortName);

				device.UpdateDependencies(false);
			}
		}
		#endregion

		#region Read EtherCatDeviceData

		/// <summary>
		/// Builds a snapshot of everything WriteEtherCatData can compare and write back, or returns
		/// null without a slave. The settings and DC hashes are cleared so the snapshot holds only
		/// values. Note that GetSettings and GetDc also take this lock; the lock is re-entrant on
		/// the same thread.
		/// </summary>
		public EtherCatDeviceData ReadEtherCatData()
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var slave = this.Slave;
				if (null == slave)
				{
					return null;
				}

				//Bus
				var escd = new EtherCatDeviceData();
				escd.GeneralSettings = GetSettings();
				escd.GeneralSettings.Hash = null;

				//DistributedClock
				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Dc))
				{
					escd.DcSettings = this.GetDc();
					escd.DcSettings.Hash = null;
				}

				//PdoAssignments
				escd.PdoAssignments = GetPdoAssignments(slave);

				//SlotModulePairs
				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp))
				{
					// Slot-module pairs are recorded only for real MDP slots; a slot without a
					// module keeps the pair's default module value.
					foreach (var slot in this.GetSlots().ToArray())
					{
						if (slot is EcSlotCoupler)
						{
							// Don't save EtherCat coupler.
							continue;
						}

						var pair = new SlotModulePair();
						pair.Slot = slot.GetNr();
						var module = slot.GetAssignedModuleEntry();
						if (null != module)
						{
							pair.Module = module.GetIdent();
						}
						escd.SlotModulePairs.Add(pair);
					}
				}

				//ModuleParameters
				if (this.IsSupported(EFeature.EModule))
				{
					// Only parameter entries that have a matching CoE init command are recorded,
					// the same filter GetConfigHashOfDtm uses.
					foreach (var slot in this.GetSlots().ToArray())
					{
						var uiCoupler = EcModuleEntryCoupler.GetParametersOfSlave(slave, slot.GetNr());
						foreach (var parameter in uiCoupler)
						{
							foreach (var entry in parameter.Entries)
							{
								var entryFound = slave.CoeData.InitCmds.Any(i => 
									i.Index == parameter.Index && i.SubIndex == entry.OdSubEntry.SubIndex);

								if (!entryFound)
								{
									continue;
								}

								var mp = new ModuleParameter
								{
									Name = entry.Name,
									Description = entry.Description,
									Index = parameter.Index,
									SubIndex = entry.OdSubEntry.SubIndex,
									Value = entry.Value
								};
								escd.ModuleParameters.Add(mp);
							}
						}
					}
				}

				//TxPdoList
				var pdos = GenericEtherCatDeviceDtm.GetPdos(dtm, false);
				if (null != pdos)
				{
					escd.TxPdoList.AddRange(pdos);
				}
				//RxPdoList
				pdos = GenericEtherCatDeviceDtm.GetPdos(dtm, true);
				if (null != pdos)
				{
					escd.RxPdoList.AddRange(pdos);
				}
				//Pdo variables
				foreach (var var in slave.VariablesData.Variables)
				{
					// Inputs go to the Tx lists and outputs to the Rx lists, with PdoIndex
					// resolved through GetPdoIndex with the output flag as !IsInput. A missing
					// subindex becomes 0, and an entry is visible only when its PDO is assigned to
					// a sync manager and the PDO index is non-zero.
					var pde = new PdoEntry
					{
						PdoIndex = escd.GetPdoIndex((ushort)var.Pdo.Index, !var.IsInput),
						OdIndex = (ushort)var.PdoEntry.Index,
						OdSubIndex = (byte)((null != var.PdoEntry.Subindex) ? (uint)var.PdoEntry.Subindex : 0),
						BitLength = var.PdoEntry.BitLen,
						SignalType = var.IsInput ? signalType.Input : signalType.Output,
						DataType = dataType.Unknown,
						Name = var.PdoEntry.Name,
						Comment = var.PdoEntry.Comment,
						DataTypeAsString = var.PdoEntry.Datatype,
						IsVisible = (null != var.Pdo.Sm) && (var.Pdo.Index != 0)
					};

					if (null != var.PdoEntry.Datatype && !var.PdoEntry.Datatype.ToUpper().Equals("UNKNOWN"))
					{
						// ESI TDVII.81 valueinfo-name must be present.
						// If not present use workaround
						var escapedName = Extensions.Escape(var.PdoEntry.Name);
						if (string.IsNullOrEmpty(escapedName))
						{
							escapedName = "Unused";
						}

						// The FDT data type is set only when parsing yields exactly one candidate;
						// otherwise it stays dataType.Unknown.
						var possibleDataTypes = DataType.Parse(var.PdoEntry.Datatype, escapedName);
						if (possibleDataTypes.Count == 1)
						{
							pde.DataType = possibleDataTypes[0].FdtType;
						}
					}

					if (var.IsInput)
					{
						escd.TxPdoEntryList.Add(pde);
					}
					else
					{
						escd.RxPdoEntryList.Add(pde);
					}
				}

				//CoeInits
				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Od))
				{
					// CoE init commands are included only when the ESI describes an object
					// dictionary, and AoE commands plus NetId only with AoE support.
					this.ConvertFromCoeInits(escd.CoEInitCmds);
				}

				//AoeInits
				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Aoe))
				{
					this.ConvertFromAoeInits(escd.AoEInitCmds);
					escd.AoeNetId = slave.AoeData.Settings.NetId;
				}

				return escd;
			}
		}

		#endregion

		#region Write EtherCatDeviceData

		/// <summary>
		/// Returns false when the slave or its ESI information is missing, when the slave is no
		/// longer in its device, or when the DTM holds a non-zero address that differs from the
		/// slave's. Module changes are written and re-read first; if the re-read data still differs
		/// in modules, the write stops with false. The full write then runs with the caller's
		/// flags.
		/// </summary>
		public bool WriteEtherCatData(EChangeFlag compareFlags, EtherCatDeviceData data, bool updateCtkConfig)
		{
			if (((null == dtm.EcDeviceDtm) || (null == dtm.EcDeviceDtm.Slave)) || !dtm.EcDeviceDtm.Slave.EniSlave.IsEsiInfoValid)
			{
				return false;
			}

			var readData = this.ReadEtherCatData();
			var slave = dtm.EcDeviceDtm.Slave;

			if ((null == slave) || (null == slave.Device.Slaves.FirstOrDefault(s => s == slave)))
			{
				return false;
			}

			if (this.dtm.EcDeviceDtm.GetAddress() > 0 && slave.Address != this.dtm.EcDeviceDtm.GetAddress())
			{
				return false;
			}

			if (EtherCatDeviceData.IsChangeFlagSet(
				EtherCatDeviceData.CompareEtherCatData(compareFlags, readData, data), EChangeFlag.EModules))
			{
				// the module assignment is written first as it changes the process data of the slave
				if (!this.WriteEtherCatDataInt(EChangeFlag.EModules, data, false))
				{
					return false;
				}

				readData = this.ReadEtherCatData();
				if (EtherCatDeviceData.IsChangeFlagSet(
					EtherCatDeviceData.CompareEtherCatData(compareFlags, readData, data), EChangeFlag.EModules))
				{
					return false;
				}
			}

			// Write the Data via its real destinations if not unchanged
			return this.WriteEtherCatDataInt(compareFlags, data, updateCtkConfig);
		}

		/// <summary>
		/// Compares current and given data and writes only the flagged parts; no difference returns
		/// false. A module change combined with PDO or assignment changes, or PDO changes combined
		/// with assignment changes, is rejected before anything is written, which is why
		/// WriteEtherCatData writes modules in a separate pass. The nested SetSettings, SetDc,
		/// AssignModules and SetModuleParameterValues calls take this same lock again and may each
		/// recalculate dependencies on their own.
		/// </summary>
		private bool WriteEtherCatDataInt(EChangeFlag compareFlags, EtherCatDeviceData data, bool updateCtkConfig)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var readData = this.ReadEtherCatData();
				var slave = dtm.EcDeviceDtm.Slave;
				var cf = EtherCatDeviceData.CompareEtherCatData(compareFlags, readData, data);

				if (EChangeFlag.ENone == cf)
				{
					return false;
				}

				var boolModules = EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.EModules);

				var boolPdos = EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.ERxPdoVariables) || 
					EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.ERxPdoVariableEntries) ||
					EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.ETxPdoVariables) || 
					EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.ETxPdoVariableEntries);

				var boolPdoAssignments = EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.EPdoAssignments);

				if (boolModules && (boolPdos || boolPdoAssignments))
				{
					return false;
				}

				if (boolPdos && boolPdoAssignments)
				{
					return false;
				}

				if (EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.EBus))
				{
					this.SetSettings(data.GeneralSettings);
				}

				if (EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.EDc))
				{
					this.SetDc(data.DcSettings);
				}

				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp) && 
					EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.EModules))
				{
					var moduleAssignments = new Dictionary<uint, uint>();
					foreach (var pair in data.SlotModulePairs)
					{
						moduleAssignments.Add(pair.Slot, pair.Module);
					}
					this.AssignModules(moduleAssignments);
				}

				if (this.IsSupported(EFeature.EModule) && EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.EModuleParameters))
				{
					var moduleParameters = new Dictionary<EcParameterEntry, object>();

					// A parameter supplied in data wins. Otherwise an entry backed by a CoE init
					// command keeps its current dictionary value. Entries with neither are left
					// out of the update.
					foreach (var slot in this.GetSlots().ToArray())
					{
						var uiCoupler = EcModuleEntryCoupler.GetParametersOfSlave(slave, slot.GetNr());
						foreach (var parameter in uiCoupler)
						{
							foreach (var entry in parameter.Entries)
							{
								var mp = data.ModuleParameters.FirstOrDefault(
										m => (m.Index == parameter.Index) && m.SubIndex == entry.OdSubEntry.SubIndex);

								if (mp != null)
								{
									moduleParameters[entry] = mp.Value;
								}
								else
								{
									var entryFound = slave.CoeData.InitCmds.Any(i => 
										i.Index == parameter.Index && i.SubIndex == entry.OdSubEntry.SubIndex);

									if (entryFound)
									{
										moduleParameters[entry] = entry.OdSubEntry.Value;
									}
								}
							}
						}
					}
					this.SetModuleParameterValues(moduleParameters);
				}

				// A variables flag rewrites the PDO list and its entries; an entries-only flag
				// rewrites just the entries. Tx and Rx are handled independently.
				if (EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.ETxPdoVariables))
				{
					UpdatePdos(this.dtm, data, false, false);
				}
				else if (EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.ETxPdoVariableEntries))
				{
					UpdatePdos(this.dtm, data, false, true);
				}

				if (EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.ERxPdoVariables))
				{
					UpdatePdos(this.dtm, data, true, false);
				}
				else if (EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.ERxPdoVariableEntries))
				{
					UpdatePdos(this.dtm, data, true, true);
				}

				if (EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.EPdoAssignments))
				{
					// Assignments are applied to the live slave, not the temporary one, and that
					// slave's dependencies are then updated.
					this.dtm.EcDeviceDtm.ChangePdoAssignments2(data.PdoAssignments, false);
					slave.UpdateSlaveDependencies(false);
				}

				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Od) &&
					EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.ECoeInits))
				{
					// The CoE init command list is rebuilt from the given data and written as a
					// whole, replacing the existing commands.
					var initCmds = new List<EcSlaveCfgCoe.InitCmd>();
					foreach (var cif in data.CoEInitCmds)
					{
						var initCmd = new EcSlaveCfgCoe.InitCmd
						{
							Index = cif.odIndex,
							SubIndex = cif.odSubIndex,
							Data = cif.fdt_binData,
							Comment = cif.fdt_name,
							Fixed = cif.fixed_1,
							CompleteAccess = cif.completeAccess,
							Transition = new List<EcSlaveCfgInitCmd.ETransition>()
						};

						foreach (var transition in cif.Transition)
						{
							initCmd.Transition.Add(ConvertToTransition(transition.transitionType));
						}

						initCmds.Add(initCmd);
					}
					slave.CoeData.WriteInitCmds(initCmds, false);
				}

				if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Aoe) &&
					EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.EAoeInits))
				{
					var initCmds = new List<EcSlaveCfgAoe.InitCmd>();
					foreach (var aif in data.AoEInitCmds)
					{
						var initCmd = new EcSlaveCfgAoe.InitCmd
						{
							Fixed = aif.fixed_1,
							Comment = aif.fdt_name,
							Data = aif.fdt_binData,
							Transition = new List<EcSlaveCfgInitCmd.ETransition>()
						};

						foreach (var transition in aif.Transition)
						{
							initCmd.Transition.Add(ConvertToTransition(transition.transitionType));
						}

						initCmds.Add(initCmd);
					}
					slave.AoeData.WriteInitCmds(initCmds, false);
				}

				if (EtherCatDeviceData.IsChangeFlagSet(cf, EChangeFlag.EAoeNetId))
				{
					// A NetId taken from the data is marked as user-defined before the AoE
					// settings are written.
					slave.AoeData.Settings.NetId = data.AoeNetId;
					slave.AoeData.Settings.UserdefinedNetId = true;
					slave.AoeData.Write(slave.AoeData.Settings, false);
				}

				// Update EtherCATMaster because of multiple write of same node failed.
				// E.g: In topology SG - SBoard - ESoM. Write changes in the data
				// structure for SBoard. Write for PdoExtend Variables will be executed.
				// In the next step write changes in the data structure for ESoM. The
				// Write call of SBoard would be executed also. The PdoExtend Variable
				// entries are not written because the device model won't be updated
				// and the call would believe that the all changes in the 'EtherCatDeviceData'
				// are already written to the data structure.
				if (!this.commDtm.UpdateDependenciesCheckRecursive(slave))
				{
					return false;
				}

				// The configuration is saved only after the recursive update succeeded, and then
				// handed to the communication DTM's DTM as CTK configuration.
				if (updateCtkConfig)
				{
					var conf = this.commDtm.SaveConfig(false, false);
					this.commDtm.GetDtm().SetCtkConfig(conf, false, this.dtm);
				}

				return true;
			}
		}

		/// <summary>
		/// isOutput selects the Rx data lists and the slave's output PDOs. Unless entriesOnly is
		/// set, the new PDO list starts with the slave's PDOs of the other direction and then gets
		/// the given PDOs of this direction, so WritePdos receives both directions. Each given PDO
		/// then has its entries rebuilt from the entry rows whose PdoIndex equals the one
		/// GetPdoIndex resolves.
		/// </summary>
		private static void UpdatePdos(GenericEtherCatDeviceDtm dtm, EtherCatDeviceData data, bool isOutput, bool entriesOnly)
		{
            var slave = dtm.EcDeviceDtm.Slave;
			var pdoList = isOutput ? data.RxPdoList : data.TxPdoList;

			if (!entriesOnly)
			{
				var newPdos = new List<EcSlaveCfgPdo.Pdo>();

				if (isOutput)
				{
					newPdos.AddRange(slave.PdosData.InputPdos);
				}
				else
				{
					newPdos.AddRange(slave.PdosData.OutputPdos);
				}

				foreach (var pd in pdoList)
				{
					var newPdo = new EcSlaveCfgPdo.Pdo()
					{
						Index = pd.odIndex,
						Name = pd.fdt_name,
						BitLen = pd.fdt_bitLength,
						IsOutput = isOutput,
						Fixed = pd.fixed_1,
						Mandatory = pd.mandatory
					};

					// The sync manager is set only when the data marks it as specified; otherwise
					// the new PDO stays unassigned.
					if (pd.smSpecified)
					{
						newPdo.Sm = pd.sm;
					}

					newPdos.Add(newPdo);
				}

				slave.PdosData.WritePdos(newPdos, false);
			}

			foreach (var pol in pdoList)
			{
				foreach (var p in (isOutput) ? slave.PdosData.OutputPdos : slave.PdosData.InputPdos)
				{
					if (p.Index == pol.odIndex)
					{
						var newPdoEntries = new List<EcSlaveCfgPdo.PdoEntry>();

						var pdoIndex = data.GetPdoIndex(pol.odIndex, isOutput);
						foreach (var pev in (isOutput) ? data.RxPdoEntryList : data.TxPdoEntryList)
						{
							if (pev.PdoIndex == pdoIndex)
							{
								var newPdoEntry = new EcSlaveCfgPdo.PdoEntry()
								{
									Name = pev.Name,
									Index = pev.OdIndex,
									Subindex = pev.OdSubIndex,
									BitLen = pev.BitLength,
									Comment = pev.Comment,
									Datatype = (!string.IsNullOrEmpty(pev.DataTypeAsString)) ? pev.DataTypeAsString : GetPdoEntryDataType(pev.BitLength, pev.Name)
								};
								newPdoEntries.Add(newPdoEntry);
							}
						}

						dtm.EcDeviceDtm.Slave.PdosData.Write(p, null, newPdoEntries, false);
					}
				}
			}
		}

		/// <summary>
		/// Returns null for an empty name. Otherwise bit lengths 1, 8, 16, 32 and 64 map to BOOL,
		/// USINT, UINT, UDINT and ULINT, and any other length gives "UNKNOWN"; for example 16 gives
		/// "UINT" and 12 gives "UNKNOWN".
		/// </summary>
		private static string GetPdoEntryDataType(uint bitLength, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			var dataType = "UNKNOWN";
			if (1 == bitLength) dataType = "BOOL";
			if (8 == bitLength) dataType = "USINT";
			if (16 == bitLength) dataType = "UINT";
			if (32 == bitLength) dataType = "UDINT";
			if (64 == bitLength) dataType = "ULINT";
			return dataType;
		}

		#endregion

		#region Misc

		/// <summary>
		/// Maps each PDO index, cast to ushort, to its sync manager, or null when unassigned; two
		/// PDOs with the same index make Add throw.
		/// </summary>
		internal static Dictionary<ushort, byte?> GetPdoAssignments(EcSlave slave)
		{
			var dic = new Dictionary<ushort, byte?>();
			foreach (var pdo in slave.PdosData.Pdos)
			{
				dic.Add((ushort)pdo.Index, (pdo.Sm != null) ? (byte?)pdo.Sm.Value : default(byte?));
			}
			return dic;
		}

		/// <summary>
		/// Each listed transition maps to the FDT transition of the same letters, with BpBo mapped
		/// to BP. Values without a mapping become Unknown here and None in ConvertToTransition.
		/// </summary>
		internal static transitionType ConvertFromTransition(EcSlaveCfgInitCmd.ETransition transition)
		{
			switch (transition)
			{
				case EcSlaveCfgInitCmd.ETransition.IpTransition:
					return transitionType.IP;
				case EcSlaveCfgInitCmd.ETransition.PiTransition:
					return transitionType.PI;
				case EcSlaveCfgInitCmd.ETransition.BpBo:
					return transitionType.BP;
				case EcSlaveCfgInitCmd.ETransition.PsTransition:
					return transitionType.PS;
				case EcSlaveCfgInitCmd.ETransition.SpTransition:
					return transitionType.SP;
				case EcSlaveCfgInitCmd.ETransition.OpTransition:
					return transitionType.OP;
				case EcSlaveCfgInitCmd.ETransition.SoTransition:
					return transitionType.SO;
				case EcSlaveCfgInitCmd.ETransition.OsTransition:
					return transitionType.OS;
				case EcSlaveCfgInitCmd.ETransition.SiTransition:
					return transitionType.SI;
				case EcSlaveCfgInitCmd.ETransition.IsTransition:
					return transitionType.IS;
				case EcSlaveCfgInitCmd.ETransition.IbTransition:
					return transitionType.IB;
				case EcSlaveCfgInitCmd.ETransition.BiTransition:
					return transitionType.BI;
				case EcSlaveCfgInitCmd.ETransition.ObTransition:
					return transitionType.OB;
				case EcSlaveCfgInitCmd.ETransition.BoTransition:
					return transitionType.BO;
				default:
					return transitionType.Unknown;
			}
		}
		internal static EcSlaveCfgInitCmd.ETransition ConvertToTransition(transitionType transition)
		{
			switch (transition)
			{
				case transitionType.IP:
					return EcSlaveCfgInitCmd.ETransition.IpTransition;
				case transitionType.PI:
					return EcSlaveCfgInitCmd.ETransition.PiTransition;
				case transitionType.BP:
					return EcSlaveCfgInitCmd.ETransition.BpBo;
				case transitionType.PS:
					return EcSlaveCfgInitCmd.ETransition.PsTransition;
				case transitionType.SP:
					return EcSlaveCfgInitCmd.ETransition.SpTransition;
				case transitionType.OP:
					return EcSlaveCfgInitCmd.ETransition.OpTransition;
				case transitionType.SO:
					return EcSlaveCfgInitCmd.ETransition.SoTransition;
				case transitionType.OS:
					return EcSlaveCfgInitCmd.ETransition.OsTransition;
				case transitionType.SI:
					return EcSlaveCfgInitCmd.ETransition.SiTransition;
				case transitionType.IS:
					return EcSlaveCfgInitCmd.ETransition.IsTransition;
				case transitionType.IB:
					return EcSlaveCfgInitCmd.ETransition.IbTransition;
				case transitionType.BI:
					return EcSlaveCfgInitCmd.ETransition.BiTransition;
				case transitionType.OB:
					return EcSlaveCfgInitCmd.ETransition.ObTransition;
				case transitionType.BO:
					return EcSlaveCfgInitCmd.ETransition.BoTransition;
				default:
					return EcSlaveCfgInitCmd.ETransition.None;
			}
		}

		#endregion

		#region UpdateDtm
		/// <summary>
		/// Brings the slave in line with the DTM: address, name, HC placement and HC group
		/// headship, and, when upgrading, settings, PDO assignments and DC from the stored bus
		/// data. It does nothing when the communication DTM has no WOV configuration. Dependencies
		/// are recalculated at the end only for a non-upgrade call that changed something.
		/// </summary>
		internal void UpdateDtm(bool upgrade = false)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				var wovConfig = commDtm.GetWovConfig();
				if (null == wovConfig)
				{
					return;
				}

				var slave = this.Slave;
				var device = slave.Device;

				var update = false;
				// Is there already a slave with the address of this device?
				if (GetAddress() != 0 && slave.Address != GetAddress())
				{
					// If a direct child of the device would clash with another slave already
					// holding the DTM's address, it takes the device's NextStationAddress instead.
					// For example, with DTM address 1003, slave address 1005 and another slave on
					// 1003, the slave gets NextStationAddress. Otherwise the slave adopts the
					// DTM's address.
					if (device.Children.Any(s => s == slave) && device.Slaves.Any(s => s.Address == GetAddress()))
					{
						slave.Address = device.NextStationAddress;
						update = true;  
					}
					else
					{
						slave.Address = GetAddress();
						update = true;
					}
				}

				//Update Name
				if (!slave.Name.Equals(this.GetName()))
				{
					// The cyclic task linked by comment to the old slave name is renamed too, so
					// RemoveDtm can still find it by the new name.
					var task = device.SettingsData.Settings.CyclicTasks.FirstOrDefault(t => ((t.Comment != null) && t.Comment.Equals(slave.Name)));
					if (null != task)
					{
						task.Comment = this.GetName();
						device.SettingsData.Write(device.SettingsData.Settings, false);
					}

					slave.Name = this.GetName();
					update = true;
				}

				//Handle HC
				//Do we have to reorder the way the slaves are executed?
				var previousProcessImage = EcEniEngine.EcEniDevice.EniDeviceTree.FromEcDevice(device.ProcessImage.GetDevice());
				var hcOrderChanged = false;
				if (this.HasPreviousSlave())
				{
					// Get port or bus (-> EcDevice) connected to this device
					var previousSlave = this.GetPreviousSlave();
					var port = slave.Ports.FirstOrDefault(p => p.Name == EcSlave.SlavePort.PortName.P0);
					if (previousSlave != null && null != port)
					{
						var connectedTo = device.Tree.GetConnectedSlave(slave, port.Name);
						var connectedToBus = connectedTo as EcDevice;
						// A P0 connection to the bus while the previous DTM has a non-zero
						// address, or a connection to a slave with another address, triggers a
						// rewire through UpdatePreviousPort.
						if ((null != connectedToBus) && (previousSlave.GetAddress() != 0))
						{
							UpdatePreviousPort(slave);
							hcOrderChanged = true;
						}

						var connectedToSlave = connectedTo as EcSlave;
						if (null != connectedToSlave)
						{
							if (connectedToSlave.Address != previousSlave.GetAddress())
							{
								UpdatePreviousPort(slave);
								hcOrderChanged = true;
							}

							var connectedToPort = device.Tree.GetConnectedSlavePort(connectedToSlave, slave);
							var dtmPortName = this.GetPreviousPortName();
							if (null != connectedToPort && null != dtmPortName)
							{
								// When the previous slave is right but the port differs from the
								// DTM's port name, the slave is cut and re-added at the named
								// port, but only when the slave can be cut and the target port
								// exists and is free.
								if (!EcSlave.SlavePort.GetPortShortName(connectedToPort.Name).Equals(dtmPortName))
								{
									// "virtual cable change" -> add for this purpose the slave at the correct port
									var hasFreeSpace = connectedToSlave.CanCutSlaves(new List<EcSlave> { slave });
									var connectedPort = connectedToSlave.Ports.FirstOrDefault(
										p => EcSlave.SlavePort.GetPortShortName(p.Name).Equals(dtmPortName));

									// only add slave if port not available
									if (hasFreeSpace &&
									    null != connectedPort &&
									    device.Tree.GetConnectedSlave(slave, connectedPort.Name) == null)
									{
										var tmpList = new List<EcSlave>() { slave };
										// Cut if hasFreeSpace is true should be filtered
										if (connectedToSlave.CanCutSlaves(tmpList))
										{
											// add Children in correct 'new' order
											connectedToSlave.CutSlaves(tmpList, connectedPort.Name, connectedToSlave, EcSlave.SlavePort.PortName.UNKNOWN);
										}
										hcOrderChanged = true;
									}
								}
							}
						}
					}
					
				}
				// Is this device the head of a hc group?
				if (EcDeviceCfgGroups.IsHeadOfHcGroup(slave) != this.IsHeadOfHcGroup())
				{
					// save old hc-group head assignments in order to restore
					// them after hc-settings were removed in operating system
					var oldHcHeadDevices = new Dictionary<uint, ushort?>();

					//go through all groups and check if we have hc settings
					var syncUnitPairs = device.CyclicTasksData.SyncUnitPairs.ToArray();
					foreach (var group in device.GroupsData.Groups.ToArray())
					{
						//get devices of the group
						var headSlave = device.GroupsData.GetHeadSlaveOfGroup(group);

						//get head device
						if (null == headSlave)
						{
							continue;
						}

						var itemDtm = commDtm.GetDtmBySlave(headSlave);
						if (null == itemDtm)
						{
							continue;
						}

						//remove devices with assigned hc settings
						if (null != group.HcIdentificationValue)
						{
							var previousSlave = itemDtm.GetPreviousSlave();
							var previousPort = itemDtm.GetPreviousPortName(); 
							if (null == previousSlave)
							{
								continue;
							}

							var previousPortSlave = device.Slaves.FirstOrDefault(s => s.Address == previousSlave.GetAddress());
                            //cannot add head of hc groups to bus. Use nextStationAddress as parent
							if ((null == previousPortSlave) || !device.GroupsData.AttachHcGroup(group, previousPortSlave, EcSlave.SlavePort.ParsePortShortName(previousPort), null, EcSlave.SlavePort.PortName.UNKNOWN))
							{
								continue;
							}
						}
						device.GroupsData.Remove(group, true, false);
						oldHcHeadDevices.Add(group.Members[0], group.HcIdentificationValue);
					}

					var hcHeadDevice = GetHcIdentificationValue();
					if (IsHeadOfHcGroup())
					{
						oldHcHeadDevices.Add(slave.UniqueId, hcHeadDevice);
					}
					else if (oldHcHeadDevices.ContainsKey(slave.UniqueId))
					{
						oldHcHeadDevices.Remove(slave.UniqueId);
					}

					//add hc settings if we add a device
					foreach (var suHc in device.ProcessImage.GetSlavesInBusOrder().ToList())
					{
						if (oldHcHeadDevices.ContainsKey(suHc.UniqueId))
						{
							var group = new EcDeviceCfgGroups.Group();
							group.Members.Add(suHc.UniqueId);
							group.HcIdentificationValue = oldHcHeadDevices[suHc.UniqueId];
							device.GroupsData.Add(group, true);

							// Recreated groups are detached again unless the WOV configuration
							// fixes the hot-plug port.
							if (!wovConfig.FixedHotPlugPort)
						    {
								var detachedHcGroup = device.GroupsData.GetGroupByHeadSlave(suHc);
								if (null != detachedHcGroup)
								{
									device.GroupsData.DetachHcGroup(detachedHcGroup);
								}
							}
						}
					}

					//put sync units of moved slave to groups of new parent parent
					foreach (var slaveToChange in device.ProcessImage.GetSlavesInBusOrder().ToList())
					{
						if (oldHcHeadDevices.ContainsKey(slaveToChange.UniqueId))
						{
							var movedSyncUnits =
								syncUnitPairs.Where(suPair => suPair.SlaveAddress == slaveToChange.Address).ToList();
							if (movedSyncUnits.Count > 0)
							{
								//reassign moved slaves sync units
								foreach (var suPair in movedSyncUnits)
								{
									// Only pairs with a sync unit from 1 to 9 are restored; each
									// replaces the current pair with the same slave address and
									// slave sync unit.
									if (suPair.SyncUnit != 0 && suPair.SyncUnit < 10)
									{
										//remove old assignment for slave sync unit
										var oldPair = device.CyclicTasksData.SyncUnitPairs.FirstOrDefault(
											suPair2 =>
												suPair2.SlaveAddress == suPair.SlaveAddress && suPair2.SlaveSu == suPair.SlaveSu);
										if (null != oldPair)
										{
											device.CyclicTasksData.SyncUnitPairs.Remove(oldPair);
										}
										//add new assignment for slave sync unit
										device.CyclicTasksData.SyncUnitPairs.Add(suPair);
									}
								}

								device.CyclicTasksData.Write(device.CyclicTasksData.MasterSyncUnits,
									device.CyclicTasksData.SyncUnitPairs, false);
							}
						}
					}

					update = true;
				}

				var newProcessImage = EcEniEngine.EcEniDevice.EniDeviceTree.FromEcDevice(device.ProcessImage.GetDevice());

				// If the dependencies in ecediter would not be updated the sync units
				// won't be moved.
				if (hcOrderChanged && (null != previousProcessImage) && (null != newProcessImage))
				{
					var oldGuiTree = EcCommunicationDtm.BuildGuiConfigTree(this.commDtm.GetDtm());
					// Check whether the order described in dtms are really setup incorrectly.
					if ((null != oldGuiTree) && (newProcessImage.Entries.Count == oldGuiTree.Entries.Count))
					{
						// The device tree is rebuilt from the DTM-derived GUI tree when the
						// process image changed, or when it did not change but still differs from
						// the GUI tree; a difference in entry count skips the rebuild.
						var forceUpdatePorts = true;
						if (previousProcessImage.Equals(newProcessImage))
						{
							forceUpdatePorts = !newProcessImage.Equals(oldGuiTree);
						}

						if (forceUpdatePorts)
						{
							device.ProcessImage.RebuildDeviceTree(oldGuiTree);
							this.commDtm.ReorderCyclicTasks(device);
						}
					}
				}

				if (hcOrderChanged)
				{
					update = true;
				}

				if (upgrade)
				{
					// upgrade settings
					var settings = GetSettingsFromUserDefinedBus();
					if (null != settings)
					{
                        if (wovConfig.DisableLrw)
						{
							if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Lrw))
							{
								settings.UseLrdLwr = true;
							}
						}
						SetSettingsNoSync(slave, settings);
					}

					// upgrade PDO-assignment
					var pdoAssignments = new Dictionary<ushort, byte?>();
					var dtmPdos = GetPdosFromUserDefinedBus();
					if (null != dtmPdos)
					{
						foreach (var pd in dtmPdos)
						{
							// A stored PDO without a specified sync manager maps to null and is
							// therefore unassigned.
							pdoAssignments[pd.odIndex] = pd.smSpecified ? pd.sm : null;
						}
						ChangePdoAssignments(slave, pdoAssignments);
					}

					// upgrade Dc
					if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Dc))
					{
						var dc = GetDcSettings();
						if (null != dc)
						{
							SetDc(slave, dc);
						}
					}

				}

				// On upgrade the writes above do not trigger UpdateDependencies here, so that is
				// left to the caller.
				if (update && !upgrade)
				{
					this.commDtm.UpdateDependencies();
				}
			} /* lock */
		}

		#endregion

		#region GetSyncUnitsOfSeparateCycleTasks

		/// <summary>
		/// For each comment, adds the index of the first sync unit whose Content equals it;
		/// comments without a match add nothing. For example, comments ["A", "C"] with sync units
		/// [A, B] give [0].
		/// </summary>
		public static List<uint> GetSyncUnitsOfSeparateCycleTasks(EcSlave slave, IEnumerable<string> separateCycles)
		{
			var uList = new List<uint>();

			foreach (var cycleComment in separateCycles)
			{
				uint? index = null;
				for (var i = 0; i < slave.PdosData.SyncUnits.Count; i++)
				{
					if ((slave.PdosData.SyncUnits[i].Content != null) && slave.PdosData.SyncUnits[i].Content.Equals(cycleComment))
					{
						index = (uint)i;
						break;
					}
				}

				if (index != null)
				{
					uList.Add((uint)index);
				}
			}

			return uList;
		}
		#endregion
		#region TryGetSlotIndex

		/// <summary>
		/// Returns the slot number of the first slot-module pair whose Name occurs anywhere in the
		/// PDO's name; with no match, index is 0 and the result is false. Requires the slave to
		/// have MDP data.
		/// </summary>
		public bool TryGetSlotIndex(EcPdo pdo, out uint index)
		{
			lock (EcCtk.GetSyncObject(FindSyncObject()))
			{
				foreach (var usedSlotModule in this.Slave.MdpData.SlotModulePairs)
				{
					if (pdo.Name.Contains(usedSlotModule.Name))
					{
						index = usedSlotModule.Slot.Nr;
						return true;
					}
				}

				index = 0U;
				return false;
			}
		}
		#endregion
	}
}
