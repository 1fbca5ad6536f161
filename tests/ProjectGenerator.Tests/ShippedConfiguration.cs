using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ProjectGenerator.Tests
{
    /// <summary>
    /// The console program's shipped component configuration as it can start here. Under Mono three components are
    /// left out, as each reaches BelneVel.AFApplicationCore.TheApplication, whose WPF method signatures Mono cannot
    /// load (DESIGN.md): AFCore answers service requests through it, AtomsServices registers its option handling with
    /// it and SignalConnectionService redirects the device description files with it at the end of the framework's
    /// start. The generate steps that need their services are followed through the code.
    /// </summary>
    internal static class ShippedConfiguration
    {
        private static readonly string[] NotUnderMono = { "AFCore", "AtomsServices", "SignalConnectionService" };

        /// <summary>
        /// Writes the configuration into the given file and returns its path.
        /// </summary>
        internal static string Write(string file)
        {
            XDocument config = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectGeneratorConsole.exe.config"));
            if (Type.GetType("Mono.Runtime") != null)
            {
                config.Descendants("Component").Where(c => NotUnderMono.Contains((string)c.Attribute("Name"))).Remove();
            }

            config.Save(file);
            return file;
        }
    }
}
