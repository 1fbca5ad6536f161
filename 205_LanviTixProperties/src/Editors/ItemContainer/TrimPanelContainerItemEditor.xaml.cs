/*
 * Shows a trim panel for a property item whose first selected value is a ContainerItemData with
 * exactly three descriptors. Values 0 and 2 are read as trim start and end. It builds a three-row
 * vertical container for an inner ContainerItemEditor. The first row holds a start image, a fixed
 * middle image and an end image. The second holds the three incoming descriptors, and the third
 * holds text labels from the TrimStart, TrimmedLength and TrimEnd resources. The start and end
 * images are two properties in the sources field. RefreshPropertyItem resets them from the sign of
 * values 0 and 2 after Load and on every value or metadata change of the item. Close removes the
 * subscriptions and closes the inner editor.
 */
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Editors.HowTo.Extensions;
using LanviTix.Properties.Editors.MultiExtendable;
using LanviTix.Utils.Utilities;

namespace LanviTix.Properties.Editors.ItemContainer
{
   /// <summary>
   /// Interaction logic for ContainerItemEditor.xaml
   /// </summary>
   public partial class TrimPanelContainerItemEditor : UserControl, IPropertyItemEditor
   {
      #region Variables

      /// <summary>
      /// One inner editor instance is reused across every Load and Close pair.
      /// </summary>
      private readonly ContainerItemEditor containerItemEditor = new ContainerItemEditor();

      /// <summary>
      /// Per-instance image sources: index 0 feeds the start image and index 1 the end image. Both
      /// are created with NotifyOnChanges set and receive new paths from RefreshPropertyItem.
      /// </summary>
      private readonly IProperty[] sources = new IProperty[] { new UxProperty<string> { NotifyOnChanges = true, Name = "Start" },
                                                                    new UxProperty<string> { NotifyOnChanges = true, Name = "End" } };

      #endregion

      #region Constructors

      public TrimPanelContainerItemEditor()
      {
         InitializeComponent();
      }

      #endregion

      #region IPropertyItemEditor

      bool IPropertyItemEditor.MultiSelectionSupport => false;

      void IPropertyItemEditor.Load( IPropertyItem propertyItem )
      {
         // Requires a non-null item with at least one selected object, as both are dereferenced
         // without checks. A wrong type or a count other than three returns before anything is
         // subscribed.
         if( !( propertyItem.SelectedObjects[0].Value is ContainerItemData currentContainerItemData ) ||
            currentContainerItemData.Values.Count != 3 )
         {
            return;
         }

         // Must be set before CreateContainerItemData, which binds CurrentItem.RaiseValueChanged
         // as a callback on the middle row.
         CurrentItem = propertyItem;
         CurrentItem.MetadataChanged += OnObjectMetadataChanged;
         CurrentItem.ObjectValueChanged += OnObjectValueChanged;

         var containerItemData = CreateContainerItemData( currentContainerItemData.Values );

         // Vertical gives one star row per child: images, descriptors, labels. With no alignment
         // list, every row stretches.
         var containerItemConfig = new ContainerItemConfig
                                    {
                                       Orientation = Orientation.Vertical,
                                       LabelMode = LabelMode.None
                                    };

         // The configuration travels as metadata on the wrapping item, where
         // ContainerItemEditor.GetContainerConfig looks for it.
         IPropertyItem containerPropertyItem = new MultiExtendablePropertyItem(
            PropertyDescriptorMetadata.WithContainerItemConfiguration(
               PropertySetup.For( "TrimPanel", containerItemData ), containerItemConfig ) );

         containerItemEditor.Load( containerPropertyItem );

         contentControl.Content = containerItemEditor;

         // Sets the initial start and end images from the current values.
         RefreshPropertyItem();
      }

      private void OnObjectValueChanged( object sender, PropertyItemObjectValueChangedEventArgs e )
      {
         RefreshPropertyItem();
      }

      void IPropertyItemEditor.Close()
      {
         if( CurrentItem != null )
         {
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
         }

         // The sources keep their last image paths after Close until the next refresh replaces
         // them.
         CurrentItem = null;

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
      /// Determines the TrimEndImage path by changing the value based on the value being less than or greater than 0
      /// </summary>
      /// <param name="trimEnd">TrimEnd attribute value (default value is 0, trimmed is more than 0, extended is less than 0)</param>
      /// <returns>Image path based on the state of the TrimEnd value</returns>
      public string PathToTrimEndImage( double trimEnd )
      {
         // Example: 2.5 gives EndTrimmed.png, -1 gives EndExtended.png, and 0 gives
         // EndUntrimmed.png. NaN fails both comparisons and also gives EndUntrimmed.png.
         var imageFilePath = "/Icons/Properties/Editors/TrimPanel/";
         if( trimEnd > 0 )
         {
            imageFilePath += "EndTrimmed.png";
         }
         else if( trimEnd < 0 )
         {
            imageFilePath += "EndExtended.png";
         }
         else
         {
            imageFilePath += "EndUntrimmed.png";
         }

         return PathHelper.GetApplicationFolderAbsolute() + imageFilePath;
      }

      /// <summary>
      /// Determines the TrimStartImage path by changing the value based on the value being less than or greater than 0
      /// </summary>
      /// <param name="trimStart">TrimStart attribute value (default value is 0, trimmed is more than 0, extended is less than 0)</param>
      /// <returns>Image path based on the state of the TrimStart value</returns>
      public string PathToTrimStartImage( double trimStart )
      {
         // Same sign rule as the end image: positive is trimmed, negative is extended, and zero or
         // NaN is untrimmed.
         var imageFilePath = "/Icons/Properties/Editors/TrimPanel/";
         if( trimStart > 0 )
         {
            imageFilePath += "StartTrimmed.png";
         }
         else if( trimStart < 0 )
         {
            imageFilePath += "StartExtended.png";
         }
         else
         {
            imageFilePath += "StartUntrimmed.png";
         }

         return PathHelper.GetApplicationFolderAbsolute() + imageFilePath;
      }

      /// <summary>
      /// Indexes 0 to 2 of the input must exist; Load guarantees exactly three entries.
      /// </summary>
      private ContainerItemData CreateContainerItemData(
         System.Collections.Generic.IList<IPropertyDescriptor> propertyDescriptor )
      {
         // The middle image path is built by a lambda when read, while the outer two images come
         // from the sources properties written by RefreshPropertyItem.
         ContainerItemData innerContainer0 = new ()
                                             {
                                                Values = new List<IPropertyDescriptor>
                                                         {
                                                            PropertyDescriptorMetadata
                                                               .UseImage<SimPropertyDescriptor>(
                                                                  PropertySetup.For( sources[0] ) ),
                                                            PropertyDescriptorMetadata
                                                               .UseImage<PropertyDescriptor<string>>(
                                                                  PropertySetup.For(
                                                                     "Middle",
                                                                     () => PathHelper
                                                                              .GetApplicationFolderAbsolute() +
                                                                           "/Icons/Properties/Editors/TrimPanel/TrimmerMiddle.png" ) ),
                                                            PropertyDescriptorMetadata
                                                               .UseImage<SimPropertyDescriptor>(
                                                                  PropertySetup.For( sources[1] ) )
                                                         }
                                             };

         // Registered below under the name innerContainer2.
         ContainerItemData innerContainer3 = new ()
                                              {
                                                 Values = new List<IPropertyDescriptor>
                                                          {
                                                             PropertyDescriptorMetadata
                                                                .UseInfoBlock( PropertySetup.For(
                                                                   "text1",
                                                                   Properties.Resources
                                                                             .TrimStart ) ),
                                                             PropertyDescriptorMetadata
                                                                .UseInfoBlock( PropertySetup.For(
                                                                   "text2",
                                                                   Properties.Resources
                                                                             .TrimmedLength ) ),
                                                             PropertyDescriptorMetadata
                                                                .UseInfoBlock( PropertySetup.For(
                                                                   "text3",
                                                                   Properties.Resources.TrimEnd ) )
                                                          }
                                              };

         // With the default Horizontal orientation the three labels sit in equal star columns,
         // aligned left, center and right by index.
         ContainerItemConfig innerContainer3Configuration = new()
                                                            {
                                                               HorizontalAlignment = new ()
                                                                                     {
                                                                                        System.Windows
                                                                                           .HorizontalAlignment
                                                                                           .Left,
                                                                                        System.Windows
                                                                                           .HorizontalAlignment
                                                                                           .Center,
                                                                                        System.Windows
                                                                                           .HorizontalAlignment
                                                                                           .Right
                                                                                     }
                                                            };

         return new ContainerItemData
         {
            Values = new List<IPropertyDescriptor>
            {
               PropertySetup.For( "innerContainer0", innerContainer0 ),
               PropertySetup.For( "innerContainer1",
                               new ContainerItemData
                               {
                                  Values = new List<IPropertyDescriptor>
                                  {
                                     propertyDescriptor[0], propertyDescriptor[1], propertyDescriptor[2]
                                  }
                               } ).OnPropertyValueChanged( CurrentItem.RaiseValueChanged ),
               PropertyDescriptorMetadata.WithContainerItemConfiguration(
                  PropertySetup.For( "innerContainer2", innerContainer3 ), innerContainer3Configuration )
            }
         };
      }

      private void OnObjectMetadataChanged( object sender, EventArgs e )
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
            // The shape is checked again because the value can change after Load; an early return
            // still clears IsUpdating through finally.
            if( !( CurrentItem.SelectedObjects[0].Value is ContainerItemData currentContainerItemData ) ||
               currentContainerItemData.Values.Count != 3 )
            {
               return;
            }

            // Only double values update an image; a value of any other type leaves the previous
            // path in place.
            if( currentContainerItemData.Values[0].Value is double trimStart )
            {
               sources[0].Value = PathToTrimStartImage( trimStart );
            }

            if( currentContainerItemData.Values[2].Value is double trimEnd )
            {
               sources[1].Value = PathToTrimEndImage( trimEnd );
            }

            // The whole content is enabled only when IsReadOnly is exactly false.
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
