/*
 * A XAML markup extension that yields one of two margins, chosen by whether the access-rights
 * service reports the catalog editor as the current tool. XAML can set both margins through the
 * two-argument constructor or as named properties.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    [MarkupExtensionReturnType(typeof(Thickness))]
    public class AccessRightsDependentMargin : MarkupExtension
    {
        public AccessRightsDependentMargin()
        {
        }

        public AccessRightsDependentMargin(Thickness accessRightsMargin, Thickness noneAccessRightsMargin)
        {
            AccessRightsMargin = accessRightsMargin;
            NoneAccessRightsMargin = noneAccessRightsMargin;
        }

        [ConstructorArgument("accessRightsMargin")]
        public Thickness AccessRightsMargin { get; set; }

        [ConstructorArgument("noneAccessRightsMargin")]
        public Thickness NoneAccessRightsMargin { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The check runs only when ProvideValue is called, so a later change of the current
            // tool does not alter a margin that was already supplied.
            return (Rights.CurrentToolGuid == KnownTools.CatalogEditor)
                       ? AccessRightsMargin
                       : NoneAccessRightsMargin;
        }
    }
}
