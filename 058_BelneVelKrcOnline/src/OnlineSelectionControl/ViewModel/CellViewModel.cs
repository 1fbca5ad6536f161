/*
 * Tree node for a cell, which is the parent of device nodes. A cell is visible when its own name
 * contains the filter text, ignoring case, or when any child is visible. DeviceInfoViewModel also
 * reads ContainsFilterText, so a cell-name match shows every device in the cell. Update renames
 * the cell only from a FullDeviceInfo whose CellId equals this id.
 */
#pragma warning disable 1591
using System;
using System.Linq;
using System.Linq.Expressions;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.OnlineSelection.ViewModel;

namespace BelneVel.KrcOnline.OnlineSelectionControl.ViewModel
{
    /// <summary>
    /// View model for a cell.
    /// </summary>
    public class CellViewModel : TreeNodeViewModel
    {
        /// <summary>
        /// The id is fixed and serves as both Id and Key, and only the name can change, through
        /// Update.
        /// </summary>
        private readonly string id;
        private string name;

        public CellViewModel(string id, string name, TreeNodeViewModel parent, OnlineSelectionViewModel tree)
            : base(parent, tree)
        {
            this.id = id;
            this.name = name;
        }

        public override string Id
        {
            get { return id; }
        }

        public override bool IsVisible
        {
            // cell is visible if one of its children are visible
            get
            {
                if (ContainsFilterText)
                    return true;

                // A cell with no children and no name match is hidden.
                return Children.Any(c => c.IsVisible);
            }
        }

        public bool ContainsFilterText 
        {
            get
            {
                // With an empty filter this returns false, so the cell's visibility then depends
                // on its children.
                if(string.IsNullOrEmpty(FilterText))
                    return false;

                // check if text is contained in name
                if(Name.ToLowerInvariant().Contains(FilterText.ToLowerInvariant()))
                    return true;

                return false;
            }
        }

        public override string Key
        {
            get { return id; }
        }

        public override string Name
        {
            get { return name; }
        }

        public override void Update(FullDeviceInfo deviceInfo)
        {
            // A device from another cell is ignored and causes no rename or notification.
            if (Id.Equals(deviceInfo.CellId))
            {
                name = deviceInfo.CellName;
                FirePropertyChanged(() => Name);
            }
        }
    }
}
