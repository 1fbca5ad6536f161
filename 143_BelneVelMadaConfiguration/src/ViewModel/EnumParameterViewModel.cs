/*
 * Offers the names of a given enum type as the selectable string values of a string-selection
 * parameter.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
    public class EnumParameterViewModel : StringSelectionParameterViewModel
    {
        private readonly Type enumType;

        public EnumParameterViewModel(IPropertyDescription propertyDescription, [NotNull] IServiceProvider serviceProvider,
                                      Func<string, string> resolveResource, LockCondition canParameterEditCondition, Type enumType)
            : base(propertyDescription, serviceProvider, resolveResource, canParameterEditCondition)
        {
            this.enumType = enumType;
            // Enum.GetNames throws when enumType is null or not an enum type, so an invalid type
            // fails the constructor.
            Values = Enum.GetNames(enumType).ToList();
        }
    }
}
