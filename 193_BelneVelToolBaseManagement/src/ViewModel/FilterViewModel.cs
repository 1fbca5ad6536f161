/*
 * Represents one checkable filter entry whose sibling entries, including this one, live in the
 * parent view model's Filters list. Checking an entry makes it the parent's SelectedFilter, raises
 * change notices for IsChecked and the summary FilterText, and asks the parent to refresh its
 * view. SelectItemCommand makes this entry the only checked one by unchecking every sibling.
 * FilterText summarizes the checked state of all siblings, not just this entry.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Input;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    public class FilterViewModel : NotifyPropertyChanged
    {
        private readonly ToolBaseManagementViewModel toolBaseVM;

        private bool isChecked;
        private ICommand selectItemCommand;
        private String name;

        public FilterViewModel(ToolBaseManagementViewModel parent)
        {
            toolBaseVM = parent;
            isChecked = false;
        }

        public IDeviceController Controller { get; set; }

        /// <summary>
        /// Joins the names of all checked siblings, e.g. "Tools, Bases" when those two are checked.
        /// Returns the None text when none is checked and the All text when every filter is
        /// checked.
        /// </summary>
        public String FilterText
        {
            get
            {
                int checkedCounter = 0;

                var sb = new StringBuilder();
                foreach (var filter in toolBaseVM.Filters.Where(filter => filter.IsChecked))
                {
                    checkedCounter++;

                    sb.AppendFormat("{0}, ", filter.Name);
                }

                if (checkedCounter == 0)
                {
                    return Resources.None;
                }

                if (checkedCounter == toolBaseVM.Filters.Count)
                {
                    return Resources.All;
                }

                // Cuts the trailing ", " left by the last AppendFormat; this line is reached only
                // after at least one name was appended.
                return sb.Remove(sb.Length - 2, 2).ToString();
            }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                {
                    return;
                }

                // Only checking moves the parent's SelectedFilter; unchecking leaves it pointing
                // at this entry.
                if (value)
                {
                    toolBaseVM.SelectedFilter = this;
                }
                isChecked = value;
                FirePropertyChanged(() => IsChecked);
                FirePropertyChanged(() => FilterText);
                toolBaseVM.UpdateView();
            }
        }

        public String Name
        {
            get { return name; }
            set
            {
                if (name == value)
                {
                    return;
                }

                name = value;
                FirePropertyChanged(() => Name);
                FirePropertyChanged(() => FilterText);
            }
        }

        public ICommand SelectItemCommand
        {
            get { return selectItemCommand ?? (selectItemCommand = new RelayCommand(SelectItem, CanSelectItem)); }
        }

        /// <summary>
        /// Disabled both when no filter is checked and when this entry is the only checked one.
        /// </summary>
        private bool CanSelectItem(object obj)
        {
            return toolBaseVM.Filters.Where(filter => filter != this).Any(filter => filter.IsChecked);
        }

        private void SelectItem(object obj)
        {
            // Each IsChecked change that actually flips a value calls UpdateView on the parent, so
            // one selection can refresh the view several times.
            foreach (var filter in toolBaseVM.Filters)
            {
                if (filter.Equals(this))
                {
                    IsChecked = true;
                }
                else
                {
                    filter.IsChecked = false;
                }
            }
        }
    }
}
