using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Components;
using Syritia.UIFramework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UIFramework.Tests
{
    /// <summary>
    /// Does at start what the console program's component does: once the framework has started it waits for
    /// the user interface to be loaded, writes its output and closes the user interface.
    /// </summary>
    public class ConsoleProgramComponent : SyritiaComponent
    {
        public static int LoadedCount;

        public override void Initialize()
        {
            base.Initialize();
            this.ComponentFramework.StartupCompleted += (s, e) =>
            {
                var ui = this.GetService<IUIFramework2>();
                ui.Loaded += (s2, e2) =>
                {
                    LoadedCount++;
                    Console.WriteLine("running in " + ui.ApplicationName);
                    ui.Close();
                };
            };
        }
    }

    /// <summary>
    /// A component with two menu commands, the second disabled.
    /// </summary>
    public class MenuCommandsComponent : SyritiaComponent
    {
        public static string Executed;

        public override IEnumerable Commands => new Command[]
        {
            new NamedCommand { OriginalName = "Tests.Generate", DisplayName = "Generate project" },
            new GlobalSyritiaCommand("Tests.Deploy", () => Executed = "Tests.Deploy", () => CommandStates.Disabled),
        };

        private sealed class NamedCommand : DynamicUICommand
        {
            protected override void OnExecute(object context, params object[] parameters)
            {
                Executed = this.OriginalName + "@" + context;
            }
        }
    }

    /// <summary>
    /// A control bar control that records its initialization and the site it had then.
    /// </summary>
    public class TestControlBar : System.Windows.Forms.UserControl, IControlBarControl
    {
        public string InitializedAs { get; private set; }

        public void Initialize()
        {
            this.InitializedAs = this.Site.Name + "/" + (this.Site.GetService(typeof(IUIFramework2)) != null);
        }
    }

    /// <summary>
    /// A document provider that is also the editor factory of its documents, as the text editor component is:
    /// it reads a file as text and opens the editor window through the framework.
    /// </summary>
    public class TestDocumentEditor : SyritiaComponent, Syritia.Documents.IDocumentProvider2, IEditorFactory2
    {
        public object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed)
        {
            writeAccessAllowed = writeAccess;
            return File.ReadAllText(uri.LocalPath);
        }

        public object OpenDocument(Stream stream, string documentType) => new StreamReader(stream).ReadToEnd();

        public void SaveDocument(Uri uri, string documentType, object data) => File.WriteAllText(uri.LocalPath, (string)data);

        public void SaveDocument(Stream stream, string documentType, object data) => new StreamWriter(stream).Write((string)data);

        public void UpdateDocument(Uri uri, string documentType, object data)
        {
        }

        public void UpdateDocument(Stream stream, string documentType, object data)
        {
        }

        public bool RequestWriteAccess(Syritia.Documents.IDocument2 document) => !document.ReadOnly;

        public IEditorFrame2 CreateEditor(string documentType, Syritia.Documents.IDocument2 document) =>
            this.GetService<IUIFramework2>().OpenEditorWindow(documentType, new System.Windows.Forms.TextBox { Text = (string)document?.Data });

        public IEditorFrame2 CreateEditor(string documentType) => this.CreateEditor(documentType, null);

        public void UpdateDocument(IEditorFrame2 editorFrame)
        {
        }

        public void EndInit(IEditorFrame2 editorFrame)
        {
        }
    }

    internal static class Configs
    {
        public const string ProgramConfig = "../../../../066_ProjectGenerator/ProjectGeneratorConsole.exe.config";

        /// <summary>
        /// The shipped configuration of the console program with the UI framework alone: its other components (the
        /// project generator and the services it asks for) replaced by the given components.
        /// </summary>
        public static string FromProgramConfig(string uiType, params string[] components)
        {
            return FromProgramConfig(uiType, null, components);
        }

        /// <summary>
        /// As above, with the given sections added to the configuration (their declarations go to configSections).
        /// </summary>
        public static string FromProgramConfig(string uiType, string[] sections, params string[] components)
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramConfig));
            foreach (string section in sections ?? new string[0])
            {
                string name = Regex.Match(section, "<([^ >]+)").Groups[1].Value;
                text = text.Replace("</configSections>", "<section name=\"" + name + "\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>");
                text = text.Replace("</configuration>", section + "</configuration>");
            }

            text = Regex.Replace(text, "<Component Name=\"UIFramework\" Type=\"[^\"]*\"", "<Component Name=\"UIFramework\" Type=\"" + uiType + "\"");
            text = Regex.Replace(text, "\\s*<Component Name=\"(?!UIFramework\"|ProjectGeneratorApp\")[^\"]*\"[^>]*/>", string.Empty);
            string list = string.Empty;
            foreach (string component in components)
            {
                list += "<Component Name=\"" + component.Split(',')[0].Split('.').Last() + "\" Type=\"" + component + "\" LoadOnDemand=\"false\" />";
            }

            text = Regex.Replace(text, "<Component Name=\"ProjectGeneratorApp\"[^>]*/>", list);
            string folder = Path.Combine(Path.GetTempPath(), "uiframework-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "ProjectGeneratorConsole.exe.config");
            File.WriteAllText(path, text);
            return path;
        }
    }
}
