/*
 * Keeps one device's PDO lists and entry lists, CoE and AoE init commands, AoE net id, general and
 * DC settings, slot/module pairs and module parameters, and finds what differs between two such
 * objects. BuildEtherCatDataFlags picks a category mask. CompareEtherCatData checks each selected
 * category with the reflection-based PropertiesEquals and PropertiesListChanged, and ORs the
 * differing categories into one EChangeFlag. Compare narrows that result to two flags.
 * AddPdoEntry, GetPdo and GetPdoIndex read and extend the lists, choosing Rx or Tx by direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Interfaces.EtherCat.Modules;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.EtherCat.Ctk;

namespace BelneVel.Dtms.EtherCat
{
	public class EtherCatDeviceData : IEtherCatDeviceData
	{
		/// <summary>
		/// Everything starts non-null except PdoAssignments, and the comparison treats a null
		/// PdoAssignments like an empty dictionary.
		/// </summary>
		public EtherCatDeviceData()
		{
			TxPdoList = new List<FDTEtherCATParameterSchema.Pdo>();
			RxPdoList = new List<FDTEtherCATParameterSchema.Pdo>();
			TxPdoEntryList = new List<PdoEntry>();
			RxPdoEntryList = new List<PdoEntry>();
			CoEInitCmds = new List<FDTEtherCATParameterSchema.CoEInitCmd>();
			AoEInitCmds = new List<FDTEtherCATParameterSchema.AoEInitCmd>();
			AoeNetId = new byte[4];
			GeneralSettings = new EcSettings();
			DcSettings = new EcDc();

			SlotModulePairs = new List<SlotModulePair>();
			ModuleParameters = new List<ModuleParameter>();
		}

		public List<FDTEtherCATParameterSchema.Pdo> TxPdoList { get; set; }
		public List<FDTEtherCATParameterSchema.Pdo> RxPdoList { get; set; }

		public List<FDTEtherCATParameterSchema.CoEInitCmd> CoEInitCmds { get; set; }

		public List<FDTEtherCATParameterSchema.AoEInitCmd> AoEInitCmds { get; set; }

		public byte[] AoeNetId { get; set; }
		public Dictionary<ushort, byte?> PdoAssignments { get; set; }

		public EcDc DcSettings { get; set; }
		public EcSettings GeneralSettings { get; set; }
		public List<ModuleParameter> ModuleParameters { get; set; }
		public List<PdoEntry> RxPdoEntryList { get; set; }
		public List<SlotModulePair> SlotModulePairs { get; set; }
		public List<PdoEntry> TxPdoEntryList { get; set; }

		/// <summary>
		/// Returns one of two disjoint masks; with checkUserData the second assignment replaces the
		/// PDO, init-command and net-id set instead of adding to it.
		/// </summary>
		public static EChangeFlag BuildEtherCatDataFlags(bool checkUserData)
		{
			var filterFlags =
				EChangeFlag.TxPdoEntriesChanged |
				EChangeFlag.RxPdoEntriesChanged |
				EChangeFlag.TxPdoEntryListChanged |
				EChangeFlag.RxPdoEntryListChanged |
				EChangeFlag.CoEInitCmdsChanged |
				EChangeFlag.AoEInitCmdsChanged |
				EChangeFlag.AoeNetIdChanged;
			if (checkUserData)
			{
				filterFlags =
					EChangeFlag.EtherCatGeneralSettings |
					EChangeFlag.EtherCatDcSettings |
					EChangeFlag.SlotModuleChanged |
					EChangeFlag.PdoAssignments |
					EChangeFlag.ModuleParameters;
			}
			return filterFlags;
		}

		public static EChangeFlag CompareEtherCatData(EtherCatDeviceData data1, EtherCatDeviceData data2,
			bool checkUserData)
		{
			return CompareEtherCatData(BuildEtherCatDataFlags(checkUserData), data1, data2);
		}

		/// <summary>
		/// this is data1 and the argument is data2, and an argument that is not an
		/// EtherCatDeviceData arrives as null. Only module-parameter and slot/module changes are
		/// reported, one list entry each.
		/// </summary>
		public IList<EChangeFlag> Compare(IEtherCatDeviceData ecatCatDeviceData)
		{
			var changes = CompareEtherCatData(this, ecatCatDeviceData as EtherCatDeviceData, true);
			var changedFlags = new List<EChangeFlag>();
			if (IsChangeFlagSet(changes, EChangeFlag.ModuleParameters))
			{
				changedFlags.Add(EChangeFlag.ModuleParameters);
			}
			if (IsChangeFlagSet(changes, EChangeFlag.SlotModuleChanged))
			{
				changedFlags.Add(EChangeFlag.SlotModuleChanged);
			}
			return changedFlags;
		}

		/// <summary>
		/// Each category is compared only when its bit is in compareFlags, and every difference is
		/// ORed in, so several flags can come back together. The ignore strings leave properties
		/// out, such as Hash and IsReferenceClock for DC settings.
		/// </summary>
		public static EChangeFlag CompareEtherCatData(EChangeFlag compareFlags, EtherCatDeviceData data1,
			EtherCatDeviceData data2)
		{
			var changeFlags = EChangeFlag.None;

			if (IsChangeFlagSet(compareFlags, EChangeFlag.EtherCatGeneralSettings) &&
				!PropertiesEquals(data2.GeneralSettings, data1.GeneralSettings, "Hash"))
			{
				changeFlags |= EChangeFlag.EtherCatGeneralSettings;
			}

			if (IsChangeFlagSet(compareFlags, EChangeFlag.EtherCatDcSettings) &&
				!PropertiesEquals(data2.DcSettings, data1.DcSettings, "Hash,IsReferenceClock"))
			{
				changeFlags |= EChangeFlag.EtherCatDcSettings;
			}

			if (IsChangeFlagSet(compareFlags, EChangeFlag.SlotModuleChanged) &&
				PropertiesListChanged(data2.SlotModulePairs, data1.SlotModulePairs))
			{
				changeFlags |= EChangeFlag.SlotModuleChanged;
			}

			if (IsChangeFlagSet(compareFlags, EChangeFlag.ModuleParameters) &&
				PropertiesListChanged(data2.ModuleParameters, data1.ModuleParameters))
			{
				changeFlags |= EChangeFlag.ModuleParameters;
			}

			// PDO lists are compared without bit position, bit length, fmmu and Exclude. The Tx
			// entry list is checked only when the PDO lists match, so at most one Tx flag is set:
			// a PDO added to TxPdoList sets TxPdoEntriesChanged and skips the entry-list check.
			if (IsChangeFlagSet(compareFlags, EChangeFlag.TxPdoEntriesChanged) &&
				PropertiesListChanged(data2.TxPdoList, data1.TxPdoList, "fdt_bitPositionSpecified,fdt_bitPosition,fdt_bitLength,fmmu,Exclude"))
			{
				changeFlags |= EChangeFlag.TxPdoEntriesChanged;
			}
			else
			{
				if (IsChangeFlagSet(compareFlags, EChangeFlag.TxPdoEntryListChanged) &&
					PropertiesListChanged(data2.TxPdoEntryList, data1.TxPdoEntryList,
						"DataType,DataTypeAsString,Comment,IsVisible"))
				{
					changeFlags |= EChangeFlag.TxPdoEntryListChanged;
				}
			}

			if (IsChangeFlagSet(compareFlags, EChangeFlag.RxPdoEntriesChanged) &&
				PropertiesListChanged(data2.RxPdoList, data1.RxPdoList, "fdt_bitPositionSpecified,fdt_bitPosition,fdt_bitLength,fmmu,Exclude"))
			{
				changeFlags |= EChangeFlag.RxPdoEntriesChanged;
			}
			else
			{
				if (IsChangeFlagSet(compareFlags, EChangeFlag.RxPdoEntryListChanged) &&
					PropertiesListChanged(data2.RxPdoEntryList, data1.RxPdoEntryList,
						"DataType,DataTypeAsString,Comment,IsVisible"))
				{
					changeFlags |= EChangeFlag.RxPdoEntryListChanged;
				}
			}

			// Key/value pairs are compared in enumeration order.
			if (IsChangeFlagSet(compareFlags, EChangeFlag.PdoAssignments) &&
				PropertiesListChanged(data2.PdoAssignments, data1.PdoAssignments))
			{
				changeFlags |= EChangeFlag.PdoAssignments;
			}

			if (IsChangeFlagSet(compareFlags, EChangeFlag.CoEInitCmdsChanged) &&
				PropertiesListChanged(data2.CoEInitCmds, data1.CoEInitCmds))
			{
				changeFlags |= EChangeFlag.CoEInitCmdsChanged;
			}

			if (IsChangeFlagSet(compareFlags, EChangeFlag.AoEInitCmdsChanged) &&
				PropertiesListChanged(data2.AoEInitCmds, data1.AoEInitCmds))
			{
				changeFlags |= EChangeFlag.AoEInitCmdsChanged;
			}

			if (IsChangeFlagSet(compareFlags, EChangeFlag.AoeNetIdChanged) &&
				!data2.AoeNetId.SequenceEqual(data1.AoeNetId))
			{
				changeFlags |= EChangeFlag.AoeNetIdChanged;
			}

			return changeFlags;
		}

		/// <summary>
		/// True when any bit of flag is in flags: flags 0b0110 with flag 0b0100 gives 0b0100, so
		/// true. A combined flag matches if either of its bits is set.
		/// </summary>
		public static bool IsChangeFlagSet(EChangeFlag flags, EChangeFlag flag)
		{
			return (uint)((int)flags & (int)flag) > 0;
		}

		/// <summary>
		/// Strings compare by value, types without public properties such as numbers compare by
		/// hash code, and other objects compare property by property, skipping names in the
		/// comma-separated ignored list. Two nulls match and one null does not. Collection
		/// properties go to PropertiesListChanged without the ignore list, while nested objects
		/// recurse with it. obj2 must have each compared property of obj1 under the same name.
		/// </summary>
		public static bool PropertiesEquals(object obj1, object obj2, string ignored)
		{
			var ignore = ignored.Split(',');
			if (obj1 is string && obj2 is string)
			{
				return ((string)obj1).Equals((string)obj2);
			}
			var propInfo1 = obj1.GetType();
			var properties1 = propInfo1.GetProperties();
			if (properties1.Length == 0)
			{
				var hash1 = obj1.GetHashCode();
				var hash2 = obj2.GetHashCode();
				return hash1 == hash2;
			}
			foreach (var property in properties1)
			{
				if (ignored.Length > 0 && ignore.Any((p) => p.Equals(property.Name)))
				{
					continue;
				}
				var val1 = propInfo1.GetProperty(property.Name).GetValue(obj1, null);
				var val2 = obj2.GetType().GetProperty((property.Name)).GetValue(obj2, null);
				if (val1 != null || val2 != null)
				{
					if (val1 == null || val2 == null)
					{
						return false;
					}
					var collectionVal1 = val1 as ICollection;
					var collectionVal2 = val2 as ICollection;
					if (collectionVal1 != null && collectionVal2 != null)
					{
						if (PropertiesListChanged(collectionVal1, collectionVal2))
						{
							return false;
						}
					}
					else if (!PropertiesEquals(val1, val2, ignored))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Null and empty count alike, so null against an empty list returns false. Otherwise a
		/// different count, or the first position whose elements differ, means a change. Order
		/// matters: [A,B] against [B,A] is a change.
		/// </summary>
		public static bool PropertiesListChanged(ICollection entry1, ICollection entry2, string ignored = "")
		{
			if (entry1 != null && entry1.Count == 0)
			{
				entry1 = null;
			}
			if (entry2 != null && entry2.Count == 0)
			{
				entry2 = null;
			}
			if (entry1 == null && entry2 == null)
			{
				return false;
			}
			if (entry1 == null || entry2 == null)
			{
				return true;
			}
			if (entry1.Count != entry2.Count)
			{
				return true;
			}
			var collection1 = CollectionToList(entry1);
			var collection2 = CollectionToList(entry2);
			for (var index = 0; index < collection1.Count; index++)
			{
				if (!PropertiesEquals(collection1[index], collection2[index], ignored))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Input signals go to RxPdoEntryList and every other signal type goes to TxPdoEntryList.
		/// </summary>
		public void AddPdoEntry(FDTEtherCATParameterSchema.Pdo pdo, byte pdoIndex, ushort odIndex, byte odSubIndex,
			uint bitOffset,
			uint bitLength, FDTDataTypesSchema.signalType signalType, FDTDataTypesSchema.dataType dataType, string name,
			bool isVisible = false)
		{
			var pdoEntry = new PdoEntry
			{
				PdoIndex = pdoIndex,
				OdIndex = odIndex,
				OdSubIndex = odSubIndex,
				BitLength = bitLength,
				SignalType = signalType,
				DataType = dataType,
				Name = name,
				IsVisible = isVisible
			};
			if (signalType == FDTDataTypesSchema.signalType.Input)
			{
				RxPdoEntryList.Add(pdoEntry);
			}
			else
			{
				TxPdoEntryList.Add(pdoEntry);
			}
		}

		/// <summary>
		/// isOutput selects RxPdoList, otherwise TxPdoList. A miss appends a new PDO with that
		/// index and returns it, so a lookup can grow the list; a null list gives null.
		/// </summary>
		public FDTEtherCATParameterSchema.Pdo GetPdo(ushort odIndex, bool isOutput)
		{
			var pdoList = isOutput ? RxPdoList : TxPdoList;
			if (pdoList == null)
			{
				return null;
			}
			foreach (var pdoCandidate in pdoList)
			{
				if (pdoCandidate.odIndex == odIndex)
				{
					return pdoCandidate;
				}
			}

			var pdo = new FDTEtherCATParameterSchema.Pdo { odIndex = odIndex };
			pdoList.Add(pdo);
			return pdo;
		}

		/// <summary>
		/// On a miss the returned PDO is new and belongs to no list.
		/// </summary>
		public FDTEtherCATParameterSchema.Pdo GetPdo(string name, bool isOutput)
		{
			var pdoList = isOutput ? RxPdoList : TxPdoList;
			if (pdoList == null)
			{
				return null;
			}
			foreach (var pdoCandidate in pdoList)
			{
				if (pdoCandidate.fdt_name == name)
				{
					return pdoCandidate;
				}
			}

			return new FDTEtherCATParameterSchema.Pdo();
		}

		/// <summary>
		/// Gives the zero-based position, counted in a byte; a miss or a null list also gives 0,
		/// the same as the first position.
		/// </summary>
		public byte GetPdoIndex(ushort odIndex, bool isOutput)
		{
			var pdoList = isOutput ? RxPdoList : TxPdoList;
			if (pdoList != null)
			{
				byte pdoIndex = 0;
				foreach (var pdoCandidate in pdoList)
				{
					if (pdoCandidate.odIndex == odIndex)
					{
						return pdoIndex;
					}
					pdoIndex++;
				}
			}
			return 0;
		}

		/// <summary>
		/// Copies the collection into an indexable list so elements can be paired by position.
		/// </summary>
		private static IList CollectionToList(ICollection collection)
		{
			var newList = new List<object>();
			foreach (var o in collection)
			{
				newList.Add(o);
			}
			return newList;
		}
	}
}
