/*
 * Bundles a file path, an Action taking two strings and a KrlModel, and a model, all settable
 * after construction.
 */
using System;

using BelneVel.Krl2;

namespace BelneVel.Editors.Krl
{
  internal class ParserArgs
  {
    public ParserArgs(string filePath, Action<string, string, KrlModel> method, KrlModel model)
    {
      FilePath = filePath;
      Method = method;
      Model = model;
    }

    public string FilePath { get; set; }

    public Action<string, string, KrlModel> Method { get; set; }

    public KrlModel Model { get; set; }
  }
}
