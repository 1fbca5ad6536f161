using System;
using System.Collections.Generic;
using BelneVel.Diagnostics.PcapDump;
using BelneVel.OnlineServicesFacade;
using Xunit;

namespace Diagnosis.Tests
{
    /// <summary>
    /// The PCAP dump wizard's import filter (064): its pages are WPF, so its first page is followed through the
    /// capture view model the filter creates, against a controller at 127.0.0.1 without a sniffer service.
    /// </summary>
    public class PcapDumpWizardTests
    {
        [Fact]
        public void FirstPage_WithoutSnifferService_HandsTheFailureToTheWizard()
        {
            var caught = new List<Exception>();
            var model = new PcapDumpViewModel(new PortSnifferFacade("127.0.0.1"), null, PcapFilterProperties.ComDtmTypes.KCB, caught.Add, "Cell/KRC1", null);

            model.InitUiElements();

            Assert.Single(caught);
            Assert.Empty(model.Interfaces);
            Assert.False(model.IsRecording);
            Assert.False(model.StartCaptureCommand.CanExecute(null));
            Assert.False(model.SaveCaptureCommand.CanExecute(null));
            Assert.StartsWith("Cell_KRC1_", model.FullFileName);
            Assert.Contains(PcapFilterProperties.EtherTypes.Ethercat, model.EtherTypes);
        }
    }
}
