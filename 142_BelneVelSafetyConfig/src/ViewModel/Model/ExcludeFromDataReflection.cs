/*
 * Marker attribute with no members, for at most one use per property; overriding properties
 * inherit it.
 */
using System;

namespace BelneVel.SafetyConfig.ViewModel.Model
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ExcludeFromDataReflection : Attribute
    {
    }
}
