/*
 * Describes one property: its name, display name, group, category, type and description, a
 * read-only flag, a settable visibility and value, and a metadata dictionary keyed by string.
 */
namespace LanviTix.Properties
{
    using System;
    using System.Collections.Generic;

	public interface IPropertyDescriptor
	{
		string Group { get; }

		string Category { get; }

		string Name { get; }

		string DisplayName { get; }

		Type PropertyType { get; }

		bool IsReadOnly { get; }

        bool IsVisible { get; set; }

        object Value { get; set; }

		string Description { get; }

        IDictionary<string, object> Metadata { get; }
	}
}
