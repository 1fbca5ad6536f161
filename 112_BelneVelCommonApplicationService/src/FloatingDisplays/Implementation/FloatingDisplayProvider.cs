/*
 * Manages the popup-style floating logical displays defined in configuration and tracks the one
 * currently open in openDisplay. At framework startup it reads the provider settings, builds one
 * FloatingLogicalDisplay per configured entry keyed by ID, and subscribes to low-level mouse and
 * key hooks, view manager display events and application deactivation. The open popup is closed by
 * an outside click after a dead zone, by Escape, Enter or Tab released on the same instance, by
 * the auto-close timer, by a main window move, by application deactivation, or when its anchor
 * vanishes. The internal OnDisplayOpening, OnDisplayOpened and OnDisplayClosed callbacks keep
 * openDisplay and the timers in step with each display's lifecycle, and termination undoes every
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using BelneVel.Common.ApplicationServices.Base.Implementation;
using BelneVel.Common.ApplicationServices.Configuration;
using BelneVel.Common.ApplicationServices.MainWindow;
using BelneVel.Common.ApplicationServices.SystemEvents;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.LogicalDisplays;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;

using Syritia.Components;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays.Implementation
{
  public class FloatingDisplayProvider : MainWindowRelatedComponent, ILogicalDisplayProvider, IFloatingDisplayProvider
  {
    public FloatingDisplayProvider()
    {
    }

    public IEnumerable<LogicalDisplay> AvailableDisplays
    {
      get
      {
        // Enumerated lazily, so each iteration reads the dictionary as it is at that moment; after
        // termination clears it, nothing is yielded.
        foreach (FloatingLogicalDisplay d in displaysByName.Values)
        {
          yield return d;
        }
      }
    }

    /// <summary>Returns the display for the specified ID, or null if the ID is unknown.</summary>
    public LogicalDisplay GetDisplay(string id)
    {
      // An empty string is rejected the same way as null, both with ArgumentNullException.
      if (string.IsNullOrEmpty(id))
      {
        throw new ArgumentNullException("id");
      }

      // An unknown ID yields null rather than an exception, so callers must check the result.
      if (displaysByName.ContainsKey(id))
      {
        return displaysByName[id];
      }
      else
      {
        return null;
      }
    }

    public event EventHandler<DisplayClosedItselfEventArgs> DisplayClosedItself;

    public bool IsAnyPopupOpen
    {
      get
      {
        return openDisplay != null;
      }
    }

    public IFloatingDisplay OpenPopupDisplay
    {
      get
      {
        return openDisplay;
      }
    }

    public bool IsMousePositionInPopup
    {
      get
      {
        if (openDisplay == null)
        {
          return false;
        }

        return openDisplay.IsMousePositionInside;
      }
    }

    public void CloseAnyPopup()
    {
      // Does nothing when no popup is open.
      InternalCloseDisplay();
    }

    /// <summary>
    /// Raised only for left-button presses inside the main content area that fall outside the open
    /// popup, and only while the main window is active without a dialog.
    /// </summary>
    public event EventHandler<LowLevelMouseClickEventArgs> ContentAreaClicked;

    protected override void OnComponentFrameworkStartupCompleting(object sender, EventArgs e)
    {
      base.OnComponentFrameworkStartupCompleting(sender, e);

      // The provider configuration is read first, so closeByClickDeadZone and
      // ProviderConfiguration are already set when the displays are constructed with this
      // provider.
      ReadProviderConfiguration();
      BuildDisplaysFromConfiguration();

      this.lowLevelMouseHook = this.GetService(typeof(ILowLevelMouseClickProvider)) as ILowLevelMouseClickProvider;
      // The mouse and key hooks are mandatory: a missing one throws and aborts startup. The view
      // manager below is optional and only disables anchor tracking when absent.
      if (this.lowLevelMouseHook == null)
      {
        throw new ServiceNotFoundException("ILowLevelMouseClickProvider");
      }
      this.lowLevelMouseHook.LowLevelMouseClick += OnLowLevelMouseClick;

      this.lowLevelKeyHook = this.GetService(typeof(ILowLevelKeyProvider)) as ILowLevelKeyProvider;
      if (this.lowLevelKeyHook == null)
      {
        throw new ServiceNotFoundException("ILowLevelKeyProvider");
      }
      this.lowLevelKeyHook.LowLevelKeyEvent += OnLowLevelKeyEvent;

      this.viewManager = this.GetService(typeof(IViewManager)) as IViewManager;
      if (this.viewManager != null)
      {
        this.viewManager.DisplaySelected += OnDisplayEvent;
        this.viewManager.DisplayEmpty += OnDisplayEvent;
      }
      MainWindow.AddAuxillaryDisplayProvider(this);

      Application.Current.Deactivated += OnApplicationDeactivated;

      // The timer is created here without an interval; OnDisplayOpened sets the interval per
      // display and uses the timer without a null check, so displays must not open before this
      // runs.
      autoCloseTimer = new DispatcherTimer();
      autoCloseTimer.Tick += OnAutoCloseTimer;
      autoCloseEnabled = false;
    }

    protected override void OnComponentFrameworkTerminated(object sender, EventArgs e)
    {
      // The timer is stopped and nulled before the open display is closed, which is why
      // OnDisplayClosed checks autoCloseTimer for null.
      autoCloseEnabled = false;
      if (autoCloseTimer != null)
      {
        autoCloseTimer.Stop();
        autoCloseTimer.Tick -= OnAutoCloseTimer;
        autoCloseTimer = null;
      }

      // The open popup is closed before the hooks are detached, while the provider's references
      // are still in place.
      if (openDisplay != null)
      {
        InternalCloseDisplay();
      }

      if (this.lowLevelKeyHook != null)
      {
        this.lowLevelKeyHook.LowLevelKeyEvent -= OnLowLevelKeyEvent;
        this.lowLevelKeyHook = null;
      }
      if (this.lowLevelMouseHook != null)
      {
        this.lowLevelMouseHook.LowLevelMouseClick -= OnLowLevelMouseClick;
        this.lowLevelMouseHook = null;
      }

      if (this.viewManager != null)
      {
        this.viewManager.DisplaySelected -= OnDisplayEvent;
        this.viewManager.DisplayEmpty -= OnDisplayEvent;
        this.viewManager = null;
      }

      this.lowLevelMouseHook = null;

      // Afterwards GetDisplay returns null for every ID and AvailableDisplays is empty.
      displaysByName.Clear();

      providerConfig = null;

      Application.Current.Deactivated -= OnApplicationDeactivated;

      base.OnComponentFrameworkTerminated(sender, e);
    }

    protected override void OnMainWindowLocationChanged(object sender, EventArgs e)
    {
      // Any main window move closes the popup instead of repositioning it.
      if (openDisplay != null)
      {
        InternalCloseDisplay();
      }
    }

    private void OnApplicationDeactivated(object sender, EventArgs e)
    {
      // Closes only if the main window is not active at the Application activation level, so a
      // deactivation that leaves the main window active keeps the popup open.
      if ((openDisplay != null) && (!this.MainWindow.IsWindowActive(ActivationKind.Application)))
      {
        InternalCloseDisplay();
      }
    }

    private void OnDisplayEvent(object sender, DisplayEventArgs e)
    {
      if (openDisplay != null)
      {
        // The only events ignored are those whose source is on the main display provider and whose
        // ID is one of this provider's floating displays; every other event may shift the anchor
        // of the open popup.
        if ((!e.DisplaySource.IsOnMainDisplayProvider) || (!displaysByName.ContainsKey(e.DisplaySource.DisplayID)))
        {
          // Display event may affect current layout.
          FloatingDisplayParameters parameters = openDisplay.Parameters;
          // Only the three anchor modes are checked. If the anchor no longer has a screen area,
          // the popup closes at once; every other mode returns without a relayout.
          switch (parameters.PositionMode)
          {
            // There is no need to react.
            default:
              return;

            case PositionMode.CloseToControl:
              Rect controlArea;
              if (!TryGetControlScreenArea(parameters.CloseToControl, out controlArea))
              {
                InternalCloseDisplay();
                return;
              }
              break;

            case PositionMode.CloseToDisplay:
              Rect logicalDisplayArea;
              if (!TryGetDisplayScreenArea(parameters.CloseToDisplay, out logicalDisplayArea))
              {
                InternalCloseDisplay();
                return;
              }
              break;

            case PositionMode.CloseToViewRegion:
              Rect viewRegionArea;
              if (!TryGetViewRegionScreenArea(parameters.CloseToViewName, parameters.CloseToViewRegionId, out viewRegionArea))
              {
                InternalCloseDisplay();
                return;
              }
              break;
          }

          // Coalesces bursts of events: however many arrive before the dispatcher goes idle, only
          // one DelayedLayout is queued.
          if (!delayedLayoutPending)
          {
            delayedLayoutPending = true;
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(DelayedLayout), DispatcherPriority.ApplicationIdle);
          }
        }
      }
    }

    private void OnAutoCloseTimer(object sender, EventArgs e)
    {
      // One-shot behaviour: each tick stops the timer, and the popup closes only if auto-close is
      // still enabled for the display now open.
      autoCloseTimer.Stop();

      if ((openDisplay != null) && autoCloseEnabled)
      {
        InternalCloseDisplay();
      }
    }

    private void OnLowLevelMouseClick(object sender, LowLevelMouseClickEventArgs e)
    {
      // The low level keyboard event may run BEFORE Mouse and Keyboard are synchronized.
      // Especially when doing automation compared to being the main window which positions the cursor.
      // Thus we invoke the event with a lower priority, effectively queueing it after any pending synchronization.
      Dispatcher.CurrentDispatcher.BeginInvoke(new EventHandler<LowLevelMouseClickEventArgs>(OnDelayedLowLevelMouseClick), DispatcherPriority.Input, this, e);
    }

    private void OnDelayedLowLevelMouseClick(object sender, LowLevelMouseClickEventArgs e)
    {
      bool needsSynchronization = false;

      // Left presses inside the main content area are reported through ContentAreaClicked only
      // while the main window is active without a dialog.
      if ((ContentAreaClicked != null) && (e.Button == MouseButton.Left) && (e.ButtonState == MouseButtonState.Pressed) && this.MainWindow.IsWindowActive(ActivationKind.NoDialog))
      {
        UIElement mainContent = this.MainWindow.MainContent;
        // The main content bounds are taken in screen coordinates from its top-left corner and
        // RenderSize, then compared with the hook's click position.
        Rect mainContentArea = new Rect(mainContent.PointToScreen(new Point()), mainContent.RenderSize);
        if (mainContentArea.Contains(e.Position))
        {
          // Synchronizing before IsMousePositionInPopup lets the popup's mouse-inside state
          // reflect this click. needsSynchronization set to true marks that Synchronize has
          // already run, so the Pressed branch below skips a second call.
          Mouse.PrimaryDevice.Synchronize();
          needsSynchronization = true;
          if (!IsMousePositionInPopup)
          {
            ContentAreaClicked(this, e);
          }
        }
      }

      // Stays off until the ApplicationIdle callback queued in OnDisplayOpened runs, so clicks
      // handled before the new popup has settled cannot close it.
      if (closeByLowLevelClickEnabled && (openDisplay != null))
      {
        switch (e.ButtonState)
        {
          case MouseButtonState.Released:
            // On release, auto-close restarts if it is enabled and the timer is not running. A
            // press inside the popup stops the timer (below), and the next release anywhere starts
            // it again.
            if (autoCloseEnabled && (!autoCloseTimer.IsEnabled))
            {
              autoCloseTimer.Start();
            }
            break;

          case MouseButtonState.Pressed:
            if (!needsSynchronization)
            {
              Mouse.PrimaryDevice.Synchronize();
            }

            if (openDisplay.IsMousePositionInside)
            {
              // Ignore clicks inside the parent display if "autoclose" is active.
              // However: This requires a manually started timer (requiring an extra click on the parent).
              if (autoCloseEnabled && autoCloseTimer.IsEnabled)
              {
                autoCloseTimer.Stop();
              }
            }
            else
            {
              if (this.MainWindow.IsSimulatedKeyHit(e.Position))
              {
                // Ignore clicks in the "simulated key hit area" since they may be part of automatisms
                // including operator input over the AutomationPanel. This may also be a part of automatisms
                // needing the available value range.
                return;
              }

              DateTime now = DateTime.Now;
              // Dead zone example: with 200 ms and the last layout at time T, a press at T+150 ms
              // is only traced, while a press at T+200 ms or later closes the popup. If now is
              // earlier than the timestamp, the popup also closes.
              if ((now < openDisplay.LastLayoutTimestamp) || (now >= (openDisplay.LastLayoutTimestamp + closeByClickDeadZone)))
              {
                InternalCloseDisplay();
              }
              else
              {
                trace.WriteLine(TraceEventType.Verbose, "Closing FloatingDisplay by click {0} [ms] after layouting was prevented.",
                  (now - openDisplay.LastLayoutTimestamp).TotalMilliseconds);
              }
            }
            break;
        }
      }
    }

    private void OnLowLevelKeyEvent(object sender, LowLevelKeyEventArgs e)
    {
      // Only Escape, Enter and Tab are handled; all other keys are ignored.
      switch (e.Key)
      {
        case Key.Escape:
        case Key.Enter:
        case Key.Tab:
          if (e.State == KeyStates.Down)
          {
            // Check first down stroke (auto repeats are ignored).
            if (!isKeyDown)
            {
              // isKeyDown ignores auto-repeat downs. The instance open at the first down is
              // recorded, or -1 when none is open.
              isKeyDown = true;
              instanceIdOnKeyDown = openDisplay != null ? openDisplay.InstanceId : -1;
            }
          }
          else
          {
            // Check up stroke if first down stroke selected the same display instance.
            if ((openDisplay != null) && (instanceIdOnKeyDown == openDisplay.InstanceId) && openDisplay.ShouldCloseOnKey(e.Key))
            {
              InternalCloseDisplay();
            }

            // Any up of these three keys resets the tracking, whichever of them went down.
            instanceIdOnKeyDown = -1;
            isKeyDown = false;
          }
          break;
      }
    }

    internal FloatingDisplayProviderConfig ProviderConfiguration
    {
      get { return providerConfig; }
    }

    internal FloatingLogicalDisplay OpenDisplay
    {
      get { return openDisplay; }
    }

    internal void OnDisplayOpening(FloatingLogicalDisplay display)
    {
      // Opening a different display first closes the current one. Reopening the display already
      // open does not close it.
      if ((openDisplay != null) && (openDisplay != display))
      {
        InternalCloseDisplay();
      }
    }

    internal void OnDisplayOpened(FloatingLogicalDisplay display)
    {
      openDisplay = display;

      autoCloseTimer.Stop();
      FloatingDisplayConfig config = display.Configuration;
      // Auto-close is taken from the newly opened display's configuration, and its timer starts at
      // once with that display's delay.
      autoCloseEnabled = config.IsAutoClose;
      if (autoCloseEnabled)
      {
        autoCloseTimer.Interval = config.AutoCloseDelay;
        autoCloseTimer.Start();
      }

      // Delay enabling of "close by low level click", will be activated shortly after laying out is finished.
      closeByLowLevelClickEnabled = false;
      // Re-enabled at ApplicationIdle priority, which runs after pending layout and input work has
      // been dispatched.
      Dispatcher.CurrentDispatcher.BeginInvoke(new Action(DelayedEnableCloseByLowLevelClick), DispatcherPriority.ApplicationIdle);
    }

    internal void OnDisplayClosed(FloatingLogicalDisplay display)
    {
      openDisplay = null;
      // Resetting this keeps a key up that follows a close from matching a display opened later.
      instanceIdOnKeyDown = -1;

      if (autoCloseTimer != null)
      {
        autoCloseTimer.Stop();
      }

      // Raised on every OnDisplayClosed call, whatever caused the close.
      if (DisplayClosedItself != null)
      {
        DisplayClosedItself(this, new DisplayClosedItselfEventArgs(display));
      }
    }

    internal bool TryGetControlScreenArea(UIElement control, out Rect area)
    {
      try
      {
        // An invisible control gives false. A zero-size area counts as valid because only negative
        // sizes are rejected, and Rect.Empty, with its negative-infinity size, always fails.
        if (control.IsVisible)
        {
          area = new Rect(control.PointToScreen(new Point()), control.RenderSize);
          return (area.Width >= 0) && (area.Height >= 0);
        }
      }
      catch (InvalidOperationException)
      {
        // It may happen that the "close to" refernce (the designated dialog) has been closed/closing.
        // Therefore the VisualTree can't be examined and this exception will be thrown.
      }

      area = Rect.Empty;
      return false;
    }

    internal bool TryGetDisplayScreenArea(DisplaySource displaySource, out Rect area)
    {
      // Without a view manager, or when the lookup throws ArgumentException or
      // InvalidOperationException, the result is false with Rect.Empty.
      if (viewManager != null)
      {
        try
        {
          LogicalDisplay display = viewManager.GetDisplay(displaySource);
          if (display.IsOpen && display.IsVisibleWhenOpen)
          {
            UIElement container = display.Content;
            if (container != null)
            {
              area = new Rect(container.PointToScreen(new Point()), container.RenderSize);
              return (area.Width >= 0) && (area.Height >= 0);
            }
          }
        }
        catch (ArgumentException)
        {
        }
        catch (InvalidOperationException)
        {
        }
      }

      area = Rect.Empty;
      return false;
    }

    internal bool TryGetViewRegionScreenArea(string viewName, string regionId, out Rect area)
    {
      // The view must be known, open, a WPFViewBase and visible; whether the region is found is
      // then left to the view.
      if ((viewManager != null) && viewManager.IsViewKnown(viewName) && viewManager.IsViewOpen(viewName))
      {
        var view = viewManager.GetOpenView(viewName) as WPFViewBase;
        if ((view != null) && view.IsVisible)
        {
          return view.GetViewRegion(regionId, out area);
        }
      }

      area = Rect.Empty;
      return false;
    }

    internal PrettyTraceSource Trace
    {
      get { return trace; }
    }

    private void InternalCloseDisplay()
    {
      if (openDisplay != null)
      {
        // Only asks the display to close; openDisplay itself is cleared in OnDisplayClosed, not
        // here.
        openDisplay.Close();
      }
    }

    private void DelayedEnableCloseByLowLevelClick()
    {
      closeByLowLevelClickEnabled = true;
    }

    private void ReadProviderConfiguration()
    {
      // The SmartHMI.FloatingDisplayProviderConfiguration has been removed but we still support the
      // old name to read the configuration from so existing SmartHMI solutions can continue to use
      // the old config file name without changes.
      providerConfig = (FloatingDisplayProviderConfig)base.ConfigurationService.ReadConfiguration("BelneVel.Common.FloatingDisplayProviderConfiguration",
                                                                                                   "BelneVel.SmartHMI.FloatingDisplayProviderConfiguration");
      // A missing configuration falls back to defaults with a warning. Validate runs in both
      // cases, so invalid settings still abort startup.
      if (providerConfig == null)
      {
        trace.WriteLine(TraceEventType.Warning, "FloatingDisplayProvider configuration is missing, using defaults!");
        providerConfig = new FloatingDisplayProviderConfig();
      }
      providerConfig.Validate();

      closeByClickDeadZone = providerConfig.CloseByClickDeadZone;
    }

    private void BuildDisplaysFromConfiguration()
    {
      // The SmartHMI.FloatingDisplayConfiguration has been removed but we still support the
      // old name to read the configuration from so existing SmartHMI solutions can continue to use
      // the old config file name without changes.
      FloatingDisplayConfig[] configs =
        (FloatingDisplayConfig[])base.ConfigurationService.ReadConfiguration("BelneVel.Common.FloatingDisplayConfiguration",
                                                                             "BelneVel.SmartHMI.FloatingDisplayConfiguration");
      // A missing display configuration yields no floating displays. A null element or a duplicate
      // ID throws InvalidConfigFileException and stops the build partway.
      if (configs != null)
      {
        foreach (FloatingDisplayConfig config in configs)
        {
          if (config == null)
          {
            throw new InvalidConfigFileException("Invalid element in FloatingDisplay configuration!");
          }
          config.Validate();

          FloatingLogicalDisplay display = new FloatingLogicalDisplay(this, config);
          if (displaysByName.ContainsKey(display.ID))
          {
            throw new InvalidConfigFileException(string.Format("Duplicate FloatingDisplay \"{0}\"!", display.ID));
          }
          displaysByName[display.ID] = display;
        }
      }
    }

    /// <remarks>Layouting must be delayed for some cases.</remarks>
    private void DelayedLayout()
    {
      // Lays out whichever display is open when the idle callback runs, which may differ from the
      // one open when the layout was scheduled. The flag is reset in every case, so the next event
      // can schedule again.
      if (delayedLayoutPending)
      {
        if (openDisplay != null)
        {
          openDisplay.UpdateLayout(true);
        }
      }

      delayedLayoutPending = false;
    }

    /// <summary>
    /// -1 means no display instance was recorded at the first key down.
    /// </summary>
    private int instanceIdOnKeyDown = -1;
    private PrettyTraceSource trace = TraceSourceFactory.GetSource(PredefinedTraceSource.LogicalDisplayHandling);
    private Dictionary<string, FloatingLogicalDisplay> displaysByName = new Dictionary<string, FloatingLogicalDisplay>();
    private FloatingLogicalDisplay openDisplay;
    private IViewManager viewManager;
    private ILowLevelMouseClickProvider lowLevelMouseHook;
    private ILowLevelKeyProvider lowLevelKeyHook;
    /// <summary>
    /// False from each OnDisplayOpened until its queued idle callback sets it; while false, clicks
    /// neither close the popup nor restart the auto-close timer.
    /// </summary>
    private bool closeByLowLevelClickEnabled;
    private bool autoCloseEnabled;
    private DispatcherTimer autoCloseTimer;
    private bool delayedLayoutPending;
    private bool isKeyDown;
    private FloatingDisplayProviderConfig providerConfig;
    /// <summary>
    /// Copied from the provider configuration at startup; clicks within this interval after the
    /// popup's last layout are ignored.
    /// </summary>
    private TimeSpan closeByClickDeadZone;
  }
}
