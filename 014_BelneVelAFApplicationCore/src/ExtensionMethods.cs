using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// Extension methods.
    /// </summary>
    public static class ExtensionMethods
    {
        internal static T GetService<T>(this IServiceProvider serviceProvider) where T : class
        {
            // Returns null both when the service is missing and when it is not of type T.
            return serviceProvider.GetService(typeof(T)) as T;
        }

        /// <summary>
        /// Gets the single selected object from UIFramework.SelectedObject property which could also contain an
        /// ISelection implementation type in case multiple objects are selected.
        /// </summary>
        /// <param name="uiFramework">UIFramework</param>
        /// <returns>Returns a single object if <paramref name="uiFramework"/> is not null or the <c>SelectedObject</c> property was not
        /// an ISelection or an ISelectedObject implementation.
        /// </returns>
        [CanBeNull]
        public static object GetSingleSelectedObject([CanBeNull]this IUIFramework uiFramework)
        {
            if (uiFramework == null)
            {
                return null;
            }

            // A plain selected object is returned directly; an ISelectedObject wrapper is
            // unwrapped.
            var selectedObject = uiFramework.SelectedObject as ISelectedObject;

            if (selectedObject == null)
            {
                return uiFramework.SelectedObject;
            }

            return selectedObject.GetSingleSelectedObject();
        }

        /// <summary>
        /// Gets the single object from ISelectedObject.
        /// </summary>
        /// <param name="selectedObject">ISelectedObject.</param>
        /// <returns>Returns the selected object if the ISelectedObject is not null, otherwise the focused object.</returns>
        [CanBeNull]
        public static object GetSingleSelectedObject([CanBeNull]this ISelectedObject selectedObject)
        {
            if (selectedObject == null)
            {
                return null;
            }

            // Falls back to the focused object when nothing is selected.
            return selectedObject.SelectedObject ?? selectedObject.FocusedObject;
        }
    }
}
