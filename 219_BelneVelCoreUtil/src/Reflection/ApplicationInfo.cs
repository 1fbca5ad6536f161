/*
 * Reads product facts from the entry assembly or, when there is none, from the assembly that
 * called the constructor.
 */
namespace BelneVel.CoreUtil.Reflection
{
    using System;
    using System.Reflection;

    /// <summary>
    /// The product information of the running program, read from its entry assembly's attributes.
    /// </summary>
    public class ApplicationInfo
    {
        private readonly Assembly assembly;

        public ApplicationInfo()
        {
            this.assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
        }

        public string Company => this.Get<AssemblyCompanyAttribute>()?.Company;

        /// <summary>
        /// Falls back to the assembly's simple name when no title attribute exists; the other texts
        /// are null in that case.
        /// </summary>
        public string Titel => this.Get<AssemblyTitleAttribute>()?.Title ?? this.assembly.GetName().Name;

        public string Description => this.Get<AssemblyDescriptionAttribute>()?.Description;

        public string Copyright => this.Get<AssemblyCopyrightAttribute>()?.Copyright;

        /// <summary>
        /// The assembly version from its name, not the file version.
        /// </summary>
        public Version Version => this.assembly.GetName().Version;

        private T Get<T>() where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(this.assembly, typeof(T));
        }
    }
}
