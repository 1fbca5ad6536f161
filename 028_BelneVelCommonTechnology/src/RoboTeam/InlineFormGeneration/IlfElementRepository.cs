/*
 * Keeps a form's inline-form elements by id and changes their visibility when attached UI updaters
 * raise UiUpdated. Elements live in one dictionary, where adding under an id that is already
 * stored replaces the entry instead of throwing. A second map holds, for each attached updater,
 * the element ids it governs. OnUiUpdated looks up the stored elements only when an event arrives,
 * so elements may be added before or after their updater is attached. SetElementValue chooses how
 * to write a value from the element's runtime type.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer;
    using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
    using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
    using BelneVel.Common.Technology.AbstractionLayer.UiManagement;

    /// <summary>
    /// The ilf element repository.
    /// </summary>
    public class IlfElementRepository : IIlfElementRepository
    {
        /// <summary>
        /// The elements by id.
        /// </summary>
        private readonly Dictionary<string, IInlineFormElement> elementsById =
            new Dictionary<string, IInlineFormElement>();

        /// <summary>
        /// The visibility providers.
        /// </summary>
        private readonly Dictionary<IUiUpdater, List<string>> visibilityProviders =
            new Dictionary<IUiUpdater, List<string>>();

        /// <summary>
        /// Gets or sets the state provider.
        /// </summary>
        public IElementStateProvider StateProvider { get; set; }

        /// <inheritdoc />
        public void AddElements(IInlineFormElement element, params IInlineFormElement[] elements)
        {
            // An element whose Id is already stored replaces the old entry, so the last element
            // given for an id wins, also within one call.
            if (!this.CheckForPresence(element))
            {
                this.elementsById.Add(element.Id, element);
            }
            else
            {
                this.elementsById[element.Id] = element;
            }

            // elements is a params array; with no extra arguments it is empty and only the first
            // element is stored.
            foreach (var e in elements)
            {
                if (!this.CheckForPresence(e))
                {
                    this.elementsById.Add(e.Id, e);
                }
                else
                {
                    this.elementsById[e.Id] = e;
                }
            }
        }

        /// <inheritdoc />
        public void AddElement(IInlineFormElement element, string id)
        {
            // Presence is checked by the given id, under which the entry is stored; an existing
            // entry is replaced.
            if (!this.elementsById.ContainsKey(id))
            {
                this.elementsById.Add(id, element);
            }
            else
            {
                this.elementsById[id] = element;
            }
        }

        /// <inheritdoc />
        public void AttachUiUpdater(IUiUpdater uiUpdater, string elementId, params string[] elementIds)
        {
            // A null updater or an empty first id makes the call do nothing: no subscription and
            // no ids are recorded.
            if (uiUpdater == null || string.IsNullOrEmpty(elementId))
            {
                return;
            }

            // The repository subscribes only on the first attach of a given updater, so later
            // attaches only add ids and the handler runs once per event.
            if (!this.visibilityProviders.ContainsKey(uiUpdater))
            {
                this.visibilityProviders.Add(uiUpdater, new List<string>());
                uiUpdater.UiUpdated += this.OnUiUpdated;
            }

            // Ids are appended without a duplicate check, so an id listed twice is visited twice
            // by OnUiUpdated.
            this.AddElementToManagedElements(uiUpdater, elementId);

            foreach (var id in elementIds)
            {
                this.AddElementToManagedElements(uiUpdater, id);
            }
        }

        /// <inheritdoc />
        public void Clear()
        {
            // Only the elements are cleared; attached updaters and their id lists stay, so
            // elements added later under those ids are governed again.
            this.elementsById.Clear();
        }

        /// <inheritdoc />
        public void DetachUiUpdater(IUiUpdater provider)
        {
            // Once the entry is gone, OnUiUpdated ignores this updater's events, because it
            // returns when the sender is not in the map.
            if (this.visibilityProviders.ContainsKey(provider))
            {
                this.visibilityProviders.Remove(provider);
            }
        }

        /// <inheritdoc />
        public T GetElement<T>(string id) where T : class, IInlineFormElement
        {
            // A missing id and an element that is not of type T both give null.
            if (this.elementsById.ContainsKey(id))
            {
                return this.elementsById[id] as T;
            }

            return null;
        }

        /// <inheritdoc />
        public void RemoveElement(string id)
        {
            if (this.elementsById.ContainsKey(id))
            {
                this.elementsById.Remove(id);
            }
        }

        /// <inheritdoc />
        public void SetElementValue<T>(string id, T value)
        {
            // Order of dispatch: an IValueHolder<T> gets Value, an IlfLabel gets value.ToString()
            // as its text, a DummyInlineFormElement ignores the value, and any other type throws.
            // For example, SetElementValue<bool>("R2", true) on a label sets its text to "True".
            if (this.elementsById.ContainsKey(id))
            {
                var requestedElement = this.elementsById[id] as IValueHolder<T>;
                if (requestedElement != null)
                {
                    requestedElement.Value = value;
                    return;
                }

                var label = this.elementsById[id] as IlfLabel;
                if (label != null)
                {
                    label.Text = value.ToString();
                    return;
                }

                if (this.elementsById[id] is DummyInlineFormElement)
                {
                    return;
                }

                throw new InvalidOperationException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Requested Element was not of the type IValueHolder<{0}>",
                        typeof(T)));
            }

            // An unknown id throws here, while GetElement and RemoveElement accept it quietly.
            throw new InvalidOperationException(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "Requested Element {0} not found in element repository",
                    id));
        }

        /// <summary>
        /// The add element to managed elements.
        /// </summary>
        /// <param name="uiUpdater">
        /// The ui updater.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        private void AddElementToManagedElements(IUiUpdater uiUpdater, string id)
        {
            this.visibilityProviders[uiUpdater].Add(id);
        }

        /// <summary>
        /// The check for presence.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool CheckForPresence(IInlineFormElement element)
        {
            if (this.elementsById.ContainsKey(element.Id))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The on ui updated.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnUiUpdated(object sender, VisibilityChangedEventArgs e)
        {
            // Senders that are not an IUiUpdater, or that were never attached or have been
            // detached, are ignored.
            var visibilityChanger = sender as IUiUpdater;

            if (visibilityChanger == null)
            {
                return;
            }

            if (!this.visibilityProviders.ContainsKey(visibilityChanger))
            {
                return;
            }

            foreach (var providedElementId in this.visibilityProviders[visibilityChanger])
            {
                // Ids without a stored element are skipped, so an updater may govern ids that a
                // given form never added.
                if (this.elementsById.ContainsKey(providedElementId))
                {
                    var changableElement = this.elementsById[providedElementId];

                    // With null event args no element is changed.
                    if (e != null)
                    {
                        var g = changableElement as IInlineFormGroup;
                        // StateProvider must be set before an event reaches a group. A group it
                        // reports as visible has its parameter list closed before the new
                        // visibility is applied, whether the group is being shown or hidden.
                        if (g != null && this.StateProvider.IsVisible(g))
                        {
                            g.ParameterList.Close();
                        }

                        changableElement.IsVisible = e.Visible;
                    }
                }
            }
        }
    }
}
