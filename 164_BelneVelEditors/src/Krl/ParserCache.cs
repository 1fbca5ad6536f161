/*
 * Caches parser output per path in two dictionaries. Message lists grow on every Add, while
 * analyser result lists skip results already present. Contains and GetAnalyserResults look only at
 * analyser results, and Remove and Clear affect both.
 */
using System.Collections.Generic;

using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Messenger;

namespace BelneVel.Editors.Krl
{
  public class ParserCache
  {
    private readonly Dictionary<string, List<AnalyserResult>> analyserResults = new Dictionary<string, List<AnalyserResult>>();

    private readonly Dictionary<string, List<Message>> messageHandlerMessages = new Dictionary<string, List<Message>>();

    public void Add(string path, List<Message> messages)
    {
      if (!messageHandlerMessages.ContainsKey(path))
      {
        messageHandlerMessages.Add(path, new List<Message>());
      }
      // Messages are appended as given, so adding the same batch twice stores it twice.
      messageHandlerMessages[path].AddRange(messages);
    }

    public void Add(string path, IEnumerable<AnalyserResult> results)
    {
      if (!analyserResults.ContainsKey(path))
      {
        analyserResults.Add(path, new List<AnalyserResult>());
      }
      var theCollection = analyserResults[path];
      foreach (var theResult in results)
      {
        // Contains uses the result type's equality, so an equal result is stored once per path.
        if (!theCollection.Contains(theResult))
        {
          theCollection.Add(theResult);
        }
      }
    }

    public void Clear()
    {
      messageHandlerMessages.Clear();
      analyserResults.Clear();
    }

    public bool Contains(string path)
    {
      return analyserResults.ContainsKey(path);
    }

    public IList<AnalyserResult> GetAnalyserResults(string originalString)
    {
      // Returns the cached list itself, so edits to it change the cache, or null for an unknown
      // path.
      return analyserResults.ContainsKey(originalString) ? analyserResults[originalString] : null;
    }

    public void Remove(string path)
    {
      analyserResults.Remove(path);
      messageHandlerMessages.Remove(path);
    }
  }
}
