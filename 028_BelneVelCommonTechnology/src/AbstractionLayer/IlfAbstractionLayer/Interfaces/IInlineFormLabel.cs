/*
 * A form element showing text that can be read and replaced.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
	public interface IInlineFormLabel : IInlineFormElement
	{
		string Text { get; set; }
	}
}
