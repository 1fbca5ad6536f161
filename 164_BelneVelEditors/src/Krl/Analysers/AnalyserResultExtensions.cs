using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
  /// <summary>
  ///   Extension methods for analyser results.
  /// </summary>
  public static class AnalyserResultExtensions
  {
    /// <summary>
    /// Returns the messageId of the analyser result. If the result has no such data, the id of the analyser result is returned.
    /// </summary>
    /// <param name="result">A analyser result.</param>
    /// <returns>Message id of the result or its id, if no messageid is present.</returns>
    /// <exception cref="System.ArgumentNullException"><c>result</c> is <c>null</c>.</exception>
    public static string GetMessageId([NotNull]this AnalyserResult result)
    {
      if (result == null)
      {
        throw new System.ArgumentNullException("result");
      }

      string messageId;
      // The "messageId" entry takes precedence over the result id when both are present.
      if (!result.TryGet("messageId", out messageId))
      {
        return result.Id;
      }

      return messageId;
    }

    /// <summary>
    ///   Checks if an analsyer result contains data of the specified type for an expected key.
    /// </summary>
    /// <typeparam name="T">Type of the expected data.</typeparam>
    /// <param name="result">Analyser result to check contained data.</param>
    /// <param name="expectedKey">Key in analyser results userdata.</param>
    /// <returns>
    ///   <c>true</c> if the analyser result contains an element of a specified type for the specified key, <c>false</c> otherwise.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">
    ///   <paramref name="result" /> or <paramref name="expectedKey" /> is <c>null</c>.
    /// </exception>
    public static bool Contains<T>([NotNull]this AnalyserResult result, [NotNull]string expectedKey) where T : IKrlNode
    {
      if (result == null)
      {
        throw new System.ArgumentNullException("result");
      }

      if (expectedKey == null)
      {
        throw new System.ArgumentNullException("expectedKey");
      }

      object value;
      // True only when the key exists and its value is a T. A null value counts as not contained.
      return result.Userdata.TryGetValue(expectedKey, out value) && value is T;
    }

    /// <summary>
    ///   Checks if an analyser result contains data for the specified key.
    /// </summary>
    /// <param name="result">Analyser result to check contained data.</param>
    /// <param name="expectedKey">Key in analyser results userdata.</param>
    /// <returns>
    ///   <c>true</c> if the analyser result contains data for the specified key, <c>false</c> otherwise.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">
    ///   <paramref name="result" /> or <paramref name="expectedKey" /> is <c>null</c>.
    /// </exception>
    public static bool Contains([NotNull]this AnalyserResult result, [NotNull]string expectedKey)
    {
      if (result == null)
      {
        throw new System.ArgumentNullException("result");
      }

      if (expectedKey == null)
      {
        throw new System.ArgumentNullException("expectedKey");
      }

      // Unlike Contains<T>, this is true even when the stored value is null or of any type.
      return result.Userdata.ContainsKey(expectedKey);
    }

    /// <summary>
    /// The result's own Node is checked first, then the "Root" userdata entry. A null result gives
    /// false instead of throwing.
    /// </summary>
    public static bool ContainsNode<T>(this AnalyserResult result) where T : IKrlNode
    {
      if (result != null)
      {
        if (result.Node is T)
        {
          return true;
        }

        object value;
        if (result.Userdata.TryGetValue("Root", out value) && value is T)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Uses the same lookup order as ContainsNode. On failure, node is default(T), which is null
    /// for reference types.
    /// </summary>
    public static bool TryGetNode<T>(this AnalyserResult result, out T node) where T : IKrlNode
    {
      var resultNode = result?.Node;
      if (resultNode is T)
      {
        node = (T)resultNode;
        return true;
      }

      object value;
      if (result != null && result.Userdata.TryGetValue("Root", out value) && value is T)
      {
        var root = (T)value;
        node = root;
        return true;
      }

      node = default(T);
      return false;
    }

    /// <summary>
    /// Returns default(T) when neither Node nor "Root" matches, or when result is null.
    /// </summary>
    public static T GetNode<T>(this AnalyserResult result) where T : IKrlNode
    {
      if (result != null)
      {
        var resultNode = result.Node;
        if (resultNode is T)
        {
          T node = (T)resultNode;
          return node;
        }

        object value;
        if (result.Userdata.TryGetValue("Root", out value) && value is T)
        {
          var root = (T)value;
          return root;
        }
      }

      return default(T);
    }

    public static IEnumerable<AnalyserResult> GetResultsForFunction([NotNull]this AnalyserResult result)
    {
      if (result == null)
      {
        throw new System.ArgumentNullException("result");
      }

      // Nodes outside any function yield an empty sequence instead of every result.
      var function = result.GetNode<IKrlNode>()?.GetParentNode<IKrlFunction>();
      if (function != null)
      {
        // Gathers the results with the same id whose node lies in the same function. The
        // comparison uses Equals, so the function's equality override decides. The query is
        // materialized with ToArray.
        return result.GetResults(result.Id).Where(x => Equals(x.GetNode<IKrlNode>()?.GetParentNode<IKrlFunction>(), function)).ToArray();
      }

      return Enumerable.Empty<AnalyserResult>();
    }
  }
}
