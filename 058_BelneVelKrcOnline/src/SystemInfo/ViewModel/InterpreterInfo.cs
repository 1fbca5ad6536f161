namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using System.ComponentModel;

    /// <summary>
    /// State of one program interpreter (robot or submit) of a controller.
    /// </summary>
    public class InterpreterInfo : INotifyPropertyChanged
    {
        private KrcEnumTypes.ProgramState state;

        public InterpreterInfo(string name)
        {
            this.Name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; }

        public KrcEnumTypes.ProgramState State
        {
            get => this.state;
            set
            {
                if (this.state == value) return;
                this.state = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.State)));
            }
        }
    }
}
