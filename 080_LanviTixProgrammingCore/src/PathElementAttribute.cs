/*
 * Lets a class declare the path element types it handles. Each attribute expands one main type,
 * plus optional subtypes, into PathElementType values, and AllowMultiple lets a class list
 * several. PathElementType is a main type with an optional subtype, compared case-insensitively.
 */
using System;
using System.Linq;

namespace LanviTix.ProgrammingCore
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class PathElementAttribute : Attribute
	{
		/// <summary>
		/// Passes a null array, which produces a single main-type-only entry.
		/// </summary>
		public PathElementAttribute(string elementType) : this(elementType, null)
		{
		}

		/// <summary>
		/// With subtypes, no main-only entry is added. For example, ("Move", "Lin", "Ptp") yields
		/// Move.Lin and Move.Ptp. A whitespace-only elementType passes this check but is rejected
		/// by PathElementType, as is any blank subtype.
		/// </summary>
		public PathElementAttribute(string elementType, params string[] subTypes)
		{
			if (string.IsNullOrEmpty(elementType)) throw new ArgumentException("Value cannot be null or empty.", nameof(elementType));

			this.SupportedElementTypes = subTypes is null || subTypes.Length == 0 
				? new[] { new PathElementType(elementType) } 
				: subTypes.Select(s => new PathElementType(elementType, s)).ToArray();
		}

		public PathElementType[] SupportedElementTypes { get; }
	}

	public class PathElementType : IEquatable<PathElementType>
	{
		public PathElementType(string mainType)
		{
			if (string.IsNullOrWhiteSpace(mainType)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(mainType));

			this.MainType = mainType;
			this.SubType = null;
		}

		public PathElementType(string mainType, string subType)
		{
			if (string.IsNullOrWhiteSpace(mainType)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(mainType));
			if (string.IsNullOrWhiteSpace(subType)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(subType));

			this.MainType = mainType;
			this.SubType = subType;
		}

		public bool Equals(PathElementType other)
		{
			if (other is null) return false;
			if (ReferenceEquals(this, other)) return true;
			// A null SubType equals only another null SubType.
			return string.Equals(MainType, other.MainType, StringComparison.OrdinalIgnoreCase) && string.Equals(SubType, other.SubType, StringComparison.OrdinalIgnoreCase);
		}

		public string MainType { get; }
		public string SubType { get; }

		public static bool operator ==(PathElementType left, PathElementType right) => object.Equals(left, right);

		public static bool operator !=(PathElementType left, PathElementType right) => !object.Equals(left, right);

		public override bool Equals(object obj)
		{
			if (obj is null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires the exact same runtime type, so a derived instance never equals a base
			// instance.
			if (obj.GetType() != GetType()) return false;
			return Equals((PathElementType) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Uses the same ordinal ignore-case comparer as Equals, so values that compare
				// equal also hash equal.
				return ((MainType != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(MainType) : 0) * 397)
					^ (SubType != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(SubType) : 0);
			}
		}

		public override string ToString()
		{
			return string.IsNullOrEmpty(SubType) ? MainType : $"{MainType}.{SubType}";
		}
	}
}
