/*
 * Declares a sealed attribute that stores one name; AllowMultiple lets a property, field or
 * parameter carry several of them.
 */
using System;
namespace LanviTix.Programming.Statements.Properties
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = true)]
    internal sealed class ValueProviderAttribute : Attribute
    {
        public ValueProviderAttribute([NotNull] string name)
        {
            Name = name;
        }
        [NotNull]
        public string Name { get; }
    }
}
