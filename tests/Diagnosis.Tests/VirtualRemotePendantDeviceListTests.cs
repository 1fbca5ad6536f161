using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using BelneVel.Common.Tracing;
using BelneVel.Vrp.Base;
using BelneVel.Vrp.DeviceSelection;
using BelneVel.Vrp.KcpControl;
using BelneVel.Vrp.Repository;
using Syritia.Components;
using Xunit;

namespace Diagnosis.Tests
{
    public class VirtualRemotePendantDeviceListTests
    {
        /// <summary>
        /// The device repository component of the Virtual Remote Pendant reads the controllers of its configuration
        /// section (address, group, name). Its repository is not built here: each device asks its info through the
        /// online facade at once, which fails under Mono, and the failure is posted by the Dispatcher.BeginInvoke
        /// form Mono's WindowsBase does not implement.
        /// </summary>
        [Fact]
        public void TheDeviceRepositoryComponentReadsTheDevicesOfItsConfiguration()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Vrp" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string config = Path.Combine(folder, "VirtualRemotePendant.exe.config");
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" />"
                + "<section name=\"BelneVel.Vrp.Devices\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Name=\"BelneVel.Vrp.Repository.DeviceRepositoryViewModel\" Type=\"BelneVel.Vrp.Repository.DeviceRepositoryViewModel, VirtualRemotePendant\" LoadOnDemand=\"false\" />"
                + "</Syritia.SyritiaComponentFramework.Components>"
                + "<BelneVel.Vrp.Devices type=\"BelneVel.Vrp.Repository.DeviceEntryConfiguration, VirtualRemotePendant\">"
                + "<Device Address=\"127.0.0.1\" Group=\"Cell 1\" DeviceName=\"Robot1\" />"
                + "<Device Address=\"::1\" Group=\"Cell 1\" DeviceName=\"Robot2\" />"
                + "</BelneVel.Vrp.Devices></configuration>");
            try
            {
                using (var framework = new SyritiaComponentFramework(config, null))
                {
                    framework.Init();
                    var viewModel = (DeviceRepositoryViewModel)framework.GetComponent("BelneVel.Vrp.Repository.DeviceRepositoryViewModel");
                    var devices = ((IEnumerable<DeviceEntryConfiguration>)viewModel.ConfigurationService.ReadConfiguration(DeviceRepositoryViewModel.DevicesSectionName)).ToArray();
                    Assert.Equal(new[] { "127.0.0.1", "::1" }, devices.Select(d => d.BaseAddressString));
                    Assert.Equal(new[] { "Robot1", "Robot2" }, devices.Select(d => d.DeviceName));
                    Assert.All(devices, d => Assert.Equal("Cell 1", d.GroupName));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Controller selection by IP entry: a typed address is taken at once and may be added, a number that is no
        /// address is refused with its message, and clearing the entry leaves nothing to add.
        /// </summary>
        [Fact]
        public void AControllerIsChosenByTypingItsAddress()
        {
            var viewModel = new DeviceSelectionViewModel { SelectionMode = DeviceSelectionMode.Manual };

            viewModel.ManualAddressInput = "127.0.0.1";
            Assert.Equal(AddressInputState.Valid, viewModel.ManualAddressInputState);
            Assert.True(viewModel.CanAddDevice);
            Assert.Equal(string.Empty, viewModel.InputMessageResourceKey);

            viewModel.ManualAddressInput = "300.1.2.3";
            Assert.Equal(AddressInputState.Invalid, viewModel.ManualAddressInputState);
            Assert.False(viewModel.CanAddDevice);
            Assert.Equal("InputMessageInvalid", viewModel.InputMessageResourceKey);

            viewModel.ManualAddressInput = string.Empty;
            Assert.Equal(AddressInputState.Empty, viewModel.ManualAddressInputState);
            Assert.False(viewModel.CanAddDevice);
        }

        /// <summary>
        /// A connect request to a controller goes to the pendant control library, which exists on Windows only: here
        /// it ends in the request's failure event for that controller.
        /// </summary>
        [Fact]
        public void AConnectWithoutThePendantControlLibraryEndsInItsFailureEvent()
        {
            var client = new KcpControlClient(TraceSourceFactory.GetSource(PredefinedTraceSource.Application));
            var events = new List<KcpControlEventArgs>();
            client.KcpControlEvent += (s, e) => events.Add(e);

            client.Connect(IPAddress.Loopback, new Version(8, 7));

            KcpControlEventArgs failure = Assert.Single(events);
            Assert.Equal(KcpControlEventType.ConnectFailed, failure.EventType);
            Assert.Equal(IPAddress.Loopback, failure.Address);
        }

        /// <summary>
        /// The RDP password encryption takes a 256-bit AES key without an initialization vector and gives the
        /// password back.
        /// </summary>
        [Fact]
        public void APasswordEncryptedWithA256BitKeyDecryptsAgain()
        {
            var key = new byte[32];
            new Random(7).NextBytes(key);
            using (var encryption = new SimpleStringEncryption(key))
            {
                Assert.Equal("pass word", encryption.DecryptStringBase64(encryption.EncryptStringBase64("pass word")));
            }
        }
    }
}
