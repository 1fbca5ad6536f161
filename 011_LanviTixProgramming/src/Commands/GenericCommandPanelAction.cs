using System;
using System.Collections.Generic;
using Caliburn.Micro;
using LanviTix.Programming.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{

    /// <summary>
    ///     Generic command panel action.
    /// </summary>
    public class GenericCommandPanelAction : ICommandPanelAction2
    {

        #region Private Fields

        /// <summary>
        /// Optional; when null, ApplyAction counts the apply as successful.
        /// </summary>
        private readonly Func<bool> apply;
        /// <summary>
        /// Optional; when null, CancelAction only marks the action finished and disposes the
        /// selected object.
        /// </summary>
        private readonly Action cancel;
        private bool canApply;
        private bool canCancel;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        ///     Creates a new instance of the <see cref="GenericCommandPanelAction" />-class. The Apply and Cancel buttons will
        ///     always be enabled.
        /// </summary>
        /// <param name="title">The title of the panel.</param>
        /// <param name="description">The description of the panel.</param>
        /// <param name="selectedObject">The selected object.</param>
        /// <exception cref="ArgumentException">
        ///     <paramref name="title" /> is <see langword="null" /> or <see cref="string.Empty" />.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="selectedObject" /> is <see langword="null" />.
        /// </exception>
        public GenericCommandPanelAction(string title, string description, object selectedObject) : this(title, description, selectedObject, null,
            null)
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="GenericCommandPanelAction" />-class. The Apply and Cancel buttons will
        ///     always be enabled.
        /// </summary>
        /// <param name="title">The title of the panel.</param>
        /// <param name="description">The description of the panel.</param>
        /// <param name="selectedObject">The selected object.</param>
        /// <param name="apply">The apply delegate.</param>
        /// <exception cref="ArgumentException">
        ///     <paramref name="title" /> is <see langword="null" /> or <see cref="string.Empty" />.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="selectedObject" /> is <see langword="null" />.
        /// </exception>
        public GenericCommandPanelAction(string title, string description, object selectedObject, Func<bool> apply) : this(title, description, selectedObject,
            apply, null)
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="GenericCommandPanelAction" />-class. The Apply and Cancel buttons will
        ///     always be enabled.
        /// </summary>
        /// <param name="title">The title of the panel.</param>
        /// <param name="description">The description of the panel.</param>
        /// <param name="selectedObject">The selected object.</param>
        /// <param name="apply">The apply delegate.</param>
        /// <param name="cancel">The cancel delegate.</param>
        /// <exception cref="ArgumentException">
        ///     <paramref name="title" /> is <see langword="null" /> or <see cref="string.Empty" />.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="selectedObject" /> is <see langword="null" />.
        /// </exception>
        public GenericCommandPanelAction(string title, string description, object selectedObject, Func<bool> apply, Action cancel)
        {
            // A null or empty title is rejected before the selected object is checked, so when
            // both are invalid an ArgumentException is thrown, not an ArgumentNullException.
            if (string.IsNullOrEmpty(title))
            {
                throw new ArgumentException("Value cannot be null or empty.", "title");
            }
            this.apply = apply;
            this.cancel = cancel;

            Title = title;
            Description = description;
            SelectedObject = selectedObject ?? throw new ArgumentNullException("selectedObject");
            ApplyButtonText = Resources.Apply;
            CancelButtonText = Resources.Cancel;
            // Going through the properties rather than the fields publishes an update request,
            // because both fields start false; the Caliburn IoC container must already be able to
            // resolve an event aggregator at construction time.
            CanApply = true;
            CanCancel = true;
        }

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public bool ApplyAction()
        {
            // A missing apply delegate counts as success. A false result leaves ActionFinished
            // unset, so the panel is not reported as finished.
            var result = apply?.Invoke() ?? true;
            if (result)
            {
                ActionFinished = true;
            }
            // The selected object is disposed only after a successful apply, so it must not be
            // reused after ApplyAction returns true.
            if (result && SelectedObject is IDisposable disposable)
            {
                disposable.Dispose();
            }
            return result;
        }

        /// <inheritdoc />
        public void CancelAction()
        {
            // The cancel delegate runs before the object is disposed, so it can still read the
            // selected object.
            cancel?.Invoke();
            ActionFinished = true;
            (SelectedObject as IDisposable)?.Dispose();
        }

        /// <inheritdoc />
        public void StartAction(EventHandler<ResultCompletionEventArgs> completed = null)
        {
            // This panel is driven only through ApplyAction and CancelAction; starting it this way
            // always throws.
            throw new NotSupportedException();
        }

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public string Title { get; }

        /// <inheritdoc />
        public string Description { get; }

        /// <inheritdoc />
        public string ApplyButtonText { get; set; }

        /// <inheritdoc />
        public string CancelButtonText { get; set; }

        /// <inheritdoc />
        public string AssociatedModelId => "GenericCommandPanelViewModel";

        /// <inheritdoc />
        public string AssociatedSiteId => null;

        /// <inheritdoc />
        public List<IProperty> ActionProperties => null;

        /// <inheritdoc />
        public bool ActionFinished { get; private set; }

        /// <inheritdoc />
        public string ErrorMessage => null;

        /// <inheritdoc />
        public string CallingCommandName => null;

        /// <summary>
        ///     Sets whether the Apply button is enabled.
        /// </summary>
        public bool CanApply
        {
            get { return canApply; }
            set
            {
                // Unchanged values return early, so no update request is published for a no-op
                // set.
                if (canApply == value)
                {
                    return;
                }
                canApply = value;
                // Every real change asks the command panel to re-read CanApply and CanCancel.
                IoC.Get<IEventAggregator>().Publish(new RequestCommandPanelCanApplyCancelUpdate(this));
            }
        }

        /// <summary>
        ///     Sets whether the Cancel button is enabled.
        /// </summary>
        public bool CanCancel
        {
            get { return canCancel; }
            set
            {
                if (canCancel == value)
                {
                    return;
                }
                canCancel = value;
                // Same publishing rule as CanApply, so the panel refreshes both buttons together.
                IoC.Get<IEventAggregator>().Publish(new RequestCommandPanelCanApplyCancelUpdate(this));
            }
        }

        /// <summary>
        ///     Gets the associated model, e.g. a data binding model for a subview/component.
        /// </summary>
        public object SelectedObject { get; }

        #endregion

    }

}
