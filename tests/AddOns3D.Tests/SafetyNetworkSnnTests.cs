/*
 * Checks the communication-parameters editor's decimal input for the safety network number's date.
 * The editor is built with Moq services that return mocks for anything not set up, and is pointed
 * at one controller. A day count typed in Decimal mode must reach the service as a date string.
 * When the service raises its change event with validated date and time, the editor must show the
 * day count again and the time as a millisecond count.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.Contracts.Validation;
using LanviTix.SafetyConfiguration.UI.CommunicationParameters;
using LanviTix.SafetyConfiguration.UI.Overview;
using Moq;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The safety configuration UI's communication parameters (049): the safety network number's date may be entered as
    /// a day count since 1972-01-01, and the service keeps it as a date.
    /// </summary>
    public class SafetyNetworkSnnTests
    {
        /// <summary>
        /// One controller id is used for every lookup and call, so the services' setups and
        /// verifies match it.
        /// </summary>
        private const string Controller = "/Cell/KRC1";

        [Fact]
        public void ADayCountEnteredInDecimalIsStoredAsADateAndShownAgainAsTheCount()
        {
            // DefaultValue.Mock makes members that are not set up return mocks rather than null,
            // so the view model's other calls do not fail.
            var network = new Mock<ISafetyNetworkAppService> { DefaultValue = DefaultValue.Mock };
            network.Setup(n => n.GetSafetyNetworkDto(Controller)).Returns(Mock.Of<ISafetyPeripherySafetyNetworkDto>(d => d.SnnDate == "2020-01-01" && d.SnnTime == "00:00:01.500"));
            var editor = new CommunicationParameterPropertyEditorViewModel(Mock.Of<IOverviewViewModel>(), Mock.Of<IApplication>(),
                new Mock<ISafetyIdsAppService> { DefaultValue = DefaultValue.Mock }.Object, network.Object,
                new Mock<ICipSafetyAppService> { DefaultValue = DefaultValue.Mock }.Object, Mock.Of<IDeviceControllerTracker>());
            // Selecting the designator ties the editor to this controller id.
            editor.SetActiveObjects(Mock.Of<ICommunicationParametersDesignator>(d => d.ControllerId == Controller), null);

            editor.SnnInputMethod = SafetyNetworkSnnInputMethod.Decimal;
            editor.SafetyNetworkSnnDate = "10";
            // A count of 10 becomes a date ten days after the day count's start, which is the
            // string verified here.
            network.Verify(n => n.SetSafetyNetworkSnnDate("1972-01-11", Controller));

            // The service reports the stored date and time back, as it does after each change.
            var validation = Mock.Of<ISafetyNetworkDataValidationInfo>(v =>
                v.SnnDateValidation == Mock.Of<IValidationResult<string>>(r => r.IsValid && r.ValidatedValue == "1972-01-11")
                && v.SnnTimeValidation == Mock.Of<IValidationResult<string>>(r => r.IsValid && r.ValidatedValue == "00:00:01.500"));
            // The event carries the DTO and the validation results, and the editor takes its shown
            // values from them.
            network.Raise(n => n.SafetyNetworkSnnChanged += null, network.Object.GetSafetyNetworkDto(Controller), new PeripheryDataEventArgs(Controller, validation));
            Assert.Equal("10", editor.SafetyNetworkSnnDate);
            // 1 second plus 500 milliseconds gives the 1500 shown.
            Assert.Equal("1500", editor.SafetyNetworkSnnTime);
        }
    }
}
