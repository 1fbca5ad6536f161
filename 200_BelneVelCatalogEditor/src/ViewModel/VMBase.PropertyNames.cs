namespace BelneVel.CatalogEditor.ViewModel
{
    public partial class VMBase
    {
        /// <summary>
        /// Raises the change notification of each named property, in order.
        /// </summary>
        protected void FirePropertyChanged(string[] propertyNames)
        {
            foreach (var propertyName in propertyNames)
            {
                FirePropertyChanged(propertyName);
            }
        }
    }
}
