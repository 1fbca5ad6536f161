/*
 * Bindable view model holding a folder target's display name and path. Each setter stores the
 * value and then raises a change notification, so bound views refresh.
 */
using BelneVel.CoreUtil.Windows;

namespace BelneVel.WorkOnline.ConnectionTargetDescriptionWrapper
{
    public class FolderConnectionTargetDescriptionViewModel : NotifyPropertyChanged
    {
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                this.name = value;
                // There is no equality check, so assigning the same value still notifies; the
                // lambda names the property without a string literal.
                this.FirePropertyChanged(() => Name);
            }
        }

        private string path;
        public string Path
        {
            get { return path; }
            set
            {
                this.path = value;
                this.FirePropertyChanged(() => Path);
            }
        }
    }
}
