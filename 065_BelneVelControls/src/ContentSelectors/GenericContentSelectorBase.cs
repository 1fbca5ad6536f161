namespace BelneVel.Controls.ContentSelectors {
    
    
    /// <summary>
    /// Basisklasse für Template-Selektoren, die das Template über einen Ressourcenschlüssel ermitteln.
    /// </summary>
    public abstract class GenericContentSelectorBase : System.Windows.Controls.DataTemplateSelector {
        
        /// <summary>
        /// Ermittelt den Ressourcenschlüssel des Templates für das angegebene Objekt.
        /// </summary>
        /// <param name="item">Das darzustellende Objekt.</param>
        /// <returns>Der Ressourcenschlüssel oder <see langword="null"/>.</returns>
        protected abstract string GetKeyFromObject(object item);
        
        /// <summary>
        /// Sucht das Template mit dem ermittelten Schlüssel in den Ressourcen des Containers.
        /// </summary>
        /// <param name="item">Das darzustellende Objekt.</param>
        /// <param name="container">Das datengebundene Element.</param>
        /// <returns>Das gefundene Template oder <see langword="null"/>, wenn kein Schlüssel ermittelt wurde.</returns>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container) {
            // A null key means this selector picks no template.
            string key = this.GetKeyFromObject(item);
            if ((key == null)) {
                return null;
            }
            // The container must be a FrameworkElement. FindResource searches up the element tree
            // and then the application resources, and throws if the key is not found.
            return ((System.Windows.DataTemplate)(((System.Windows.FrameworkElement)(container)).FindResource(key)));
        }
    }
}
