/*
 * Drives the FDT tool component through a project's whole life. A written config starts the
 * framework with a logs component from this test assembly, the FDT mediator and the tool, which is
 * then looked up by its configured name. The test makes a new project and adds a PROFIBUS
 * communication DTM from the catalog. It checks the modified flag and the ProjectChanged count,
 * then saves, closes and reopens the project and compares the child's system tag.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Dtms.ProfibusCP5614;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.Tool;
using Xunit;

namespace Dtms.Tests
{
    public class ToolMediatorFdtTests
    {
        /// <summary>
        /// The FDT tool of the tool mediator keeps the DTM tree of a project: a new project takes a bus master from the
        /// DTM catalog, which marks the tool's project modified; saved into its file, closed and opened again, the
        /// master is in the tree again and the project is not modified.
        /// </summary>
        [Fact]
        public void TheFdtToolSavesAndOpensTheDtmTreeOfAProject()
        {
            // A GUID-named temp folder keeps runs apart; it holds both the config and the project
            // file.
            string folder = Path.Combine(Path.GetTempPath(), "FdtTool" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string config = Path.Combine(folder, "Program.exe.config");
            // The tool's Name here is the key GetComponent uses below.
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Name=\"OutputWindow\" Type=\"Dtms.Tests.LogsComponent, Dtms.Tests\" LoadOnDemand=\"false\" />"
                + "<Component Name=\"FdtMediator\" Type=\"Syritia.Fdt.Mediator.FdtMediatorComponent, Syritia.Fdt.Mediator\" LoadOnDemand=\"false\" />"
                + "<Component Name=\"BelneVel.ToolMediator.ToolMediatorFdt\" Type=\"BelneVel.ToolMediator.ToolMediatorFdt, BelneVel.ToolMediator\" LoadOnDemand=\"false\" />"
                + "</Syritia.SyritiaComponentFramework.Components></configuration>");
            using (var framework = new SyritiaComponentFramework(config, null))
            {
                framework.Init();
                var tool = (ITool)framework.GetComponent("BelneVel.ToolMediator.ToolMediatorFdt");
                var container = framework.GetService<ISyritiaFdtContainer>();
                framework.GetService<IFdtMediator2>().SilentUpdateCatalog(true);
                string file = Path.Combine(folder, "Cell.fdt");
                // Counts ProjectChanged events; the single added child must raise exactly one.
                int changes = 0;
                tool.ProjectChanged += (s, e) => changes++;

                // A new project starts unmodified.
                tool.NewProject(file);
                Assert.False(tool.IsProjectModified);
                // The catalog entry is matched by a class id equal to the DTM class's GUID string,
                // and Single throws unless exactly one matches. The clone, not the catalog entry,
                // goes into the project.
                var master = (IDtmProxy)container.DtmCatalog.DtmTypes.Single(t => t.ClassId == typeof(ProfibusCommunicationDtm).GUID.ToString()).Clone();
                Assert.True(container.AddChild(container.Project, master));
                Assert.True(tool.IsProjectModified);
                Assert.Equal(1, changes);

                // With null, the save goes to the file given to NewProject, as the File.Exists
                // check below shows.
                Assert.True(tool.SaveProject(null));
                Assert.True(File.Exists(file));
                tool.CloseProject();
                Assert.True(tool.OpenProject(file));
                // An equal SystemTag shows the reopened child is the master that was saved.
                Assert.Equal(master.SystemTag, Assert.Single(container.Project.Children).SystemTag);
                // Opening a saved project leaves it unmodified.
                Assert.False(tool.IsProjectModified);
                // Closing before the delete releases the project file.
                tool.CloseProject();
            }

            Directory.Delete(folder, true);
        }
    }
}
