/*
 * Abstract hook that picks the constructor of a given type to use.
 */
using System;
using System.Reflection;

namespace BelneVel.ProjectAnalysis
{
    public abstract class ConstructorSelectionStrategy
    {
        public abstract ConstructorInfo SelectCostructor(Type type);
    }
}
