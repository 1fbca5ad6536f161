/*
 * Serves as the view model for a statement tree node that wraps a source object and keeps its
 * icon, description and extra annotations in step with it. ConnectSource and DisconnectSource
 * bracket the live period. Connecting fetches additional descriptions, contents and brushes from
 * the owning StatementTree and attaches an observer chosen by the source's type. Disconnecting
 * detaches and disposes these and clears the source. Change notifications are posted to the UI
 * dispatcher, where the cached description is dropped so the next read rebuilds it, and the
 * owner's context menu is refreshed. The shown content is the display name or description followed
 * by the non-blank additional descriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Tree;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    /// <summary>
    /// Represents a view model tree-node in the statement tree.
    /// </summary>
    public class TreeNodeViewModel : TreeNode, IExtensibleNode
    {
        /// <summary>
        /// Filled from IoC the first time Application is read, then reused.
        /// </summary>
        private IApplication application;
        /// <summary>
        /// Cached description; null means the next read of Description fetches it again from the
        /// source.
        /// </summary>
        private string description;
        /// <summary>
        /// At most one of these two observers is set after a connect: statement sources get a
        /// StatementObserver, other property containers get a PropertyMonitor.
        /// </summary>
        private PropertyMonitor registeredMonitor;
        private StatementObserver registeredStatement;
        private ITeachContext teachContext;
        /// <summary>
        /// Descriptions supplied by the owner on connect; InitAdditional attaches their handlers,
        /// and DisposeAdditional detaches and disposes them.
        /// </summary>
        private IList<IAdditionalNodeDescription> additionalDescriptions;
        private AdditionalContentsModel additionalContents;
        private AdditionalBrushesModel additionalBrushesModel;
        private string iconOpen;
        private string icon;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeViewModel"/> statement.
        /// </summary>
        /// <param name="source">The tree node source.</param>
        /// <param name="owner">The statement tree owner.</param>
        protected TreeNodeViewModel(INamed source, StatementTree owner)
            : base(source, TreeNodeType.Statement, owner)
        {
            // Checked only in debug builds; Owner is used by ContextMenu, the context-menu handler
            // and the connect and disconnect steps.
            Debug.Assert(owner != null, "Owner can't be null");

            Owner = owner;
            // Sets an icon from the source right away, before any connect.
            UpdateIcon();
        }

        #region Implementation of IExtensibleNode

        /// <inheritdoc />
        IExtensibleNode IExtensibleNode.Parent => Parent as IExtensibleNode;

        /// <inheritdoc />
        IEnumerable<IExtensibleNode> IExtensibleNode.Children => Children.OfType<IExtensibleNode>();

        /// <inheritdoc />
        bool IExtensibleNode.IsExpandable => IsExpandable;

        /// <inheritdoc />
        bool IExtensibleNode.IsExpanded => IsExpanded;

        #endregion

        /// <summary>
        /// Gets or sets the icon open.
        /// </summary>
        public override string IconOpen
        {
            get => iconOpen;
            set
            {
                if (iconOpen == value)
                {
                    return;
                }
                iconOpen = value;
                RaisePropertyChanged(nameof(IconOpen));
            }
        }

        /// <inheritdoc/>
        public override string Icon
        {
            get => icon;
            set
            {
                if (icon == value)
                {
                    return;
                }
                icon = value;
                RaisePropertyChanged(nameof(Icon));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can have children.
        /// </summary>
        public virtual bool CanHaveChildren => false;

        /// <inheritdoc/>
        public override object Content
        {
            // Reading builds the display text; writing stores a string as Description, and any
            // non-string value becomes null, so the next read fetches the description from the
            // source again.
            get => GetContent();
            set => Description = value as string;
        }

        /// <inheritdoc/>
        public override IList ContextMenu
        {
            // Always returns the owner's shared action list; assigning a menu throws.
            get => (IList)Owner.ContextMenuActions;
            set => throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public override string Description
        {
            // Lazily fetched from the source and cached until UpdateDescription or the setter
            // changes it.
            get => description ?? (description = Source.GetContent());
            set
            {
                if (description == value)
                {
                    return;
                }
                description = value;
                NotifyOfPropertyChange(nameof(Description));
            }
        }

        /// <summary>
        /// Gets the additional contents model.
        /// </summary>
        public AdditionalContentsModel AdditionalContents
        {
            get => additionalContents;
            private set
            {
                if (Equals(additionalContents, value))
                {
                    return;
                }
                additionalContents = value;
                NotifyOfPropertyChange(nameof(AdditionalContents));
            }
        }

        /// <summary>
        /// Gets the additional brushes model.
        /// </summary>
        public AdditionalBrushesModel AdditionalBrushesModel
        {
            get => additionalBrushesModel;
            private set
            {
                if (Equals(additionalBrushesModel, value))
                {
                    return;
                }
                additionalBrushesModel = value;
                NotifyOfPropertyChange(nameof(AdditionalBrushesModel));
            }
        }

        /// <summary>
        /// Gets the statement tree control.
        /// </summary>
        public StatementTree Owner { get; }

        /// <summary>
        /// Gets the application.
        /// </summary>
        protected IApplication Application => application ?? (application = IoC.Get<IApplication>());

        /// <inheritdoc/>
        protected override bool IsContentDescription => true;

        /// <summary>
        /// Gets the teach context.
        /// </summary>
        protected ITeachContext TeachContext => teachContext ?? (teachContext = IoC.Get<ITeachContext>());

        /// <inheritdoc/>
        public override void Accept(VisitorBase visitor)
        {

        }

        /// <inheritdoc />
        public override void ConnectSource()
        {
            // An already connected node returns at once without subscribing again.
            if (_sourceConnected)
            {
                return;
            }
            base.ConnectSource();

            // Additional items are gathered before any observer is attached.
            InitAdditional();

            if (Source is ICustomDisplayName customDisplayName)
            {
                customDisplayName.DisplayNameChanged += OnDisplayNameChanged;
            }

            // A source that is both a statement and a property container gets only the
            // StatementObserver, which supplies both position and property events.
            if (Source is IStatement statementSource)
            {
                registeredStatement = new StatementObserver(statementSource);
                registeredStatement.PositionChanged += OnPositionChanged;
                registeredStatement.PropertyChanged += OnPropertyContainerPropertyChanged;
            }
            else if (Source is IPropertyContainer propertyContainer)
            {
                registeredMonitor = new PropertyMonitor(propertyContainer);
                registeredMonitor.PropertyChanged += OnPropertyContainerPropertyChanged;
            }

            // Recomputes the icon once the node is connected.
            UpdateIcon();
        }

        /// <inheritdoc />
        public override void DisconnectSource()
        {
            if (!_sourceConnected)
            {
                return;
            }
            base.DisconnectSource();

            // Releases the owner's additional items for this node and disposes the descriptions,
            // contents and brushes obtained on connect.
            DisposeAdditional();

            // Source is still set at this point, so its type can be tested to remove the
            // display-name handler.
            if (Source is ICustomDisplayName customDisplayName)
            {
                customDisplayName.DisplayNameChanged -= OnDisplayNameChanged;
            }

            // Handlers are removed before disposal, and the field is cleared so a later connect
            // creates a new observer.
            if (registeredMonitor != null)
            {
                registeredMonitor.PropertyChanged -= OnPropertyContainerPropertyChanged;
                registeredMonitor.Dispose();
                registeredMonitor = null;
            }
            if (registeredStatement != null)
            {
                registeredStatement.PositionChanged -= OnPositionChanged;
                registeredStatement.PropertyChanged -= OnPropertyContainerPropertyChanged;
                registeredStatement.Dispose();
                registeredStatement = null;
            }

            // The source is cleared last, after every step above that still needed it.
            _source = null;
        }

        /// <inheritdoc />
        public override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            Owner.RefreshContextMenu();
            // Marking the event handled when there are no actions stops an empty menu from
            // opening.
            if (Owner.ContextMenuActions.Count == 0)
            {
                e.Handled = true;
            }
        }

        /// <inheritdoc />
        public override void OnRemoveButtonClick(MouseButtonEventArgs e)
        {
            // Marks the click handled and does nothing else, so the remove button removes nothing
            // here.
            e.Handled = true;
        }

        /// <summary>
        /// Updates the description.
        /// </summary>
        protected void UpdateDescription()
        {
            // Clearing the cache makes the next Description read call Source.GetContent() again.
            description = null;
            NotifyOfPropertyChange(nameof(Description));
        }

        private void UpdateIcon()
        {
            string iconKey;
            // A custom icon name takes precedence over the source's own icon key; both icons get
            // the same key, and IconResolved is announced as well.
            if (Source is ICustomIcon customIcon)
            {
                iconKey = customIcon.IconName;
            }
            else
            {
                iconKey = Source.GetIcon();
            }
            Icon = iconKey;
            IconOpen = iconKey;
            RaisePropertyChanged(nameof(IconResolved));
        }

        private void InitAdditional()
        {
            var result = Owner.GetAdditional(this);

            additionalDescriptions = result.Descriptions;
            if (additionalDescriptions != null)
            {
                foreach (var description in additionalDescriptions)
                {
                    description.PropertyChanged += OnAdditionalStatementDescriptionPropertyChanged;
                }
            }

            var additionalContents = result.Contents;
            // Null or empty contents map to AdditionalContentsModel.Empty, while brushes always
            // get a new model, even when the owner returns none.
            AdditionalContents = additionalContents == null || additionalContents.Count == 0
                ? AdditionalContentsModel.Empty
                : new AdditionalContentsModel(additionalContents);

            var additionalBrushes = result.Brushes;
            AdditionalBrushesModel = new AdditionalBrushesModel(additionalBrushes);
        }

        private void DisposeAdditional()
        {
            Owner.RemoveAdditional(this);

            if (additionalDescriptions != null)
            {
                foreach (var description in additionalDescriptions)
                {
                    description.PropertyChanged -= OnAdditionalStatementDescriptionPropertyChanged;
                    description.Dispose();
                }
            }

            var contents = AdditionalContents;
            // The property is set to null before disposal, so listeners are told to drop the old
            // model first.
            AdditionalContents = null;
            contents?.Dispose();

            var brushesModel = AdditionalBrushesModel;
            AdditionalBrushesModel = null;
            brushesModel?.Dispose();
        }

        /// <summary>
        /// Posted to the UI dispatcher, where UpdateDescription makes the next Description read
        /// rebuild the text.
        /// </summary>
        private void OnAdditionalStatementDescriptionPropertyChanged(object sender, PropertyChangedEventArgs e) => System.Windows.Application.Current.Dispatcher?.BeginInvoke(UpdateDescription);

        private string GetContent()
        {
            if (Source is ICustomDisplayName customDisplayName)
            {
                // Example: display name "PTP P1" with additional descriptions "fast" and " " gives
                // "PTP P1 fast".
                return customDisplayName.DisplayName + GetAdditionalDescription();
            }
            return Description + GetAdditionalDescription();
        }

        private string GetAdditionalDescription()
        {
            if (additionalDescriptions == null)
            {
                return string.Empty;
            }

            // Blank descriptions are skipped and the rest are joined with single spaces; the
            // result gets one leading space, or is empty when every description is blank.
            var formattedDescriptions = string.Join(
                " ",
                additionalDescriptions
                    .Where(a => !string.IsNullOrWhiteSpace(a.Description))
                    .Select(a => a.Description));
            if (string.IsNullOrWhiteSpace(formattedDescriptions))
            {
                return string.Empty;
            }

            return " " + formattedDescriptions;
        }

        private void OnDisplayNameChanged(object sender, EventArgs e) => System.Windows.Application.Current.Dispatcher?.BeginInvoke(UpdateDescription);

        private void OnPropertyContainerPropertyChanged(object sender, PropertyEventArgs e) => System.Windows.Application.Current.Dispatcher?.BeginInvoke(() =>
        {
            // Changes reported through a wrapper that is no longer valid are ignored; only a
            // property named exactly "icon" triggers an icon update.
            if (e.Property is IWrapper { IsValid: false })
            {
                return;
            }
            if (e.Property.Name == "icon")
            {
                UpdateIcon();
            }

            UpdateDescription();
            Owner.RefreshContextMenu();
        });

        private void OnPositionChanged(object sender, StatementPositionChangedEventArgs e)
        {
            // Sequence and parent changes are ignored; any other position change refreshes the
            // description and context menu and asks the owner to render again.
            if (e.ChangeType == PositionChangeType.SequenceChanged || e.ChangeType == PositionChangeType.ParentChanged)
            {
                return;
            }
            System.Windows.Application.Current.Dispatcher?.BeginInvoke(() =>
            {
                UpdateDescription();
                Owner.RefreshContextMenu();
                Owner.RequestRender();
            });
        }
    }
}
