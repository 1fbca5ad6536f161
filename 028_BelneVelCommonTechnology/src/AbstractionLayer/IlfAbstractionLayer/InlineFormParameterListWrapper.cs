using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    /// <summary>
    /// Groups starts empty and is filled only by callers; it is not read from the wrapped list.
    /// </summary>
    public class InlineFormParameterListWrapper : IInlineFormParameterList
    {
        private readonly IInlineForm generator;

        private readonly InlineFormParameterList parameterList;

        public InlineFormParameterListWrapper(InlineFormParameterList parameterList, IInlineForm generator)
        {
            this.parameterList = parameterList;
            this.generator = generator;
            this.Groups = new List<IInlineFormGroup>();
        }

        public IList<IInlineFormGroup> Groups { get; private set; }

        /// <summary>
        ///     Closes the parameter list if it is the visible one.
        /// </summary>
        public void Close()
        {
            // Without this check, GetVisibleParameterList would throw when no list is shown.
            if (!this.generator.IsAnyParameterListVisible())
            {
                return;
            }

            // The wrapped lists are compared by reference, because the wrappers themselves are new
            // on every call.
            if ((this.generator.GetVisibleParameterList() as InlineFormParameterListWrapper).parameterList
                == this.parameterList)
            {
                // Closes without checking whether the values are valid.
                this.generator.CloseVisibleParameterList(false);
            }
        }

        /// <summary>
        ///     Gets the group by the name of the group.
        /// </summary>
        /// <param name="name">
        ///     Name of the group.
        /// </param>
        /// <returns>
        ///     The parameter list group.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        ///     If the parameter list contains no group with the specified name.
        /// </exception>
        public IInlineFormGroup GetGroupByName(string name)
        {
            // Names are compared by ordinal, case-sensitive equality, and the first match is
            // returned.
            var group = this.Groups.FirstOrDefault(g => g.Name == name);

            if (group == null)
            {
                throw new InvalidOperationException(string.Format("Group with name {0} not found", name));
            }

            return group;
        }
    }
}
