/*
 * Adds read-only and visibility setters and toggles for PathRayTeachViewModel property
 * descriptors, chosen by name within the quick or expert set. Each operation walks the name list,
 * looks the descriptors up again for every name, and changes only those that are
 * AdaptablePropertyDescriptor instances.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.Properties;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders;
using UX.LanviTix.ProcessLayer.Common.Path.ViewModels;

namespace UX.LanviTix.ProcessLayer.Common.Path.Extensions
{
    public static class PathRayTeachViewModelExtensions
    {
        /// <summary>
        /// Delegates to GetPropertyDescriptions, so the set returned depends on viewKind and may be
        /// null.
        /// </summary>
        public static IEnumerable<IPropertyDescriptor> GetPropertyDescriptors(this PathRayTeachViewModel model, PathTeachViewKind viewKind)
        {
            return model.GetPropertyDescriptions(viewKind);
        }

        public static void SetReadOnlyOfPropertyDescriptors(this PathRayTeachViewModel model, PathTeachViewKind viewKind, IList<string> propertyDescriptionNames, bool value)
        {
            // A null name list does nothing; names with no match, or whose match is not an
            // AdaptablePropertyDescriptor, are skipped without error.
            if (propertyDescriptionNames != null)
                propertyDescriptionNames.ForEach(name =>
                    {
                        // Only the first descriptor with a given name is changed; the ?. turns a
                        // null descriptor set into a no-match.
                        var pd = model.GetPropertyDescriptors(viewKind)?.FirstOrDefault(x => x.Name == name) as AdaptablePropertyDescriptor;
                        if (pd != null)
                        {
                            pd.IsReadOnly = value;
                        }
                    }
                );
        }

        public static void SetVisibilityOfPropertyDescriptors(this PathRayTeachViewModel model, PathTeachViewKind viewKind, IList<string> propertyDescriptionNames, bool value)
        {
            if (propertyDescriptionNames != null)
                propertyDescriptionNames.ForEach(name =>
                    {
                        var pd = model.GetPropertyDescriptors(viewKind)?.FirstOrDefault(x => x.Name == name) as AdaptablePropertyDescriptor;
                        if (pd != null)
                        {
                            pd.IsVisible = value;
                        }
                    }
                );
        }

        /// <summary>
        /// Flips each named descriptor in place, so a name listed twice cancels out: starting
        /// read-only, the first flip makes it editable and the second makes it read-only again.
        /// </summary>
        public static void ToggleReadOnlyOfPropertyDescriptors(this PathRayTeachViewModel model, PathTeachViewKind viewKind, IList<string> propertyDescriptionNames)
        {
            if (propertyDescriptionNames != null)
                propertyDescriptionNames.ForEach(name =>
                    {
                        var pd = model.GetPropertyDescriptors(viewKind)?.FirstOrDefault(x => x.Name == name) as AdaptablePropertyDescriptor;
                        if (pd != null)
                        {
                            pd.IsReadOnly = !pd.IsReadOnly;
                        }
                    }
                );
        }

        /// <summary>
        /// Same lookup as the read-only toggle; duplicate names likewise leave visibility
        /// unchanged.
        /// </summary>
        public static void ToggleVisibilityOfPropertyDescriptors(this PathRayTeachViewModel model, PathTeachViewKind viewKind, IList<string> propertyDescriptionNames)
        {
            if (propertyDescriptionNames != null)
                propertyDescriptionNames.ForEach(name =>
                    {
                        var pd = model.GetPropertyDescriptors(viewKind)?.FirstOrDefault(x => x.Name == name) as AdaptablePropertyDescriptor;
                        if (pd != null)
                        {
                            pd.IsVisible = !pd.IsVisible;
                        }
                    }
                );
        }
    }
}
