namespace BelneVel.Common.KfdXml.Model
{
    /// <summary>
    /// One entry of a list field.
    /// </summary>
    public class ListFieldItem
    {
        public string DisplayString { get; set; }
    }
}
