/*
 * Declares an empty, sealed marker attribute that carries no data and is limited to methods,
 * properties, fields, parameters and delegates.
 */
using System;
namespace LanviTix.Programming.Statements.Properties
{
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter |
        AttributeTargets.Delegate)]
    internal sealed class ItemNotNullAttribute : Attribute
    {
    }
}
