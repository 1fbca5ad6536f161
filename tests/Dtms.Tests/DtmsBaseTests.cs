using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Base.Notifiers;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.DTMInformationSchema;
using BelneVel.Dtms.Common.Xml.DTMInitSchema;
using BelneVel.Dtms.Common.Xml.DTMSystemTagListSchema;
using BelneVel.Dtms.ProfibusCP5614;
using BelneVel.Dtms.Profinet;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyTableEditor.ViewModel.Topology;
using Jigfdt.Fdt100;
using Moq;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// The shared DTM base (104): the parameter access of a DTM in its frame, the event separator, and the view models
    /// of its user interface.
    /// </summary>
    public class DtmsBaseTests
    {
        /// <summary>
        /// The frame's steps: the DTM gets its environment, then is initialised with the first device type of its own
        /// information document.
        /// </summary>
        private static T CreateDtm<T>(T dtm, Mock<IFdtContainer> frame, string systemTag) where T : IDtm, IDtmInformation
        {
            frame.As<IDtmEvents>();
            frame.Setup(f => f.LockDataSet(It.IsAny<string>())).Returns(true);
            frame.Setup(f => f.UnlockDataSet(It.IsAny<string>())).Returns(true);
            Assert.True(dtm.Environment(systemTag, frame.Object));
            var information = DTMInformationRoot.Parse(dtm.GetInformation());
            var init = new DTMInitRoot { fdt_DtmDeviceType = information.DtmInfo.DtmDeviceTypes[0].fdt_DtmDeviceType[0] };
            Assert.True(dtm.InitNew(init.ToString()));
            return dtm;
        }

        /// <summary>
        /// The frame refuses the data set because another user holds it, and that user unlocks it right after the
        /// refusal: the wait for parameter access sees this unlock and asks again, and so gets the access.
        /// </summary>
        [Fact]
        public void AnUnlockRightAfterARefusedLockEndsTheWaitForParameterAccess()
        {
            var frame = new Mock<IFdtContainer>();
            var dtm = CreateDtm(new StaticProfibusDeviceDtm(), frame, "Slave1");
            int refusals = 1;
            frame.Setup(f => f.LockDataSet("Slave1")).Returns(() =>
            {
                if (refusals == 0)
                {
                    return true;
                }
                refusals--;
                ((IFdtEvents)dtm).OnLockDataSet("Slave1", "Other");
                ((IFdtEvents)dtm).OnUnlockDataSet("Slave1", "Other");
                return false;
            });

            var wait = Task.Run(() => dtm.WaitForParameterAccess());
            bool granted = wait.Wait(TimeSpan.FromSeconds(10));
            if (!granted)
            {
                // Wakes the waiting thread, so it does not outlive the test.
                ((IFdtEvents)dtm).OnLockDataSet("Slave1", "Other");
                ((IFdtEvents)dtm).OnUnlockDataSet("Slave1", "Other");
            }

            Assert.True(granted);
        }

        /// <summary>
        /// Two events handed to the separator while its thread still runs the handler of a first one are both run
        /// afterwards, each with its own sender, in the order they came.
        /// </summary>
        [Fact]
        public void EventsHandedOverWhileAHandlerRunsAreAllRunInTheirOrder()
        {
            var separator = new EventSeparator(new DtmMessageNotifier(null));
            var running = new ManualResetEventSlim();
            var proceed = new ManualResetEventSlim();
            var finished = new CountdownEvent(3);
            var senders = new List<object>();
            Action<object, EventArgs> handler = (sender, e) =>
            {
                lock (senders)
                {
                    senders.Add(sender);
                }
                if ("first".Equals(sender))
                {
                    running.Set();
                    proceed.Wait();
                }
                finished.Signal();
            };

            separator.Invoke(handler, "first", EventArgs.Empty);
            Assert.True(running.Wait(TimeSpan.FromSeconds(10)));
            separator.Invoke(handler, "second", EventArgs.Empty);
            separator.Invoke(handler, "third", EventArgs.Empty);
            proceed.Set();

            Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(new object[] { "first", "second", "third" }, senders);
            separator.Close();
        }

        /// <summary>
        /// A slot built with a module holds the module it was built with, so it starts unmodified.
        /// </summary>
        [Fact]
        public void ASlotBuiltWithAModuleStartsUnmodified()
        {
            var module = new ModuleDescriptionViewModel("M1", "Module 1");
            var slot = new SlotDescription(null, 1, "1", module, new[] { "M1" });

            Assert.Same(module, slot.Module);
            Assert.False(slot.Modified);
        }

        /// <summary>
        /// Removing a device from the topology catalog of a controller's editor reports the removal once.
        /// </summary>
        [Fact]
        public void ADeviceRemovedFromTheTopologyCatalogIsReportedOnce()
        {
            var frame = new Mock<IFdtContainer>();
            frame.Setup(f => f.GetChildNodes(It.IsAny<string>(), It.IsAny<string>())).Returns(new DTMSystemTagListRoot().ToString());
            var controller = CreateDtm(new ProfinetCommunicationDtm(), frame, "Controller");
            controller.ControllerType = "KR C4";
            var catalog = new TopologyTableEditorViewModel(controller, new ProfinetTopologyServices()).DevicesCatalog;
            var device = catalog.CreateVirtualDevice();
            var removed = new List<IDeviceViewModel<IDevicePortViewModel>>();
            catalog.DeviceRemoved += (sender, d) => removed.Add(d);

            catalog.RemoveConfiguredDevice(device);

            Assert.Same(device, Assert.Single(removed));
            Assert.DoesNotContain(device, catalog.AllAvailableDevices);
        }
    }
}
