// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IApplication
    {
        event EventHandler InitializedChanged;
        bool Initialized { get; }

        event EventHandler<LayoutClosedEventArgs> LayoutClosed;

        event EventHandler MainWindowShown;

        ISimulation Simulation { get; }
        bool IsInHeadlessMode { get; }
        IWorld World { get; }

        event EventHandler<LayoutLoadedEventArgs> LayoutLoaded;
        event EventHandler<LayoutLoadingEventArgs> LayoutLoading;
        event EventHandler<LayoutSavedEventArgs> LayoutSaved;
        event EventHandler<LayoutSavingEventArgs> LayoutSaving;
        bool IsClosingLayout { get; }
        IProgressContext ProgressContext { get; }
        void SetLayoutModified();
        void SetSessionValue(string key, string value);
        void SetSessionValue<T>(string key, T value);
    }
}
