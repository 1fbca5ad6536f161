/*
 * Provides an Expert-view action bar with three buttons: refresh the teach view's options, reset
 * every teach property, and open a debug view. The constructor registers the bar's category in the
 * shared category-order table. GetExpertProperties builds the bar data lazily and wraps it in a
 * single property named "bar". Each button resolves its view model from the Caliburn.Micro IoC
 * container only when clicked, and skips the call if nothing is returned. The Quick view gets no
 * properties.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
    using UX.LanviTix.ProcessLayer.Common.Path.ViewModels;

    using BelneVel.CoreUtil.Logging;

    using global::LanviTix.Properties;
    using global::LanviTix.Properties.Editors.ActionBar.Data;
    using global::LanviTix.Utils.Utilities;

    using TelveVo.UX.Shared;
    using KR = Path.Properties.Resources;

    public class TeachHandlingPropertyProvider : IPathTeachPropertyProvider
    {
        #region Fields

        /// <summary>
        /// Used both as the category key registered in the constructor and as the category of the
        /// action-bar descriptor, so the two must stay identical.
        /// </summary>
        public static readonly string TeachHandling = "Teach Bar";

        #endregion Fields

        #region Constructors

        public TeachHandlingPropertyProvider()
        {
            // CategoryOrder is static and shared, so the guard stops a second instance from adding
            // the same key again.
            if (!PathTeachCategory.CategoryOrder.ContainsKey(TeachHandling))
            {
                // Registers the category with order -1.
                PathTeachCategory.CategoryOrder.Add(TeachHandling, -1);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Quick yields nothing, Expert yields one action-bar descriptor, and any other value
        /// throws NotSupportedException.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
        {
            switch (viewKind)
            {
                case PathTeachViewKind.Quick:
#pragma warning disable IDE1006 // Naming Styles
                    {
                        return Enumerable.Empty<IPropertyDescriptor>();
                    }
                case PathTeachViewKind.Expert:
                    {
                        return this.GetExpertProperties();
                    }
                default:
                    throw new NotSupportedException(
                        $"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
            }
        }

        /// <summary>
        /// Runs on enumeration, so every enumeration builds a fresh ActionBarData with new
        /// ActionItem instances.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetExpertProperties()
        {
            // Each ActionItem takes an identifier, a label, an absolute icon path resolved
            // relative to this type, a click callback, the string "Button" and two flags.
            var actionBarData = new ActionBarData
            {
                Actions = new List<IActionItem>
                         {
                             new ActionItem(
                                            "RefreshUI",
                                            "Refresh UI",
                                            PathHelper.GetIconPathAbsolute(
                                                                           typeof(TeachHandlingPropertyProvider),
                                                                           "CurveOffset/-30.svg"),
                                            () =>
                                            {
                                                // Resolved per click rather than cached, so the
                                                // current view model instance registered at that
                                                // moment is used.
                                                var logService = Caliburn.Micro.IoC.Get<IPathRayTeachViewModel>();
                                                logService?.NotifyOptionsChanged();
                                            },
                                            "Button",
                                            true,
                                            true),
                             new ActionItem(
                                            "ResetValues",
                                            "Reset All Values",
                                            PathHelper.GetIconPathAbsolute(
                                                                           typeof(TeachHandlingPropertyProvider),
                                                                           "CurveOffset/-30.svg"),
                                            () =>
                                            {
                                                // Resets the whole shared TeachProperties instance,
                                                // not only the values this provider exposes.
                                                TeachProperties.Instance.Reset();
                                            },
                                            "Button",
                                            true,
                                            true),
                             new ActionItem(
                                            "Debug",
                                            "Debug",
                                            PathHelper.GetIconPathAbsolute(
                                                                           typeof(TeachHandlingPropertyProvider),
                                                                           "CurveOffset/stechend.svg"),
                                            () =>
                                            {
                                                // Same per-click lookup as the refresh button; a
                                                // null result makes the click do nothing.
                                                var logService = Caliburn.Micro.IoC.Get<ITeachDebugViewModel>();
                                                logService?.Open();
                                            },
                                            "Button",
                                            true,
                                            true)
                         }
            };

            // The bar is carried by a standalone UxProperty, not by a TeachProperties key, so its
            // value lives only in this descriptor.
            yield return PropertySetup
                         .For(
                              new UxProperty<ActionBarData>
                              {
                                  Value = actionBarData,
                                  Name = "bar"
                              })
                         .WithDisplayName(KR.SnappingEnabled)
                         .WithCategory(TeachHandling)
                         .UseActionBar();
        }

        #endregion Methods
    }
}
