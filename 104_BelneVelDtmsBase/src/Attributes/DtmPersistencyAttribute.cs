/*
 * Empty marker attribute, allowed only on properties; only its presence carries meaning.
 */
using System;

namespace BelneVel.Dtms.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DtmPersistencyAttribute : Attribute
    { }
}
