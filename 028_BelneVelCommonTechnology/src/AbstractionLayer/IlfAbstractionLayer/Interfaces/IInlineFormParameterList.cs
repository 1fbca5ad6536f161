/*
 * A list of groups that can be looked up by name, and that can be closed.
 */
using System.Collections.Generic;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface IInlineFormParameterList
    {
        IList<IInlineFormGroup> Groups { get; }

        void Close();

        IInlineFormGroup GetGroupByName(string name);
    }
}
