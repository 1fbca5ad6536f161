/*
 * View model for the code completion options page, exposing four boolean settings. The constructor
 * sets only the page title. The Option properties stay null until InitializeParameters creates
 * them from CurrentOptions. Each option's change callback writes the new value back into
 * CurrentOptions. It then publishes the whole CurrentOptions object through OptionsChangedEvent,
 * so listeners get a full snapshot after every single toggle.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using BelneVel.CoreUtil;
using BelneVel.Editors;
using BelneVel.Editors.Common;
using BelneVel.Debugging;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    public class CodeCompletionOptionsPageViewModel:OptionsPageViewModel, INotifyable
    {

        public Option<bool> SmartFiltering { get; set; }
        public Option<bool> UseCodeCompletion { get; set; }
        public Option<bool> UseEnterToComplete { get; set; }
        public Option<bool> UseSpaceToComplete { get; set; }

        public CodeCompletionOptionsPageViewModel()
        {
            OptionsTitle = BelneVel.Editors.Properties.Resources.CodeCompletionOptionsPageTitle;
        }

        /// <summary>
        /// CurrentOptions must already be available, since each option is seeded from its current
        /// value there. Each Option receives that value, a description and a name resource string,
        /// this view model and a change callback.
        /// </summary>
        public override void InitializeParameters()
        {
            UseCodeCompletion = new Option<bool>(
                CurrentOptions.UseCodeCompletion,
                BelneVel.Editors.Properties.Resources.UseCodeCompletionDescription,
                BelneVel.Editors.Properties.Resources.UseCodeCompletion,
                this, x =>
                {
                    // Writing back before publishing makes the published snapshot already hold the
                    // new value.
                    CurrentOptions.UseCodeCompletion = x.NewValue;

                    //update
                    OptionsChangedEvent.Publish(CurrentOptions);
                });

            // Follows the same pattern as UseCodeCompletion: seed from CurrentOptions, then write
            // back and publish on change.
            SmartFiltering = new Option<bool>(
                CurrentOptions.SmartFiltering,
                BelneVel.Editors.Properties.Resources.SmartFilteringDescription,
                BelneVel.Editors.Properties.Resources.SmartFiltering,
                this, x =>
                {
                    CurrentOptions.SmartFiltering = x.NewValue;

                    //update
                    OptionsChangedEvent.Publish(CurrentOptions);
                });

            // Space and Enter completion are stored as separate flags, so one can be changed
            // without changing the other.
            UseSpaceToComplete = new Option<bool>(
                CurrentOptions.UseSpaceToComplete,
                BelneVel.Editors.Properties.Resources.UseSpaceToCompleteDescription,
                BelneVel.Editors.Properties.Resources.UseSpaceToComplete,
                this, x =>
                {
                    CurrentOptions.UseSpaceToComplete = x.NewValue;

                    //update
                    OptionsChangedEvent.Publish(CurrentOptions);
                });

            // This is the last option created. If a setting is added here, it needs its own
            // property, its own callback and a matching member on CurrentOptions.
            UseEnterToComplete = new Option<bool>(
                CurrentOptions.UseEnterToComplete,
                BelneVel.Editors.Properties.Resources.UseEnterToCompleteDescription,
                BelneVel.Editors.Properties.Resources.UseEnterToComplete,
                this, x =>
                {
                    CurrentOptions.UseEnterToComplete = x.NewValue;

                    //update
                    OptionsChangedEvent.Publish(CurrentOptions);
                });
       }
    }
}
