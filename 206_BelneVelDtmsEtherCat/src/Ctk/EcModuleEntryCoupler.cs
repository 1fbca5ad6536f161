/*
 * Exposes a coupler slave's CoE object dictionary as editable parameters and stores user edits as
 * CoE init commands. GetParametersOfSlave picks OD entries, filtered by slot when MDP is
 * supported, and keeps subentries by their flags. Each value comes from GetParameterValue, which
 * prefers the data of a matching init command over the OD default. SetParameterEntry is the write
 * side: it adds, edits or removes that same init command. Both sides find the command by index and
 * subindex in the same way, so a value read back matches what was written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using EcCore;
using EcEniEngine;
using EcEniEngine.Extensions;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	using EcCore;
	using EcEniEngine;
	using System.Collections.Generic;
	using System.Linq;
	using BelneVel.Dtms.EtherCat;

	/// <summary>
	/// modules attached to coupler
	/// </summary>
	public class EcModuleEntryCoupler : EcModuleEntry
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EcModuleEntryCoupler" /> class.
		/// </summary>
		/// <param name="slave">The slave.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public EcModuleEntryCoupler(EcCore.EcSlave slave)
			: base(slave, null)
		{
			;
		}

		/// <summary>
		/// Gets the parameters of slave.
		/// </summary>
		/// <param name="slave">The slave.</param>
		/// <param name="slotNr">The slot nr.</param>
		/// <returns></returns>
		public static IEnumerable<EcParameter> GetParametersOfSlave(EcSlave slave, uint slotNr)
		{
			List<EcParameter> parameters = new List<EcParameter>();
			// Without CoE support no entries are read and an empty array is returned.
			if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Coe))
			{
				foreach (EcSlaveCfgCoe.OdEntry odEntry in slave.CoeData.OdEntries)
				{
					EcParameter parameter = new EcParameter();
					parameter.Name = String.Format("0x{0:X4}: {1}", odEntry.Index, odEntry.Name);
					parameter.Index = odEntry.Index;
					List<EcParameterEntry> parameterEntries = new List<EcParameterEntry>();
					// OD entries are filtered by slot only when MDP is supported; otherwise every
					// entry is considered.
					if (slave.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp))
					{
						if (slotNr == 0)
						{
							// Slot 0 keeps an entry if the module of any slot lists it as related.
							if (slave.MdpData.SlotModulePairs.Any(slotModulePairs => slotModulePairs.RelatedOdEntries.Any(i => i == odEntry.Index)))
							{
							}
							else
							{
								continue;
							}
						}
						else
						{
							// Other slots keep an entry only if a pair with that exact slot number
							// lists it.
							bool found = false;
							foreach (EcSlaveCfgMdp.SlotModule slotModulePair in slave.MdpData.SlotModulePairs)
							{
								if (slotModulePair.Slot.Nr == slotNr)
								{
									if (slotModulePair.RelatedOdEntries.Any(i => i == odEntry.Index))
									{
										found = true;
										break;
									}
								}
							}

							if (found == false)
							{
								continue;
							}
						}
					}

					foreach (EcSlaveCfgCoe.OdSubEntry odSubEntry in odEntry.SubEntries)
					{
						// When there are several subentries the first one is skipped; a lone
						// subentry is kept.
						if (odSubEntry == odEntry.SubEntries[0] && odEntry.SubEntries.Count > 1) continue;
						// Constant or NotPresent subentries are dropped, and the rest must carry
						// Present, ProcessDataRead or ProcessDataWrite.
						if (!odSubEntry.Flags.Any(f => f == EcEniSlaveCoe.ECoeOdFlags.Constant))
						{
							if (!odSubEntry.Flags.Any(f => f == EcEniSlaveCoe.ECoeOdFlags.NotPresent))
							{
								if (odSubEntry.Flags.Contains(EcEniSlaveCoe.ECoeOdFlags.Present)
								    || odSubEntry.Flags.Contains(EcEniSlaveCoe.ECoeOdFlags.ProcessDataRead)
								    || odSubEntry.Flags.Contains(EcEniSlaveCoe.ECoeOdFlags.ProcessDataWrite))
								{
									EcParameterEntry parameterEntry = new EcParameterEntry();
									parameterEntry.OdSubEntry = odSubEntry;
									parameterEntry.Name = odSubEntry.Name;
									parameterEntry.Description = String.Format(
										"0x{0:X4}:{1:D2} - {2} ({3})", odEntry.Index, odSubEntry.SubIndex,
										odSubEntry.Name, odSubEntry.TypeAsString);
									parameterEntry.ReadOnly =
										!odSubEntry.Flags.Any(
											f =>
												((f == EcEniSlaveCoe.ECoeOdFlags.ProcessDataRead) ||
												 (f == EcEniSlaveCoe.ECoeOdFlags.ProcessDataWrite)
												 || (f == EcEniSlaveCoe.ECoeOdFlags.Present)));
									// Value may come from a stored init command, but Type is
									// always taken from the OD default value.
									parameterEntry.Value = GetParameterValue(slave, odSubEntry);
									parameterEntry.Type = odSubEntry.Value.GetType();
									parameterEntry.Values = odSubEntry.EnumValues;
									parameterEntries.Add(parameterEntry);
								}
							}
						}
					}
					// OD entries left with no visible subentries are omitted from the result.
					if (parameterEntries.Count != 0)
					{
						parameter.Entries = parameterEntries.ToArray();
						parameters.Add(parameter);
					}
				}
			}
			return parameters.ToArray();
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns></returns>
		public override string GetDescription()
		{
			return Slave.Description;
		}

		/// <summary>
		/// Gets the ident.
		/// </summary>
		/// <returns></returns>
		public override uint GetIdent()
		{
			return uint.MaxValue;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns></returns>
		public override string GetName()
		{
			return this.Slave.Name;
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<EcParameter> GetParameters(uint? slotNr)
		{
			// A null slot yields no parameters, and any given slot number is read as slot 0.
			return !slotNr.HasValue ? new EcParameter[] { } : GetParametersOfSlave(this.Slave, 0u);
		}

		/// <summary>
		/// Sets the parameter entry.
		/// </summary>
		/// <param name="slave">The slave.</param>
		/// <param name="entry">The entry.</param>
		/// <param name="newValue">The new value.</param>
		/// <returns></returns>
		internal static bool SetParameterEntry(EcSlave slave, EcParameterEntry entry, object newValue)
		{
			EcSlaveCfgCoe.OdSubEntry subEntry = entry.OdSubEntry;
			uint index = subEntry.Parent.Index;
			uint subIndex = subEntry.SubIndex;
			EcSlaveCfgCoe.InitCmd initCmd = null;
			// Only single-subindex (non complete access) commands count, and the first match wins.
			foreach (EcSlaveCfgCoe.InitCmd ic in slave.CoeData.InitCmds)
			{
				if (ic.CompleteAccess == false && ic.Index == index && ic.SubIndex == subIndex)
				{
					initCmd = ic;
					break;
				}
			}
			// With no command yet, a new one is created for the PS transition, holding the new
			// value's bytes.
			if (initCmd == null)
			{
				EcSlaveCfgCoe.InitCmd nic = new EcSlaveCfgCoe.InitCmd { Index = subEntry.Parent.Index, SubIndex = subEntry.SubIndex };
				nic.Comment = "Download to " + subEntry.Name;
				initCmd = nic;
				initCmd.Transition.Add(EcSlaveCfgInitCmd.ETransition.PS);
				string newValueAsString = subEntry.ValueToByteArrayString(newValue);

				initCmd.Data = newValueAsString.ConvertStringToByteArray();
				slave.CoeData.AddInitCmd(initCmd);
				return true;
			}
			else
			{
				byte[] newData = subEntry.ValueToByteArrayString(newValue).ConvertStringToByteArray();
				// If the bytes are unchanged, nothing is edited and false is returned.
				if (initCmd.Data.SequenceEqual(newData)) return false;

				String valueToString = subEntry.ValueToString(subEntry.Value);
				String newValueToString = subEntry.ValueToString(newValue);
				// A value equal to the OD default, compared as text, removes the command so the
				// default applies again. For example, with default 10 and a stored 20, setting 10
				// deletes the command.
				if (valueToString.Equals(newValueToString))
				{
					slave.CoeData.RemoveInitCmd(initCmd);
					return true;
				}
				// Otherwise the stored bytes are replaced and the edit is registered.
				initCmd.Data = newData;
				slave.CoeData.EditInitCmd(initCmd);
				return true;
			}
		}

		/// <summary>
		/// Gets the parameter value.
		/// </summary>
		/// <param name="slave">The slave.</param>
		/// <param name="subEntry">The sub entry.</param>
		/// <returns></returns>
		private static object GetParameterValue(EcSlave slave, EcSlaveCfgCoe.OdSubEntry subEntry)
		{
			uint index = subEntry.Parent.Index;
			uint subIndex = subEntry.SubIndex;
			EcSlaveCfgCoe.InitCmd initCmd = null;
			// The lookup matches SetParameterEntry, so this returns what was last written.
			foreach (EcSlaveCfgCoe.InitCmd ic in slave.CoeData.InitCmds)
			{
				if (ic.CompleteAccess == false && ic.Index == index && ic.SubIndex == subIndex)
				{
					initCmd = ic;
					break;
				}
			}
			if (initCmd != null)
			{
				// The stored bytes are turned into text first and then parsed by the subentry into
				// a typed value.
				String valueAsString = initCmd.Data.ConvertByteArrayToString();
				return subEntry.ByteArrayStringToValue(valueAsString);
			}

			return subEntry.Value;
		}
	}
}
