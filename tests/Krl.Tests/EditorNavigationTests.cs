using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using BelneVel.EditorsAdapter.GoToProviders;
using BelneVel.EditorsAdapter.KrlModelManagers;
using BelneVel.WorkOnline.Contracts;
using Syritia.UIFramework;
using Xunit;

namespace Krl.Tests
{
    /// <summary>
    /// Go to definition of the KRL editor on a .src/.dat pair of a repository, over the model the editor component's
    /// model manager serves for files below the repositories' root (068's RepositoryKrlModelManager); the go-to box
    /// is WPF. (Completion data cannot be shown here: every entry derives from CompletionData, whose virtual Image
    /// returns a WPF ImageSource, so Mono cannot set up its vtable.)
    /// </summary>
    public class EditorNavigationTests : IDisposable
    {
        private const string Src =
            "DEF job( )\r\n" +
            "counter = 1\r\n" +
            "\r\n" +
            "END\r\n";

        private const string Dat =
            "DEFDAT job\r\n" +
            "DECL INT counter = 0\r\n" +
            "DECL BOOL done = FALSE\r\n" +
            "ENDDAT\r\n";

        private readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "krl-repos-" + Guid.NewGuid().ToString("N"))).FullName;

        private readonly string srcPath;

        private readonly RepositoryKrlModelManager models;

        public EditorNavigationTests()
        {
            string repository = Directory.CreateDirectory(Path.Combine(this.root, "Cell1")).FullName;
            this.srcPath = Path.Combine(repository, "job.src");
            File.WriteAllText(this.srcPath, Src);
            File.WriteAllText(Path.Combine(repository, "job.dat"), Dat);
            this.models = new RepositoryKrlModelManager(this.root);
        }

        public void Dispose()
        {
            Directory.Delete(this.root, true);
        }

        /// <summary>
        /// Go to definition in the administration workspace (068's KrlModelGoToProvider, as the editor component
        /// adds it to the shell's go-to manager): the repository's function and variables are offered, and jumping
        /// to the variable opens its declaration line in the data file.
        /// </summary>
        [Fact]
        public void GoToOffersTheRepositorysFunctionAndVariablesAndJumpsToTheDeclaration()
        {
            var repository = new CallRecorder<IFileRepository>(new Dictionary<string, object> { ["get_RootPath"] = Path.Combine(this.root, "Cell1") });
            var repositories = new CallRecorder<IRepositoryManager>(new Dictionary<string, object> { ["GetAllRepositories"] = new[] { repository.Instance } });
            var workspace = new CallRecorder<IWorkspace>(new Dictionary<string, object> { ["get_SystemName"] = "WorkspaceAdministration" });
            var workspaces = new CallRecorder<IWorkspaceManagement>(new Dictionary<string, object> { ["get_ActiveWorkspace"] = workspace.Instance });
            var ui = new CallRecorder<IUIFramework2>();
            var provider = new KrlModelGoToProvider(this.models, repositories.Instance, null, ui.Instance, workspaces.Instance);

            Assert.True(provider.CanProvide());
            IList<IGotoTarget> targets = provider.Provide().ToList();
            Assert.Equal(new[] { "counter", "done", "job" }, targets.Select(t => t.Title).OrderBy(t => t));

            provider.Jump(targets.Single(t => t.Title == "done"));
            var jump = (TextEditorJumpUri)Assert.Single(ui.Calls, c => c.Key == "Jump").Value[0];
            Assert.Equal(Path.ChangeExtension(this.srcPath, ".dat"), jump.ArchiveFolderPath, StringComparer.OrdinalIgnoreCase);
            Assert.Equal(3, jump.Line);
        }
    }
}
