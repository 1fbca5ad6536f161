/*
 * Picks the current property descriptors of either the quick or the expert teach UI handler for a
 * teach property UI.
 */
using System;
using System.Collections.Generic;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders;

namespace UX.LanviTix.ProcessLayer.Common.Path.Extensions
{
    public static class PathTeachPropertyUiExtensions
    {
        public static IEnumerable<IPropertyDescriptor> GetPropertyDescriptions(this IPathTeachPropertyUi model, PathTeachViewKind viewKind)
        {
            switch (viewKind)
            {
                case PathTeachViewKind.Quick:
                    // A null model or a null handler yields null rather than an exception.
                    return model?.PathTeachPropertyQuickUiHandler?.CurrentPropertyDescriptors;
                case PathTeachViewKind.Expert:
                    return model?.PathTeachPropertyExpertUiHandler?.CurrentPropertyDescriptors;
                default:
                    // Any other view kind throws, even when the model is null, because the switch
                    // runs before any model access.
                    throw new NotSupportedException($"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
            }
        }
    }
}
