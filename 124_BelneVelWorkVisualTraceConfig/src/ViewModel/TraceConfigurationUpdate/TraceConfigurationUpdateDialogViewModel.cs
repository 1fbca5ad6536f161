/*
 * Holds the header texts, the dialog type and a list of update areas for a trace configuration
 * update dialog, and builds those areas from update instructions. UpdateDialogLoadMessageProvider
 * sorts the instructions by their runtime type. It hands the feature-trigger instructions to a
 * shared helper. It groups the channel-detail instructions into a Features area with one entry per
 * module and one message per id range to remove. The view model only stores values and raises
 * change notifications; the areas are filled in from outside.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using BelneVel.Common.ViewModel;
using BelneVel.WorkVisual.Trace.Config.Properties;

using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate
{

    /// <summary>
    /// The trace configuration update dialog view model.
    /// </summary>
    public class TraceConfigurationUpdateDialogViewModel : PropertyChangedNotifier
    {

        #region Fields

        private string headerCaption;

        private string headerTitle;

        private string title;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceConfigurationUpdateDialogViewModel"/> class.
        /// </summary>
        /// <param name="updateDialogType">
        /// The update Dialog Type.
        /// </param>
        public TraceConfigurationUpdateDialogViewModel(UpdateDialogType updateDialogType)
        {
            // The dialog type has a public setter, so it can still be changed after construction.
            UpdateDialogType = updateDialogType;

            // The collection is created empty and its setter is private, so bound views keep the
            // same instance; callers add areas to it rather than replace it.
            UpdateAreas = new ObservableCollection<UpdateAreaAdapter>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the HeaderCaption.
        /// </summary>
        public string HeaderCaption
        {
            get
            {
                return headerCaption;
            }

            set
            {
                // String equality is by value, so assigning the same text again returns here and
                // raises no PropertyChanged event.
                if (headerCaption == value)
                {
                    return;
                }

                headerCaption = value;
                FirePropertyChanged(() => HeaderCaption);
            }
        }

        /// <summary>
        /// Gets or sets the HeaderTitle.
        /// </summary>
        public string HeaderTitle
        {
            get
            {
                return headerTitle;
            }

            set
            {
                if (headerTitle == value)
                {
                    return;
                }

                headerTitle = value;
                FirePropertyChanged(() => HeaderTitle);
            }
        }

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                if (title == value)
                {
                    return;
                }

                title = value;
                FirePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Gets the UpdateAreas.
        /// </summary>
        public ObservableCollection<UpdateAreaAdapter> UpdateAreas { get; private set; }

        /// <summary>
        /// Gets or sets the update dialog type.
        /// </summary>
        public UpdateDialogType UpdateDialogType { get; set; }

        #endregion
    }


    /// <summary>
    /// The update dialog load message provider.
    /// </summary>
    public class UpdateDialogLoadMessageProvider : IUpdateDialogMessageProvider
    {

        #region Public Methods and Operators

        /// <summary>
        /// Gets the list of update messages.
        /// </summary>
        /// <param name="traceConfigUpdateInstructions">
        /// The trace Config Update Instructions.
        /// </param>
        /// <returns>
        /// The list of update areas
        /// </returns>
        public System.Collections.Generic.IEnumerable<UpdateAreaAdapter> GetUpdateAreas(System.Collections.Generic.IList<DataContracts.TraceConfigUpdateInstruction> traceConfigUpdateInstructions)
        {
            // The method is an iterator, so this filtering and both yields only run when the
            // result is enumerated.
            var triggerAdapters = traceConfigUpdateInstructions.OfType<DataContracts.TraceConfigUpdateInstructionFeatureTriggerAdapter>();

            var channelDetails = traceConfigUpdateInstructions.OfType<DataContracts.TraceConfigUpdateInstructionChannelDetails>();

            // Exactly two areas are yielded, triggers first and then features. The Features area
            // is produced even when there are no channel-detail instructions; it then has no
            // modules.
            yield return UpdateDialogMessageProviderHelper.GetTriggerMessages(triggerAdapters);
            yield return GetFeatureMessages(channelDetails);
        }

        private static UpdateAreaAdapter GetFeatureMessages(System.Collections.Generic.IEnumerable<DataContracts.TraceConfigUpdateInstructionChannelDetails> updateInstructionChannelDetails)
        {
            var updateAreaAdapter = new UpdateAreaAdapter(UpdateAreaType.Features);

            foreach (var instructionChannelDetail in updateInstructionChannelDetails)
            {
                // An instruction with a null or empty IdsToRemove is skipped, so it neither
                // creates a module entry nor adds messages.
                if (instructionChannelDetail.IdsToRemove == null || !instructionChannelDetail.IdsToRemove.Any())
                {
                    continue;
                }

                // Several instructions can name the same module. Once a module entry has been
                // found or created here, their messages collect under that single entry; the match
                // is a case-sensitive Equals on the name.
                var nextGenDriveModule = updateAreaAdapter.UpdateModules.FirstOrDefault(uf => uf.DisplayName.Equals(instructionChannelDetail.ModuleName));

                if (nextGenDriveModule == null)
                {
                    nextGenDriveModule = new Adapters.Features.ModuleUpdateAdapter(instructionChannelDetail.ModuleName);
                    updateAreaAdapter.UpdateModules.Add(nextGenDriveModule);
                }

                // Each string the helper returns becomes its own feature entry below, so one
                // instruction can add several messages.
                var stringRanges = UpdateDialogMessageProviderHelper.BuildRangeFromListOfIds(instructionChannelDetail.IdsToRemove);

                foreach (string stringRange in stringRanges)
                {
                    // Puts the channel label from Resources and the range text together, separated
                    // by one space.
                    var message =
                        string.Format(
                            "{0} {1}",
                            Resources.UpdateDialogChannel,
                            stringRange);

                    // Every message from one instruction carries that instruction's type and its
                    // reason, which the helper turns into display text.
                    nextGenDriveModule.UpdateFeatures.Add(
                        new Adapters.Features.FeatureUpdateAdapter(
                            message,
                            instructionChannelDetail.UpdateInstructionType)
                        {
                            Reason =
                                UpdateDialogMessageProviderHelper.GetMessageForUpdateInstructionReason(
                                    instructionChannelDetail.Reason)
                        });
                }
            }

            // Only features whose type is Remove are counted across all modules, so this can be
            // lower than the total number of features added.
            updateAreaAdapter.RemoveCount = UpdateDialogMessageProviderHelper.GetUpdateFeaturesCount(
                updateAreaAdapter.UpdateModules,
                DataContracts.UpdateInstructionType.Remove);

            return updateAreaAdapter;
        }

        #endregion
    }
}
