/*
 * Hooks that an injector offers for the user key bar, each taking the same InjectionParameters.
 * Two run around inserting an inline form and one handles key events. The others create keys,
 * choose providers, and report or change the selected keys.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.Common.Injection;

namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts.Interfaces
{
    public interface IEasyTeachUserKeyBarInjector
    {
        List<EasyTeachTechnologyUserKey> CreateKey3(InjectionParameters parameters);

        List<Provider> GetSelectedInlineFormProvider(InjectionParameters parameters);

        void BeforeOnInsertInlineForm(InjectionParameters parameters);

        void AfterOnInsertInlineForm(InjectionParameters parameters);

        void OnKeyEventPackBar(InjectionParameters parameters);

        List<KeyValuePair<string, bool>> ShouldChangeSelectedKeys(InjectionParameters parameters);

        List<KeyValuePair<string, EasyTeachTechnologyUserKey>> ChangeSelectedKeys(InjectionParameters parameters);

        /// <summary>
        /// Returns a sequence of answers rather than a single bool.
        /// </summary>
        IEnumerable<bool> IsCurrentMovementTypeAllowed(InjectionParameters parameters);
    }
}
