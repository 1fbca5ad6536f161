using System;

namespace BelneVel.Diff.Components.Comparer
{
    /// <summary>
    /// Cross reference id of the specification a class implements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SourceXrefAttribute : Attribute
    {
        public SourceXrefAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
