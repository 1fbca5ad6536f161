using System;
using System.Collections;
using System.Collections.Generic;

using EcCore;

using EcEniEngine;

using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.Common.Interfaces.EtherCat.ProcessDataObjects;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	/// <summary>
	/// Defines a Process Data Object
	/// </summary>
	[LocalizedCategory("ecat_ui_Pdo", typeof(EtherCatDtmResources))]
	public class EcPdo : IProcessDataObject, IEcMergeable
	{
		/// <summary>
		/// Gets the assignment
		/// </summary>
		public PdoAssignment Assignment
		{
			// Only a set SyncManager counts as fixed; the Fixed property plays no part here.
			get { return SyncManager != null ? PdoAssignment.Fixed : PdoAssignment.Mappable; }
		}

		/// <summary>
		/// Gets or sets the index
		/// </summary>
		[LocalizedDisplayName("ecat_ui_Index", typeof(EtherCatDtmResources))]
		public ushort Index { get; set; }

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		[LocalizedDisplayName("ecat_ui_Name", typeof(EtherCatDtmResources))]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the number of sync manager the PDO is assigned to
		/// </summary>
		public byte? SyncManager { get; set; }

		/// <summary>
		/// Gets the direction
		/// </summary>
		[LocalizedDisplayName("ecat_ui_Direction", typeof(EtherCatDtmResources))]
		public SynchManagerType SynchManagerType
		{
			// Derived from IsOutput alone, so there is no separate direction to keep in step.
			get { return IsOutput ? SynchManagerType.Output : SynchManagerType.Input; }
		}
		/// <summary>
		/// Gets or sets the bit length
		/// </summary>
		public uint BitLen { get; set; }
		/// <summary>
		/// Gets or sets the entries.
		/// </summary>
		public EcPdoEntry[] Entries { get; set; }
		/// <summary>
		/// Gets or sets the excludes.
		/// </summary>
		public ushort[] Excludes { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether fixed.
		/// </summary>
		public bool Fixed { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether is output.
		/// </summary>
		public bool IsOutput { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether Pdo is mandatory.
		/// </summary>
		public bool? Mandatory { get; set; }

		/// <summary>
		/// Gets or sets the pdo.
		/// </summary>
		internal EcSlaveCfgPdo.Pdo Pdo { get; set; }

		/// <summary>
		/// Gets the name of the merge.
		/// </summary>
		/// <returns></returns>
		public string GetMergeName()
		{
			// Example: index 0x1600 named "Outputs" gives "0x1600 Outputs".
			return String.Format("0x{0:X4} {1}", Index, Name);
		}

		/// <summary>
		/// Merges the is resourcen name.
		/// </summary>
		/// <returns></returns>
		public bool MergeIsResourcenName()
		{
			return false;
		}

		/// <summary>
		/// Gets the value of the merge.
		/// </summary>
		/// <returns></returns>
		public string GetMergeValue()
		{
			// An unassigned SyncManager is written as 0, so here it looks the same as sync manager
			// 0.
			return String.Format("BitLen={0}, SyncManager={1}", BitLen, SyncManager ?? 0);
		}

		/// <summary>
		/// Gets the merge children.
		/// </summary>
		/// <returns></returns>
		public IEnumerable GetMergeChildren()
		{
			List<EcMergeableString> children = new List<EcMergeableString>();
			// Enable is the only child that tells an unassigned PDO from one on sync manager 0.
			children.Add(new EcMergeableString { Name = "ecat_ui_Enable", IsResourcenName = true, Value = (SyncManager != null) ? "True" : "False" });
			children.Add(new EcMergeableString { Name = "ecat_ui_SyncManager", IsResourcenName = true, Value = (SyncManager ?? 0).ToString() });
			return children;
		}
	}
}
