using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Debugging;
using BelneVel.Editors.Common.Contracts;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.EditorsAdapter.Documents;
using BelneVel.EditorsAdapter.KrlModelManagers;
using BelneVel.Editors.Krl.Analysers;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Parsing;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Xunit;

namespace Krl.Tests
{
    /// <summary>
    /// Jobs of the editor component (068's EditorsAdapterComponent, in 095's configuration) followed through the
    /// classes it hands the editors: the editors and the component itself are WPF and do not load under Mono.
    /// </summary>
    public class EditorComponentJobsTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "krl-component-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// A .src/.dat pair is read for the editors as the editor component does it: 062's document factory with the
        /// document types of the shell's configuration (095's "BelneVel.EditorsAdapter.DocumentFactory" section), 068's
        /// file provider over the project (the files are no project files, so they are read from the file system) and
        /// 068's combined model manager, which serves the pair's model (files outside the project: its repositories'
        /// side); an XML, INI and C# file are read for their editors. A type the configuration does not name is
        /// refused with the code's message.
        /// The editor control and its frame that the factory then opens are WPF (not run here).
        /// </summary>
        [Fact]
        public void TheShellsDocumentFactoryReadsTheSrcDatPairAndRefusesAnotherType()
        {
            string src = Path.Combine(this.folder, "job.src");
            string dat = Path.Combine(this.folder, "job.dat");
            File.WriteAllText(src, "DEF job( )\r\ncounter = 1\r\nEND\r\n");
            File.WriteAllText(dat, "DEFDAT job\r\nDECL INT counter = 0\r\nENDDAT\r\n");

            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin/WorkVisual.exe.config"));
            Assert.Contains("<Component Name=\"EditorsAdapter\" Type=\"BelneVel.EditorsAdapter.EditorsAdapterComponent, BelneVel.EditorsAdapter\"", text);
            Assert.Matches("<Provider>EditorsAdapter</Provider>\\s*<DocumentTypes>src dat ", text);
            string[] components = { "UIFramework", "ObjectStore" };
            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => components.Contains(m.Groups[1].Value) ? m.Value : string.Empty);
            string config = Path.Combine(this.folder, "WorkVisual.exe.config");
            File.WriteAllText(config, text);
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Add(new AtomsServicesComponent(), "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                framework.GetService<IObjectStore>().Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var atoms = framework.GetService<IAtomsServices>();
                var models = new CombinedKrlModelManager(new ObjectStoreKrlModelManager(atoms, null, null), new RepositoryKrlModelManager(this.folder));
                var factory = new DocumentFactory(new AtomsServiceFileProvider(atoms, models),
                    new DocumentFactoryConfiguration(framework.GetService<ISyritiaConfigurationService>()), new DocumentProvidersContainer(new List<IDocumentFileProvider>()));

                var srcDocument = factory.CreateDocument(src);
                var datDocument = factory.CreateDocument(dat);
                Assert.Equal(File.ReadAllText(src), srcDocument.Data);
                Assert.Equal(".dat", datDocument.DocumentType);
                Assert.Equal(File.ReadAllText(dat), datDocument.Data);
                Assert.False(srcDocument.ReadOnly);
                // The editors' model of the pair: files outside the project are served by the repositories' side.
                var module = models.GetModule(src, true);
                Assert.Equal(dat, module.DatPath, StringComparer.OrdinalIgnoreCase);
                Assert.True(module.DeclarationList.SymbolTable.Contains("counter"));

                // The XML, INI and C# editors' files are read the same way (their editors are WPF).
                foreach (string name in new[] { "cell.xml", "robot.ini", "script.cs" })
                {
                    string path = Path.Combine(this.folder, name);
                    File.WriteAllText(path, "; " + name + "\r\n");
                    var document = factory.CreateDocument(path);
                    Assert.Equal(Path.GetExtension(name), document.DocumentType);
                    Assert.Equal("; " + name + "\r\n", document.Data);
                }

                var refused = Assert.Throws<DocumentTypeNotSupportedException>(() => factory.CreateDocument(Path.Combine(this.folder, "job.exe")));
                Assert.Equal("Unexpected Document Type", refused.Message);
            }
        }

        /// <summary>
        /// A file document saved before its content was read (the editor's text not yet pulled in) writes the file's
        /// own content back instead of emptying the file.
        /// </summary>
        [Fact]
        public void AFileDocumentSavedBeforeItsContentWasReadKeepsTheFile()
        {
            string dat = Path.Combine(this.folder, "job.dat");
            File.WriteAllText(dat, "DEFDAT job\r\nDECL INT counter = 0\r\nENDDAT\r\n");

            // DocumentBase.Save only adds a WPF message box on failure (Mono cannot compile it), so its write is run directly.
            new SavedFileDocument(new FileInfo(dat)).Write();

            Assert.Equal("DEFDAT job\r\nDECL INT counter = 0\r\nENDDAT\r\n", File.ReadAllText(dat));
        }

        /// <summary>
        /// The editors' system modules of a project controller are fetched anew when the controller's type changes.
        /// </summary>
        [Fact]
        public void ChangingTheControllersTypeRefreshesItsSystemModules()
        {
            var controller = new DeviceController();
            using (var provider = new ObjectStoreSystemModulesProvider(controller, null, new DirectorySystemModulesCache(this.folder), new DefaultSystemModulesProvider(), null))
            {
                int refreshes = 0;
                provider.SystemModulesChanged += (s, e) => refreshes++;

                controller.ControllerType = "KRC5";

                Assert.Equal(1, refreshes);
            }
        }

        /// <summary>
        /// The component's analyser manager runs the analysers fitting the open file's type as the editor does
        /// (a .dat-only analyser is not run on the .src), hands each analyser's results on when it has finished,
        /// and the quick fix for an unused declaration offers its removal and commenting with the code's texts.
        /// Applying a resolution goes through the refactoring manager and the open editor (WPF), not run here.
        /// </summary>
        [Fact]
        public void AnalysersOfTheOpenSourceFileReportAnUnusedVariableWithItsQuickFix()
        {
            var model = new KrlModel(new SwallowErrorsStrategy());
            model.Parse("TEST.DAT", "DEFDAT TEST\r\nENDDAT\r\n");
            var module = model.Parse("TEST.SRC", "DEF TEST( )\r\n  DECL INT I\r\n  DECL INT UNUSED\r\n  I = I + 1\r\nEND\r\n");
            var manager = new AnalyserManager();
            manager.LoadAnalysers(new[] { typeof(UnusedDeclarationAnalyser), typeof(PublicGlobalAnalyser) }, new AnalyserSettings());
            var datOnly = manager.Analysers.Where(a => !a.CanAnalyseType(FileType.Src)).Select(a => a.Id).ToList();

            var finished = new List<string>();
            var results = new List<AnalyserResult>();
            int expected = manager.Analysers.Count - datOnly.Count;
            using (var done = new CountdownEvent(expected))
            {
                manager.AnalyzerCompleted += (s, e) =>
                {
                    var analyser = (BackgroundAnalyser)s;
                    lock (results)
                    {
                        finished.Add(analyser.Id);
                        results.AddRange(analyser.Results);
                    }

                    done.Signal();
                };
                manager.RunAnalyzers(module, "TEST.SRC");
                Assert.True(done.Wait(10000), "the analysers did not finish");
            }

            Assert.Empty(finished.Intersect(datOnly));
            Assert.Contains("UnusedId", manager.GetResultIds());
            var unused = Assert.Single(results, r => r.Id == "UnusedId");
            Assert.Equal(3, unused.Line);

            var resolutions = new UnusedDeclarationQuickFixResolver(null).ProvideResolutions(unused);
            Assert.Equal(new[] { "Remove", "Comment" }, resolutions.Select(r => r.Id));
            Assert.Equal(new[] { "RemoveInFunction", "RemoveInFile" }, resolutions[0].ChildResolutions.Select(r => r.Id));
        }

        /// <summary>
        /// The shell's configuration (108) starts 154's debugging component, which serves the debugger manager the
        /// debug and watch windows ask for. No configured provider serves the offline interpreter (068's
        /// SimulateDebuggingCommand, which would attach it, does nothing in the first commit), so a program has no
        /// debugger to attach, and no breakpoint or watch follows.
        /// </summary>
        [Fact]
        public void ShellConfigurationServesTheDebuggerManagerWithNoDebuggerForTheOfflineInterpreter()
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin/BelneVel.WorkVisual.exe.config"));
            Assert.Contains("<Component Name=\"Debugging\"", text);
            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => m.Groups[1].Value == "Debugging" ? m.Value : string.Empty);
            string config = Path.Combine(this.folder, "BelneVel.WorkVisual.exe.config");
            File.WriteAllText(config, text);

            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                var manager = framework.GetService<IDebuggerManager>();
                Assert.NotNull(manager);
                Assert.Same(manager, framework.GetService<IDebuggerManager>());
                Assert.Null(manager.GetDebugger(Path.Combine(this.folder, "job.src")));
                Assert.Empty(manager.Debuggers);
            }
        }

        private sealed class SavedFileDocument : FileSystemDocument
        {
            public SavedFileDocument(FileInfo fileInfo)
                : base(fileInfo)
            {
            }

            public void Write() => this.SaveOverride();
        }
    }
}
