using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Events;
using BelneVel.Technology;
using BelneVel.Technology.InlineFormHandling;
using LanviTix.TechnologyManager.Properties;

namespace LanviTix.TechnologyManager.Ilf.SoftKeys
{
    /// <summary>
    /// A <see cref="ISoftkey"/> implementation that is used by the Sim-Tech-Manager.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ID}")]
    public class SimSoftKey : ISoftkey
    {
        private readonly ITechnologyHandlerManager technologyHandlerManager;
        private readonly IEditorEnvironment editorEnvironment;
        private bool disposed;
        private string id;
        private bool isEnabled;
        private object tag;
        private string text;
        private string textResourceKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimSoftKey"/> class.
        /// </summary>
        /// <param name="position">Position in the corresponding <see cref="ISoftkey"/>.</param>
        /// <param name="owner">Owner that provides this soft key (and contains it in <see cref="ISoftkeyBar.Softkeys"/>.</param>
        public SimSoftKey(int position, ISoftkeyBar owner, ITechnologyHandlerManager technologyHandlerManager, IEditorEnvironment editorEnvironment)
        {
            this.Position = position;
            this.OwnerSoftkeyBar = owner ?? throw new ArgumentNullException(nameof(owner));
            this.technologyHandlerManager = technologyHandlerManager;
            this.editorEnvironment = editorEnvironment;
            this.HasIcon = false;
            this.Icon = null;
        }


        #region Events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion Events

        /// <summary>
        /// Disposes the soft key.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region ISoftkey Members

        /// <summary>
        /// Gets the <see cref="ISoftkeyBar"/> that contains this <see cref="ISoftkey"/> instance.
        /// </summary>
        public ISoftkeyBar OwnerSoftkeyBar { get; }

        /// <summary>
        /// Gets the position of the softkey in the parent collection (i. e. <see cref="SoftkeyBar"/>).
        /// </summary>
        public Int32 Position { get; }

        /// <summary>
        /// Gets the unique softkey id. (i.e. SoftKeyBar#EditOk).
        /// </summary>
        public String ID
        {
            get => id;
            set
            {
                if (value == id)
                {
                    return;
                }

                id = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        /// <summary>
        /// Texting mechanism has
        /// <see cref="Text"/> for the visible text on a softkey and
        /// <see cref="TextResourceKey"/> for the texting resource string (i.e. "SoftKeyBar#Jump").
        /// </summary>
        public String TextResourceKey
        {
            get => textResourceKey;
            set
            {
                if (value == textResourceKey)
                {
                    return;
                }

                textResourceKey = value;
                RaisePropertyChanged(nameof(TextResourceKey));
            }
        }

        /// <summary>
        /// Texting mechanism has
        /// <see cref="Text"/> for the visible text on a softkey and
        /// <see cref="TextResourceKey"/> for the texting resource string (i.e. "SoftKeyBar#Jump").
        /// </summary>
        public String Text
        {
            get => text;
            private set
            {
                if (value == text)
                {
                    return;
                }

                text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// Gets or sets a resource key with an icon from the ILF WPF application resources.
        /// </summary>
        public String IconResourceKey { get; set; }

        /// <summary>
        /// Gets the icon image source of this soft key. It can be <c>null</c>.
        /// <see cref="HasIcon"/>
        /// </summary>
        public ImageSource Icon { get; }

        /// <summary>
        /// Gets a value indicating whether an icon is stored.
        /// <see cref="Icon"/>.
        /// </summary>
        public Boolean HasIcon { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the soft key is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled)
                {
                    return;
                }

                isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Sets all parameters in one go.
        /// </summary>
        /// <param name="id">Id of the binary input/output.</param>
        /// <param name="textKey">Text key that should be used as soft key text.</param>
        /// <param name="isEnabled">Softkey enabled or not.</param>
        public void Set(string id, string textKey, bool isEnabled)
        {
            this.ID = id;
            this.TextResourceKey = textKey;
            this.IsEnabled = isEnabled;

            // Text is resolved after the key is stored; UpdateTag runs last because it looks up
            // child commands by the new ID.
            this.Text = GetTranslatedText(this.TextResourceKey);
            UpdateTag();
        }
        /// <summary>
        /// Call the command of that soft key. Can be used to notify command that softkey is clicked.
        /// </summary>
        public void Click()
        {
            // Clicks do nothing unless the key belongs to a SimSoftKeyBarSet.
            if (!(this.OwnerSoftkeyBar?.OwnerSoftkeyBarSet is SimSoftKeyBarSet ownerSet))
            {
                return;
            }

            // A key with a menu only toggles it: all menus on the bar are closed first, then this
            // one flips, so at most one menu is open.
            if (Tag is SimSoftKeyMenu menu)
            {
                var isOpen = menu.IsMenuOpen;
                foreach (var sk in OwnerSoftkeyBar.Softkeys)
                {
                    if (sk.Tag is SimSoftKeyMenu menuToClose)
                    {
                        menuToClose.IsMenuOpen = false;
                    }
                }
                menu.IsMenuOpen = !isOpen;
                return;
            }

            // A failing command is logged and shown as an inline form error message instead of
            // escaping the click.
            try
            {
                ownerSet.FireSoftKeyClicked(this);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                MessageEventArgs msg = new MessageEventArgs(string.Format(Resources.ErrorProcessingIlfSoftKeyCommand, this.Text), LogSeverity.Error);
                EditorEvents.GetEvent<InlineFormMessageEvent>()
                    .Publish(msg);
            }
        }

        #region IDisposable Member
        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return disposed;
            }
        }
        #endregion IDisposable Member

        /// <summary>
        /// Gets or sets the attached command call that will be executed when the soft key is clicked.
        /// </summary>
        public CommandCall AttachedCommand { get; set; }

        /// <summary>
        /// Updates a single or all parameters.
        /// </summary>
        /// <param name="all"> Should all parameters be updated or only those that are different?</param>
        public void Update(bool all)
        {
            // Nothing to update
        }

        /// <summary>
        /// Gets or sets user-defined data associated with this <see cref="ISoftkey"/> instance.
        /// </summary>
        public object Tag
        {
            get => tag;
            set
            {
                if (tag == value)
                {
                    return;
                }

                tag = value;
                RaisePropertyChanged(nameof(Tag));
            }
        }
        #endregion ISoftkey Members

        /// <summary>
        /// Disposes the soft key.
        /// </summary>
        /// <param name="disposing">Disposing or not.</param>
        protected virtual void Dispose(bool disposing)
        {
            disposed = true;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gets the fallback text. Should show the resource key if no translation is available.
        /// </summary>
        /// <param name="resourceKey">ResourceKeyGivenByOwner</param>
        /// <returns></returns>
        private string GetTranslatedText(string resourceKey)
        {
            // Falls back to the key itself when the resolver has no text; a null key gives a null
            // Text.
            return this.OwnerSoftkeyBar.OwnerSoftkeyBarSet.StringResolver.GetString(null, resourceKey)
                   ?? resourceKey;
        }

        private void UpdateTag()
        {
            // The menu object is reused if one exists, so items are rebuilt from scratch and the
            // menu starts closed.
            var menu = Tag as SimSoftKeyMenu ?? new SimSoftKeyMenu(technologyHandlerManager, editorEnvironment);
            menu.MenuItems.Clear();
            menu.IsMenuOpen = false;
            if (this.OwnerSoftkeyBar?.OwnerSoftkeyBarSet is SimSoftKeyBarSet set)
            {
                // Only a command with this ID and no actions supplies submenu items; each child
                // gets its index.
                var command = set.InlineFormCommands?.FirstOrDefault(x =>
                    x.Command == ID && x.Actions == InlineFormActions.None);

                if (command != null)
                {
                    for (var index = 0; index < command.ChildCommands.Length; index++)
                    {
                        menu.AddItem(command.ChildCommands[index], index, OwnerSoftkeyBar);
                    }
                }
            }

            // An empty menu is dropped so Click treats the key as a normal command.
            Tag = menu.MenuItems.Count == 0 ? null : menu;
        }
    }
}
