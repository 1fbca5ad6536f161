/*
 * A container of fields that also exposes a parameter list.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
	public interface IInlineFormGroup : IElementContainer
	{
		IInlineFormParameterList ParameterList { get; }
	}
}
