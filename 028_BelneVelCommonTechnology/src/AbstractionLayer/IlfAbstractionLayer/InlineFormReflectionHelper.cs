/*
 * Reads the OnChanged callback of a ChangingChildBase field by reflection, including a non-public
 * one, and returns it as a typed delegate.
 */
using System;
using System.Linq;
using System.Reflection;
using BelneVel.Common.Technology.InlineFormGeneration;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public static class InlineFormReflectionHelper
    {
        public static Action<ChildBase, T, T> GetChangedCallbackFromField<T>(ChangingChildBase<T> field)
        {
            // If no property is named OnChanged, GetValue is called on null and throws; a delegate
            // of another type gives null.
            return typeof(ChangingChildBase<T>).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(mi => mi.Name == "OnChanged")
                .GetValue(field) as Action<ChildBase, T, T>;
        }
    }
}
