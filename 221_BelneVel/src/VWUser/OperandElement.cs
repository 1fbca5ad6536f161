/*
 * Keeps a table of rule texts keyed by an index string and looks them up with a fallback: an exact
 * key wins, otherwise the entry stored under *n serves as a general rule for any key. When the
 * chosen rule text contains *n and the requested key parses as an integer, *n is replaced by that
 * key.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.VWUser
{
	public class OperandElement
	{
		/// <summary>
		/// Protected so subclasses such as ListView can expose it.
		/// </summary>
		protected Dictionary<string,string> ruleCollection=new Dictionary<string,string>();
		private bool haveGeneralRule;
		private string generalRule=string.Empty;

		public OperandElement()
		{
		}

		/// <summary>
		/// Converts the index with ToString, so 5 and "5" address the same entry.
		/// </summary>
		public bool SetRule(int index, string rule)
		{
			return SetRule(index.ToString(),rule);
		}

		/// <summary>
		/// Returns false and keeps the first rule when the key already exists. A key of *n,
		/// ignoring surrounding spaces, also records the general rule and sets HaveGeneralRule.
		/// </summary>
		public bool SetRule(string val, string rule)
		{
			if (!ruleCollection.ContainsKey(val))
			{
				if (val.Trim()=="*n")
				{
					generalRule=rule;
					ruleCollection.Add(val,rule);
					haveGeneralRule=true;
				}
				else
				{
					ruleCollection.Add(val,rule);
				}
			}
			else
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Example: with "Out *n" stored under *n and no exact key, GetRule("7") gives "Out 7",
		/// while a non-integer key returns the text unchanged. Any exception, e.g. a
		/// FormatException from braces in the rule text, yields an empty rule and false.
		/// </summary>
		public bool GetRule(string val, out string rule)
		{
			bool ok;
			try
			{
				if (ruleCollection.ContainsKey(val))
				{
					string s=ruleCollection[val];
					if (s.IndexOf("*n")>-1 & IsNumber(val))
					{
						s=s.Replace("*n","{0}");
						rule=string.Format(s,val);
					}
					else
					{
						rule=s;
					}
					ok=true;
				}
				else
				{
					ok=GetGeneralRule(val, out rule);
				}
			}
			catch
			{
				rule=string.Empty;
				ok=false;
			}
			return ok;
		}

		private bool IsNumber(string val)
		{
			try
			{
				int ind=0;
				if (System.Int32.TryParse(val,out ind))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}
		public bool GetRule(int index, out string rule)
		{
			return GetRule(index.ToString(),out rule);
		}

		private bool GetGeneralRule(string val, out string rule)
		{
			bool ok;
			try
			{
				if(ruleCollection.ContainsKey("*n")) 
				{
					string s=ruleCollection["*n"];
					if (s.IndexOf("*n")>-1 & IsNumber(val))
					{
						s=s.Replace("*n","{0}");
						rule=string.Format(s,val);
					}
					else
					{
						rule=s;
					}
					ok=true;
				} 
				else
				{
					rule=string.Empty;
					ok=false;
				}
			}
			catch
			{
					rule=string.Empty;
					ok=false;
			}
			return ok;
		}

		public bool HaveGeneralRule
		{
			get {return haveGeneralRule;}
		}
	}
}
