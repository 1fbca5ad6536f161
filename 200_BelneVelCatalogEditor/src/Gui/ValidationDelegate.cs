namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Validator Function
    /// </summary>
    public delegate string ValidationDelegate(string s);
}
