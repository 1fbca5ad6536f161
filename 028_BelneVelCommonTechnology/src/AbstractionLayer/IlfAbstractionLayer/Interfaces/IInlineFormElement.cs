/*
 * Common properties of every inline form element; only Name is read-only, and all the others can
 * be set.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
	public interface IInlineFormElement
	{
		string Id { get; set; }

		bool IsEnabled { get; set; }

		bool IsVisible { get; set; }

		string Label { get; set; }

		string Name { get; }

		bool Translate { get; set; }
	}
}
