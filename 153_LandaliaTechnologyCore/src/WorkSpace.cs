/*
 * Stores a workspace index and name. It raises PropertyChanged with the property's name whenever
 * either is set to a different value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore
{
    public class WorkSpace : IWorkSpace
    {
        private int index;
        private string name;
        public event PropertyChangedEventHandler PropertyChanged;

        public int Index
        {
            get { return index; }
            set
            {
                // Equal values return early, so setting the current Index again raises no event.
                if (value == index)
                {
                    return;
                }

                index = value;
                RaisePropertyChanged();
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (value == name)
                {
                    return;
                }

                name = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName supplies "Index" or "Name" when called from those setters. With no
        /// subscribers, nothing is raised.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
