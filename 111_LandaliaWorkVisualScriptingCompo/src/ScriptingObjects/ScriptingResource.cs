/*
 * Wraps one element of a resource list so scripts can read and write its localized description
 * text per culture. The string overloads resolve a culture by name and forward to the CultureInfo
 * overloads. Those overloads read or write the element's default description attribute for that
 * culture.
 */
using System;
using System.Globalization;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    internal class ScriptingResource : ScriptingObject, IScriptingResource
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingResource>();

        public ScriptingResource([NotNull] IContainer container, [NotNull] IResourceListElement resourceListElement)
            : base(container, resourceListElement)
        {
            if (resourceListElement == null)
            {
                throw new ArgumentNullException(nameof(resourceListElement));
            }
        }

        public string Name => Element.DisplayName;

        public string GetText(string cultureInfo)
        {
            // CultureInfo.GetCultureInfo throws CultureNotFoundException for a name that is not a
            // known culture, so a bad name fails before the element is touched.
            return GetText(CultureInfo.GetCultureInfo(cultureInfo));
        }

        public string GetText(CultureInfo cultureInfo)
        {
            return DefaultDescriptionAttribute.GetValue(Element, cultureInfo);
        }

        public void SetText(string text, string cultureInfo)
        {
            SetText(text, CultureInfo.GetCultureInfo(cultureInfo));
        }

        public void SetText(string text, CultureInfo cultureInfo)
        {
            // The message is passed as a delegate, so its text, including the culture's English
            // name, is built only when that delegate is invoked.
            logger.Debug(() => $"Setting user text of {Element.DisplayName} in language '{cultureInfo.EnglishName}' to value '{text}'.");
            DefaultDescriptionAttribute.SetValue(Element, text, cultureInfo);
        }

        /// <summary>
        /// OriginalObject is the element passed to the constructor; Name and both text accessors go
        /// through this cast.
        /// </summary>
        public IResourceListElement Element => (IResourceListElement)OriginalObject;
    }
}
