/*
 * A string field with an input pattern and a maximum length; IsValid is read-only.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
	public interface IInlineFormTextField : IValueHolder<string>, IInlineFormElement
	{
		string InputPattern { get; set; }
		bool IsValid { get; }
		int MaxLength { get; set; }
	}
}
