/*
 * Reads a symbol table text file into key/value entries, one per line, for Import to apply. The
 * separator is a space for .txt files and a semicolon otherwise. Each line is trimmed and split at
 * the first separator, so the value may itself contain separators. Lines with no separator, or one
 * at the very start, yield no entry.
 */
using Syritia.ObjectStore.DomainObjects;

using BelneVel.AtomsServices.DocumentProviders;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BelneVel.SymbolTable.ImportExport
{
  static class ImportFileParser
  {
    private const char CsvSplitChar = ';';
    private const char TxtSplitChar = ' ';

    internal static List<SymbolTableEntry> ParseFile(string fileName)
    {
      List<SymbolTableEntry> entries = new List<SymbolTableEntry>();

      //determine splitchar
      char splitChar = fileName.ToLower().EndsWith(".txt") ? TxtSplitChar : CsvSplitChar;

      // read entries from file
      using (StreamReader reader = FileReader.OpenFile(fileName, Encoding.Default))
      {
        while (reader.Peek() > 0)
        {
          string entry = reader.ReadLine().Trim();
          int splitCharIndex = entry.IndexOf(splitChar);
          // Example: "Out1;Gripper open" gives key Out1 and value Gripper open, while ";x" and
          // "abc" are skipped.
          if (splitCharIndex >= 1)
          {
            string key = entry.Substring(0, splitCharIndex);
            string value = entry.Substring(splitCharIndex + 1);

            entries.Add(new SymbolTableEntry(key, value));
          }
        }
      }

      return entries;
    }
  }

  class SymbolTableEntry
  {
    internal String Key { get; private set; }
    internal String Value { get; private set; }

    internal SymbolTableEntry(String key, String value)
    {
      Key = key;
      Value = value;
    }
  }
}
