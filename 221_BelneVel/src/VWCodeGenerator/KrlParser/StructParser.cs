/*
 * Parses one brace-enclosed structure value of the form {TYPE: NAME value, NAME value} into a map
 * from lower-cased names to raw value text. Callers then read a value as int, double, string or
 * bool, with a fallback. All parsing runs once, in the constructor. Nested brace groups are first
 * swapped for $$$n placeholders and commas inside double quotes are hidden as '@'. The text is
 * then split on commas, and finally the placeholders are swapped back, so a nested structure's
 * value is its raw brace text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.VWCodeGenerator.KrlParser
{
	public class StructParser
	{
		public StructParser(string showVarValue)
		{
			ProcessComponent(showVarValue);
		}

		public Dictionary<string, string> Components { get; private set; }

		/// <summary>
		/// The name is lower-cased because ProcessComponent stores every key lower-cased, which
		/// makes lookups case-insensitive in all four overloads. A missing key returns defaultvalue
		/// without calling the converter.
		/// </summary>
		public int GetComponentValueOrDefault(string componentName, int defaultvalue)
		{
			componentName = componentName.ToLower();
			if (Components != null && Components.ContainsKey(componentName))
			{
				return Functions.ConvertToInt(Components[componentName], defaultvalue);
			}
			else
			{
				return defaultvalue;
			}
		}

		public double GetComponentValueOrDefault(string componentName, double defaultvalue)
		{
			componentName = componentName.ToLower();
			if (Components != null && Components.ContainsKey(componentName))
			{
				return Functions.ConvertToDouble(Components[componentName], defaultvalue);
			}
			else
			{
				return defaultvalue;
			}
		}

		public string GetComponentValueOrDefault(string componentName, string defaultvalue)
		{
			componentName = componentName.ToLower();
			if (Components != null && Components.ContainsKey(componentName))
			{
				return Components[componentName];
			}
			else
			{
				return defaultvalue;
			}
		}

		public bool GetComponentValueOrDefault(string componentName, bool defaultvalue)
		{
			componentName = componentName.ToLower();
			if (Components != null && Components.ContainsKey(componentName))
			{
				return Functions.ConvertToBool(Components[componentName], defaultvalue);
			}
			else
			{
				return defaultvalue;
			}
		}

		private string AddCommaInEmbedetString(string structureContent)
		{
			return structureContent.Replace("@", ",");
		}

		/// <summary>
		/// A value equal to a placeholder key such as $$$1 is replaced by the saved nested text.
		/// Any other value is copied unchanged.
		/// </summary>
		private Dictionary<string, string> AddStructureComponets(Dictionary<string, string> parserComponet, Dictionary<string, string> subStructuresDictionary)
		{
			var resolvedComponents = new Dictionary<string, string>();
			foreach (var item in parserComponet)
			{
				if (subStructuresDictionary.ContainsKey(item.Value))
				{
					resolvedComponents.Add(item.Key, subStructuresDictionary[item.Value]);
				}
				else
				{
					resolvedComponents.Add(item.Key, item.Value);
				}
			}
			return resolvedComponents;
		}

		/// <summary>
		/// Works on the text with its outer braces removed. It finds the first '{' at or after
		/// start, then steps through the '{' and '}' positions, raising the depth on '{' and
		/// lowering it on '}' until the depth reaches zero. For A 1, B {X 1, Y {Z 2}}, C 3 with
		/// start 0, it returns {X 1, Y {Z 2}} and sets start to 20, the index of that group's
		/// closing brace. When no '{' is left, it returns empty.
		/// </summary>
		private string GetSubStructure(string structure, ref int start)
		{
			structure = structure.Trim();
			structure = structure.EndsWith("}") ? structure.Remove(structure.Length - 1, 1) : structure;
			structure = structure.TrimStart(new char[] { '{' });
			int indexOSearchedOper = structure.IndexOf("{", start, StringComparison.Ordinal);
			if (indexOSearchedOper == -1)
			{
				start = structure.Length - 1;
				return string.Empty;
			}
			int indexOfStart = indexOSearchedOper;
			int indexOfEnd = indexOSearchedOper;
			int previous = indexOSearchedOper;
			int containerRank = 1;
			do
			{
				if (previous >= 0)
				{
					indexOfStart = structure.IndexOf("{", previous + 1, StringComparison.Ordinal);
				}
				if (indexOfEnd >= 0)
				{
					indexOfEnd = structure.IndexOf("}", previous + 1, StringComparison.Ordinal);
				}
				if (indexOfStart != -1 && indexOfEnd != -1)
				{
					previous = (indexOfStart < indexOfEnd) ? indexOfStart : indexOfEnd;
				}
				if (indexOfStart == -1 && indexOfEnd != -1)
				{
					previous = indexOfEnd;
				}
				if (indexOfStart > 0 && indexOfStart < indexOfEnd)
				{
					containerRank++;
				}
				if (indexOfEnd > 0 && (indexOfStart > indexOfEnd || indexOfStart == -1))
				{
					containerRank--;
				}
			}
			while (containerRank > 0);
			if (indexOSearchedOper > 0 && indexOfEnd > 0 && indexOSearchedOper < indexOfEnd)
			{
				start = indexOfEnd;
				return structure.Substring(indexOSearchedOper, indexOfEnd - indexOSearchedOper + 1);
			}
			return string.Empty;
		}

		/// <summary>
		/// The steps must run in this order. The placeholders keep nested commas out of the split,
		/// and the '@' keeps quoted commas out of it. For {T: X 10, S[] "a, b"} the result is x =
		/// 10 and s[] = "a, b", with the quotes kept. Duplicate names make Dictionary.Add throw.
		/// </summary>
		private void ProcessComponent(string structureContent)
		{
			Dictionary<string, string> subStructuresDictionary;
			structureContent = RemoveStructureComponets(structureContent, out subStructuresDictionary);
			Components = new Dictionary<string, string>();
			structureContent = RemoveCommaInEmbedetString(structureContent);
			structureContent = structureContent.Trim();
			if (structureContent.StartsWith("{"))
			{
				structureContent = structureContent.Remove(0, 1);
			}
			if (structureContent.EndsWith("}"))
			{
				structureContent = structureContent.Remove(structureContent.Length - 1, 1);
			}
			string[] structureString = structureContent.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			RemoveTypeEmbedetString(structureString);
			for (int i = 0; i < structureString.Count(); i++)
			{
				if (!string.IsNullOrEmpty(structureString[i]))
				{
					string[] keyValue = structureString[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					// Exactly two tokens form a plain name/value pair. An entry with one token, or
					// with more tokens and no quote in the second, is dropped.
					if (keyValue.Count() == 2 && !string.IsNullOrEmpty(keyValue[0]) && !string.IsNullOrEmpty(keyValue[1]))
					{
						Components.Add(keyValue[0].ToLower(), AddCommaInEmbedetString(keyValue[1]));
					}
					else if (keyValue.Count() > 2 && !string.IsNullOrEmpty(keyValue[0]))
					{
						// A quoted value containing spaces splits into several tokens, so the
						// value is taken as the rest of the entry after the name and one space.
						if (keyValue[1] == "\"")
						{
							Components.Add(keyValue[0].ToLower(), AddCommaInEmbedetString(structureString[i].Remove(0, keyValue[0].Length + 1)));
						}
						else if ((keyValue[1].Contains("\"")) && (structureString[i].Length > keyValue[0].Length))
						{
							// The entry may begin with a space left by the comma split, so the
							// removal length adds the name's offset. For the entry  S[] "a@ b" it
							// removes five characters and leaves "a@ b".
							Components.Add(keyValue[0].ToLower(), AddCommaInEmbedetString(structureString[i].Remove(0, keyValue[0].Length + 1 + structureString[i].IndexOf(keyValue[0], 0, StringComparison.InvariantCulture))));
						}
					}
				}
			}
			Components = AddStructureComponets(Components, subStructuresDictionary);
		}

		/// <summary>
		/// Each pair of double quotes is rewritten with its commas turned into '@', and scanning
		/// resumes after the closing quote.
		/// </summary>
		private string RemoveCommaInEmbedetString(string structureContent)
		{
			int startIndex = 0, endIndex;
			int quotationMarkPosition = structureContent.IndexOf("\"", startIndex, StringComparison.Ordinal);
			while (quotationMarkPosition > 0)
			{
				startIndex = quotationMarkPosition;
				quotationMarkPosition = structureContent.IndexOf("\"", startIndex + 1, StringComparison.Ordinal) + 1;
				endIndex = quotationMarkPosition;
				string content = structureContent.Substring(startIndex, endIndex - startIndex).Replace(",", "@");
				structureContent = structureContent.Remove(startIndex, endIndex - startIndex);
				structureContent = structureContent.Insert(startIndex, content);
				quotationMarkPosition = structureContent.IndexOf("\"", endIndex, StringComparison.Ordinal);
			}
			return structureContent;
		}

		/// <summary>
		/// Collects nested groups from left to right as $$$1, $$$2 and so on, then replaces each
		/// group's text in the structure with its key: {A 1, B {X 1}} becomes {A 1, B $$$1}.
		/// </summary>
		private string RemoveStructureComponets(string structure, out Dictionary<string, string> subStructuresDictionary)
		{
			subStructuresDictionary = new Dictionary<string, string>();
			int position = 0, id = 1;
			while (position < structure.Length)
			{
				string subStructure = GetSubStructure(structure, ref position);
				if (string.IsNullOrEmpty(subStructure))
				{
					position = structure.Length;
				}
				else
				{
					subStructuresDictionary.Add(string.Format("$$${0}", id), subStructure);
					id++;
				}
			}
			foreach (var keypair in subStructuresDictionary)
			{
				structure = structure.Replace(keypair.Value, keypair.Key);
			}
			return structure;
		}

		/// <summary>
		/// Edits the array in place and touches only the first entry. When a ':' appears past index
		/// 0, it removes everything up to and including it, which drops a type prefix such as T: .
		/// </summary>
		private void RemoveTypeEmbedetString(string[] keyValues)
		{
			if (keyValues.Length == 0)
			{
				return;
			}
			int index = keyValues[0].IndexOf(":", StringComparison.Ordinal);
			if (index > 0)
			{
				keyValues[0] = keyValues[0].Remove(0, index + 1);
			}
		}
	}
}
