/*
 * Bindable view model that carries the address, hostname, name and version of a KRC connection
 * target for display. Each setter overwrites its backing field and then raises a property-changed
 * notification through the base class. There is no equality check, so assigning an unchanged value
 * still notifies bound views.
 */
using BelneVel.CoreUtil.Windows;


namespace BelneVel.WorkOnline.ConnectionTargetDescriptionWrapper
{
    public class KrcConnectionTargetDescriptionViewModel : NotifyPropertyChanged
    {
        private string address;

        private string hostname;

        private string name;

        private string version;
        
        public string Address
        {
            get { return address; }
            set
            {
                this.address = value; 
                // The expression form names the property, so renaming it keeps the notification
                // correct.
                this.FirePropertyChanged(() => Address);
            }
        }

        public string Hostname
        {
            get { return hostname; }
            set
            {
                this.hostname = value; 
                this.FirePropertyChanged(() => Hostname);
            }
        }

        public string Name 
        {
            get {return name;}
            set
            {
                this.name = value; 
                this.FirePropertyChanged(() => Name);
            }
        }

        public string Version 
        {
            get {return version;}
            set
            {
                this.version = value; 
                this.FirePropertyChanged(() => Version);
            }
        }

 
    }
}
