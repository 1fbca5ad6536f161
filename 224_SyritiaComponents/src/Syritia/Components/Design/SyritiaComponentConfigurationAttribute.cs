using System;

namespace Syritia.Components.Design
{
    /// <summary>
    /// Names a configuration section a component reads and the type of its data (a configuration or a list item type).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class SyritiaComponentConfigurationAttribute : Attribute
    {
        public SyritiaComponentConfigurationAttribute(string sectionName, Type configurationType)
        {
            this.SectionName = sectionName;
            this.ConfigurationType = configurationType;
        }

        public string SectionName { get; }

        public Type ConfigurationType { get; }
    }
}
