/*
 * Supplies a property panel that lets the user choose the active path color configuration set and
 * shows, read-only, the colors that set assigns to each statement type. The selector reads and
 * writes the set held by the IoC-provided IPathColorConfigurationManager; choosing a set raises
 * PropertyCollectionChanged and publishes PathVisualizationConfigurationChangedMessage, so the
 * descriptor list, rebuilt lazily by GetProperties, follows the new set. Each color appears as a
 * ComboBox of named WPF colors. The box listens to simulation state changes until it is disposed.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Reflection;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Media;
  using Color = System.Windows.Media.Color;

  using Caliburn.Micro;

  using global::LanviTix.Properties;
  using global::LanviTix.Properties.Editors.MultiExtendable.Extensions;
  using global::LanviTix.ProgrammingCore;
  using UX.LanviTix.ProcessLayer.Common.General.Properties;
  using UX.LanviTix.ProcessLayer.Shared;
  using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
  using UX.LanviTix.ProcessLayer.Shared.Interfaces;

  using TelveVo.Create3D;
  using TelveVo.UX.Shared;
  using SimulationStateChangedEventArgs = global::LanviTix.ProgrammingCore.SimulationStateChangedEventArgs;

  using Resources = UX.LanviTix.ProcessLayer.Common.General.Properties.Resources;

  public class PathVisualizationConfigurationPropertyBox : IPropertyBox
  {
    /// <summary>
    /// Selector for the active path color configuration set; GetProperties yields it first, before
    /// any color entries.
    /// </summary>
    private readonly PropertyDescriptor<IPathColorConfigurationSet> configurationsProperty;

    private bool disposed;

    public PathVisualizationConfigurationPropertyBox(ISimulationControl simulationControl)
    {
      this.SimulationControl = simulationControl;
      // Unsubscribed in Dispose(bool); until then the simulation control keeps this box reachable
      // through the handler.
      this.SimulationControl.SimulationStateChanged += this.OnSimulationStateChanged;
      this.ActiveConfigurationManager = IoC.Get<IPathColorConfigurationManager>();
      this.configurationsProperty =

        // PropertySetup.For
        PropertySetup.For<IPathColorConfigurationSet>(
          "ActiveConfig",
          () => this.ActiveConfigurationManager.ActiveConfigurationSet,
          v => this.ActiveConfigurationManager.ActiveConfigurationSet = v)

          // PropertyDescriptor
          .WithDisplayName(Resources.ColorActiveConfigurationTitel)

          // PropertyDescriptor
          .SetAllowedValues(this.GetAllowedConfigurations(this.ActiveConfigurationManager.ColorConfigurationSets)).
          OnPropertyValueChanged(this.OnChanged);

      this.UpdatePropertyState();
    }

    public event EventHandler PropertyCollectionChanged;

    public string Name
    {
      get
      {
        return Resources.PathColorConfigurationTitle;
      }

      set
      {
        // The box name comes from resources and cannot be changed.
        throw new NotSupportedException();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Iterator, so the active set is read only when a caller enumerates past the selector; a
    /// placeholder line replaces the color entries when there is no active set or it has no color
    /// configuration.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      yield return this.configurationsProperty;
      var activeConfigurationSet = this.ActiveConfigurationManager.ActiveConfigurationSet;

      // ReSharper disable once PossibleNullReferenceException
      if (activeConfigurationSet?.PathColorConfiguration == null)
      {
        yield return PropertySetup.For<string>("confSet", () => "NO configs available");
      }
      else
      {
        yield return

          // PropertyDescriptor
          PropertySetup.For<string>("info", () => activeConfigurationSet.Description)

            // PropertyDescriptor
            .WithDisplayName(Resources.ColorConfigurationDescriptionTitle).UseInfoBlock();

        foreach (var property in this.PropertyDescriptionOfConfiguration(activeConfigurationSet))
        {
          yield return property;
        }
      }
    }

    public ISimulationControl SimulationControl { get; }

    private IPathColorConfigurationManager ActiveConfigurationManager { get; set; }

    protected virtual void Dispose(bool disposing)
    {
      // The flag keeps a second Dispose from unsubscribing again; it is set even when called with
      // disposing false.
      if (!this.disposed && disposing)
      {
        this.SimulationControl.SimulationStateChanged -= this.OnSimulationStateChanged;
      }

      this.disposed = true;
    }

    /// <summary>
    /// Lists every public static property of Colors by reflection and preselects the first whose
    /// value equals the given color; a color with no named match gives index -1, so nothing is
    /// selected.
    /// </summary>
    private ComboBox ColorComboBox(Color color)
    {
      var colorProperties = typeof(Colors).GetProperties();
      var i = Array.FindIndex(colorProperties, prop => prop.PropertyType == typeof(Color) && (Color)prop.GetValue(null) == color);
      var comboBox = new ComboBox
                       {
                         Name = "cboColors",
                         SelectedValuePath = "Name",
                         ItemsSource = colorProperties,
                         SelectedIndex = i
                       };

      var textBlock = new FrameworkElementFactory(typeof(TextBlock));
      textBlock.SetBinding(TextBlock.TextProperty, new Binding("Name"));
      textBlock.SetValue(FrameworkElement.MarginProperty, new Thickness(8, 0, 0, 0));

      var factory = new FrameworkElementFactory(typeof(Border));
      factory.SetValue(Border.BorderThicknessProperty, new Thickness(1));
      factory.SetValue(Border.CornerRadiusProperty, new CornerRadius(5));
      factory.SetValue(Border.BorderBrushProperty, Brushes.Black);
      factory.SetValue(FrameworkElement.WidthProperty, 30.0);
      factory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);

      // Background is bound to the property's Name string, which WPF converts to a brush by color
      // name, so each swatch shows its own color next to the name text.
      factory.SetBinding(Border.BackgroundProperty, new Binding("Name"));

      var stackPanel = new FrameworkElementFactory(typeof(StackPanel));
      stackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
      stackPanel.SetValue(FrameworkElement.HeightProperty, 14.0);
      stackPanel.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 0, 0));
      stackPanel.AppendChild(factory);
      stackPanel.AppendChild(textBlock);

      var t = new DataTemplate { VisualTree = stackPanel };
      comboBox.ItemTemplate = t;
      return comboBox;
    }

    private IEnumerable<AllowedValue> GetAllowedConfigurations(IEnumerable<IPathColorConfigurationSet> colorConfigurationSets)
    {
      var result = new List<AllowedValue>();
      foreach (var conf in colorConfigurationSets)
      {
        result.Add(new AllowedValue(conf, conf.Name));
      }

      return result;
    }

    /// <summary>
    /// Raising PropertyCollectionChanged lets the host call GetProperties again, which then lists
    /// the entries of the newly active set; the published message informs other listeners of the
    /// change.
    /// </summary>
    private void OnChanged()
    {
      this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
      var eventAggregator = IoC.Get<IEventAggregator>();
      eventAggregator?.Publish(new PathVisualizationConfigurationChangedMessage());
      this.UpdatePropertyState();
    }

    private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs args)
    {
      this.UpdatePropertyState();
    }

    private IEnumerable<IPropertyDescriptor> PropertyDescriptionOfConfiguration(IPathColorConfigurationSet activeConfigurationSet)
    {
      foreach (var colorDefinition in activeConfigurationSet.PathColorConfiguration)
      {
        // The counter restarts for each group, so names such as pathColor1 recur in every group,
        // while each descriptor carries its group's name as category.
        var counter = 0;

        foreach (var colorDef in colorDefinition.PathColorDefinitions)
        {
          yield return

            // PropertyDescriptor
            PropertySetup.For("pathColor" + ++counter, "")

              // PropertyDescriptor
              .WithDisplayName(colorDef.SupportedStatementType.Name).WithDescription(Resources.ColorConfigurationToolTip)

              // PropertyDescriptor
              .WithCategory(colorDefinition.Name).UseCustomContent(this.ColorComboBox(colorDef.GetColor(null)))

              // PropertyDescriptor
              .ExtendWithInfoText(string.Format(CultureInfo.InvariantCulture, Resources.ColorConfigurationPrioText, colorDef.Priority)).
              SetReadOnly();
          foreach (var descr in this.PropertyDescriptors(colorDef, colorDefinition))
          {
            yield return descr;
          }
        }
      }
    }

    /// <summary>
    /// Yields extra read-only entries only for definitions that also implement
    /// IPathColorDescription, one per Colors entry labelled with its key's text; other definitions
    /// yield nothing.
    /// </summary>
    private IEnumerable<IPropertyDescriptor> PropertyDescriptors(IPathColorDefinition colorDef, INamed colorDefinition)
    {
      var descr = colorDef as IPathColorDescription;
      if (descr != null)
      {
        var counter = 0;

        foreach (var color in descr.Colors)
        {
          yield return

            // PropertyDescriptor
            PropertySetup.For("pathColorDescr" + ++counter, "")

              // PropertyDescriptor
              .WithDisplayName(color.Key.ToString()).WithDescription(Resources.ColorConfigurationToolTip)

              // PropertyDescriptor
              .WithCategory(colorDefinition.Name).UseCustomContent(this.ColorComboBox(color.Value)).
              ExtendWithInfoText(string.Format(CultureInfo.InvariantCulture, Resources.ColorConfigurationPrioText, colorDef.Priority)).
              SetReadOnly();
        }
      }
    }

    /// <summary>
    /// Only ever makes the selector visible; it runs at construction, after each selection change
    /// and on every simulation state change.
    /// </summary>
    private void UpdatePropertyState()
    {
      this.configurationsProperty.SetVisibility(true);
    }
  }
}
