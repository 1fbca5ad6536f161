/*
 * Adapts a fixed list of device view models to the tree control's ITreeModel. GetChildren returns
 * that whole list for any parent asked about, while HasChildren asks the parent itself and is
 * false for anything that is not a device view model.
 */
using System.Collections;
using System.Collections.Generic;
using BelneVel.Controls.TreeList;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    public class DevicesTreeModel : ITreeModel
    {
        #region Fields

        private readonly IEnumerable<IDeviceViewModel<IDevicePortViewModel>> deviceViewModels;

        #endregion Fields

        #region Constructor

        public DevicesTreeModel(IEnumerable<IDeviceViewModel<IDevicePortViewModel>> deviceViewModels)
        {
            // The sequence is stored as given, so later changes to it show up in the tree.
            this.deviceViewModels = deviceViewModels;
        }

        #endregion Constructor

        #region ITreeModel Implementation

        public IEnumerable GetChildren(object parent)
        {
            return deviceViewModels;
        }

        public bool HasChildren(object parent)
        {
            var viewModel = parent as IDeviceViewModel<IDevicePortViewModel>;
            return viewModel != null && viewModel.HasChildren(parent);
        }

        #endregion ITreeModel Implementation
    }
}
