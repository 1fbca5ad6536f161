/*
 * Base view model for one wizard page, bound as the DataContext of the shared page views. It
 * stores resource keys for Header and Description and resolves them through the resource manager
 * when they are read. It exposes two Visibility values as strings for binding and makes CanDoNext
 * and CanFinish depend on Valid. Only Valid, Header, Description and the two visibility properties
 * raise PropertyChanged; the navigation flags do not.
 */
using Syritia.ObjectStore;
using System;
using System.ComponentModel;
using System.Windows;


namespace BelneVel.ImportExportWizard.RoboTeamWizard.Model
{
    public class DefaultPageModel : INotifyPropertyChanged
    {
        protected string header;
        private string description;
        private bool canDoNext;
        private bool canFinish;
        private bool valid;
        private Visibility showDescription = Visibility.Hidden;
        private Visibility showRoboTeamGrid = Visibility.Hidden;


        public DefaultPageModel()
        {
            IsPreConfigured = false;
            Valid = true;
        }

        public bool Valid
        {
            set
            {
                valid = value;
                FirePropertyChanged("Valid");
            }

            get
            {
                return valid;
            }
        }

        public IObjectStore ObjectStore { get; set; }

        public string Header
        {
            set
            {
                header = value;
                FirePropertyChanged("Header");
            }
            get
            {
                // header holds a resource key. A key with no resource entry reads back as null,
                // unlike Description.
                return Properties.Resources.ResourceManager.GetString(header);
            }
        }

        public string Description
        {
            set
            {
                description = value;
                FirePropertyChanged("Description");
            }
            get
            {
                String desc = Properties.Resources.ResourceManager.GetString(description);
                // Falls back to the stored text when it is not a resource key, so plain text such
                // as "Test Description" shows as it is.
                return desc == null ? description : desc;
            }
        }

        public string ShowDescription
        {
            set
            {
                try
                {
                    // Enum.Parse is case sensitive here, so "Visible" works, but "visible", null
                    // or any unknown name throws. The exception is swallowed, the old value stays
                    // and PropertyChanged is not raised.
                    showDescription = (Visibility)Enum.Parse(typeof(Visibility), value);
                    FirePropertyChanged("ShowDescription");
                }
                catch (Exception)
                {
                }
            }
            get { return showDescription.ToString(); }
        }

        public bool CanDoNext
        {
            set { canDoNext = value; }
            // The setter stores the page's own permission. The getter also requires Valid, so an
            // invalid page never allows Next, whatever was set.
            get { return canDoNext && Valid; }
        }

        public bool CanDoPrevious { get; set; }

        public bool IsLast { get; set; }

        public bool IsFirst { get; set; }

        public bool CanFinish
        {
            set { canFinish = value; }
            get { return canFinish && Valid; }
        }

        public string ShowRoboTeamGrid
        {
            set
            {
                try
                {
                    showRoboTeamGrid = (Visibility)Enum.Parse(typeof(Visibility), value);
                    FirePropertyChanged("ShowRoboTeamGrid");
                }
                catch (Exception)
                {
                }
            }
            get { return showRoboTeamGrid.ToString(); }
        }

        public bool IsPreConfigured { get; set; }



        public void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
