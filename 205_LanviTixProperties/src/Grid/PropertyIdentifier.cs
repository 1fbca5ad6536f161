/*
 * A value-equality key that describes a property by its normalized group and category, name,
 * display name, property type and editor type. Two instances are equal when all six match, and the
 * hash combines the same six values, so the type can serve as a dictionary or set key.
 */
using System;

namespace LanviTix.Properties.Grid
{
	internal class PropertyIdentifier : IEquatable<PropertyIdentifier>
	{
		public PropertyIdentifier(IPropertyDescriptor property, Type editorType)
		{
			// Null, whitespace and "DEFAULT" in any case all become empty, so they all compare
			// equal as the default group or category.
			Group = FixGroupOrCategoryName(property.Group);
			Category = FixGroupOrCategoryName(property.Category);
			Name = property.Name;
			// A missing display name becomes empty, so equality and hashing treat null and "" the
			// same.
			DisplayName = property.DisplayName == null ? string.Empty : property.DisplayName;
			PropertyType = property.PropertyType;
			EditorType = editorType;
		}

		public bool Equals(PropertyIdentifier other)
		{
			if (other is null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Strings are compared by ordinal value and so are case-sensitive; EditorType uses
			// static Equals, which accepts nulls on both sides.
			return Group == other.Group && Category == other.Category && Name == other.Name && DisplayName == other.DisplayName && PropertyType == other.PropertyType && Equals(EditorType, other.EditorType);
		}

		public string Group { get; }

		public string Category { get; }

		public string Name { get; }

		public string DisplayName { get; }

		public Type PropertyType { get; }

		public Type EditorType { get; }

		public static bool operator ==(PropertyIdentifier left, PropertyIdentifier right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(PropertyIdentifier left, PropertyIdentifier right)
		{
			return !Equals(left, right);
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The types must match exactly, so an instance of a derived type never equals a base
			// instance.
			if (obj.GetType() != GetType())
				return false;
			return Equals((PropertyIdentifier) obj);
		}

		public override int GetHashCode()
		{
			// unchecked lets the multiply-and-xor overflow and wrap instead of throwing; each
			// field is mixed in by multiplying the running hash by 397.
			unchecked
			{
				int hashCode = Group.GetHashCode();
				hashCode = (hashCode * 397) ^ Category.GetHashCode();
				hashCode = (hashCode * 397) ^ Name.GetHashCode();
				hashCode = (hashCode * 397) ^ DisplayName.GetHashCode();
				hashCode = (hashCode * 397) ^ PropertyType.GetHashCode();
				hashCode = (hashCode * 397) ^ EditorType.GetHashCode();
				return hashCode;
			}
		}

		public override string ToString()
		{
			return $"Group: {Group}, Category: {Category}, Name: {Name}, " + string.Format(
				"DisplayName: {0}, PropertyType: {1}, EditorType: {2}", DisplayName, PropertyType, EditorType);
		}

		private static string FixGroupOrCategoryName(string propertyCategory)
		{
			// "DEFAULT" is matched with the current culture, ignoring case, so "default" and
			// "Default" also map to empty.
			return string.IsNullOrWhiteSpace(propertyCategory) ? string.Empty : "DEFAULT".Equals(propertyCategory, StringComparison.CurrentCultureIgnoreCase) ? string.Empty : propertyCategory;
		}
	}
}
