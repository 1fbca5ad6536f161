// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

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

        /// <summary>The loaded Python command of that name, or null.</summary>
        IPythonCommand FindPythonCommand(string name);

        /// <summary>The host's main 3D window.</summary>
        IWindow3D MainWindow { get; }

        /// <summary>The materials of the layout.</summary>
        IEnumerable<IMaterial> Materials { get; }

        /// <summary>The material of that name; null if none.</summary>
        IMaterial FindMaterial(string name);

        /// <summary>The location of the open layout; null while it is not saved.</summary>
        Uri LayoutUri { get; }

        bool LayoutModified { get; }

        void SaveLayout(Uri uri);

        void CloseLayout();

        ISimComponent[] LoadLayout(Uri uri);

        IMaterial CreateMaterial(string name, bool isGlobal);

        /// <summary>The host's command and script runner.</summary>
        IApplicationCommandManager CommandManager { get; }

        event EventHandler<LayoutClosingEventArgs> LayoutClosing;

        /// <summary>Creates an empty component in the world.</summary>
        ISimComponent CreateComponent(string name);

        ISelectionManager SelectionManager { get; }

        /// <summary>Creates a material of that name in the layout.</summary>
        IMaterial CreateMaterial(string name);

        ICollisionDetector CreateCollisionDetector();

        IEnumerable<IWindow3D> Windows { get; }
    }
}
