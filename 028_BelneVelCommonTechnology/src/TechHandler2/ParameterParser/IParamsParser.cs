/*
 * Describes a parser for fold parameters held as string key/value pairs. It fills them from a code
 * reader, a module or fold text, and gives them back as lines or through ToKrl.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.TechHandler2.ParameterParser
{
   public interface IParamsParser
   {
      #region Properties

      IEqualityComparer<string> Comparer { get; }
      int Count { get; }
      Dictionary<string, string>.KeyCollection Keys { get; }
      Dictionary<string, string>.ValueCollection Values { get; }
      string this[string key] { get; set; }
      #endregion Properties

      #region Public Methods
      void Add(string key, string value);
      void AddOrChange(string key, string value);
      void Clear();
      bool ContainsKey(string key);
      bool ContainsValue(string value);
      /// <summary>
      /// Keys, Values and GetEnumerator return nested types of Dictionary&lt;string, string&gt;, so
      /// an implementation has to produce them from such a dictionary.
      /// </summary>
      Dictionary<string, string>.Enumerator GetEnumerator();
      IEnumerable<string> GetLines();
      void GetObjectData(SerializationInfo info, StreamingContext context);
      void OnDeserialization(object sender);
      void Parse(ICodeRead file, int currentLineNumber);
      void Parse(Module file, int currentLineNumber);
      void Parse(string foldText);

      bool Remove(string key);

      string ToKrl();

      bool TryGetValue(string key, out string value);
      #endregion Public Methods
   }
}
