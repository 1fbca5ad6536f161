using System.Globalization;
using Syritia.Components;

namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// Resource accessor over one module of the KXR resource files of the application (the module is
    /// named after the view model). With a component, a key the files lack is read from the component
    /// framework's common resources as "key@module".
    /// </summary>
    public class FrameworkResourceAccessor : ResourceAccessorBase
    {
        private readonly string moduleName;
        private readonly SyritiaComponent component;

        public FrameworkResourceAccessor(string viewModelName)
            : this(viewModelName, true)
        {
        }

        public FrameworkResourceAccessor(string viewModelName, bool cacheStrings)
            : base(cacheStrings)
        {
            this.moduleName = viewModelName;
        }

        public FrameworkResourceAccessor(SyritiaComponent component, string viewModelName)
            : this(viewModelName, true)
        {
            this.component = component;
        }

        protected override string LookupString(string key, CultureInfo culture)
        {
            string text = KxrResources.GetText(this.moduleName, key, culture);
            if (text == null && this.component != null && this.component.CommonResourceService != null)
            {
                text = this.component.CommonResourceService.GetString(key + "@" + this.moduleName, false, culture);
            }
            return text;
        }
    }
}
