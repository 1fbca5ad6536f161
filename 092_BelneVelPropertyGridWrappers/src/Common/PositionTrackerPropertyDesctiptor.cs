/*
 * Binds one path in a controller component's property tree to a typed property-grid row. Reading
 * delegates to PositionSensorHelper.Getter with the given default. Writing first runs the optional
 * validation callback, then stores the value inside an object-store transaction. The row's display
 * name is the last path segment, so "Tracker/Offset" shows as "Offset".
 */
using System;
using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

namespace BelneVel.PropertyGridWrappers.Common
{
    public class PositionTrackerPropertyDesctiptor<T> : PropertyDescriptorTyped<T>
    {
        /// <summary>
        /// Shorter form without category or description; both are passed on as null.
        /// </summary>
        public PositionTrackerPropertyDesctiptor(IControllerComponent originalObject
                                               , string path
                                               , T defaultValue
                                               , Action<T> validationCallback)
            : this(originalObject, path, defaultValue, validationCallback, null, null)
        {
        }

        public PositionTrackerPropertyDesctiptor(IControllerComponent originalObject
                                               , string path
                                               , T defaultValue
                                               , Action<T> validationCallback
                                               , string category
                                               , string description = null)
            : base(() => PositionSensorHelper.Getter(originalObject, path, defaultValue)
                 , v => Setter(originalObject, path, v, validationCallback)
                 , typeof(T)
                 , Path.GetFileName(path)
                 , category
                 , description
                 , typeof(T))
        {
        }

        private static void Setter(INamedDomainObject positionTracker, string path, T value, Action<T> validationCallback)
        {
            // An exception from the callback propagates before the transaction opens, so a
            // rejected value is never written.
            validationCallback?.Invoke(value);

            using (var transaction = new OsTrans(positionTracker))
            {
                positionTracker.PropertiesRoot.SetValue(path, value);
                transaction.EndUpdate();
            }
        }
    }
}
