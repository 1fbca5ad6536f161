/*
 * Shows a color scale by rebuilding a three-descriptor container into a nested layout for an inner
 * ContainerItemEditor. Load accepts only a property item whose first selected value is a
 * ContainerItemData with exactly three descriptors. The inner layout puts those same three
 * descriptor objects in a vertical group beside an icon. The outer editor subscribes to the
 * original item's change events only to toggle enablement from its read-only state. Close undoes
 * the subscriptions, closes the inner editor and clears the shown content, so the control can be
 * loaded again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Editors.MultiExtendable;
using LanviTix.Utils.Utilities;

namespace LanviTix.Properties.Editors.ItemContainer
{
   /// <summary>
   /// Interaction logic for ContainerItemEditor.xaml
   /// </summary>
   public partial class ColorScaleContainerItemEditor : UserControl, IPropertyItemEditor
   {
      #region Variables

      /// <summary>
      /// One inner editor instance is reused across every Load and Close pair.
      /// </summary>
      private readonly ContainerItemEditor containerItemEditor = new ContainerItemEditor();

      #endregion

      #region Constructors

      public ColorScaleContainerItemEditor()
      {
         InitializeComponent();
      }

      #endregion

      #region IPropertyItemEditor

      bool IPropertyItemEditor.MultiSelectionSupport => false;

      void IPropertyItemEditor.Load( IPropertyItem propertyItem )
      {
         // A null item, an empty selection, a value of another type, or a count other than three
         // leaves the editor empty with no subscriptions.
         if( !( propertyItem?.SelectedObjects?.FirstOrDefault()?.Value is ContainerItemData currentContainerItemData ) ||
            currentContainerItemData.Values.Count != 3 )
         {
            return;
         }

         // CurrentItem is set only after the shape check; Close returns at once on an editor that
         // returned early here.
         CurrentItem = propertyItem;
         CurrentItem.MetadataChanged += OnObjectMetadataChanged;
         CurrentItem.ObjectValueChanged += OnObjectValueChanged;

         var containerItemData = CreateContainerItemData( currentContainerItemData.Values );

         // The outer row keeps the default Horizontal orientation, so its two children sit in
         // equal star columns. Alignments are taken by index: child 0, the vertical descriptor
         // group, stretches, and child 1, the icon, aligns left.
         var containerItemConfig = new ContainerItemConfig
                                    {
                                       LabelMode = LabelMode.Default,
                                       HorizontalAlignment = new ()
                                                             {
                                                                HorizontalAlignment.Stretch, HorizontalAlignment.Left
                                                             }
                                    };

         // The configuration travels as metadata on the wrapping item, where
         // ContainerItemEditor.GetContainerConfig looks for it under ContainerItemConfigKey.
         IPropertyItem containerPropertyItem = new MultiExtendablePropertyItem(
            PropertyDescriptorMetadata.WithContainerItemConfiguration(
               PropertySetup.For( "ColorScaleUI", containerItemData ), containerItemConfig ) );

         containerItemEditor.Load( containerPropertyItem );

         contentControl.Content = containerItemEditor;

         // Applies the current read-only state straight after the content is built.
         RefreshPropertyItem();
      }

      void IPropertyItemEditor.Close()
      {
         // If Load returned early at its shape check, CurrentItem is null and nothing was loaded.
         if( CurrentItem == null )
         {
            return;
         }

         CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
         CurrentItem.ObjectValueChanged -= OnObjectValueChanged;

         CurrentItem = null;

         // Closing the inner editor clears its grid, so the next Load starts from an empty layout.
         containerItemEditor.Close();

         contentControl.Content = null;
      }

      #endregion

      #region Properties

      private IPropertyItem CurrentItem { get; set; }

      private bool IsUpdating { get; set; }

      #endregion

      #region Helper methods

      /// <summary>
      /// Indexes 0 to 2 of the input must exist; Load guarantees exactly three entries. The icon
      /// path is given as a lambda, so it is built from the application folder when the descriptor
      /// reads it rather than here.
      /// </summary>
      private ContainerItemData CreateContainerItemData( System.Collections.Generic.IList<IPropertyDescriptor> propertyDescriptor )
      {
         ContainerItemData containerItemData = new ()
                                                {
                                                   Values = new List<IPropertyDescriptor>
                                                            {
                                                               PropertyDescriptorMetadata
                                                                 .WithContainerItemConfiguration(
                                                                    PropertySetup.For(
                                                                       "WhiskerDistances",
                                                                       new ContainerItemData
                                                                       {
                                                                          Values = new List<IPropertyDescriptor>
                                                                                   {
                                                                                      propertyDescriptor[0],
                                                                                      propertyDescriptor[1],
                                                                                      propertyDescriptor[2],
                                                                                   },
                                                                       } ),
                                                                    new ContainerItemConfig
                                                                    {
                                                                       Orientation = Orientation.Vertical,
                                                                    } ),
                                                               PropertyDescriptorMetadata
                                                                  .UseIconItemEditor(
                                                                     PropertySetup
                                                                        .For(
                                                                             "DeviationPathHeading",
                                                                             () => PathHelper.GetApplicationFolderAbsolute() +
                                                                                   "/Icons/Properties/Editors/ColorScale/ColorScale.png" ),
                                                                     61 )
                                                            },
                                                };

         return containerItemData;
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
         // The IsUpdating guard stops a nested change event from re-entering while the state is
         // applied.
         if( CurrentItem == null || IsUpdating )
         {
            return;
         }

         IsUpdating = true;
         try
         {
            // Enabled only when IsReadOnly is exactly false.
            contentControl.IsEnabled = CurrentItem?.IsReadOnly == false;
         }
         finally
         {
            IsUpdating = false;
         }
      }

      #endregion
   }
}
