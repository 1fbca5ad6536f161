/*
 * Supplies default program and submit text, and the default controller file tree. Templates are
 * read from resources embedded in this assembly, and the "%NAME%" placeholder is replaced by the
 * requested name. The file tree comes from two zip archives next to the assembly, chosen by family
 * "KSS" and a version taken from the robot controller's Rcs property.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Landalia.ControllerFiles;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Default
{
    internal class DefaultProgramProvider : IDefaultProgramProvider
    {
        private readonly IKrlFormatter krlFormatter;
        private readonly IDefaultFileProvider provider;

        public DefaultProgramProvider(IKrlFormatter krlFormatter)
        {
            this.krlFormatter = krlFormatter ?? throw new ArgumentNullException(nameof(krlFormatter));
            // Location is the loaded assembly's file, so both zips must sit in the same folder. If
            // no directory name can be derived, the provider field stays null.
            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (path != null)
            {
                this.provider = new FileProviderBuilder()
                                .WithKssFiles(Path.Combine(path, "KRCDefaultFiles.zip"))
                                .WithVssFiles(Path.Combine(path, "VKRCDefaultFiles.zip"))
                                .Done();
            }
        }

        public IControllerDirectory GetControllerFiles(ISimComponent robot, string path)
        {
            if (robot == null)
            {
                throw new ArgumentNullException(nameof(robot));
            }

            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException(@"Value cannot be null or whitespace.", nameof(path));
            }

            // Substring(5) drops the first five characters of the Rcs value. With the default
            // "LANDALIA 8.5" that gives "ER 8.5", so the value is expected to carry a prefix of
            // that length. A value shorter than five characters throws.
            var versionString = robot.GetKrlExecutor().OriginalExecutor.RrsRobotController.GetPropertyValue("Rcs", "LANDALIA 8.5")
                                     .Substring(5);

            return this.provider.GetDirectory(path, "KSS", versionString);
        }

        public void GetDefaultProgram(ISimComponent robot, string programName, out string srcContent, out string datContent)
        {
            // The robot argument is not read. Formatting runs before the name replacement, so the
            // formatter sees the literal %NAME% placeholder.
            srcContent = ReplaceName(this.krlFormatter.FormatSrc(GetEmbeddedContent("vorgabe.src")), programName);
            datContent = ReplaceName(this.krlFormatter.FormatDat(GetEmbeddedContent("vorgabe.dat")), programName);
        }

        public void GetDefaultSubmit(ISimComponent robot, string submitName, out string srcContent)
        {
            // Unlike the program templates, the submit template is not passed through the
            // formatter.
            srcContent = ReplaceName(GetEmbeddedContent("submit.sub"), submitName);
        }

        private static string GetEmbeddedContent(string name)
        {
            var type = typeof(DefaultProgramProvider);
            // The Type overload looks the resource up under the type's namespace, so the files
            // must be embedded under DefaultProgramProvider's namespace. A missing resource gives
            // a null stream, which becomes an InvalidOperationException that names it.
            using (var stream = type.Assembly.GetManifestResourceStream(type, name))
            {
                using (var reader = new StreamReader(stream ?? throw new InvalidOperationException("Embedded resource " + name + " not found."), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Every occurrence of %NAME% is replaced, using ordinal, case-sensitive matching.
        /// </summary>
        private static string ReplaceName(string content, string name) => content.Replace("%NAME%", name);
    }
}
