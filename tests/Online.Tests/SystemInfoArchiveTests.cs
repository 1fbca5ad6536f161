using System;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.SystemInfo.Dialogs;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// The archive of a controller's system state (058's ArchiveDialog): the archive file's name
    /// made from the dialog's template and the controller's device info.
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
    }
}
