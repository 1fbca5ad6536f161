using System;
using System.Globalization;
using System.Resources;

namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// Resource accessor over the strings and objects of a <see cref="ResourceManager"/> (a .resx of the caller).
    /// </summary>
    public class SimpleResourceAccessor : ResourceAccessorBase
    {
        private readonly ResourceManager resourceManager;

        public SimpleResourceAccessor(ResourceManager resourceManager, bool cacheStrings)
            : base(cacheStrings)
        {
            this.resourceManager = resourceManager ?? throw new ArgumentNullException("resourceManager");
        }

        protected override string LookupString(string key, CultureInfo culture)
        {
            return this.resourceManager.GetString(key, culture);
        }

        protected override object LookupObject(string key, CultureInfo culture)
        {
            return this.resourceManager.GetObject(key, culture);
        }
    }
}
