/*
 * A user control that shows the value of the first selected object of a property item as its data
 * context. Its constructor starts with an empty data object. Load hands the item to an internal
 * handler, which subscribes to the item's value and metadata change events and calls back into the
 * control's refresh method. The handler's IsUpdating and IsRefreshingPropertyItem flags stop a
 * refresh and an update from re-entering each other. Close removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Editors.HowTo.Data;

namespace LanviTix.Properties.Editors.HowTo
{
   /// <summary>
   /// Keeps the loaded item and its event subscriptions; the owning editor supplies the actual work
   /// through the two action properties.
   /// </summary>
   internal class DefaultPropertyItemEditorHandler : IPropertyItemEditor
   {
      #region IPropertyItemEditor

      public bool MultiSelectionSupport => false;

      public void Load( IPropertyItem propertyItem )
      {
         CurrentItem = propertyItem;
         CurrentItem.ObjectValueChanged += OnObjectValueChanged;
         CurrentItem.MetadataChanged += OnObjectMetadataChanged;
         CurrentValidations = propertyItem.GetValidations();
         RefreshPropertyItem();
      }

      public void Close()
      {
         if( CurrentItem == null )
         {
            return;
         }

         CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
         CurrentItem.MetadataChanged -= OnObjectMetadataChanged;

         CurrentItem = null;
         CurrentValidations = Array.Empty<IPropertyValidation>();
      }

      #endregion

      #region Properties

      public IPropertyItem CurrentItem { get; private set; }
      private IList<IPropertyValidation> CurrentValidations { get; set; } = Array.Empty<IPropertyValidation>();
      public bool IsRefreshingPropertyItem { get; private set; }
      public Action<IPropertyItem> RefreshPropertyItemAction { get; set; }
      public Action<IPropertyItem> UpdatePropertyItemAction { get; set; }
      private bool IsUpdating { get; set; }

      #endregion

      #region Methods

      public void UpdateSelectedObjects()
      {
         // Skipped during a refresh so that writing values shown by a refresh does not push them
         // straight back to the selected objects.
         if( IsRefreshingPropertyItem || CurrentItem == null )
         {
            return;
         }

         try
         {
            IsUpdating = true;
            UpdatePropertyItemAction?.Invoke( CurrentItem );
         }
         finally
         {
            IsUpdating = false;
         }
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
         // Skipped while an update runs so that change events raised by that update do not loop
         // back into a refresh.
         if( CurrentItem == null || IsUpdating )
         {
            return;
         }

         try
         {
            IsRefreshingPropertyItem = true;
            RefreshPropertyItemAction?.Invoke( CurrentItem );
         }
         finally
         {
            IsRefreshingPropertyItem = false;
         }
      }

      #endregion
   }


   /// <summary>
   /// Interaction logic for HowToEditor.xaml
   /// </summary>
   public partial class HowToEditor : UserControl, IPropertyItemEditor
   {
      #region Variables

      private DefaultPropertyItemEditorHandler propertyItemEditorHandler = new ();

      #endregion

      #region Constructors

      public HowToEditor()
      {
         InitializeComponent();

         // Gives bindings an empty object to bind to before any item is loaded.
         DataContext = new HowToData();
      }

      #endregion

      #region Methods

      public bool MultiSelectionSupport => propertyItemEditorHandler.MultiSelectionSupport;

      public void Load( IPropertyItem propertyItem )
      {
         // Must be assigned before the handler's Load, because that Load refreshes at once through
         // this action.
         propertyItemEditorHandler.RefreshPropertyItemAction = RefreshPropertyItem;
         propertyItemEditorHandler.Load( propertyItem );
      }

      public void Close()
      {
         propertyItemEditorHandler.Close();
      }

      private void RefreshPropertyItem( IPropertyItem currentItem )
      {
         if( currentItem == null )
         {
            return;
         }

         try
         {
            // Only the first selected object is shown; a value that is not IHowToData sets the
            // context to null, while an empty selection throws and the exception is swallowed,
            // leaving the previous context in place.
            DataContext = currentItem.SelectedObjects[0].Value as IHowToData;
         }
         catch( Exception )
         {
            // ignored
         }
      }

      #endregion
   }
}
