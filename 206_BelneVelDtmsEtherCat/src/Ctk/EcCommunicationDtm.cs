using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EcCore;
using EcEniEngine;
using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	/// <summary>
	/// The CTK side of the EtherCat master DTM: the engine's device holding one slave per device
	/// DTM in bus order, the device DTMs loaded into it, the bus scan result, the topology change
	/// bookkeeping and the CTK configuration (the ENI of the device) saved with the master.
	/// </summary>
	public class EcCommunicationDtm
	{
		#region construction

		public EcCommunicationDtm(EtherCatCommunicationDtm dtm)
		{
			this.dtm = dtm;
			this.AppInstance = new EcAppInstance();
			this.Device = new EcDevice();
			this.Dtms = new List<EcDeviceDtm>();
			this.ErrorStates = new EcErrorStates();
		}

		#endregion

		#region fields

		private readonly EtherCatCommunicationDtm dtm;
		private readonly object syncObject = new object();
		private readonly HashSet<string> reportedMessages = new HashSet<string>();
		private List<ConfigBusScan> scanResult;

		#endregion

		#region properties

		internal object SyncObject
		{
			get { return this.syncObject; }
		}

		/// <summary>
		/// The engine's application instance of this master.
		/// </summary>
		internal EcAppInstance AppInstance { get; private set; }

		/// <summary>
		/// The engine's device of this master: one slave per loaded device DTM.
		/// </summary>
		internal EcDevice Device { get; private set; }

		/// <summary>
		/// The device DTMs loaded into <see cref="Device"/>.
		/// </summary>
		internal List<EcDeviceDtm> Dtms { get; private set; }

		/// <summary>
		/// The diagnosis of the master; set by the diagnosis when it is created.
		/// </summary>
		internal EcCtkDiagnosis Diagnosis { get; set; }

		/// <summary>
		/// The codes the engine reported for this master.
		/// </summary>
		internal EcErrorStates ErrorStates { get; private set; }

		/// <summary>
		/// While set, a change of a slave only updates the engine and not the device DTMs.
		/// </summary>
		internal bool UpdateEniEngineOnly { get; set; }

		/// <summary>
		/// Set while the user defined bus of the master is written; the slaves then do not
		/// update their dependencies each on its own.
		/// </summary>
		internal bool DuringUserdefinedBus { get; set; }

		/// <summary>
		/// The configuration version the loaded configuration was upgraded from; null when it was
		/// written by this version.
		/// </summary>
		internal uint? UpgradeFromVersion { get; set; }

		#endregion

		#region dtm access

		internal EtherCatCommunicationDtm GetDtm()
		{
			return this.dtm;
		}

		internal string GetSystemTag()
		{
			return this.dtm.SystemTag;
		}

		internal EcDeviceDtm[] GetDtms()
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				return this.Dtms.ToArray();
			}
		}

		internal EcDeviceDtm GetDtmBySlave(EcSlave slave)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				return this.Dtms.FirstOrDefault(d => d.GetSlave() == slave);
			}
		}

		/// <summary>
		/// Loads a device DTM whose slave is in the saved configuration: its slave is looked up by
		/// name and identity. A DTM whose previous slave is not loaded yet waits (false).
		/// </summary>
		internal bool LoadDtm(EcDeviceDtm deviceDtm)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				deviceDtm.SetCommunicationDtm(this);
				if (deviceDtm.HasPreviousSlave() && deviceDtm.GetPreviousSlave() == null)
				{
					return false;
				}

				var slave = this.Device.Slaves.FirstOrDefault(s => s.Name == deviceDtm.GetName()
					&& s.VendorId == deviceDtm.GetVendorId()
					&& s.ProductCode == deviceDtm.GetProductCode()
					&& this.Dtms.All(d => d.GetSlave() != s));
				if (slave == null)
				{
					return this.AddDtm(deviceDtm, true);
				}

				deviceDtm.SetSlave(slave);
				if (!this.Dtms.Contains(deviceDtm))
				{
					this.Dtms.Add(deviceDtm);
				}

				return true;
			}
		}

		/// <summary>
		/// Adds a device DTM: a new slave of its identity is put into the device behind the slave of
		/// its previous port. A DTM whose previous slave is not loaded yet waits (false).
		/// </summary>
		internal bool AddDtm(EcDeviceDtm deviceDtm, bool updateDependencies)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				deviceDtm.SetCommunicationDtm(this);
				if (deviceDtm.HasPreviousSlave() && deviceDtm.GetPreviousSlave() == null)
				{
					return false;
				}

				var slave = this.Device.AddSlave(deviceDtm.GetName(), deviceDtm.GetVendorId(), deviceDtm.GetProductCode(), deviceDtm.GetRevisionNo());
				slave.Address = deviceDtm.GetAddress();
				deviceDtm.SetSlave(slave);
				if (!this.Dtms.Contains(deviceDtm))
				{
					this.Dtms.Add(deviceDtm);
				}

				if (updateDependencies)
				{
					this.UpdateDependencies();
				}

				return true;
			}
		}

		/// <summary>
		/// A master device DTM has no name of its own in the engine; the device takes the master's.
		/// </summary>
		internal void ChangeDisplayName()
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				this.Device.Name = this.dtm.DisplayName;
			}
		}

		#endregion

		#region messages

		/// <summary>
		/// True for a message already reported since the last reset (it is then not shown again).
		/// </summary>
		internal bool FilterMessage(string message)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				return !this.reportedMessages.Add(message ?? string.Empty);
			}
		}

		internal void ResetMessageFilter()
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				this.reportedMessages.Clear();
				this.ErrorStates.Clear();
			}
		}

		#endregion

		#region dependencies and topology

		/// <summary>
		/// Brings the slaves of the device into the order of the DTMs (each slave behind the slave
		/// of its previous port), gives each its bus address and updates the process image.
		/// </summary>
		internal void UpdateDependencies()
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				var ordered = this.OrderByPreviousPort();
				this.Dtms.Clear();
				this.Dtms.AddRange(ordered);
				this.Device.UpdateProcessImage();
				EcCtk.Instance.UpdatePending = false;
			}
		}

		/// <summary>
		/// Updates the dependencies when the slave belongs to this master; false for a slave the
		/// device does not hold.
		/// </summary>
		internal bool UpdateDependenciesCheckRecursive(EcSlave slave)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				if (slave != null && !this.Device.Slaves.Contains(slave))
				{
					return false;
				}

				this.UpdateDependencies();
				return true;
			}
		}

		internal void SetTopologyAsChangeInProgress()
		{
			EcCtk.Instance.TopologyChangedHandler.SetChangeInProgress(this);
		}

		internal bool IsTopologyChangeInProgress()
		{
			return EcCtk.Instance.TopologyChangedHandler.IsChangeInProgress(this);
		}

		internal bool CheckIfTopologyChanged()
		{
			return EcCtk.Instance.TopologyChangedHandler.CheckIfChanged(this);
		}

		/// <summary>
		/// Puts the DTMs into bus order again; true when the order changed.
		/// </summary>
		internal bool AutoFixTopology()
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				var ordered = this.OrderByPreviousPort();
				return !ordered.SequenceEqual(this.Dtms);
			}
		}

		/// <summary>
		/// The pairs (device, expected port) of DTMs whose previous port names a DTM that is not
		/// loaded into this master.
		/// </summary>
		internal IEnumerable<Tuple<string, string>> IsPreviousPortConnectedToInvalidPort()
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				return this.Dtms
					.Where(d => d.HasPreviousSlave() && d.GetPreviousSlave() == null)
					.Select(d => Tuple.Create(d.GetName(), d.GetPreviousPortName()))
					.ToList();
			}
		}

		internal void ReorderCyclicTasks(EcDevice device)
		{
			device.UpdateProcessImage();
		}

		private List<EcDeviceDtm> OrderByPreviousPort()
		{
			var result = new List<EcDeviceDtm>();
			var left = this.Dtms.ToList();
			while (left.Count > 0)
			{
				var next = left.FirstOrDefault(d => !d.HasPreviousSlave() || !left.Contains(d.GetPreviousSlave()));
				if (next == null)
				{
					next = left[0];
				}

				result.Add(next);
				left.Remove(next);
			}

			return result;
		}

		#endregion

		#region GUI configuration tree

		/// <summary>
		/// The bus tree as the master DTM's device DTMs give it: each device's address, the address
		/// of its previous device (0: the master) and the number of the previous device's port
		/// (B = 1, C = 2, D = 3); null without a CTK side.
		/// </summary>
		internal static EcEniDevice.EniDeviceTree BuildGuiConfigTree(EtherCatCommunicationDtm dtm)
		{
			var commDtm = dtm == null ? null : dtm.EcCommDtm;
			if (commDtm == null)
			{
				return null;
			}

			lock (EcCtk.GetSyncObject(commDtm.syncObject))
			{
				var tree = new EcEniDevice.EniDeviceTree();
				foreach (var deviceDtm in commDtm.OrderByPreviousPort())
				{
					var previous = deviceDtm.GetPreviousSlave();
					tree.Entries.Add(new EcEniDevice.EniDeviceTree.Entry
					{
						SlaveAddress = deviceDtm.GetAddress(),
						ParentAddress = previous == null ? 0u : previous.GetAddress(),
						Port = previous == null ? 0u : EcTree.PortNameToPort(EcEniSlave.SlavePort.ParseShortName(deviceDtm.GetPreviousPortName())),
					});
				}

				return tree;
			}
		}

		/// <summary>
		/// After a bus scan: gives each device without a previous port the one the scan found (the
		/// scanned slave of its address hangs on a port of the scanned slave of another device's
		/// address); true when one was set.
		/// </summary>
		internal bool InitializeUnconnectedPorts(IList<DeviceModel.EtherCatDevice> devices)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				var changed = false;
				foreach (var device in devices.Where(d => !d.IsMaster))
				{
					var identity = device.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity;
					var deviceDtm = this.Dtms.FirstOrDefault(d => d.GetSystemTag() == device.SystemTag);
					if (identity.PreviousPort != null || deviceDtm == null)
					{
						continue;
					}

					var scanned = this.GetDiagSlaveByAddress(deviceDtm.GetAddress());
					var parent = scanned == null ? null : scanned.Device.Tree.GetConnectedSlave(scanned, EcSlave.SlavePort.PortName.P0) as EcSlave;
					var parentPort = parent == null ? null : scanned.Device.Tree.GetConnectedSlavePort(parent, scanned);
					var parentDtm = parent == null ? null : this.Dtms.FirstOrDefault(d => d.GetAddress() == parent.Address);
					var parentDevice = parentDtm == null ? null : devices.FirstOrDefault(d => d.SystemTag == parentDtm.GetSystemTag());
					if (parentDevice == null || parentPort == null)
					{
						continue;
					}

					Common.Xml.FDTEtherCATParameterSchema.port port;
					if (Enum.TryParse(EcSlave.SlavePort.GetPortShortName(parentPort.Name), out port))
					{
						identity.PreviousPort = new Common.Xml.FDTEtherCATParameterSchema.PreviousPort
						{
							fdt_systemTag = parentDevice.SystemTag,
							port = port,
						};
						changed = true;
					}
				}

				return changed;
			}
		}

		#endregion

		#region bus scan

		internal void SetScanResult(List<ConfigBusScan> busScanSlaves)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				this.scanResult = busScanSlaves;
			}
		}

		internal bool HasScannedSlaves()
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				return this.scanResult != null && this.scanResult.Count > 0;
			}
		}

		internal bool IsAfterBusScan()
		{
			return this.HasScannedSlaves();
		}

		/// <summary>
		/// The scanned slave at the bus address of a device DTM; null without a scan.
		/// </summary>
		internal EtherCatSlaveInformation GetScannedSlave(EcDeviceDtm deviceDtm)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				var address = deviceDtm.GetAddress();
				return this.scanResult?.FirstOrDefault(s => s.Slave != null && s.Slave.Address == address)?.SlaveInfo;
			}
		}

		/// <summary>
		/// The slave the diagnosis found at a bus address; null when there is none.
		/// </summary>
		internal EcSlave GetDiagSlaveByAddress(uint physicalAddress)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				return this.scanResult?.Select(s => s.Slave).FirstOrDefault(s => s != null && s.Address == physicalAddress);
			}
		}

		#endregion

		#region esi

		/// <summary>
		/// The ESI file describing a device; null when the cache does not know it.
		/// </summary>
		internal string GetEsiFileName(uint vendorId, uint productCode, uint revisionNo)
		{
			var esiManager = EcCtk.Instance.EsiCache.EsiManager;
			var device = esiManager.GetDevice(vendorId, productCode, revisionNo);
			return device == null ? null : esiManager.FindEsiFileNameByFileId(device.FileId);
		}

		/// <summary>
		/// The ESI device of a DTM created for a slave the bus scan found; null when the scan holds
		/// no slave of that identity.
		/// </summary>
		internal EcEsiDevice LoadBusScanDtm(GenericEtherCatDeviceDtm deviceDtm, uint vendorId, uint productCode, uint revisionNo)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				if (this.scanResult == null || !this.scanResult.Any(s => s.Slave != null
					&& s.Slave.VendorId == vendorId && s.Slave.ProductCode == productCode && s.Slave.RevisionNo == revisionNo))
				{
					return null;
				}
			}

			return EcCtk.Instance.EsiCache.FindEsiDevice(vendorId, productCode, revisionNo);
		}

		/// <summary>
		/// The ESI device of the given identity in the ESI file at <paramref name="path"/>; null when
		/// the file does not describe it.
		/// </summary>
		internal EcEsiDevice CreateSlaveFromStream(GenericEtherCatDeviceDtm deviceDtm, Stream stream, string path, uint vendorId, uint productCode, uint revisionNo)
		{
			return EcCtk.Instance.EsiCache.ParseEsiFile(path)
				.FirstOrDefault(d => d.VendorId == vendorId && d.ProductCode == productCode && d.RevisionNo == revisionNo);
		}

		/// <summary>
		/// A new slave of the device DTM's identity and address (not yet put into the device).
		/// </summary>
		internal EcSlave CreateSlaveByDtm(EcDeviceDtm deviceDtm)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				return new EcSlave(this.Device, deviceDtm.GetName(), deviceDtm.GetVendorId(), deviceDtm.GetProductCode(), deviceDtm.GetRevisionNo())
				{
					Address = deviceDtm.GetAddress()
				};
			}
		}

		/// <summary>
		/// Each slave reports vendor specific ESI elements of other vendors it cannot take over.
		/// </summary>
		internal void CheckForNonLandaliaVendorSpecificByCodeGen()
		{
			foreach (var deviceDtm in this.GetDtms())
			{
				deviceDtm.CheckForNonLandaliaVendorSpecificElement();
			}
		}

		#endregion

		#region configuration

		/// <summary>
		/// The options of the controller the master belongs to.
		/// </summary>
		internal WovConfig GetWovConfig()
		{
			return new WovConfig { FirmwareVersion = this.dtm.ControllerVersion?.ToString() };
		}

		/// <summary>
		/// Creates an empty device for the master (on load and when the firmware version changes).
		/// </summary>
		internal void PreConfigureDevice()
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				this.Device = new EcDevice { Name = this.dtm.DisplayName };
				foreach (var deviceDtm in this.Dtms)
				{
					deviceDtm.SetSlave(null);
				}

				this.Dtms.Clear();
			}
		}

		/// <summary>
		/// The CTK configuration of the master: the ENI of its device.
		/// </summary>
		internal byte[] SaveConfig(bool compress, bool forExport)
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				return new EcEniFile(null, null).Write(this.Device);
			}
		}

		/// <summary>
		/// Takes over a saved CTK configuration: the device is read from it and the loaded device
		/// DTMs are bound to its slaves again.
		/// </summary>
		internal void OnSetConfig(byte[] ctkConfig)
		{
			if (ctkConfig == null || ctkConfig.Length == 0)
			{
				return;
			}

			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				this.Device = new EcEniFile(null, null).Read(ctkConfig);
				foreach (var deviceDtm in this.Dtms)
				{
					deviceDtm.UpdateSlaveInstance();
				}
			}
		}

		/// <summary>
		/// The ENI of the device as written for the controller.
		/// </summary>
		internal byte[] GenerateEniByCommDtm()
		{
			return this.SaveConfig(false, true);
		}

		/// <summary>
		/// Runs one of the debug functions <see cref="EcCtk.GetExportFunctions"/> offers: the ENI or
		/// the CTK configuration is written to a file the user picks, the dependencies are rebuilt,
		/// or the configuration is taken over again. Other functions are only logged.
		/// </summary>
		internal void RunExportFunction(string name)
		{
			switch (name)
			{
				case "ExportEniFile":
					SaveToFile(this.GenerateEniByCommDtm(), "ENI (*.xml)|*.xml");
					break;
				case "ExportEccFile":
					SaveToFile(this.SaveConfig(false, true), "ECC (*.ecc)|*.ecc");
					break;
				case "RebuildEni":
					this.UpdateDependencies();
					break;
				case "UpdateConfig":
					this.dtm.SetCtkConfig(this.SaveConfig(false, false), false, null);
					break;
				default:
					EcCtk.Instance.LogDebug("Export function " + name + " of " + this.GetSystemTag());
					break;
			}
		}

		private static void SaveToFile(byte[] content, string filter)
		{
			using (var dialog = new System.Windows.Forms.SaveFileDialog { Filter = filter })
			{
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					File.WriteAllBytes(dialog.FileName, content);
				}
			}
		}

		internal uint GetProcessImageByteSize()
		{
			lock (EcCtk.GetSyncObject(this.syncObject))
			{
				this.Device.UpdateProcessImage();
				return Math.Max(this.Device.InputByteSize, this.Device.OutputByteSize);
			}
		}

		#endregion
	}
}
