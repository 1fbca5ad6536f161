using System;
using System.ComponentModel;
using System.Windows.Media;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;

namespace BelneVel.Technology
{
    /// <summary>
    /// One key of a soft key bar: its text comes from the set's resources, a click runs the attached command (if any)
    /// and is reported to the set.
    /// </summary>
    public class WorkVisualSoftKey : ISoftkey, IDisposable
    {
        private readonly WorkVisualSoftKeyBar owner;
        private string id;
        private string textResourceKey;
        private string iconResourceKey;
        private bool isEnabled;
        private CommandCall attachedCommand;

        public WorkVisualSoftKey(WorkVisualSoftKeyBar owner, int position)
        {
            this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
            Position = position;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ISoftkeyBar OwnerSoftkeyBar => owner;

        public int Position { get; }

        public string ID
        {
            get { return id; }
            set { SetField(ref id, value, nameof(ID)); }
        }

        public string TextResourceKey
        {
            get { return textResourceKey; }
            set
            {
                SetField(ref textResourceKey, value, nameof(TextResourceKey));
                OnPropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// The text of <see cref="TextResourceKey"/> in the set's resources (the key itself when they have no text for it).
        /// </summary>
        public string Text
        {
            get
            {
                if (string.IsNullOrEmpty(textResourceKey))
                {
                    return string.Empty;
                }

                var text = owner.Owner.StringResolver?.GetString(this, textResourceKey);
                return string.IsNullOrEmpty(text) ? textResourceKey : text;
            }
        }

        public string IconResourceKey
        {
            get { return iconResourceKey; }
            set
            {
                SetField(ref iconResourceKey, value, nameof(IconResourceKey));
                OnPropertyChanged(nameof(Icon));
                OnPropertyChanged(nameof(HasIcon));
            }
        }

        /// <summary>
        /// The icon of <see cref="IconResourceKey"/>: an image file or pack URI (null when there is none).
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                if (string.IsNullOrEmpty(iconResourceKey))
                {
                    return null;
                }

                try
                {
                    return (ImageSource)new ImageSourceConverter().ConvertFromInvariantString(iconResourceKey);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public bool HasIcon => Icon != null;

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { SetField(ref isEnabled, value, nameof(IsEnabled)); }
        }

        public bool IsDisposed { get; private set; }

        public CommandCall AttachedCommand
        {
            get { return attachedCommand; }
            set { SetField(ref attachedCommand, value, nameof(AttachedCommand)); }
        }

        public object Tag { get; set; }

        public void Set(string id, string textKey, bool isEnabled)
        {
            ID = id;
            TextResourceKey = textKey;
            IsEnabled = isEnabled;
        }

        /// <summary>
        /// A click on an enabled key: the attached command runs, then the set reports the click.
        /// </summary>
        public void Click()
        {
            if (IsDisposed || !IsEnabled)
            {
                return;
            }

            attachedCommand?.SafeExecute(this);
            owner.Owner.OnSoftkeyClicked(this);
        }

        /// <summary>
        /// Refreshes the text (all: also the enabled state from an attached command).
        /// </summary>
        public void Update(bool all)
        {
            if (all && attachedCommand != null)
            {
                IsEnabled = attachedCommand.IsEnabled;
            }

            OnPropertyChanged(nameof(Text));
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (!Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
