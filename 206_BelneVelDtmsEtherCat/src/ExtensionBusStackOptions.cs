/*
 * Wraps a schema stack-options object as an editable copy of three values: bus cycle time, restart
 * mode and topology refresh time. The constructor copies them out, the properties can then be
 * edited, and Save writes them back into the wrapped object. Until Save runs, the schema object
 * keeps its old values. Equality and hashing use only these three values.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat
{
	[LocalizedCategoryAttribute("UI_DriverOptions", typeof(EtherCatDtmResources))]
	public class ExtensionBusStackOptions : IEtherCatStackOptions, System.IEquatable<ExtensionBusStackOptions>
	{
		/// <summary>
		/// Held by reference, so Save changes the same instance the caller passed in.
		/// </summary>
		private readonly FDTEtherCATParameterSchema.EtherCatStackOptions etherCatStackOptions;

		public ExtensionBusStackOptions(FDTEtherCATParameterSchema.EtherCatStackOptions stackOptions)
		{
			etherCatStackOptions = stackOptions;
			BusCycleTime = stackOptions.busCycleTime;
			RestartMode = stackOptions.restartMode;
			TopologyRefreshTime = stackOptions.topologyRefreshTime;
		}

		public bool Equals(ExtensionBusStackOptions other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return BusCycleTime == other.BusCycleTime && RestartMode == other.RestartMode &&
				TopologyRefreshTime == other.TopologyRefreshTime;
		}

		[LocalizedDisplayNameAttribute("UI_BusCycleTime", typeof(EtherCatDtmResources))]
		public ushort BusCycleTime { get; set; }

		[LocalizedDisplayNameAttribute("UI_RestartModeAfterError", typeof(EtherCatDtmResources))]
		public ECatRestartMode RestartMode { get; set; }

		[LocalizedDisplayNameAttribute("UI_TopologyChangeDelay", typeof(EtherCatDtmResources))]
		public ushort TopologyRefreshTime { get; set; }

		/// <summary>
		/// object.Equals handles null operands before calling the override, so two nulls compare
		/// equal.
		/// </summary>
		public static bool operator ==(ExtensionBusStackOptions left, ExtensionBusStackOptions right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(ExtensionBusStackOptions left, ExtensionBusStackOptions right)
		{
			return !Equals(left, right);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(obj, null))
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// Requires an exact type match, so an instance of a derived type never equals this
			// one.
			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((ExtensionBusStackOptions)obj);
		}

		/// <summary>
		/// Unchecked lets the multiply by 397 wrap on overflow. The hash follows mutable
		/// properties, so it changes after an edit.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = BusCycleTime.GetHashCode();
				hashCode = (hashCode * 397) ^ (int)RestartMode;
				hashCode = (hashCode * 397) ^ TopologyRefreshTime.GetHashCode();
				return hashCode;
			}
		}

		public void Save()
		{
			etherCatStackOptions.busCycleTime = BusCycleTime;
			etherCatStackOptions.restartMode = RestartMode;
			etherCatStackOptions.topologyRefreshTime = TopologyRefreshTime;
		}
	}
}
