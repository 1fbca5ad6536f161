/*
 * Extends the data model factory with a check of whether a controller can hold a safety
 * configuration, plus creators for the view model, its main view control and a plausibility engine
 * builder for a given revision. The view-model creator takes such a builder and two message
 * loggers as parameters.
 */
using System.Windows.Controls;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public interface IDataModelFactoryWorkVisual : BelneVel.SafetyConfig.ViewModel.Interfaces.IDataModelFactory
    {
        bool CanContainSafetyConfig(IDeviceController deviceController);

        ISafetyConfigWorkVisualVM CreateWorkVisualViewModel(uint revision, IMessageLogger safetyConfigCommonMessageLog, IMessageLogger safetyConfigWorkVisualMessageLog, ISafetyPlausibilityEngineBuilder safetyPlausibilityEngineBuilder);
        UserControl CreateMainViewControl(ISafetyConfigWorkVisualVM viewModel);
        ISafetyPlausibilityEngineBuilder CreateSafetyPlausibilityEngineBuilder(uint revision);
    }
}
