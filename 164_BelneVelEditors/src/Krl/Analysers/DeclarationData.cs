namespace BelneVel.Editors.Krl.Analysers
{
    /// <summary>
    /// The user data a case-mismatch result carries, under these property names: the name as
    /// written at the reference and at the declaration, the declaring file and the declaration node.
    /// </summary>
    public class DeclarationData
    {
        public string IdName { get; set; }

        public string DeclarationName { get; set; }

        public string Path { get; set; }

        public object Declaration { get; set; }
    }
}
