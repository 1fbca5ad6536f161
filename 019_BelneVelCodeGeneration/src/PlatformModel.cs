/*
 * Collects the statements generated for one platform in a StatementNode, optionally under keys. It
 * also holds the build results gathered for that platform, plus the transformation profile and
 * parameters. Enumeration and Count cover only the statements, not the build results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.TransformationService;
using BelneVel.CodeGeneration.Model;

namespace BelneVel.CodeGeneration
{
  public class PlatformModel : IPlatformModel, IEnumerable
  {
    private readonly StatementNode nodes;
    private readonly List<IBuildResult> buildResults;

    public PlatformModel()
    {
      nodes = new StatementNode();
      buildResults = new List<IBuildResult>();
    }


    public int Count => nodes.Count;

    public virtual ITransformationProfile Profile { get; set; }
    public ITransformationParameters TransformationParameters { get; set; }
    public void Add<T>(T item) where T : class
    {
      nodes.Add(item);
    }

    public T AddNew<T>() where T : class, new()
    {
      var item = new T();
      Add(item);
      return item;
    }

    /// <summary>
    /// A new symbol table is computed from Profile on each access rather than cached.
    /// </summary>
    public ISymbolTable Symbols => new BaseQueriesProvider().GetSymbolsFrom(Profile);

    public void AddBuildResults(IEnumerable<IBuildResult> results)
    {
      buildResults.AddRange(results);
    }

    public IEnumerable<IBuildResult> BuildResults => buildResults;

    public T AddNewWithKey<T>(object key) where T : class, new()
    {
      // A null key is rejected before any item is created.
      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }
      var item = new T();
      AddWithKey(item, key);
      return item;
    }
    private void AddWithKey<T>(T item, object key) where T : class
    {
      nodes.AddWithKey(item, key);
    }

    public T GetItemForKey<T>(object key) where T : class
    {
      // A missing key yields default(T), which is null since T is a class.
      var result = default(T);
      if (nodes.ExistsStatementFor(key))
      {
        result = nodes.GetStatementForKey<T>(key);
      }
      return result;
    }
    public IEnumerator GetEnumerator()
    {
      return nodes.GetEnumerator();
    }
  }
}
