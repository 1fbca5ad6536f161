/*
 * Gives one tool entry's fields from config text. Each property runs a regex for this index on
 * first access and caches the result. A missing entry yields an empty string, which is cached too,
 * so the regex is not run again.
 */
using System.Text.RegularExpressions;

namespace BelneVel.RuntimeTools.ConfigDatViewer
{
	public class Tool
	{
		private readonly string configDat;
		private readonly int index;

		private string name;
		private string offset;
		private string type;
		private string loadData;

		public int Index
		{
			get
			{
				return index;
			}
		}

		public Tool(string configDat, int index)
		{
			this.configDat = configDat;
			this.index = index;
		}

		public string Name
		{
			get
			{
				if (name == null)
				{
					// For index 2, TOOL_NAME[2,]="Grip" gives Grip. The greedy .* stops at the
					// last quote on that line.
					var regex = new Regex(@"(TOOL_NAME\[" + Index.ToString() + @"\,\]\=\"")(.*)(\"")");
					name = regex.Match(configDat).Groups[2].Value;
				}
				return name;
			}
		}

		public string Offset
		{
			get
			{
				if (offset == null)
				{
					// For TOOL_DATA[2]={...}, the captured value keeps its braces.
					var regex = new Regex(@"(TOOL_DATA\[" + Index.ToString() + @"\]\=)(\{.*\})");
					offset = regex.Match(configDat).Groups[2].Value;
				}
				return offset;
			}
		}

		public string Type
		{
			get
			{
				if (type == null)
				{
					// The capture is the # token up to the first non-word character, for example
					// #T1.
					var regex = new Regex(@"(TOOL_TYPE\[" + Index.ToString() + @"\]\=)(#\w*)");
					type = regex.Match(configDat).Groups[2].Value;
				}
				return type;
			}
		}

		public string LoadData
		{
			get
			{
				if (loadData == null)
				{
					var regex = new Regex(@"(LOAD_DATA\[" + Index.ToString() + @"\]=)(\{.+\})");
					loadData = regex.Match(configDat).Groups[2].Value;
				}
				return loadData;
			}
		}
	}
}
