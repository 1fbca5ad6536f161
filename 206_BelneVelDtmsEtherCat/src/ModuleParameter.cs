/*
 * A module parameter addressed by index and subindex, with a name, a description and an untyped
 * value, that can also present itself as a leaf merge item. Equality, the operators and the hash
 * use only Name and Value. Parameters that differ only in index, subindex or description therefore
 * count as equal.
 */
using System.Collections;
using System.ComponentModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Common.Interfaces.EtherCat.Modules;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat
{
	[LocalizedCategoryAttribute("ecat_ui_Module", typeof(EtherCatDtmResources))]
    public class ModuleParameter : IModuleParameter, System.IEquatable<ModuleParameter>, IEcMergeable
	{
		public bool Equals(ModuleParameter other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}
			// Name compares ordinally; Value goes through object.Equals, so boxed values compare
			// by content.
			return string.Equals(Name, other.Name) && Equals(Value, other.Value);
		}

		public string Description { get; set; }
		public uint Index { get; set; }
		public string Name { get; set; }
		public uint SubIndex { get; set; }
		public object Value { get; set; }

		public static bool operator ==(ModuleParameter left, ModuleParameter right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(ModuleParameter left, ModuleParameter right)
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

			if (obj.GetType() != this.GetType())
			{
				return false;
			}

			return Equals((ModuleParameter)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Value != null ? Value.GetHashCode() : 0);
			}
		}

		public string GetMergeName()
		{
			// Example: Index 0x1A00, SubIndex 3 and Name Gain give "0x1A00:03 Gain".
			return string.Format("0x{0:X4}:{1:D2} {2}", Index, SubIndex, Name);
		}

		public bool MergeIsResourcenName()
		{
			return false;
		}

		public string GetMergeValue()
		{
			// A null value shows as an empty string.
			if (Value == null)
			{
				return "";
			}
			return Value.ToString();
		}

		/// <summary>
		/// Returns null, meaning there are no nested merge items.
		/// </summary>
		public IEnumerable GetMergeChildren()
		{
			return null;
		}
	}
}
