/*
 * A registry of inline form elements keyed by id, with a state provider, attachment of UI
 * updaters, and typed getting and setting of values.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration
{
    public interface IIlfElementRepository
    {
        IElementStateProvider StateProvider { get; set; }

        /// <summary>
        /// The first element is a separate parameter, so at least one element must be passed.
        /// AttachUiUpdater likewise requires at least one element id.
        /// </summary>
        void AddElements(
            IInlineFormElement element,
            params IInlineFormElement[] elements);

        void AddElement(IInlineFormElement element, string id);

        void AttachUiUpdater(IUiUpdater uiUpdater, string elementId,
            params string[] elementIds);

        void Clear();

        void DetachUiUpdater(IUiUpdater provider);

        T GetElement<T>(string id)
            where T : class, IInlineFormElement;

        void RemoveElement(string id);

        void SetElementValue<T>(string id, T value);
    }
}
