/*
 * A string-valued button that exposes a parameter list. AddGroup adds a group with the given label
 * and returns it.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface IInlineFormParameterListButton : IValueHolder<string>, IInlineFormElement
    {
        IInlineFormParameterList ParameterList { get; }

        IInlineFormGroup AddGroup(string label);
    }
}
