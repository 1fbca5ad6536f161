/*
 * Disposable toggle button for a node row, with a checked state, an icon set, the current icon and
 * its visibility, and an UpdateIcon refresh.
 */
using System;

namespace LanviTix.CellDiagram.UI.ViewModel.ToggleButton
{
    public interface IToggleButton : IDisposable
    {
        string IconName { get; }

        bool IconVisibility { get; }

        bool IsChecked { get; set; }

        ButtonType ButtonType { get; }
        string[] Icons { get; }

        IconState IconState { get; }

        void UpdateIcon();
    }
}
