/*
 * Attribute that tags a class with one or more group identifiers, each paired with a merge order
 * that is zero when only the identifier is given.
 */
using System;

namespace LanviTix.ProgrammingCore
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CommandLocationAttribute : Attribute
    {
        public CommandLocationAttribute(string groupId)
            : this(groupId, 0)
        { }

        public CommandLocationAttribute(string groupId, int mergeOrder)
        {
            GroupId = groupId;
            MergeOrder = mergeOrder;
        }

        public string GroupId { get; }

        public int MergeOrder { get; }
    }
}
