using System;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.SystemInfo.Dialogs;
using BelneVel.KrcOnline.SystemInfo.ViewModel;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// The system info of a controller (058): the archive file's name made from the archive dialog's
    /// template and the controller's device info, and the controller's line of the system info editor.
    /// </summary>
    public class SystemInfoArchiveTests
    {
        [Fact]
        public void ArchiveNameTakesTheControllersDeviceInfo()
        {
            var device = new FullDeviceInfo("krc1", "KR 16", "cell1", "Cell A", Guid.NewGuid(), "Project", string.Empty)
            {
                BaseAddress = "127.0.0.1",
                Serialnumber = "4711",
            };

            Assert.Equal("Cell A_KR 16_4711_127.0.0.1", new ArchiveNameFormatter("{cell}_{robotname}_{serialnumber}_{address}").Format(device));

            // Without a template the dialog's default format of the resources is used.
            Assert.Equal("yyyy-MM-dd_HH_mm_ss", new ArchiveNameFormatter(null).Template);
        }

        /// <summary>
        /// A controller's line of the system info editor takes its state from the controller's variables as the
        /// monitoring delivers them (operation mode, the robot and submit interpreters' states, the selected
        /// program); a controller gone offline shows the unknown state. (The values come over 060's data access,
        /// whose net.tcp binding set-up fails under Mono; the test hands them over.)
        /// </summary>
        [Fact]
        public void TheControllersLineShowsItsStateFromItsVariables()
        {
            var line = new BelneVel.KrcOnline.SystemInfo.ViewModel.ControllerSystemInfoLine(null, new FullDeviceInfo("krc1", "KR 16", "cell1", "Cell A", Guid.NewGuid(), "Project", string.Empty));
            var state = line.ControllerState;
            Assert.Equal("?", state.OperationModeString);

            state.Update(new System.Collections.Generic.List<BelneVel.Contracts.DataAccess.DataValue>
            {
                Value("$MODE_OP", "#T1"), Value("$PRO_STATE1", "#P_ACTIVE"), Value("$PRO_STATE0", "#P_RESET"), Value("$PRO_NAME1[]", "Main"),
            });

            Assert.Equal("T1", state.OperationModeString);
            Assert.Equal(KrcEnumTypes.ProgramState.P_ACTIVE, state.RobotInterpreterInfo.State);
            Assert.Equal(KrcEnumTypes.ProgramState.P_RESET, state.SubmitInterpreterInfo.State);
            Assert.Equal("Main", state.CurrentProgram);

            state.IsOnline = false;
            Assert.Equal("?", state.OperationModeString);
            Assert.Equal(KrcEnumTypes.ProgramState.Unknown, state.RobotInterpreterInfo.State);
            Assert.Equal(string.Empty, state.CurrentProgram);
        }

        private static BelneVel.Contracts.DataAccess.DataValue Value(string name, object value) =>
            new BelneVel.Contracts.DataAccess.DataValue
            {
                Identifier = new BelneVel.Contracts.DataAccess.DataIdentifier(name),
                Values = new[] { new BelneVel.Contracts.DataAccess.TimestampedValue(value) },
            };
    }
}
