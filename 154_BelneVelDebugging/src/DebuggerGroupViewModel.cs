/*
 * Keeps a named group of debuggers as DebuggerViewModels, with one selected entry and a shared
 * attached flag. AddDebugger and RemoveDebugger keep the list free of duplicates (matched through
 * HasDebugger), move the selection, and subscribe to or unsubscribe from the debugger's Attached
 * and Detached events. Every selection change raises both a property change and
 * SelectedDebuggerChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;


namespace BelneVel.Debugging
{


/// <summary>
/// A view model for debugger groups.
/// </summary>
public class DebuggerGroupViewModel : NotifyPropertyChanged
{
    /// <summary>
    /// One flag for the whole group: the latest Attached or Detached event from any of its
    /// debuggers decides the value.
    /// </summary>
    private bool isAttached;
    private DebuggerViewModel selectedDebugger;

        
    public DebuggerGroupViewModel(string name)
    {
        this.Name = name;
        this.Debuggers = new ObservableCollection<DebuggerViewModel>();
    }


    public event EventHandler SelectedDebuggerChanged;


    public ObservableCollection<DebuggerViewModel> Debuggers { get; }


    public bool IsAttached
    {
        get
        {
            return isAttached;
        }
        set
        {
            if (value == isAttached)
                return;
            isAttached = value;
            this.FirePropertyChanged(() => this.IsAttached);
        }
    }


    public string Name { get; }


    public DebuggerViewModel SelectedDebugger
    {
        get
        {
            return this.selectedDebugger;
        }
        set
        {
            if (object.Equals(value, this.selectedDebugger))
                return;
            this.selectedDebugger = value;
            this.FirePropertyChanged(() => this.SelectedDebugger);
            this.FireSelectedDebuggerChanged();
        }
    }


    public void AddDebugger([NotNull] IDebugger debugger)
    {
        if (debugger == null)
            throw new ArgumentNullException(nameof(debugger));
        // A debugger already in the group is ignored, so its events are never subscribed twice.
        if (!this.Debuggers.Any(d => d.HasDebugger(debugger)))
        {
            var vm = new DebuggerViewModel(debugger);
            this.Debuggers.Add(vm);
            // The newest debugger becomes the selection, which raises SelectedDebuggerChanged.
            this.SelectedDebugger = vm;
            // These handlers are removed again in RemoveDebugger.
            debugger.Attached += this.OnDebuggerAttached;
            debugger.Detached += this.OnDebuggerDetached;
        }
    }


    public void RemoveDebugger(IDebugger debugger)
    {
        if (debugger == null)
            throw new ArgumentNullException(nameof(debugger));
        var vm = this.Debuggers.FirstOrDefault(d => d.HasDebugger(debugger));
        if (vm != null)
        {
            this.Debuggers.Remove(vm);
            debugger.Attached -= this.OnDebuggerAttached;
            debugger.Detached -= this.OnDebuggerDetached;
            // Removing the selected entry moves the selection to the first remaining one, or to
            // null when the group is now empty.
            if (this.SelectedDebugger == vm)
                this.SelectedDebugger = this.Debuggers.FirstOrDefault();
        }
    }


    public void SelectDebugger([NotNull] IDebugger debugger)
    {
        if (debugger == null)
            throw new ArgumentNullException(nameof(debugger));
        DebuggerViewModel vm = this.Debuggers.FirstOrDefault(d => d.HasDebugger(debugger));
        // A debugger that is not in this group leaves the selection unchanged.
        if (vm != null)
            this.SelectedDebugger = vm;
    }

    private void FireSelectedDebuggerChanged()
    {
        this.SelectedDebuggerChanged?.Invoke(this, EventArgs.Empty);
    }


    private void OnDebuggerAttached(object sender, EventArgs args)
    {
        this.IsAttached = true;
    }


    private void OnDebuggerDetached(object sender, EventArgs args)
    {
        this.IsAttached = false;
    }
}
}
