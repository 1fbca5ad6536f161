namespace LanviTix.Properties.Editors.HowTo.Extensions
{
   /// <summary>
   /// Property descriptor extension class to assign the how to editor
   /// </summary>
   public static class PropertyDescriptorExtensions
   {
      #region Methods

      /// <summary>
      /// Set the attribute descriptors metadata which indicates which editor should be used
      /// </summary>
      public static T UseHowTo<T>( this T property ) where T : IPropertyDescriptor
      {
         // This marks the descriptor so HowToEditor is chosen for it. It returns the same instance
         // so calls can be chained.
         PropertyDescriptorMetadata.SetEditorType( property, typeof( HowToEditor ) );
         return property;
      }

      #endregion
   }
}
