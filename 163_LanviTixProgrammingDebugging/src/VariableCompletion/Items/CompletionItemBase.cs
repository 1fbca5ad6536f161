/*
 * Holds the state shared by completion entries: a name with change notification, a module label,
 * an icon and a priority. The module label is the file name of the module's source file for
 * source-file variables and of its data file otherwise. It is empty when there is no module.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Debugging.VariableCompletion.Items
{
    internal class CompletionItemBase : IVariableCompletionItem, INotifyPropertyChanged
    {
        private string name;

        protected CompletionItemBase(IKrlModule krlModule, bool isSourceFileVariable, string icon, int priority)
        {
            Module = krlModule;
            IsSourceFileVariable = isSourceFileVariable;
            Icon = icon;
            Priority = priority;
            // Starts empty so that Name is not null before a subclass assigns the real name
            // afterwards.
            Name = string.Empty;

            if (Module == null)
            {
                ModuleName = string.Empty;
                return;
            }

            ModuleName = IsSourceFileVariable ? Path.GetFileName(Module.SourcePath) : Path.GetFileName(Module.DatPath);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get
            {
                return name;
            }

            protected set
            {
                // An equal value raises no PropertyChanged, so listeners see only real changes,
                // such as an array item's indices changing.
                if (value == name)
                {
                    return;
                }

                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string ModuleName { get; }

        public IKrlModule Module { get; }

        public string Icon { get; }

        public int Priority { get; }

        public bool IsSourceFileVariable { get; }

        public override string ToString()
        {
            return $"{GetType().Name} -> Name: {Name}, Module: {ModuleName}, Icon: {Icon}, Priority: {Priority}";
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
