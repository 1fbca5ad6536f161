using System;

namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    public class IsVisibleInParaListAttribute : Attribute
    {
        public IsVisibleInParaListAttribute(int parameterPosition) : this(parameterPosition, 0)
        {
        }

        public IsVisibleInParaListAttribute(int parameterPosition, int groupIndex)
        {
            // Only groups 0, 1 and 2 are accepted; anything else fails when the attribute is
            // instantiated by reflection, not at compile time.
            if (groupIndex < 0 || groupIndex > 2)
            {
                throw new ArgumentException("The groupIndex index has to be in the range of [0,2]. For usability reasons just three groups are allowed.", nameof(groupIndex));
            }

            // -1 is the lowest value accepted, so it can act as a marker next to the ordinary
            // positions 0 and up.
            if (parameterPosition < -1)
            {
                throw new ArgumentException("The parameterPosition index has to be greater or equal -1.", nameof(parameterPosition));
            }

            Position = parameterPosition;
            Group = groupIndex;
        }

        /// <summary>
        /// Form used by the hop data: <paramref name="dynConditionIndex"/> is the position in the list and
        /// <paramref name="dynConditionValue"/> the group, both of which a structure may change per instance
        /// (<c>GetPositionInParameterList</c>). The hop data names both arguments, and <paramref name="dynamic"/> only
        /// keeps this form apart from (position, group).
        /// </summary>
        public IsVisibleInParaListAttribute(int dynConditionIndex, int dynConditionValue, bool dynamic = true)
            : this(dynConditionIndex, dynConditionValue)
        {
        }

        /// <summary>
        /// Internal setter lets this assembly renumber positions after construction, for example
        /// while sorting entries.
        /// </summary>
        public int Position { get; internal set; }

        public int Group { get; private set; }
    }
}
