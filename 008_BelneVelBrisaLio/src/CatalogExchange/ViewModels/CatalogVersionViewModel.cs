using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BelneVel.BrisaLio.CatalogExchange.ViewModels
{
    /// <summary>
    /// One catalog version offered in the catalog exchange dialog.
    /// </summary>
    public class CatalogVersionViewModel : INotifyPropertyChanged
    {
        private Version version;
        private string path;
        private bool isSelected;
        private bool isSaved;
        private bool isActive;

        public event PropertyChangedEventHandler PropertyChanged;

        public Version Version
        {
            get { return this.version; }
            set { this.Set(ref this.version, value); }
        }

        public string Path
        {
            get { return this.path; }
            set { this.Set(ref this.path, value); }
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set { this.Set(ref this.isSelected, value); }
        }

        public bool IsSaved
        {
            get { return this.isSaved; }
            set { this.Set(ref this.isSaved, value); }
        }

        /// <summary>
        /// True for the catalog installed in the catalog directory (the one the program runs with),
        /// false for a version kept in the repository.
        /// </summary>
        public bool IsActive
        {
            get { return this.isActive; }
            set { this.Set(ref this.isActive, value); }
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
