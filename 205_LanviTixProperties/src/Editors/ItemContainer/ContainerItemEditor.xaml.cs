/*
 * Lays out a list of child property descriptors in a grid, one PropertyDescriptorView in cell-edit
 * mode per child. It serves a property item whose first selected value is an IContainerItemData.
 * Load subscribes to the item's change events, hooks adaptable child descriptors to re-raise the
 * item's value change, and reads the layout configuration from metadata. It then builds the grid
 * and finally applies the read-only state. The configured orientation decides whether each child
 * gets a star column or a star row at its index. Close removes the subscriptions and empties the
 * grid so the control can be loaded again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using TelveVo.Create3D;
using Landalia.Logging;
using LanviTix.Properties.Selectors;

namespace LanviTix.Properties.Editors.ItemContainer
{
   /// <summary>
   /// Interaction logic for ContainerItemEditor.xaml
   /// </summary>
   public partial class ContainerItemEditor : UserControl, IPropertyItemEditor
   {
      #region Variables

      /// <summary>
      /// Public identifier of a read-only dependency property; setting it needs the private key
      /// below, which only the LabelMode setter uses.
      /// </summary>
      public static readonly DependencyProperty LabelModeProperty;
      private static readonly DependencyPropertyKey LabelModePropertyKey;
      private readonly ILogger logger = LoggerFactory.GetLogger<ContainerItemEditor>();

      #endregion

      #region Constructors
   #pragma warning disable CA1810
      static ContainerItemEditor()
   #pragma warning restore CA1810
      {
         // The registered default is LabelMode.Default, but GetContainerConfig overwrites it on
         // every successful Load, with None when no configuration is stored.
         LabelModePropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(LabelMode), typeof( LabelMode ),
            typeof( ContainerItemEditor ),
            new PropertyMetadata( LabelMode.Default ) );
         LabelModeProperty = LabelModePropertyKey.DependencyProperty;
      }

      public ContainerItemEditor()
      {
         InitializeComponent();
      }

      #endregion

      #region IPropertyItemEditor

      bool IPropertyItemEditor.MultiSelectionSupport => false;

      public void Load( IPropertyItem propertyItem )
      {
         // A value that is not a container leaves the grid and subscriptions untouched.
         if( !( propertyItem?.SelectedObjects?.FirstOrDefault()?.Value is IContainerItemData propertyDataList ) )
         {
            return;
         }

         CurrentItem = propertyItem;
         // PropertyChanged and MetadataChanged share one handler, since both only need a refresh.
         CurrentItem.PropertyChanged += OnObjectMetadataChanged;
         CurrentItem.ObjectValueChanged += OnObjectValueChanged;
         CurrentItem.MetadataChanged += OnObjectMetadataChanged;

         SetupOnPropertyChanged();

         var containerItemConfig = GetContainerConfig();

         // A failure while building children is logged, not rethrown; children added before it
         // stay in the grid and the refresh still runs.
         try
         {
            CreateProperties( propertyDataList, containerItemConfig );
         }
         catch( Exception exception )
         {
            logger.Error( () => $"Exception in Loading: {exception}" );
         }

         RefreshPropertyItem();
      }

      public void Close()
      {
         if( CurrentItem != null )
         {
            CurrentItem.PropertyChanged -= OnObjectMetadataChanged;
            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
         }

         CurrentItem = null;

         // Column and row definitions must go too, because SetupUiElement adds one per child, and
         // leftovers would take star space beside the next Load's children.
         grid?.Children.Clear();
         grid?.ColumnDefinitions.Clear();
         grid?.RowDefinitions.Clear();
      }

      #endregion

      #region Properties

      public LabelMode LabelMode
      {
         get => (LabelMode)GetValue( LabelModeProperty );
         set => SetValue( LabelModePropertyKey, value );
      }

      private IPropertyItem CurrentItem { get; set; }
      private bool IsUpdating { get; set; }

      #endregion

      #region Helper methods

      /// <summary>
      /// The loop stops at the first child that cannot become a descriptor; earlier children stay
      /// and later ones are dropped.
      /// </summary>
      private void CreateProperties( IContainerItemData propertyDataList, ContainerItemConfig containerItemConfig )
      {
         for( var i = 0; i < propertyDataList.Values.Count; i++ )
         {
            var uIValue = CreatePropertyDescriptor( propertyDataList.Values[i] );
            if( uIValue == null )
            {
               return;
            }

            FrameworkElement uIEditor = new PropertyDescriptorView
                                         {
                                            EditorSelector = new DefaultEditorSelector(),
                                            PropertyDescriptor = uIValue,
                                            ViewMode = PropertyViewMode.CellEdit
                                         };
            if( uIEditor != null )
            {
               SetupUiElement( uIEditor, containerItemConfig, i );
               grid.Children.Add( uIEditor );
            }
         }
      }

      /// <summary>
      /// A descriptor is used as is and a bare IProperty is wrapped; any other value posts a
      /// message and yields null.
      /// </summary>
      private IPropertyDescriptor CreatePropertyDescriptor( object value )
      {
         if( value is IPropertyDescriptor returnValue )
         {
            return returnValue;
         }

         if( value is IProperty property )
         {
            return PropertySetup.For( property );
         }

         IoC.Get<IMessageService>().AppendMessage( "DataType not implemented yet!" );
         return null;
      }

      /// <summary>
      /// Without the metadata key a fresh configuration is used: Horizontal orientation, no
      /// alignments, label mode None. A stored value must be a ContainerItemConfig for the cast to
      /// succeed.
      /// </summary>
      private ContainerItemConfig GetContainerConfig()
      {
         var containerItemConfig = new ContainerItemConfig();

         if( CurrentItem.SelectedObjects[0].Metadata.Keys.Contains( PropertyDescriptorMetadata
                .ContainerItemConfigKey ) )
         {
            containerItemConfig = (ContainerItemConfig)CurrentItem.SelectedObjects[0].Metadata[
               PropertyDescriptorMetadata.ContainerItemConfigKey];
         }

         LabelMode = containerItemConfig.LabelMode;
         return containerItemConfig;
      }

      private void OnObjectMetadataChanged( object sender, EventArgs e )
      {
         RefreshPropertyItem();
      }

      private void OnObjectValueChanged( object sender, PropertyItemObjectValueChangedEventArgs e )
      {
         RefreshPropertyItem();
      }

      private void RefreshPropertyItem()
      {
         if( CurrentItem == null || IsUpdating )
         {
            return;
         }

         IsUpdating = true;
         try
         {
            // The whole grid is enabled only when IsReadOnly is exactly false; the IsUpdating
            // guard stops re-entry from nested change events.
            grid.IsEnabled = CurrentItem?.IsReadOnly == false;
         }
         finally
         {
            IsUpdating = false;
         }
      }

      /// <summary>
      /// Only ContainerItemData values are walked, and only their AdaptablePropertyDescriptor
      /// children are hooked; other descriptor types raise nothing on the parent item.
      /// </summary>
      private void SetupOnPropertyChanged()
      {
         foreach( var obj in CurrentItem.SelectedObjects )
         {
            if( !( obj.Value is ContainerItemData data ) ||
               !( data.Values is IEnumerable<IPropertyDescriptor> propertyDescriptors ) )
            {
               continue;
            }

            foreach( var property in propertyDescriptors.OfType<AdaptablePropertyDescriptor>() )
            {
               property.OnPropertyValueChanged( CurrentItem.RaiseValueChanged );
            }
         }
      }

      /// <summary>
      /// Example: Vertical orientation with three children adds three rows of one star each, so
      /// each child gets a third of the height in row i. With an alignment list of two entries, the
      /// third child falls back to Stretch.
      /// </summary>
      private void SetupUiElement( FrameworkElement uIEditor, ContainerItemConfig containerItemConfig, int i )
      {
         if( uIEditor == null )
         {
            return;
         }

         if( containerItemConfig.Orientation == Orientation.Horizontal )
         {
            grid.ColumnDefinitions.Add( new ColumnDefinition()
                                        {
                                           Width = new GridLength( 1, GridUnitType.Star )
                                        } );
            System.Windows.Controls.Grid.SetColumn( uIEditor, i );
         }
         else if( containerItemConfig.Orientation == Orientation.Vertical )
         {
            grid.RowDefinitions.Add( new RowDefinition()
                                     {
                                        Height = new GridLength( 1, GridUnitType.Star )
                                     } );
            System.Windows.Controls.Grid.SetRow( uIEditor, i );
         }

         uIEditor.HorizontalAlignment =
            ( containerItemConfig.HorizontalAlignment != null &&
              i < containerItemConfig.HorizontalAlignment.Count )
               ? containerItemConfig.HorizontalAlignment[i]
               : HorizontalAlignment.Stretch;
      }

      #endregion
   }
}
