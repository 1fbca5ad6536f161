/*
 * Reads a modification type from an element's Type attribute and returns None when the attribute
 * is absent.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Xml.Linq;

namespace BelneVel.WorkOnline.Contracts
{
    public static class XElementExtensions
    {
        private const string TypeAttributeName = "Type";
        [NotNull, Pure]
        public static ModificationType GetModificationType([NotNull] this XElement element)
        {
            string attributeValue = element.GetAttributeValue(TypeAttributeName, null);

            // Enum.Parse is case-sensitive and throws ArgumentException for a name it does not
            // know.
            if (attributeValue != null)
                return (ModificationType)Enum.Parse(typeof(ModificationType), attributeValue);

            return ModificationType.None;
        }
    }
}
