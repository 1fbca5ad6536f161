/*
 * Spreads an ordered list of additional node contents over three display slots: a first content, a
 * second content and a collection holding the rest. Only contents whose Value is non-null take a
 * slot, and the slots fill in list order. The model listens to every content and redistributes all
 * slots when any of them reports a change. An Available flag for each slot tells bindings whether
 * that slot holds anything.
 */
namespace LanviTix.Programming.Editor.Ui.Nodes
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using LanviTix.ProgrammingCore.Tree;

    public class AdditionalContentsModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Shared instance with no contents, so it never subscribes to anything and its slots stay
        /// empty.
        /// </summary>
        public static AdditionalContentsModel Empty { get; } = new AdditionalContentsModel();

        /// <summary>
        /// List order decides which content lands in which slot; Dispose detaches from and disposes
        /// these same instances.
        /// </summary>
        private readonly IList<IAdditionalNodeContent> contents;

        private bool firstContentAvailable;
        private IAdditionalNodeContent firstContent;
        private bool secondContentAvailable;
        private IAdditionalNodeContent secondContent;
        private bool thirdContentsAvailable;
        private bool disposed;

        public AdditionalContentsModel(IList<IAdditionalNodeContent> contents)
        {
            this.contents = contents ?? Array.Empty<IAdditionalNodeContent>();
            // Created once and only changed in place by Refresh and Dispose, so a binding to this
            // collection keeps seeing its updates.
            ThirdContents = new ObservableCollection<IAdditionalNodeContent>();
            foreach (IAdditionalNodeContent additionalNodeContent in this.contents)
            {
                additionalNodeContent.PropertyChanged += OnContentPropertyChanged;
            }

            Refresh();
        }

        /// <summary>
        /// Backs Empty by chaining to the public constructor with an empty array.
        /// </summary>
        private AdditionalContentsModel() : this(Array.Empty<IAdditionalNodeContent>())
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool FirstContentAvailable
        {
            get { return firstContentAvailable; }

            set
            {
                if (value == firstContentAvailable)
                {
                    return;
                }

                firstContentAvailable = value;
                OnPropertyChanged();
            }
        }

        public IAdditionalNodeContent FirstContent
        {
            get { return firstContent; }

            set
            {
                if (Equals(value, firstContent))
                {
                    return;
                }

                firstContent = value;
                OnPropertyChanged();
            }
        }

        public bool SecondContentAvailable
        {
            get { return secondContentAvailable; }

            set
            {
                if (value == secondContentAvailable)
                {
                    return;
                }

                secondContentAvailable = value;
                OnPropertyChanged();
            }
        }

        public IAdditionalNodeContent SecondContent
        {
            get { return secondContent; }

            set
            {
                if (Equals(value, secondContent))
                {
                    return;
                }

                secondContent = value;
                OnPropertyChanged();
            }
        }

        public bool ThirdContentsAvailable
        {
            get { return thirdContentsAvailable; }

            set
            {
                if (value == thirdContentsAvailable)
                {
                    return;
                }

                thirdContentsAvailable = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<IAdditionalNodeContent> ThirdContents { get; }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                // Detach from all IAdditionalNodeContent instances and dispose them
                foreach (IAdditionalNodeContent additionalNodeContent in contents)
                {
                    additionalNodeContent.PropertyChanged -= OnContentPropertyChanged;
                    additionalNodeContent.Dispose();
                }

                // Flags are lowered before the contents are cleared, so a listener reacting to a
                // flag still sees the slot's old content.
                ThirdContentsAvailable = false;
                SecondContentAvailable = false;
                FirstContentAvailable = false;

                ThirdContents.Clear();

                SecondContent = null;
                FirstContent = null;
            }

            disposed = true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Refresh()
        {
            // The slot number the next valued content will take: 1 is first, 2 is second, 3 and
            // above go to ThirdContents. After the loop it equals the number of valued contents
            // plus one.
            int availableContentCount = 1;

            // Counts only the items added to ThirdContents in this pass; older entries are trimmed
            // against it below.
            int minThirdContentVisible = 0;

            foreach (IAdditionalNodeContent additionalNodeContent in contents)
            {
                // A content with a null Value takes no slot, so the next valued content moves up
                // into its place.
                if (additionalNodeContent.Value == null)
                {
                    continue;
                }

                switch (availableContentCount)
                {
                    case 1:
                        FirstContent = additionalNodeContent;
                        break;
                    case 2:
                        SecondContent = additionalNodeContent;
                        break;
                    default:
                        // Items are appended without clearing first, so entries from the previous
                        // pass are still at the front of the collection.
                        ThirdContents.Add(additionalNodeContent);
                        minThirdContentVisible++;
                        break;
                }

                availableContentCount++;
            }

            // For example, two valued contents leave the counter at 3, so the first and second
            // slots are available and the third is not.
            FirstContentAvailable = availableContentCount > 1;
            if (!FirstContentAvailable)
            {
                FirstContent = null;
            }

            SecondContentAvailable = availableContentCount > 2;
            if (!SecondContentAvailable)
            {
                SecondContent = null;
            }

            // If there are more than just two available, add them to the third contents
            ThirdContentsAvailable = availableContentCount > 3;
            if (!ThirdContentsAvailable)
            {
                ThirdContents.Clear();
                return;
            }

            // Removing from the front drops the previous pass's entries and keeps this pass's
            // entries. For example, an old [C, D] plus new C, D, E gives [C, D, C, D, E]; with
            // minThirdContentVisible 3, two removals leave [C, D, E].
            while (ThirdContents.Count > minThirdContentVisible)
            {
                ThirdContents.RemoveAt(0);
            }
        }

        private void OnContentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Refresh();
        }
    }
}
