namespace BelneVel.Krl
{
    /// <summary>
    /// Declaration that imports a variable from a path.
    /// </summary>
    public class Import : DeclarationWithDataType
    {
        public string Path { get; set; }

        public string VaribleName { get; set; }    
    }
}
