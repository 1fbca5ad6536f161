namespace BelneVel.SymbolTable.PrintDocuments
{
  /// <summary>
  /// One row of a printed symbol table: a resource list item and its description.
  /// </summary>
  internal class SymbolTableEntry
  {
    public string ItemName { get; set; }

    public string Value { get; set; }
  }
}
