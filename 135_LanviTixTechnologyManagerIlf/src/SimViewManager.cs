/*
 * Exported as IViewManager, this recognises only the view named "ParameterListView". Opening that
 * view stores the parameter list view model in the global context of the same name, connects the
 * model and raises ViewConnected. Closing it clears the context and disconnects the model if it is
 * connected. Only the single-argument OpenView acts. The overloads with arguments, the toggles and
 * CloseAllViews do nothing, and the queries return false, null or empty arrays. The view model is
 * taken from the ILF service provider on first use and cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.KfdXml.ParameterLists;
using BelneVel.Common.LogicalDisplays;
using BelneVel.Common.ViewModel;

namespace LanviTix.TechnologyManager.Ilf
{
    [Export(typeof(IViewManager))]
    public class SimViewManager : IViewManager
    {
        private readonly ISimIlfServiceProvider ilfServiceProvider;
        private readonly ISimGlobalContextManager contextManager;
        /// <summary>
        /// Cache for ParameterList, filled on the first successful read.
        /// </summary>
        private ParamListViewModel parameterList;

        [ImportingConstructor]
        public SimViewManager(
            [Import] ISimIlfServiceProvider ilfServiceProvider,
            [Import] ISimGlobalContextManager contextManager)
        {
            this.ilfServiceProvider = ilfServiceProvider;
            this.contextManager = contextManager;
        }

        /// <summary>
        /// <see cref="IViewManager.DisplayEmpty"/>
        /// </summary>
        public event EventHandler<DisplayEventArgs> DisplayEmpty;

        /// <summary>
        /// <see cref="IViewManager.DisplaySelected"/>
        /// </summary>
        public event EventHandler<DisplayEventArgs> DisplaySelected;

        /// <summary>
        /// <see cref="IViewManager.DisplaySelecting"/>
        /// </summary>
        public event EventHandler<DisplayEventArgs> DisplaySelecting;

        /// <summary>
        /// <see cref="IViewManager.ViewConnected"/>
        /// </summary>
        public event EventHandler<ViewConnectionChangedEventArgs> ViewConnected;

        /// <summary>
        /// <see cref="IViewManager.ViewDisconnecting"/>
        /// </summary>
        public event EventHandler<ViewConnectionChangedEventArgs> ViewDisconnecting;

        /// <summary>
        /// <see cref="IViewManager.MainDisplayProvider"/>
        /// </summary>
        public ILogicalDisplayProvider MainDisplayProvider
        {
            // Only stored. Nothing in this class reads it.
            get;
            set;
        }

        /// <summary>
        /// <see cref="IViewManager.IsViewKnown"/>
        /// </summary>
        public bool IsViewKnown(string viewSystemName)
        {
            // A culture-sensitive but case-sensitive match. Only "ParameterListView" returns true,
            // so "parameterlistview" returns false.
            return string.Equals(viewSystemName, "ParameterListView",
                StringComparison.InvariantCulture);
        }

        /// <summary>
        /// <see cref="IViewManager.OpenView(string)"/>
        /// </summary>
        public void OpenView(string viewSystemName)
        {
            // Any other name returns without touching the context or raising ViewConnected.
            if (viewSystemName != "ParameterListView")
            {
                return;
            }

            // The context receives the view model before Connect runs, and ViewConnected is raised
            // last with null connection argument and display parameters.
            contextManager.GetContext("ParameterListView").Value = ParameterList;
            ParameterList.Connect();
            ViewConnected?.Invoke(this, new ViewConnectionChangedEventArgs(viewSystemName, null, null));
        }

        /// <summary>
        /// <see cref="IViewManager.OpenView(string, object)"/>
        /// </summary>
        public void OpenView(string viewSystemName, object connectionArgument)
        {
        }

        /// <summary>
        /// <see cref="IViewManager.OpenView(string, object, object)"/>
        /// </summary>
        public void OpenView(string viewSystemName, object connectionArgument, object displayParameters)
        {
        }

        /// <summary>
        /// <see cref="IViewManager.CloseView"/>
        /// </summary>
        public void CloseView(string viewSystemName)
        {
            if (viewSystemName != "ParameterListView")
            {
                return;
            }

            // The context is cleared even when the model is not connected. The IsConnected check
            // prevents a second Disconnect when the view is closed twice or was never opened.
            contextManager.GetContext("ParameterListView").Value = null;

            if (ParameterList.IsConnected)
            {
                ParameterList.Disconnect();
            }
        }

        /// <summary>
        /// <see cref="IViewManager.ForceCloseView"/>
        /// </summary>
        public void ForceCloseView(string viewSystemName)
        {
            // There is no separate forced path: forcing behaves exactly like CloseView.
            CloseView(viewSystemName);
        }

        /// <summary>
        /// <see cref="IViewManager.ToggleView(string)"/>
        /// </summary>
        public void ToggleView(string viewSystemName)
        {
        }

        /// <summary>
        /// <see cref="IViewManager.ToggleView(string, object)"/>
        /// </summary>
        public void ToggleView(string viewSystemName, object connectionArgument)
        {
        }

        /// <summary>
        /// <see cref="IViewManager.IsViewOpen"/>
        /// </summary>
        public bool IsViewOpen(string viewSystemName)
        {
            // Open state is not tracked, so this is false even after OpenView has connected the
            // parameter list.
            return false;
        }

        /// <summary>
        /// <see cref="IViewManager.GetOpenView"/>
        /// </summary>
        public IView GetOpenView(string viewSystemName)
        {
            return null;
        }

        /// <summary>
        /// <see cref="IViewManager.CanOpenView"/>
        /// </summary>
        public bool CanOpenView(string viewSystemName)
        {
            // Returns false even for "ParameterListView", which OpenView does open.
            return false;
        }

        /// <summary>
        /// <see cref="IViewManager.CanCloseView"/>
        /// </summary>
        public bool CanCloseView(string viewSystemName)
        {
            return false;
        }

        /// <summary>
        /// <see cref="IViewManager.CanToggleView"/>
        /// </summary>
        public bool CanToggleView(string viewSystemName)
        {
            return false;
        }

        /// <summary>
        /// <see cref="IViewManager.CloseAllViews"/>
        /// </summary>
        public void CloseAllViews(bool forceDisconnect)
        {
        }

        /// <summary>
        /// <see cref="IViewManager.GetDisplayForView"/>
        /// </summary>
        public DisplaySource GetDisplayForView(string viewSystemName)
        {
            return null;
        }

        /// <summary>
        /// <see cref="IViewManager.GetDisplay"/>
        /// </summary>
        public LogicalDisplay GetDisplay(DisplaySource source)
        {
            return null;
        }

        /// <summary>
        /// <see cref="IViewManager.GetOpenDisplay"/>
        /// </summary>
        public LogicalDisplay GetOpenDisplay(string viewSystemName)
        {
            return null;
        }

        /// <summary>
        /// <see cref="IViewManager.GetViewOnDisplay"/>
        /// </summary>
        public IView GetViewOnDisplay(DisplaySource source)
        {
            return null;
        }

        /// <summary>
        /// <see cref="IViewManager.GetNameOfView"/>
        /// </summary>
        public string GetNameOfView(IView view)
        {
            return null;
        }

        /// <summary>
        /// <see cref="IViewManager.GetAssociatedViewNames"/>
        /// </summary>
        public string[] GetAssociatedViewNames(string viewModelName)
        {
            // Returns an empty array rather than null, so callers can enumerate the result
            // directly.
            return new string[0];
        }

        /// <summary>
        /// <see cref="IViewManager.GetDisplayMappings"/>
        /// </summary>
        public DisplayMapping[] GetDisplayMappings(string category)
        {
            return new DisplayMapping[0];
        }

        /// <summary>
        /// <see cref="IViewManager.GetAllViewCommands"/>
        /// </summary>
        public CommandCall[] GetAllViewCommands(string viewSystemName)
        {
            return new CommandCall[0];
        }

        /// <summary>
        /// <see cref="IViewManager.GetViewCommand"/>
        /// </summary>
        public CommandCall GetViewCommand(string viewSystemName, string commandSystemName)
        {
            return null;
        }

        /// <summary>
        /// <see cref="IViewManager.GetViewConfiguration"/>
        /// </summary>
        public IViewConfiguration GetViewConfiguration(string viewSystemName)
        {
            return null;
        }

        /// <summary>
        /// <see cref="IViewManager.ViewConfigurations"/>
        /// </summary>
        public IEnumerable<IViewConfiguration> ViewConfigurations
        {
            // Unlike the array queries, this returns null, not an empty sequence.
            get { return null; }
        }

        /// <summary>
        /// <see cref="IViewManager.ParameterList"/>
        /// </summary>
        public ParamListViewModel ParameterList
        {
            // The as cast yields null when the provider's list is not a ParamListViewModel. A null
            // result is not cached, so each read asks the provider again.
            get { return parameterList ?? (parameterList = ilfServiceProvider.ParameterList as ParamListViewModel); }
        }

        /// <summary>
        /// This and the following raisers are protected virtual, so derived classes can fire the
        /// events. Each does nothing when there are no subscribers.
        /// </summary>
        protected virtual void OnDisplayEmpty(DisplayEventArgs e)
        {
            DisplayEmpty?.Invoke(this, e);
        }

        protected virtual void OnDisplaySelected(DisplayEventArgs e)
        {
            DisplaySelected?.Invoke(this, e);
        }

        protected virtual void OnDisplaySelecting(DisplayEventArgs e)
        {
            DisplaySelecting?.Invoke(this, e);
        }

        protected virtual void OnViewDisconnecting(ViewConnectionChangedEventArgs e)
        {
            ViewDisconnecting?.Invoke(this, e);
        }
    }
}
