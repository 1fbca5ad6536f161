/*
 * Opens and tracks one popup view at a time. OpenPopup and its keyboard, list selector and tooltip
 * variants record the popup name, callback, caller data and input control. They then ask the view
 * manager to open the view as a floating display placed near the control's bounds. The view
 * manager's ViewConnected and ViewDisconnecting events set isViewConnected and deliver the Opened
 * and Closed callbacks, and closing clears all per-popup state. Floating display queries and
 * closing are forwarded to the floating display provider, which is looked up lazily.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

using Syritia.Components;
using Syritia.Components.Design;

using BelneVel.Common.ApplicationServices.FloatingDisplays;
using BelneVel.Common.ApplicationServices.SystemEvents;
using BelneVel.Common.ApplicationServices.VirtualKeyboard;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.ViewModel;
using BelneVel.Common.Tracing;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Common.ApplicationServices.Popups.Implementation
{
    [SyritiaComponentService(typeof(IPopupManager))]
    public class PopupManagerImpl : ViewModelBase, IPopupManager, IFloatingDisplayProvider
    {


        public PopupManagerImpl()
        {
        }



        #region SyritiaComponent Members

        /// <summary>
        /// from <see cref="SyritiaComponent"/>
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The keyboard manager is resolved only once startup completes. Until then
            // keyboardManager is null, and OpenPopupKeyboard skips its plug-in keyboard check.
            ComponentFramework.StartupCompleted += new EventHandler(ComponentFramework_StartupCompleted);
            ComponentFramework.Terminating += new System.ComponentModel.CancelEventHandler(ComponentFramework_Terminating);
        }

        #endregion



        #region IPopupManager Members

        /// <summary>
        /// See <see cref="IPopupManager.IsPopupAvailable"/>
        /// </summary>
        public bool IsPopupAvailable(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                // An empty name is rejected in the same way as null.
                throw new ArgumentNullException("name");
            }

            // Reading ViewManager for the first time also hooks the connect and disconnect
            // handlers.
            return ViewManager.IsViewKnown(name);
        }


        /// <summary>
        /// See <see cref="IPopupManager.OpenPopup"/>
        /// </summary>
        public void OpenPopup(string name, IInputControl inputCtrl, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // A repeat request for the same popup on the same control (compared by reference)
            // returns early. In that case the existing popup, callback and caller data stay as
            // they are.
            if (IsAnyPopupOpen && name == openPopupName && viewArguments != null && ReferenceEquals(viewArguments.InputControl, inputCtrl))
            {
                // Make the call idempotent...
                return;
            }

            // The previous popup is closed before its name is overwritten. If the close raises
            // ViewDisconnecting synchronously, OnViewDisconnecting still matches the old name and
            // delivers its Closed callback.
            CloseAnyPopup();

            openPopupName = name;
            this.callback = callback;
            this.callerData = callerData;
            inputControl = inputCtrl;
            boundsObserved = false;

            FloatingDisplayParameters floatingDisplayParams = null;
            if (inputCtrl != null)
            {
                Rect rect = inputCtrl.Bounds;
                // A control with zero width or height gets no position parameters. The view then
                // opens with null floating display parameters, and only a warning is traced.
                if (rect.Width > 0 && rect.Height > 0)
                {
                    floatingDisplayParams = new FloatingDisplayParameters();
                    floatingDisplayParams.SetPositionCloseToArea(MakeCloseToArea(rect), true);

                    if (parameterMap != null && parameterMap.ContainsKey("ObserveBounds"))
                    {
                        // Only a boxed true enables tracking. A false value, a non-bool value or
                        // null leaves the bounds unobserved.
                        if (parameterMap["ObserveBounds"] as bool? == true)
                        {
                            inputCtrl.BoundsChanged += new EventHandler(OnInputCtrlBoundsChanged);
                            boundsObserved = true;
                        }
                    }
                }
                else
                {
                    trace.WriteLine(System.Diagnostics.TraceEventType.Warning, "PopupManager: Cannot get bounds of input control for popup \"{0}\"!", name);
                }
            }

            viewArguments = new PopupViewArgumentsImpl(this, parameterMap, inputCtrl);

            try
            {
                // OpenView only starts the opening. The Opened callback arrives later, through
                // OnViewConnected, once the view connects.
                ViewManager.OpenView(name, viewArguments, floatingDisplayParams);
            }
            catch (ViewOpenFailedException ex)
            {
                // The failure is traced and not rethrown, so the caller is not told through an
                // exception that the popup did not open.
                trace.WriteException(ex, false);

                openPopupName   = null;
                callback        = null;
                callerData      = null;
                viewArguments   = null;

                // Removes the bounds handler added above, if any, and releases the control.
                DetachInputControl();
            }
        }


        /// <summary>
        /// See <see cref="IPopupManager.OpenPopupKeyboard"/>
        /// </summary>
        public void OpenPopupKeyboard(PopupKeyboardTypes type, IInputControl editCtrl, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData)
        {
            if (editCtrl == null)
            {
                throw new ArgumentNullException("editCtrl");
            }
            if (!editCtrl.IsSuitableEditControl)
            {
                throw new ArgumentException("OpenPopupKeyboard: No suitable edit control!");
            }

            // While a plug-in keyboard is open, no popup keyboard is shown. The edit control just
            // gets focus back when it is enabled and visible.
            if (keyboardManager != null && keyboardManager.IsAnyPlugInKeyboardOpen)
            {
                if (editCtrl != null && editCtrl.IsEnabledAndVisible)
                {
                    editCtrl.Focus();
                }
                return;
            }

            // When every bit of MaskType is set, the type is treated as "detect automatically",
            // and the edit control decides which keyboard it needs.
            if (editCtrl != null && (type & PopupKeyboardTypes.MaskType) == PopupKeyboardTypes.MaskType)
            {
                type = editCtrl.DetectKeyboardType();
            }

            // A caller-supplied dictionary is modified in place. Otherwise a new one is created to
            // carry the keyboard options.
            parameterMap = parameterMap ?? new Dictionary<string, object>();

            if (HasCommonOption(type, PopupKeyboardTypes.CommonOptionObserveBounds))
            {
                parameterMap["ObserveBounds"] = true;
            }

            string popupName = null;
            // Keeps only the type-specific option bits, which the Numeric branch turns into
            // parameter map flags.
            PopupKeyboardTypes keyboardType = type & PopupKeyboardTypes.MaskTypeOptions;
            switch (type & PopupKeyboardTypes.MaskType)
            {
                case PopupKeyboardTypes.Alpha:
                    popupName = "AlphaPopupKeyboard";
                    break;

                case PopupKeyboardTypes.Numeric:
                    popupName = "NumericPopupKeyboard";
                    if (HasTypeOption(keyboardType, PopupKeyboardTypes.NumericOptionNoDot))
                    {
                        parameterMap["EnableDot"] = false;
                    }
                    if (HasTypeOption(keyboardType, PopupKeyboardTypes.NumericOptionNoSign))
                    {
                        parameterMap["EnableSign"] = false;
                    }
                    if (HasTypeOption(keyboardType, PopupKeyboardTypes.NumericOptionUpDownEnabled))
                    {
                        parameterMap["EnableUpDown"] = true;
                    }
                    if (HasTypeOption(keyboardType, PopupKeyboardTypes.NumericOptionUpDownIncDec))
                    {
                        parameterMap["UpDownIncDec"] = true;
                    }
                    break;

                case PopupKeyboardTypes.NoKeyboard:
                    // NoKeyboard opens nothing and invokes no callback.
                    return;

                default:
                    throw new ArgumentException(string.Format("OpenPopupKeyboard: Invalid keyboard type {0}", type));
            }

            OpenPopup(popupName, editCtrl, parameterMap, callback, callerData);
        }


        /// <summary>
        /// See <see cref="IPopupManager.OpenListSelectorPopup"/>
        /// </summary>
        public void OpenListSelectorPopup(IInputControl relatedCtrl, object[] items, int selectedItemIndex, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData)
        {
            if (relatedCtrl == null)
            {
                throw new ArgumentNullException("relatedCtrl");
            }
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            if (items.Length == 0)
            {
                throw new ArgumentException("items.Length");
            }
            // -1 is accepted in addition to the valid item indices 0 to Length-1.
            if (selectedItemIndex < -1 || selectedItemIndex >= items.Length)
            {
                throw new IndexOutOfRangeException("selectedItemIndex");
            }

            parameterMap = parameterMap ?? new Dictionary<string, object>();
            // These keys are written into the caller's dictionary if one was passed.
            parameterMap["Items"] = items;
            parameterMap["SelectedIndex"] = selectedItemIndex;

            OpenPopup(listSelectorPopupName, relatedCtrl, parameterMap, callback, callerData);
        }


        /// <summary>
        /// See <see cref="IPopupManager.OpenTooltipPopup(IInputControl, string, bool, PopupCallback, object)"/>
        /// </summary>
        public void OpenTooltipPopup(IInputControl relatedCtrl, string tooltipText, bool observeBounds, PopupCallback callback, object callerData)
        {
            if (relatedCtrl == null)
            {
                throw new ArgumentNullException("relatedCtrl");
            }
            if (String.IsNullOrEmpty(tooltipText))
            {
                throw new ArgumentNullException("tooltipText");
            }

            var parameterMap = new Dictionary<string, object>()
            {
                { "Text", tooltipText },
                { "ObserveBounds", observeBounds }
            };

            // observeBounds reaches OpenPopup as the boxed "ObserveBounds" value, so it decides
            // whether the tooltip follows the control's movements.
            OpenPopup(tooltipPopupName, relatedCtrl, parameterMap, callback, callerData);
        }


        /// <summary>
        /// See <see cref="IPopupManager.OpenTooltipPopup(Rect, string, PopupCallback, object)"/>
        /// </summary>
        public void OpenTooltipPopup(Rect releatedArea, string tooltipText, PopupCallback callback, object callerData)
        {
            if (releatedArea.Width <= 0 || releatedArea.Height <= 0)
            {
                throw new ArgumentException("releatedArea is empty");
            }
            if (String.IsNullOrEmpty(tooltipText))
            {
                throw new ArgumentNullException("tooltipText");
            }

            // Repeats OpenPopup's steps without an input control or the early-return check, so a
            // second identical call closes and reopens the tooltip.
            CloseAnyPopup();

            openPopupName = tooltipPopupName;
            this.callback = callback;
            this.callerData = callerData;
            inputControl = null;

            var parameterMap = new Dictionary<string, object>()
            {
                { "Text", tooltipText }
            };

            FloatingDisplayParameters floatingDisplayParams = new FloatingDisplayParameters();
            // The area is positioned in the same way as control bounds, including the 36x36
            // minimum size.
            floatingDisplayParams.SetPositionCloseToArea(MakeCloseToArea(releatedArea), true);

            viewArguments = new PopupViewArgumentsImpl(this, parameterMap, null);

            try
            {
                ViewManager.OpenView(tooltipPopupName, viewArguments, floatingDisplayParams);
            }
            catch (ViewOpenFailedException ex)
            {
                trace.WriteException(ex, false);

                openPopupName   = null;
                callback        = null;
                callerData      = null;
                viewArguments   = null;
            }
        }


        /// <summary>
        /// See <see cref="IPopupManager.OpenPopupName"/>
        /// </summary>
        public string OpenPopupName
        {
            // Stays null between OpenPopup and the view's connection, so callers only see a popup
            // that has actually connected.
            get { return isViewConnected ? openPopupName : null; }
        }


        /// <summary>
        /// See <see cref="IPopupManager.OpenPopupInputControl"/>
        /// </summary>
        public IInputControl OpenPopupInputControl
        {
            // viewArguments is always set while isViewConnected is true, because both are cleared
            // together in OnViewDisconnecting.
            get { return isViewConnected ? viewArguments.InputControl : null; }
        }


        /// <summary>
        /// See <see cref="IPopupManager.OpenPopupCallerData"/>
        /// </summary>
        public object OpenPopupCallerData
        {
            get { return isViewConnected ? callerData : null; }
        }


        /// <summary>
        /// See <see cref="IFloatingDisplayProvider.IsAnyPopupOpen"/>
        /// </summary>
        public bool IsAnyPopupOpen
        {
            get { return FloatingDisplayProvider.IsAnyPopupOpen; }
        }


        /// <summary>
        /// See <see cref="IFloatingDisplayProvider.OpenPopupDisplay"/>
        /// </summary>
        public IFloatingDisplay OpenPopupDisplay
        {
            get { return FloatingDisplayProvider.OpenPopupDisplay; }
        }


        /// <summary>
        /// See <see cref="IFloatingDisplayProvider.IsMousePositionInPopup"/>
        /// </summary>
        public bool IsMousePositionInPopup
        {
            get { return FloatingDisplayProvider.IsMousePositionInPopup;     }
        }


        /// <summary>
        /// See <see cref="IFloatingDisplayProvider.CloseAnyPopup"/>
        /// 
        /// 
        /// Because <see cref="PopupManagerImpl"/> is instantiated and initialized earlier then 
        /// <see cref="FloatingDisplayProviderImpl"/> in the composition sequence, find the popups here
        /// and close it appropriate.
        /// </summary>
        public void CloseAnyPopup()
        {
            FloatingDisplayProvider.CloseAnyPopup();

            // Also finds WPF Popup windows outside the floating display provider by walking the
            // root visuals of all HwndSources. Any open Popup that is the parent of such a root is
            // closed.
            PresentationSource.CurrentSources
                                .OfType<HwndSource>()
                                .Select(h => h.RootVisual)
                                .OfType<FrameworkElement>()
                                .Select(f => f.Parent)
                                .OfType<Popup>()
                                .Where(p => p.IsOpen)
                                .ForEach(popup =>
            {
                ComboBox combo = popup.TemplatedParent as ComboBox;
                if (combo != null)
                {
                    // Closing a combo box's drop-down through IsDropDownOpen keeps the ComboBox's
                    // own state in step with its template popup.
                    combo.IsDropDownOpen = false;
                }
                else
                {
                    popup.IsOpen = false;
                }
            });
        }


        /// <summary>
        /// See <see cref="IFloatingDisplayProvider.ContentAreaClicked"/>
        /// </summary>
        public event EventHandler<LowLevelMouseClickEventArgs> ContentAreaClicked
        {
            // Subscriptions are forwarded, so each access resolves the floating display provider
            // and throws if it is missing.
            add    { FloatingDisplayProvider.ContentAreaClicked += value; }
            remove { FloatingDisplayProvider.ContentAreaClicked -= value; }
        }

        #endregion



        #region Event Handling

        /// <summary>
        /// Handling the <see cref="SyritiaComponent.StartupCompleted"/> event
        /// </summary>
        void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            keyboardManager = GetService(typeof(IVirtualKeyboardManager)) as IVirtualKeyboardManager;
        }


        /// <summary>
        /// Handling the <see cref="SyritiaComponent.Terminating"/> event
        /// </summary>
        void ComponentFramework_Terminating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Releases the services and unhooks the view manager events, so no callbacks arrive
            // while the framework shuts down.
            keyboardManager = null;

            if (viewManager != null)
            {
                viewManager.ViewConnected -= OnViewConnected;
                viewManager.ViewDisconnecting -= OnViewDisconnecting;
                viewManager = null;
            }

            floatingDisplayProvider = null;
        }


        /// <summary>
        /// Event handling for <see cref="IViewManager.ViewConnected"/>
        /// </summary>
        void OnViewConnected(object sender, ViewConnectionChangedEventArgs e)
        {
            // The name check ignores connections of unrelated views. The false check makes sure
            // Opened is delivered only once per popup.
            if (isViewConnected == false && e.ViewSystemName == openPopupName)
            {
                isViewConnected = true;
                InternalPopupCallback(callback, PopupEvent.Opened, callerData, null);
            }
        }


        /// <summary>
        /// Event handling for <see cref="IViewManager.ViewDisconnecting"/>
        /// </summary>
        void OnViewDisconnecting(object sender, ViewConnectionChangedEventArgs e)
        {
            if (isViewConnected && e.ViewSystemName == openPopupName)
            {
                isViewConnected = false;

                // All state is cleared before the callback runs. This lets the callback open
                // another popup without its new state being wiped out afterwards.
                openPopupName = null;
                DetachInputControl();

                // Results must be read before viewArguments is dropped. The view sets them through
                // ClosingResults before it disconnects.
                object closingResults = viewArguments.ClosingResults;
                viewArguments = null;

                var cb = callback;
                callback = null;

                var cd = callerData;
                callerData = null;

                InternalPopupCallback(cb, PopupEvent.Closed, cd, closingResults);
            }
        }


        /// <summary>
        /// The bounds of the related input control were changed
        /// </summary>
        void OnInputCtrlBoundsChanged(object sender, EventArgs e)
        {
            if (openPopupName != null)
            {
                Rect rect = inputControl.Bounds;
                // Zero-size bounds are ignored, so the popup stays where it last was.
                if (rect.Width > 0 && rect.Height > 0)
                {
                    IFloatingDisplay floatingDisplay = (IFloatingDisplay)ViewManager.GetOpenDisplay(openPopupName);
                    FloatingDisplayParameters floatingDisplayParams = floatingDisplay.Parameters;

                    // Only displays placed near an area are moved. A display whose position mode
                    // was changed elsewhere keeps that position.
                    if (floatingDisplayParams.PositionMode == PositionMode.CloseToArea)
                    {
                        floatingDisplayParams.SetPositionCloseToArea(MakeCloseToArea(rect), true);
                        floatingDisplay.UpdateLayout(true);
                    }
                }
            }
        }

        #endregion


        #region Implementation

        /// <summary>
        /// see <see cref="PopupViewArgumentsImpl.FireCustomEvent"/>
        /// </summary>
        internal void FireCustomPopupEvent(object eventData)
        {
            // Custom events raised before the view has connected, or after it has disconnected,
            // are dropped.
            if (isViewConnected)
            {
                InternalPopupCallback(callback, PopupEvent.Custom, callerData, eventData);
            }
        }

        #endregion


        #region private methods

        /// <summary>
        /// Inflate the bounds of the related input control to a minimum width and height
        /// </summary>
        Rect MakeCloseToArea(Rect bounds)
        {
            // controlMargin is 0, so the inflate leaves the bounds unchanged. Each short side is
            // then widened equally on both ends. For example, X=10 with Width=20 gives delta 16,
            // which becomes X=2 with Width=36, centred on the control.
            Rect areaIflated = Rect.Inflate(bounds, controlMargin, controlMargin);

            if (areaIflated.Width < areaMinWidth)
            {
                double delta = areaMinWidth - areaIflated.Width;
                areaIflated.X -= delta / 2;
                areaIflated.Width += delta;
            }

            if (areaIflated.Height < areaMinHeight)
            {
                double delta = areaMinHeight - areaIflated.Height;
                areaIflated.Y -= delta / 2;
                areaIflated.Height += delta;
            }

            return areaIflated;
        }


        /// <summary>
        /// see <see cref="OpenPopupKeyboard"/>
        /// </summary>
        static bool HasCommonOption(PopupKeyboardTypes all, PopupKeyboardTypes optionCheck)
        {
            // True when any bit of the option is set in the combined value.
            return (all & optionCheck) != 0;
        }


        /// <summary>
        /// see <see cref="OpenPopupKeyboard"/>
        /// </summary>
        static bool HasTypeOption(PopupKeyboardTypes all, PopupKeyboardTypes optionCheck)
        {
            return (all & optionCheck) != 0;
        }


        /// <summary>
        /// Invokes the popup callback and traces any exception thrown by it
        /// </summary>
        void InternalPopupCallback(PopupCallback callback, PopupEvent popupEvent, object callerData, object result)
        {
            if (callback != null)
            {
                try
                {
                    // Exceptions from the callback are traced instead of propagated, so an event
                    // handler cannot break the view manager's event dispatch or leave the
                    // manager's state half updated.
                    callback(popupEvent, callerData, result);
                }
                catch (Exception ex)
                {
                    trace.WriteException(ex, true, "PopupManagerImpl: Error in popup event handler for \"{0}\"!", popupEvent);
                }
            }
        }


        /// <summary>
        /// Get the <see cref="IViewManager"/> instance. If this is the first call, attach necessary event handlers.
        /// </summary>
        IViewManager ViewManager
        {
            get
            {
                if (viewManager == null)
                {
                    // The view manager is looked up and hooked once. Later reads return the cached
                    // instance until Terminating clears it.
                    viewManager = GetService(typeof(IViewManager)) as IViewManager;
                    if (viewManager == null)
                    {
                        throw new ServiceNotFoundException("IViewManager");
                    }
                    viewManager.ViewConnected += OnViewConnected;
                    viewManager.ViewDisconnecting += OnViewDisconnecting;
                }

                return viewManager;
            }
        }


        /// <summary>
        /// Get the <see cref="IFloatingDisplayProvider"/> instance.
        /// </summary>
        IFloatingDisplayProvider FloatingDisplayProvider
        {
            get
            {
                if (floatingDisplayProvider == null)
                {
                    // Resolved on first use, because this service is created after the popup
                    // manager during composition.
                    floatingDisplayProvider = GetService(typeof(IFloatingDisplayProvider)) as IFloatingDisplayProvider;
                    if (floatingDisplayProvider == null)
                    {
                        throw new ServiceNotFoundException("IFloatingDisplayProvider");
                    }
                }

                return floatingDisplayProvider;
            }
        }


        /// <summary>
        /// see <see cref="OpenPopup"/>
        /// </summary>
        void DetachInputControl()
        {
            if (inputControl != null)
            {
                if (boundsObserved)
                {
                    // The handler is only removed if OpenPopup added it, as recorded by
                    // boundsObserved.
                    inputControl.BoundsChanged -= OnInputCtrlBoundsChanged;
                    boundsObserved = false;
                }

                inputControl = null;
            }
        }

        #endregion



        #region constants

        const double controlMargin = 0.0;

        /// <summary>
        /// The minimum size of the area a popup is placed near, so tiny controls still give the
        /// popup a reasonable anchor.
        /// </summary>
        const double areaMinWidth = 36;

        const double areaMinHeight = 36;

        const string listSelectorPopupName = "ListSelectorPopup";

        const string tooltipPopupName = "TooltipPopup";

        #endregion


        #region member variables

        PrettyTraceSource
         trace = TraceSourceFactory.GetSource(PredefinedTraceSource.Application);

        IViewManager viewManager;

        IVirtualKeyboardManager keyboardManager;

        IFloatingDisplayProvider floatingDisplayProvider;

        string openPopupName;

        /// <summary>
        /// Set true on the view's connection and false on its disconnection. It gates the public
        /// state getters and the custom events.
        /// </summary>
        bool isViewConnected;

        PopupViewArgumentsImpl viewArguments;

        PopupCallback callback;

        object callerData;

        IInputControl inputControl;

        bool boundsObserved;

        #endregion

    }

}
