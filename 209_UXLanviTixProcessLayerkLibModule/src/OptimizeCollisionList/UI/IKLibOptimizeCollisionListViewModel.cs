/*
 * Contract for the collision-list optimization view, with open, close and update operations and an
 * open-or-closed event.
 */
using System;

namespace UX.LanviTix.ProcessLayer.kLibModules.OptimizeCollisionList.UI
{
    public interface IKLibOptimizeCollisionListViewModel
    {
        event EventHandler<EventArgs> OnOpenOrClosed;

        void Close();
        void Open();
        void Update();
    }
}
