/*
 * These tests check several runtime tools one at a time: whether a tool command is offered, how
 * the config.dat tool reader picks an index, a feature flag category's three-state switch, the
 * kinematics selection filter, the watch tree, and a safety parameter read at its bit offset. Most
 * tests build their inputs in memory. The filter test needs an object store solution, so it works
 * in a temporary folder that it deletes in a finally block. The class has no fields.
 */
namespace Online.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServices;
    using BelneVel.RuntimeTools;
    using BelneVel.RuntimeTools.AdjustOffsetCommand;
    using BelneVel.CoreUtil.FeatureFlags;
    using BelneVel.RuntimeTools.ConfigDatViewer;
    using BelneVel.RuntimeTools.FeatureFlagDialog;
    using BelneVel.RuntimeTools.SafetyParameterViewer.SctlPara;
    using BelneVel.RuntimeTools.WatchEditor;
    using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
    using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Xunit;

    /// <summary>
    /// Runtime tools (031): the domain check every tool command goes through, and the config.dat
    /// viewer's reading of a controller's $config.dat.
    /// </summary>
    public class RuntimeToolsTests
    {
        [Fact]
        public void ToolCommandsStayHiddenOutsideTheCompanyDomain()
        {
            // The flag shows that asking for the command state does not run the command's action.
            bool executed = false;
            var command = new RuntimeToolsCommand("RuntimeTools.CheckMD5", () => executed = true, () => CommandStates.Enabled);

            // The Active Directory check confirms no company domain here, so the tool is not offered,
            // whatever its own state says.
            Assert.Equal(CommandStates.Invisible, command.GetCommandState(null));
            Assert.False(executed);
        }

        [Fact]
        public void ConfigDatViewerReadsTheToolOfItsIndex()
        {
            // Tool 10 sits beside tool 1, and its key also begins with "TOOL_DATA[1". Reading
            // index 1 must therefore match the whole bracket, not a prefix. The name comes from
            // TOOL_NAME[1,] without its quotes.
            const string configDat =
                "TOOL_DATA[1]={X 10.0,Y 0.0,Z 120.5,A 0.0,B 0.0,C 0.0}\r\n" +
                "TOOL_DATA[10]={X 1.0,Y 2.0,Z 3.0,A 0.0,B 0.0,C 0.0}\r\n" +
                "TOOL_TYPE[1]=#NONE\r\n" +
                "LOAD_DATA[1]={M 4.5,CM {X 0.0,Y 0.0,Z 60.0,A 0.0,B 0.0,C 0.0},J {X 0.0,Y 0.0,Z 0.0}}\r\n" +
                "TOOL_NAME[1,]=\"Gripper\"\r\n";

            var tool = new Tool(configDat, 1);

            Assert.Equal("Gripper", tool.Name);
            Assert.Equal("{X 10.0,Y 0.0,Z 120.5,A 0.0,B 0.0,C 0.0}", tool.Offset);
            Assert.Equal("#NONE", tool.Type);
            Assert.StartsWith("{M 4.5,", tool.LoadData);
            // Index 2 has no entries, so its name reads as an empty string.
            Assert.Equal(string.Empty, new Tool(configDat, 2).Name);
        }

        [Fact]
        public void FeatureFlagCategoryIsMixedUntilItSwitchesAllItsFlags()
        {
            var category = new FeatureFlagCategory("Merge");
            var onFlag = new FeatureFlag { Name = "MergeOnActiveController", Category = "Merge", IsActive = true };
            var offFlag = new FeatureFlag { Name = "MergeSafety", Category = "Merge", IsActive = false };
            category.FeatureFlags.Add(new FeatureFlagAdapter(onFlag, category));
            category.FeatureFlags.Add(new FeatureFlagAdapter(offFlag, category));
            var changed = new System.Collections.Generic.List<string>();
            category.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // One flag is on and one is off, so the category reports null, the mixed state.
            Assert.Null(category.IsActive);

            // The change goes through the adapter. With both flags now on, the category becomes
            // true and raises PropertyChanged for IsActive.
            category.FeatureFlags[1].IsActive = true;
            Assert.True(category.IsActive);
            Assert.Contains(nameof(FeatureFlagCategory.IsActive), changed);

            // The selector's third state switches every flag of the category off.
            category.IsActive = null;
            // The adapters write through to the FeatureFlag objects they wrap, so the original
            // flags are checked.
            Assert.False(onFlag.IsActive);
            Assert.False(offFlag.IsActive);
            Assert.False(category.IsActive);
        }

        [Fact]
        public void AdjustOffsetFilterThatIsNoPatternKeepsTheSelection()
        {
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            // A fresh folder name per run keeps repeated runs apart. The finally block removes it
            // even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), "AdjustOffset" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                IObjectStore store = new Syritia.Internal.ObjectStore.Model.ObjectStore();
                store.Solution.New(Path.Combine(folder, "Cell.wvs"));
                var machines = new[] { "KR_10", "KR_20" }.Select(name =>
                {
                    var machine = store.CreateDomainObject<IKinematicMachine>(name);
                    machine.DisplayName = name;
                    machine.GeometricStates.AddNew();
                    return machine;
                }).ToList();
                var model = new SelectKinematicsViewModel(machines);

                // "_1" occurs in KR_10 but not in KR_20, so the selection becomes true, false.
                model.FilterExpression = "_1";
                model.FilterCommand.Execute(null);
                Assert.Equal(new[] { true, false }, model.KinematicMachines.Select(m => m.IsActive));

                // An unbalanced parenthesis is no pattern: the filter leaves the selection as it is.
                model.FilterExpression = "KR_(1";
                model.FilterCommand.Execute(null);
                // The expected selection is the one left by the previous filter, so the bad
                // pattern neither clears nor re-filters it.
                Assert.Equal(new[] { true, false }, model.KinematicMachines.Select(m => m.IsActive));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WatchedItemExpandsIntoItsOwnMembers()
        {
            // The watched Version 1.2 under the name "version" forms the single root item.
            var model = new WatchViewModel("version", new Version(1, 2), typeof(Version));

            var root = Assert.Single(model.GetChildren(null).Cast<ATreeItem>());
            Assert.Equal("version", root.Name);

            // The root's children are the Version's own members, with their values as strings, so
            // Major reads "1" and Minor reads "2".
            var members = model.GetChildren(root).Cast<ATreeItem>().ToList();
            Assert.DoesNotContain(members, m => m.Name == "version");
            Assert.Equal("1", members.Single(m => m.Name == "Major").Value);
            Assert.Equal("2", members.Single(m => m.Name == "Minor").Value);
        }

        [Fact]
        public void SafetyParameterViewerReadsAnIntParameterAtItsByteOffset()
        {
            // A four-byte int at byte 8 of the device's parameter data holds 1000 (little-endian E8 03 00 00).
            var device = new BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara.Device
            {
                ParameterData = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 0xE8, 0x03, 0x00, 0x00, 9, 9 },
            };
            // Bit offset 64 is byte 8 (64 / 8), and 32 bits are four bytes. That is exactly where
            // E8 03 00 00 sits in the data above.
            var parameterStruct = new ParameterStruct { Label = "Speed", UniqueId = "Speed", Type = typeof(int), BitOffset = 64, BitLength = 32 };
            var parameter = new ParameterViewModel(new DeviceViewModel(null, device), new ParameterSRange(new Group("Limits"), parameterStruct, 0, 5000, 1, 250));

            Assert.Equal(64u, parameter.BitOffset);
            Assert.Equal(32u, parameter.BitLength);
            Assert.Equal(1000, parameter.Value);
            // The hex text lists the bytes in stored order, not the big-endian form 000003E8.
            Assert.Equal("E8 03 00 00", parameter.HexValue);
        }
    }
}
