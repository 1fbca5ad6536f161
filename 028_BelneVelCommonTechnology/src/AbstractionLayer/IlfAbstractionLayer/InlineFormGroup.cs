/*
 * Group element that adds and removes fields like any ElementContainer. It also records the
 * parameter list it belongs to, which is set once in the constructor.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class InlineFormGroup : ElementContainer, IInlineFormGroup
    {
        /// <summary>
        /// The same object passed to the base constructor, kept here with its concrete group type.
        /// </summary>
        private readonly BelneVel.Common.Technology.InlineFormGeneration.InlineFormGroup internalGroup;

        public InlineFormGroup(BelneVel.Common.Technology.InlineFormGeneration.InlineFormGroup internalGroup, IInlineFormParameterList parameterList)
            : base(internalGroup)
        {
            this.internalGroup = internalGroup;
            this.ParameterList = parameterList;
        }

        public IInlineFormParameterList ParameterList { get; private set; }
    }
}
