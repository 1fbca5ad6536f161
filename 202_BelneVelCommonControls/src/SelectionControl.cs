/*
 * Implements a templated WPF control that steps a selection through an IList one item at a time.
 * The steps come from two template buttons or from the Up and Down keys, which reach the control
 * through class-level commands. Every change to SelectedItem goes through one callback: it
 * animates a slider border to the item's position, raises a bubbling SelectionChanged event, and
 * then enables or disables the two buttons. The template parts must be found in OnApplyTemplate
 * before button states can be set, and the slider's per-item width is computed only on Loaded.
 * ItemPresenterHeight is kept at three item heights and reported through INotifyPropertyChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace BelneVel.Common.Controls
{
   /// <summary>
   /// Represents a control that allows the selection of an item out of a list of items.
   /// </summary>
   [TemplatePart(Name = increaseButtonTemplateName, Type=typeof(Button))]
   [TemplatePart(Name = decreaseButtonTemplateName, Type=typeof(Button))]
   [TemplatePart(Name = sliderBarTemplateName, Type=typeof(Border))]
   [TemplatePart(Name = sliderTemplateName, Type=typeof(Border))]
   [Obsolete("Please use BelneVel.Common.Controls.SelectionControlExt instead!")]
   public class SelectionControl : Control,
                                   INotifyPropertyChanged
   {
      #region [Template parts]

      /// <summary>
      /// Names looked up with GetTemplateChild in OnApplyTemplate. A template missing either button
      /// part, or missing a slider part while HideSliderBar is false, makes OnApplyTemplate throw.
      /// </summary>
      private const string increaseButtonTemplateName = "PART_IncreaseButton";
      private const string decreaseButtonTemplateName = "PART_DecreaseButton";
      private const string sliderBarTemplateName      = "PART_SliderBar";
      private const string sliderTemplateName         = "PART_Slider";

      #endregion [Template parts]

      /// <summary>
      /// Length in seconds of each slider animation started by MoveSlider.
      /// </summary>
      private const double animationDuration = 0.4;

      /// <summary>
      /// Template parts cached by OnApplyTemplate. They stay null until the template is applied,
      /// which is why UpdateCtrlStates returns early before then.
      /// </summary>
      private ButtonBase       increaseButton;
      private ButtonBase       decreaseButton;
      /// <summary>
      /// Filled only when HideSliderBar was false at template time. ResizeSlider and MoveSlider
      /// check these for null before using them.
      /// </summary>
      private Border           sliderBar;
      private Border           slider;
      /// <summary>
      /// Width of one item's slot on the slider bar, set by ResizeSlider. Until Loaded has run it
      /// is zero, so MoveSlider animates the slider to position 0 for any index.
      /// </summary>
      private double           sliderSize;
      /// <summary>
      /// Backing fields for the public command properties. InitializeCommands assigns them from the
      /// instance constructor, so they hold the commands created by the most recently constructed
      /// control.
      /// </summary>
      private static RoutedCommand selectNextItemCommand;
      private static RoutedCommand selectPrevItemCommand;


      /// <summary>
      /// Number of item rows the presenter is sized for; ItemPresenterHeight is always set to
      /// ItemHeight times this value.
      /// </summary>
      internal const uint VisibleItemsCount = 3;


      /// <summary>
      /// static constructor
      /// </summary>
      static SelectionControl()
      {
         // Changes to ItemsSource and SelectedItem both end in UpdateCtrlStates. A SelectedItem
         // change also moves the slider and raises SelectionChanged first.
         ItemsSourceProperty                 = DependencyProperty.Register("ItemsSource", typeof(IList),                   typeof(SelectionControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnItemsPropertyChanged)));
         SelectedItemProperty                = DependencyProperty.Register("SelectedItem", typeof(object),                 typeof(SelectionControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectedItemPropertyChanged)));
         // ItemHeight defaults to 16 and marks this control and its parent for re-measure,
         // re-arrange and re-render. Its callback keeps ItemPresenterHeight in step.
         ItemHeightProperty                  = DependencyProperty.Register("ItemHeight", typeof(double),                   typeof(SelectionControl), new FrameworkPropertyMetadata(16d, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnItemHeightPropertyChanged)) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
         // CommandPresenterWidth defaults to 40. Its callback and both presenter-content callbacks
         // have empty bodies, so the control's own code does nothing with these values.
         CommandPresenterWidthProperty       = DependencyProperty.Register("CommandPresenterWidth", typeof(double),        typeof(SelectionControl), new FrameworkPropertyMetadata(40d, new PropertyChangedCallback(OnCommandPresenterWidthPropertyChanged)));
         SelectPrevCommandPresenterContentProperty = DependencyProperty.Register("SelectPrevCommandPresenterContent", typeof(object),     typeof(SelectionControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectPrevCommandPresenterContentPropertyChanged)));
         SelectNextCommandPresenterContentProperty   = DependencyProperty.Register("SelectNextCommandPresenterContent", typeof(object),     typeof(SelectionControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectNextCommandPresenterContentPropertyChanged)));
         // ContainerPlaceholder and HideSliderBar have no change callbacks. HideSliderBar is read
         // when the template is applied, so changing it later does not look the slider parts up or
         // hook Loaded.
         ContainerPlaceholderProperty        = DependencyProperty.Register("ContainerPlaceholder", typeof(DataTemplate),   typeof(SelectionControl));
         HideSliderBarProperty               = DependencyProperty.Register("HideSliderBar", typeof(bool),                  typeof(SelectionControl));


         //Register Routed Events
         SelectionChangedEvent       = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(SelectionControl));

         //Override Metadata
         DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectionControl), new FrameworkPropertyMetadata(typeof(SelectionControl)));
      }

      /// <summary>
      /// A constructor that defines the RoutedCommands and their bindings.
      /// </summary>
      public SelectionControl()
      {
         // Creates the Up and Down key commands and registers their class bindings, on every
         // construction.
         this.InitializeCommands();
         this.ItemPresenterHeight = (this.ItemHeight * VisibleItemsCount);
      }

      /// <summary>
      /// Looks up the template parts, throwing a NullReferenceException that names any missing
      /// part, then sets the initial button states.
      /// </summary>
      public override void OnApplyTemplate()
      {
         base.OnApplyTemplate();

         // The slider parts are looked up, and the Loaded resize is hooked, only when
         // HideSliderBar is false.
         if (!this.HideSliderBar)
         {
            // ResizeSlider runs on Loaded, once the slider bar is in place. This handler is added
            // again each time the template is applied.
            this.Loaded += ResizeSlider;
            sliderBar = this.GetTemplateChild(sliderBarTemplateName) as Border;
            if (sliderBar == null)
            {
               throw new NullReferenceException(string.Format("{0} could not be found in ControlTemplate", sliderBarTemplateName));
            }

            slider = this.GetTemplateChild(sliderTemplateName) as Border;
            if (slider == null)
            {
               throw new NullReferenceException(string.Format("{0} could not be found in ControlTemplate", sliderTemplateName));
            }
         }

         // The two buttons are required whether or not the slider bar is hidden.
         increaseButton = this.GetTemplateChild(increaseButtonTemplateName) as ButtonBase;
         if (increaseButton == null)
         {
            throw new NullReferenceException(string.Format("{0} could not be found in ControlTemplate", increaseButtonTemplateName));
         }

         decreaseButton = this.GetTemplateChild(decreaseButtonTemplateName) as ButtonBase;
         if (decreaseButton == null)
         {
            throw new NullReferenceException(string.Format("{0} could not be found in ControlTemplate", decreaseButtonTemplateName));
         }

         // Empty event args are enough because UpdateCtrlStates reads only the control. This is
         // the first point where the buttons exist, so any state updates from earlier property
         // changes were skipped.
         UpdateCtrlStates(this, new DependencyPropertyChangedEventArgs());
      }

      #region [Dependency properties]

      /// <summary>
      /// WPF-dependency property ItemsSource.
      /// </summary>
      public static DependencyProperty ItemsSourceProperty;

      /// <summary>
      /// WPF-dependency property SelectedItem.
      /// </summary>
      public static DependencyProperty SelectedItemProperty;

      /// <summary>
      /// WPF-dependency property ItemHeight.
      /// </summary>
      public static DependencyProperty ItemHeightProperty;

      /// <summary>
      /// WPF-dependency property CommandPresenterWidth.
      /// </summary>
      public static DependencyProperty CommandPresenterWidthProperty;

      /// <summary>
      /// WPF-dependency property SelectPrevCommandPresenterContent.
      /// </summary>
      public static DependencyProperty SelectPrevCommandPresenterContentProperty;

      /// <summary>
      /// WPF-dependency property SelectNextCommandPresenterContent.
      /// </summary>
      public static DependencyProperty SelectNextCommandPresenterContentProperty;

      /// <summary>
      /// WPF-dependency property ContainerPlaceholder.
      /// </summary>
      public static DependencyProperty ContainerPlaceholderProperty;

      /// <summary>
      /// WPF-dependency property HideSliderBar.
      /// </summary>
      public static DependencyProperty HideSliderBarProperty;

      /// <summary>
      /// Gets or sets the ItemsSource value.
      /// </summary>
      public IList ItemsSource
      {
         get
         {
            // An IList is needed because navigation, slider placement and button states all use
            // Count, the indexer and IndexOf.
            return (IList)this.GetValue(ItemsSourceProperty);
         }
         set
         {
            this.SetValue(ItemsSourceProperty, value);
         }
      }

      /// <summary>
      /// Gets or sets the SelectedItem value.
      /// </summary>
      public object SelectedItem
      {
         get
         {
            // SelectedItem is matched against ItemsSource with IndexOf. An item that is not in the
            // list counts as index -1 in the navigation, slider and button logic.
            return this.GetValue(SelectedItemProperty);
         }
         set
         {
            this.SetValue(SelectedItemProperty, value);
         }
      }

      /// <summary>
      /// Gets or sets the ItemHeight value.
      /// </summary>
      public double ItemHeight
      {
         get
         {
            return (double)this.GetValue(ItemHeightProperty);
         }
         set
         {
            this.SetValue(ItemHeightProperty, value);
         }
      }

      /// <summary>
      /// Gets or sets the CommandPresenterWidth value.
      /// </summary>
      public double CommandPresenterWidth
      {
         get
         {
            return (double)this.GetValue(CommandPresenterWidthProperty);
         }
         set
         {
            this.SetValue(CommandPresenterWidthProperty, value);
         }
      }

      /// <summary>
      /// Gets or sets the SelectPrevCommandPresenterContent value.
      /// </summary>
      public object SelectPrevCommandPresenterContent
      {
         get
         {
            return this.GetValue(SelectPrevCommandPresenterContentProperty);
         }
         set
         {
            this.SetValue(SelectPrevCommandPresenterContentProperty, value);
         }
      }

      /// <summary>
      /// Gets or sets the SelectNextCommandPresenterContent value.
      /// </summary>
      public object SelectNextCommandPresenterContent
      {
         get
         {
            return this.GetValue(SelectNextCommandPresenterContentProperty);
         }
         set
         {
            this.SetValue(SelectNextCommandPresenterContentProperty, value);
         }
      }

      /// <summary>
      /// Gets or sets the ContainerPlaceholder value.
      /// </summary>
      public DataTemplate ContainerPlaceholder
      {
         get
         {
            return (DataTemplate)this.GetValue(ContainerPlaceholderProperty);
         }
         set
         {
            this.SetValue(ContainerPlaceholderProperty, value);
         }
      }

      /// <summary>
      /// Gets or sets the HideSliderBar value.
      /// </summary>
      public bool HideSliderBar
      {
         get
         {
            return (bool)this.GetValue(HideSliderBarProperty);
         }
         set
         {
            this.SetValue(HideSliderBarProperty, value);
         }
      }

      #endregion [Dependency properties]

      #region [Static methods]

      /// <summary>
      /// Called when [items property changed].
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
      private static void OnItemsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         // Only ItemsSource registers this callback. Replacing the list updates the buttons but
         // does not resize the slider, which happens only on Loaded.
         if (!(obj is SelectionControl))
         {
            return;
         }

         if (e.Property == ItemsSourceProperty)
         {
            UpdateCtrlStates(obj, e);
         }
      }

      /// <summary>
      /// Called when [selected item property changed].
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
      private static void OnSelectedItemPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         SelectionControl ctrl = (obj as SelectionControl);
         if (ctrl == null)
         {
            return;
         }

         if (e.Property == SelectedItemProperty)
         {
            // The slider animation starts first, then SelectionChanged handlers run, then the
            // buttons update. Handlers therefore see the new SelectedItem while the buttons are
            // still in their old state.
            ctrl.MoveSlider();

            // Carries the previous and new selection; the event bubbles up from this control.
            var eventArgs = new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue);
            eventArgs.RoutedEvent = SelectionChangedEvent;
            ctrl.RaiseEvent(eventArgs);

            UpdateCtrlStates(obj, e);
         }
      }

      /// <summary>
      /// Called when [item height property changed].
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
      private static void OnItemHeightPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         SelectionControl ctrl = (obj as SelectionControl);
         if (ctrl == null)
         {
            return;
         }

         // The presenter is sized for VisibleItemsCount rows, so ItemHeight 16 gives 48. This runs
         // only when ItemHeight changes; the instance constructor sets the initial value.
         ctrl.ItemPresenterHeight = (ctrl.ItemHeight * VisibleItemsCount);
      }

      /// <summary>
      /// Called when [command presenter width property changed].
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
      private static void OnCommandPresenterWidthPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
      }

      /// <summary>
      /// Called when [select prev command presenter content property changed].
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
      private static void OnSelectPrevCommandPresenterContentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
      }

      /// <summary>
      /// Called when [select next command presenter content property changed].
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
      private static void OnSelectNextCommandPresenterContentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
      }

      /// <summary>
      /// Called when [min item presenter height property changed].
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
      private static void OnMinItemPresenterHeightPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
      }

      /// <summary>
      /// Called when [increase command].
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
      private static void OnIncreaseCommand(object sender, ExecutedRoutedEventArgs e)
      {
         // The class command binding passes the control the command ran on as sender. Forwarding
         // to the virtual method lets a subclass change what the command does.
         SelectionControl ctrl = sender as SelectionControl;
         if (ctrl != null)
         {
            ctrl.OnSelectNextItem();
         }
      }

      /// <summary>
      /// Called when [decrease command].
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
      private static void OnDecreaseCommand(object sender, ExecutedRoutedEventArgs e)
      {
         // Same path as OnIncreaseCommand, for the Down key and SelectPrevItemCommand.
         SelectionControl ctrl = sender as SelectionControl;
         if (ctrl != null)
         {
            ctrl.OnSelectPrevItem();
         }
      }

      #endregion [Static methods]

      #region [Commands]

      /// <summary>
      /// Returns the command created by InitializeCommands. Its class binding maps it to
      /// OnIncreaseCommand and the Up key.
      /// </summary>
      public static RoutedCommand SelectNextItemCommand
      {
         get
         {
            return selectNextItemCommand;
         }
      }

      public static RoutedCommand SelectPrevItemCommand
      {
         get
         {
            return selectPrevItemCommand;
         }
      }
      #endregion [Commands]

      #region [Event handling]

      /// <summary>
      /// Called when [increase command].
      /// </summary>
      protected virtual void OnSelectNextItem()
      {
         // Default behaviour for the next-item command; an override replaces it unless it calls
         // the base method.
         SelectNextItem();
      }

      /// <summary>
      /// Called when [decrease command].
      /// </summary>
      protected virtual void OnSelectPrevItem()
      {
         SelectPrevItem();
      }

      /// <summary>
      /// Moves forward one item. With no selection it picks the first item, and at the last item it
      /// does nothing. An item not found gives index -1, which passes the bounds check and selects
      /// index 0. Example: with Count 3, index 1 selects index 2, and at index 2 nothing changes.
      /// </summary>
      public void SelectNextItem()
      {
         // A null or empty list leaves SelectedItem untouched, whatever it currently holds.
         if (ItemsSource == null || ItemsSource.Count == 0)
         {
            return;
         }

         if (SelectedItem == null)
         {
            SelectedItem = ItemsSource[0];
            return;
         }

         int currentIndex = ItemsSource.IndexOf(SelectedItem);
         if (currentIndex < ItemsSource.Count - 1)
         {
            SelectedItem = ItemsSource[++currentIndex];
         }
      }

      /// <summary>
      /// Moves back one item. With no selection it picks the last item, and at index 0 it stays. An
      /// item not found gives -1, which fails the check, so nothing changes. Example: with Count 3,
      /// index 2 selects index 1.
      /// </summary>
      public void SelectPrevItem()
      {
         if (ItemsSource == null || ItemsSource.Count == 0)
         {
            return;
         }

         if (SelectedItem == null)
         {
            SelectedItem = ItemsSource[ItemsSource.Count - 1];
            return;
         }

         int currentIndex = ItemsSource.IndexOf(SelectedItem);
         if (currentIndex > 0)
         {
            SelectedItem = ItemsSource[--currentIndex];
         }
      }

      /// <summary>
      /// Binds the commands at class level, so each instance handles them when they are routed to
      /// it. The Up gesture selects the next item and Down selects the previous one.
      /// </summary>
      private void InitializeCommands()
      {
         //SelectNextItemCommand
         selectNextItemCommand = new RoutedCommand("SelectNextItemCommand", typeof(SelectionControl));
         CommandManager.RegisterClassCommandBinding(typeof(SelectionControl),
                                                    new CommandBinding(selectNextItemCommand,
                                                                       OnIncreaseCommand));
         // A class input binding fires when the control or an element inside it has keyboard
         // focus.
         CommandManager.RegisterClassInputBinding(typeof(SelectionControl),
                                                  new InputBinding(selectNextItemCommand,
                                                                   new KeyGesture(Key.Up)));

         //SelectPrevItemCommand
         selectPrevItemCommand = new RoutedCommand("SelectPrevItemCommand", typeof(SelectionControl));
         CommandManager.RegisterClassCommandBinding(typeof(SelectionControl),
                                                    new CommandBinding(selectPrevItemCommand,
                                                                       OnDecreaseCommand));
         CommandManager.RegisterClassInputBinding(typeof(SelectionControl),
                                                  new InputBinding(selectPrevItemCommand,
                                                                   new KeyGesture(Key.Down)));
      }

      /// <summary>
      /// Divides the bar's Width property, not ActualWidth, by the item count to give one slot per
      /// item, then puts the slider at the left edge. Example: a bar of Width 120 with 4 items
      /// gives a slider 30 wide. This runs only on Loaded, so a later change of item count keeps
      /// the old slot width.
      /// </summary>
      private void ResizeSlider(object sender, EventArgs e)
      {
         if (this.HideSliderBar == true)
         {
            return;
         }

         if (sliderBar != null && slider != null && ItemsSource != null && ItemsSource.Count != 0)
         {
            // Stores the slot width in sliderSize for MoveSlider as well as applying it to the
            // slider.
            slider.Width = sliderSize = (sliderBar.Width / ItemsSource.Count);
            // The position resets to 0 whatever SelectedItem is, so the slider shows the first
            // slot until the next selection change.
            slider.SetValue(Canvas.LeftProperty, 0d);
         }
      }

      /// <summary>
      /// Animates Canvas.Left from the slider's current left to the selected item's slot. Example:
      /// with sliderSize 30 and the selected item at index 2, the slider moves to 60 over 0.4
      /// seconds.
      /// </summary>
      private void MoveSlider()
      {
         if (this.HideSliderBar == true)
         {
            return;
         }

         if (slider != null && slider.GetValue(Canvas.LeftProperty) != null)
         {
            // A new storyboard is built on every call. Because From reads the current, possibly
            // animated, value, a change during a running animation continues from where the slider
            // is.
            var storyboard = new Storyboard();

            var animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(animationDuration));
            animation.From     = (double)slider.GetValue(Canvas.LeftProperty);
            animation.To       = sliderSize * ItemsSource.IndexOf(SelectedItem);
            storyboard.Children.Add(animation);
            // The animation finds the slider by its template name. Begin(this, Template) resolves
            // that name in the template's name scope, so no field reference is used here.
            Storyboard.SetTargetName(animation, sliderTemplateName);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Canvas.LeftProperty));
            storyboard.Begin(this, Template);
         }
      }
      #endregion [Event handling]

      #region [Event handling (binding)]

      /// <summary>
      /// Enables Next only for indices 0 to Count-2 and Prev only for indices 1 to Count-1. Example
      /// with Count 3: index 0 enables only Next, index 1 enables both, index 2 enables only Prev.
      /// No selection, or an item not in the list (-1), disables both. The event args are not read.
      /// </summary>
      private static void UpdateCtrlStates(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         SelectionControl ctrl = (obj as SelectionControl);
         if (ctrl == null)
         {
            return;
         }

         // Returns before the template is applied, while the buttons are still null, and whenever
         // there is no list.
         if (ctrl.increaseButton == null || ctrl.decreaseButton == null || ctrl.ItemsSource == null)
         {
            return;
         }

         int selectedIndex = ctrl.ItemsSource.IndexOf(ctrl.SelectedItem);
         ctrl.increaseButton.IsEnabled = (selectedIndex >= 0) &&
                                         (selectedIndex < ctrl.ItemsSource.Count - 1);
         ctrl.decreaseButton.IsEnabled = (selectedIndex > 0) &&
                                         (selectedIndex <= ctrl.ItemsSource.Count - 1);
      }

      #endregion [Event handling (binding)]

      #region [Routed event]

      /// <summary>
      /// Wraps the routed event registered in the static constructor. Handlers receive the old and
      /// new SelectedItem values.
      /// </summary>
      public event RoutedPropertyChangedEventHandler<object> SelectionChanged
      {
         add
         {
            AddHandler(SelectionChangedEvent, value);
         }

         remove
         {
            RemoveHandler(SelectionChangedEvent, value);
         }
      }

      /// <summary>
      /// WPF-routed event SelectionChanged.
      /// </summary>
      public static readonly RoutedEvent SelectionChangedEvent;

      #endregion [Routed event]

      #region [INotifyPropertyChanged]

      private double itemPresenterHeight;

      /// <summary>
      /// A plain CLR property, not a dependency property, so its changes reach bindings through
      /// PropertyChanged. The setter raises the event on every assignment, even when the value is
      /// unchanged.
      /// </summary>
      public double ItemPresenterHeight
      {
         get
         {
            return itemPresenterHeight;
         }
         set
         {
            itemPresenterHeight = value;

            if (PropertyChanged != null)
            {
               PropertyChanged(this, new PropertyChangedEventArgs("ItemPresenterHeight"));
            }
         }
      }

      /// <summary>
      /// Raised only by ItemPresenterHeight; changes to dependency properties are not reported
      /// through this event.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;

      #endregion [INotifyPropertyChanged]
   }
}
