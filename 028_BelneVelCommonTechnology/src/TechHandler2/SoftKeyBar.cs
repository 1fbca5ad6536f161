/*
 * Describes one soft key bar by its Id and up to five commands for buttons 2 to 6. Once
 * SoftKeyBarManager has attached RealBar and ViewManager, it also changes the displayed keys.
 * Button index n always addresses RealBar.Softkeys[n - 1], so buttons 2 to 6 use keys 1 to 5. Keys
 * 0 and 6 belong to the manager's cancel and ok entries. Show records the shown bar's Id in
 * SoftKeyBarProvider.LastShownSoftKeyBarId.
 */
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ApplicationServices.ViewManager;

namespace BelneVel.Common.Technology.TechHandler2
{
    public class SoftKeyBar
    {   
        public SoftKeyBar(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        /// <summary>
        /// The manager reads these stored commands when a key is clicked, so they must match what
        /// the bar displays.
        /// </summary>
        internal Command Button2 { get; set; }

        internal Command Button3 { get; set; }

        internal Command Button4 { get; set; }

        internal Command Button5 { get; set; }

        internal Command Button6 { get; set; }

        internal ISoftkeyBar RealBar { get; set; }

        internal IViewManager ViewManager { get; set; }

        /// <summary>
        /// Blanks the displayed key as "Key{n-1}" with an empty resource key and disables it. For
        /// example, index 3 blanks Softkeys[2] as "Key2". Button3 still holds its command, so
        /// SetSoftKeyEnabled can show it again.
        /// </summary>
        public void RemoveCommandAt(int index)
        {
            if (this.RealBar.Softkeys == null)
                return;

            ThrowExceptionIfSoftKeyBarIsInvalid();
            ThrowExceptionIfIndexIsInvalid(index);

            this.RealBar.Softkeys[index - 1].Set($"Key{index - 1}", string.Empty, false);
            this.RealBar.Softkeys[index - 1].Update(true);
        }

        public void SetCommandAt(int index, Command newCommand, bool enabled)
        {
            if (this.RealBar.Softkeys == null)
                return;

            ThrowExceptionIfSoftKeyBarIsInvalid();
            ThrowExceptionIfIndexIsInvalid(index);

            // A null command blanks the key just as RemoveCommandAt does, and also clears the
            // stored ButtonN.
            if (newCommand == null)
            {
                this.RealBar.Softkeys[index - 1].Set($"Key{index - 1}", string.Empty, false);
            }
            else
            {
                this.RealBar.Softkeys[index - 1].Set(newCommand.Id, newCommand.ResourceKey, enabled);
            }

            this.RealBar.Softkeys[index - 1].Update(true);

            switch (index)
            {
                case 2:
                    Button2 = newCommand;
                    break;
                case 3:
                    Button3 = newCommand;
                    break;
                case 4:
                    Button4 = newCommand;
                    break;
                case 5:
                    Button5 = newCommand;
                    break;
                case 6:
                    Button6 = newCommand;
                    break;
                default:
                    throw new System.ArgumentException("Index " + index + " is invalid!");
            }
        }

        /// <summary>
        /// Only switches the enabled state of the command already stored for this index, which it
        /// shows again under the same id and resource key.
        /// </summary>
        public void SetSoftKeyEnabled(int index, bool enabled)
        {
            if (this.RealBar.Softkeys == null)
                return;

            ThrowExceptionIfSoftKeyBarIsInvalid();
            ThrowExceptionIfIndexIsInvalid(index);

            Command command;

            switch (index)
            {
                case 2:
                    command = Button2;
                    break;
                case 3:
                    command = Button3;
                    break;
                case 4:
                    command = Button4;
                    break;
                case 5:
                    command = Button5;
                    break;
                case 6:
                    command = Button6;
                    break;
                default:
                    throw new System.ArgumentException("Index " + index + " is invalid!");
            }

            if (command == null)
            {
                throw new System.NullReferenceException("There is no command set for index " + index + "! So no command can be enabled or disabled!");
            }

            this.RealBar.Softkeys[index - 1].Set(command.Id, command.ResourceKey, enabled);
            this.RealBar.Softkeys[index - 1].Update(true);
        }

        public void Show()
        {
            ThrowExceptionIfSoftKeyBarIsInvalid();

            // Without a ViewManager, a null view is passed to ShowForView.
            var view = this.ViewManager?.GetOpenView("LegacyMain");

            this.RealBar.ShowForView(view);
            SoftKeyBarProvider.LastShownSoftKeyBarId = this.Id;
        }

        public void Hide()
        {
            ThrowExceptionIfSoftKeyBarIsInvalid();
            this.RealBar.Hide();
        }

        private static void ThrowExceptionIfIndexIsInvalid(int index)
        {
            // Only 2 to 6 are accepted, because keys 0 and 6 are reserved for the manager's fixed
            // cancel and ok entries.
            if (index<2 || index> 6)
            {
                throw new System.ArgumentOutOfRangeException("The button index must between 2 and 6! The inquired position " + index + " is invalid!");
            }
        }

        private void ThrowExceptionIfSoftKeyBarIsInvalid()
        {
            if (this.RealBar == null)
            {
                throw new System.InvalidOperationException("Real bar must not be null, when trying to show SoftKeyBar.");
            }
        }
    }
}
