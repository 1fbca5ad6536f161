using System;
using System.Windows.Forms;
using Syritia.UIFramework;
using Syritia.UIFramework.Dialogs;
using Syritia.UIFramework.Implementation;

namespace Syritia.ConsoleUI
{
    /// <summary>
    /// The user interface of a console program: no window; status texts and messages go to the console and
    /// questions are answered on the console. Listed as a component; the application core gets the (hidden)
    /// main form from <see cref="GetMainForm"/> and runs it, and <see cref="IUIFramework.Loaded"/> is raised
    /// once the message loop runs.
    /// </summary>
    public class ConsoleUIFramework : Framework, IMessageBox
    {
        private static HiddenMainForm mainForm;

        /// <summary>
        /// Gets the hidden main form, created on first use.
        /// </summary>
        public static Form GetMainForm()
        {
            if (mainForm == null || mainForm.IsDisposed)
            {
                mainForm = new HiddenMainForm();
            }

            return mainForm;
        }

        public override object UIParent
        {
            get
            {
                return mainForm;
            }
        }

        public override string StatusText
        {
            get
            {
                return base.StatusText;
            }

            set
            {
                base.StatusText = value;
                if (!string.IsNullOrEmpty(value))
                {
                    Console.WriteLine(value);
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            this.StatusBarPanels = new StatusBarPanelCollection();
            ((HiddenMainForm)GetMainForm()).Started += (sender, e) => this.OnLoaded();
        }

        /// <summary>
        /// Closes the main form, which ends the message loop.
        /// </summary>
        public override void Close()
        {
            mainForm?.Close();
        }

        /// <summary>
        /// Opens an editor without window: an entry of the open documents holding the control.
        /// </summary>
        public override IEditorFrame2 OpenEditorWindow(string documentType, object editorControl)
        {
            var editorFrame = new ConsoleEditor(documentType, editorControl, this);
            this.Editors.Add(editorFrame);
            return editorFrame;
        }

        /// <summary>
        /// Writes the message; a question is answered by a line from the console (y, n or c, the first letter of
        /// the answer). An empty or unknown answer, or the end of the input, gives No, or Cancel where it is offered.
        /// </summary>
        public MessageBoxResult Show(string text, string caption, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.None)
        {
            Console.WriteLine(string.IsNullOrEmpty(caption) ? text : caption + ": " + text);
            switch (button)
            {
                case MessageBoxButton.OK:
                    return MessageBoxResult.OK;
                case MessageBoxButton.OKCancel:
                    Console.Write("[O]K/[C]ancel? ");
                    return Answer() == 'o' ? MessageBoxResult.OK : MessageBoxResult.Cancel;
                case MessageBoxButton.YesNo:
                    Console.Write("[Y]es/[N]o? ");
                    return Answer() == 'y' ? MessageBoxResult.Yes : MessageBoxResult.No;
                default:
                    Console.Write("[Y]es/[N]o/[C]ancel? ");
                    char answer = Answer();
                    return answer == 'y' ? MessageBoxResult.Yes : answer == 'n' ? MessageBoxResult.No : MessageBoxResult.Cancel;
            }
        }

        protected override ControlBarFrame CreateControlBarFrame(ControlBarConfiguration configuration, object control)
        {
            return new ConsoleControlBar(configuration, control, this);
        }

        protected override object InternalGetService(Type serviceType)
        {
            return serviceType == typeof(IMessageBox) ? this : base.InternalGetService(serviceType);
        }

        private static char Answer()
        {
            string line = Console.ReadLine()?.Trim();
            return string.IsNullOrEmpty(line) ? '\0' : char.ToLowerInvariant(line[0]);
        }
    }
}
