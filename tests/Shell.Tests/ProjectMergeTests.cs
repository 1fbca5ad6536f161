/*
 * Drives the merge manager's project merge without its dialog. Two projects with one controller
 * each are made: one is saved to disk as the merge source and one is kept open as the target. The
 * merge workflow is resolved from a container built by hand with what the merge command registers
 * for a preselected project. Step tasks are awaited through Pump, which keeps window messages
 * flowing while it waits. In every test the container's state manager is disposed in a finally
 * block, whatever the assertions do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Merge.Workflow;
using BelneVel.MergeComponent;
using BelneVel.MergeComponent.Implementations;
using BelneVel.MergeComponent.ViewModel;
using BelneVel.MergeComponent.Workflow;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace Shell.Tests
{
    public class ProjectMergeTests : IDisposable
    {
        /// <summary>
        /// The project-relative place of the main program in both projects. The two projects differ
        /// only in this file's contents.
        /// </summary>
        private const string MainSrc = @"KRC\R1\Program\Main.src";

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ProjectMerge" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Merge with another project (the merge component's `BelneVel.ExecuteConfiguredMerge` from the shell's
        /// configuration, for a project chosen beforehand; its WPF dialog is followed through the state chain it
        /// walks): the other project is opened in an object store of its own and its controller is picked without
        /// asking, then the merge context step takes that controller as its source and refuses to go on without one.
        /// </summary>
        [Fact]
        public void MergeWithAnotherProjectOpensItAndPicksItsController()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "MergeManager");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                Assembly.Load("BelneVel.AtomsImpl");
                string other = Path.Combine(this.folder, "Other.wvs");
                // A second store from the store manager holds the source project, so the open main
                // store is never touched. It is saved and closed before the target is made, which
                // leaves only the file for the merge to open.
                var otherStore = framework.GetService<IObjectStoreManager>().Create();
                this.NewProject(otherStore, other, "source version");
                otherStore.Solution.Save();
                otherStore.Solution.Close();
                var store = framework.GetService<IObjectStore>();
                var controller = this.NewProject(store, Path.Combine(this.folder, "Cell.wvs"), "target version");

                var merge = framework.GetService<ISyritiaCommandManager>().GetCommandInfo("BelneVel.ExecuteConfiguredMerge").Command;
                // The command's state is queried with a map from the target controller to the
                // chosen project file. Enabled shows that the preselected project is accepted.
                Assert.Equal(CommandStates.Enabled, merge.GetCommandState(null, new Dictionary<IDeviceController, FileInfo> { { controller, new FileInfo(other) } }));

                var container = NewMergeContainer(framework, controller);
                try
                {
                    var workflow = container.Resolve<IMergeWorkflow>();
                    // The strategy is given the target controller. Pump rethrows any failure of
                    // the initialization directly, so a failed open ends the test here.
                    Pump(workflow.Initialize(new SourceData(new FileInfo(other), new LocalControllerSelectionStrategy(controller)), false));
                    var preparation = (ControllerPreparationStep)workflow.CurrentStep;
                    Assert.Equal("KRC1", preparation.SelectedController.DisplayName);
                    // NotSame and Same together show that the selected controller is the other
                    // project's KRC1, living in the source store that the step opened, and not the
                    // target controller with the same name.
                    Assert.NotSame(controller, preparation.SelectedController.Controller);
                    Assert.Same(preparation.SourceObjectStore, preparation.SelectedController.Controller.GetService<IObjectStore>());
                    Assert.False(preparation.IsInteractionRequired());

                    // Finish yields the controller that the following step takes as its source.
                    var source = Pump(preparation.Finish());
                    Assert.Same(preparation.SelectedController.Controller, source);
                    // The step is created directly instead of being reached through the workflow,
                    // so Initialize can be called twice: once with the source, which must succeed,
                    // and once with null, which must throw.
                    var selection = container.Create<MergeContextSelectionStep>();
                    Pump(selection.Initialize(source));
                    Assert.Equal("Could not find source device controller", Assert.Throws<MergeWorkflowException>(() => Pump(selection.Initialize(null))).Message);
                }
                finally
                {
                    // The manager is registered as a singleton, so this disposes the same instance
                    // the workflow used.
                    container.Resolve<MergeStateManager>().Dispose();
                }
            }
        }

        /// <summary>
        /// A chosen project that cannot be opened stops the merge with the step's own message.
        /// </summary>
        [Fact]
        public void AProjectThatCannotBeOpenedGivesTheMessage()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "MergeManager");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                Assembly.Load("BelneVel.AtomsImpl");
                var controller = this.NewProject(framework.GetService<IObjectStore>(), Path.Combine(this.folder, "Cell.wvs"), "target version");
                // The file has a project extension but holds no project, so opening it fails
                // inside the workflow's first step.
                string broken = Path.Combine(this.folder, "Broken.wvs");
                File.WriteAllText(broken, "no project");
                var container = NewMergeContainer(framework, controller);
                try
                {
                    var workflow = container.Resolve<IMergeWorkflow>();
                    // The open failure reaches the caller as a MergeContextException, and Pump
                    // rethrows it unwrapped so Assert.Throws can match the type exactly.
                    var error = Assert.Throws<MergeContextException>(() => Pump(workflow.Initialize(new SourceData(new FileInfo(broken), new LocalControllerSelectionStrategy(controller)), false)));
                    Assert.Equal("Opening the project failed.", error.Message);
                }
                finally
                {
                    container.Resolve<MergeStateManager>().Dispose();
                }
            }
        }

        /// <summary>Waits for a step's task while the shell's window thread (the test's) goes on handling messages.</summary>
        private static T Pump<T>(Task<T> task)
        {
            // Waits through the untyped overload, then takes the result. GetResult rethrows the
            // task's own exception instead of an AggregateException.
            Pump((Task)task);
            return task.GetAwaiter().GetResult();
        }

        private static void Pump(Task task)
        {
            // Work posted to this thread's message queue only runs while messages are handled. So
            // instead of blocking, the loop handles messages every 10 ms until the task ends, and
            // fails the assertion once 60 s have passed.
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (!task.IsCompleted)
            {
                Assert.True(DateTime.UtcNow < deadline, "The merge step did not end within 60 s.");
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }

            // Raises any fault or cancellation of the finished task.
            task.GetAwaiter().GetResult();
        }

        /// <summary>What ExecuteMerge registers for a project chosen beforehand, before it shows the dialog.</summary>
        private static Container NewMergeContainer(SyritiaComponentFramework framework, IDeviceController controller)
        {
            var container = new Container(framework);
            container.Register<IDeviceController>(controller);
            container.Register<IViewManager, ViewManager>().WithLifetime(Lifetime.Singleton);
            container.Register<ICancelationHandler, CancelationHandler>().WithLifetime(Lifetime.Singleton);
            // A progress view that does nothing stands in for the dialog's view.
            container.Register<IMergeProgress>(new Progress());
            // MergePreselectedProjectStateManager is registered under the MergeStateManager type.
            // The initial state is taken from it when first resolved, and since manager, state and
            // workflow are singletons, each container holds exactly one set of them.
            container.Register<MergeStateManager, MergePreselectedProjectStateManager>().WithLifetime(Lifetime.Singleton);
            container.Register<IMergeState>(c => c.Resolve<MergeStateManager>().GetInitialState()).WithLifetime(Lifetime.Singleton);
            container.Register<IMergeWorkflow, MergeWorkflow>().WithLifetime(Lifetime.Singleton);
            return container;
        }

        /// <summary>
        /// Makes a new solution at path with one cell and one controller named KRC1. It then
        /// imports a temporary file holding mainSrc as that controller's Main.src, so the contents
        /// show which project a file came from.
        /// </summary>
        private IDeviceController NewProject(IObjectStore store, string path, string mainSrc)
        {
            store.Solution.New(path);
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            cell.DeviceControllers.Add(controller);
            // A GUID file name keeps the imports of the two projects from overwriting each other
            // in the shared folder.
            string file = Path.Combine(this.folder, Guid.NewGuid().ToString("N") + ".src");
            File.WriteAllText(file, mainSrc);
            CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>().Execute(controller, new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null), file, MainSrc);
            return controller;
        }

        /// <summary>The dialog's progress view, which Mono cannot show.</summary>
        private sealed class Progress : IMergeProgress
        {
            /// <summary>
            /// The progress text is dropped because nothing here reads it.
            /// </summary>
            public void Update(string progressText)
            {
            }
        }
    }
}
