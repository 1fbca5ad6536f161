/*
 * A bool field that can also choose whether its content is translated.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
	public interface IInlineFormBoolField : IValueHolder<bool>, IInlineFormElement
	{
		bool TranslateContent { get; set; }
	}
}
