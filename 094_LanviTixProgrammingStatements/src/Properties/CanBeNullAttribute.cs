/*
 * Declares an empty, sealed marker attribute that carries no data; it can be placed on the targets
 * listed below, and any effect comes from whatever reads it.
 */
using System;
namespace LanviTix.Programming.Statements.Properties
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
        AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate |
        AttributeTargets.GenericParameter)]
    internal sealed class CanBeNullAttribute : Attribute
    {
    }
}
