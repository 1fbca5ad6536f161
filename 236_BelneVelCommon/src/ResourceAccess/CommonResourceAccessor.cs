/*
 * Answers resource lookups from the common resource service, strings through GetString and objects
 * through GetImage, each with the requested culture.
 */
using System;
using System.Globalization;
using Syritia.Components;

namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// Resource accessor over the common resources of the component framework (ids "key@resource").
    /// </summary>
    public class CommonResourceAccessor : ResourceAccessorBase
    {
        private readonly ICommonResourceService2 service;

        public CommonResourceAccessor(ICommonResourceService2 service)
            : base(false)
        {
            // A null service fails here at construction, so the lookups never need to check it.
            this.service = service ?? throw new ArgumentNullException("service");
        }

        protected override string LookupString(string key, CultureInfo culture)
        {
            return this.service.GetString(key, false, culture);
        }

        protected override object LookupObject(string key, CultureInfo culture)
        {
            return this.service.GetImage(key, false, culture);
        }
    }
}
