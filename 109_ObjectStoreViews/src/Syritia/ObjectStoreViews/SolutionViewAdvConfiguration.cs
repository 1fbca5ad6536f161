namespace Syritia.ObjectStoreViews
{
    #region Using directives...
    using System;
    using System.Xml.Serialization;

    using Syritia.ObjectStoreUI.Views;
    #endregion

    /// <summary>
    /// This class defines the configuration for the 
    /// <see cref="SolutionViewAdv"/>.
    /// </summary>
    [Obsolete("Use Syritia.ObjectStoreUI.Viwes.SolutionViewConfiguration class.")]
    [XmlRoot("SolutionViewAdv")]
    public class SolutionViewAdvConfiguration : SolutionViewConfiguration
    {
    }
}
