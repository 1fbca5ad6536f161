/*
 * Contract for showing or hiding the collision detection editor, with an open-or-closed event.
 */
using System;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.UI
{
    public interface IKLibCollisionDetectionEditViewModel
    {
        event EventHandler<EventArgs> OnOpenOrClosed;

        void Show(bool open);
    }
}
