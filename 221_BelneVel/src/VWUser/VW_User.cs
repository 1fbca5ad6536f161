/*
 * Parses a sectioned ini file into a list of MainGroup objects as soon as an instance is
 * constructed, recording problems in FileError and ErrorLine instead of throwing. ReadIniFile
 * scans the top level and hands each [HAUPTGRUPPE] or [VW_USER] section to ReadMainGroup, which
 * reads NAME and TITEL, descends into [UNTERGRUPPE] sections through ReadSubGroup and passes each
 * [P1] to [P10] block to Setparam. All four readers share one StreamReader, the current group
 * indexes and a one-line pushback: GetNextLine returns the previously read line again when
 * noNewLine is set, so a reader that stops on a header can leave it for its caller.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BelneVel.VWUser
{
	public class VW_User
	{
		/// <summary>
		/// When true, the next GetNextLine call returns the cached line instead of reading, then
		/// clears the flag; this gives exactly one line of pushback.
		/// </summary>
		private bool noNewLine;
		/// <summary>
		/// Set by a misplaced header, a rejected rule or an exception; parsing goes on after it is
		/// set, so a file can be partly loaded and still flagged.
		/// </summary>
		private bool fileError;
		private string wvuserIniPath = @"C:\KRC\ROBOTER\INIT\vw_user.ini"; 
		/// <summary>
		/// Overwritten on each detected error, so it holds the last offending line; an exception
		/// records no line.
		/// </summary>
		private string errorLine=string.Empty;
		/// <summary>
		/// Index of the MainGroup being filled, equal to mainGroups.Count - 1 after each group is
		/// added, and -1 before the first.
		/// </summary>
		private int actMainGroup=-1;
		/// <summary>
		/// Index of the latest SubGroup in the current main group; reset to -1 whenever a new main
		/// group starts.
		/// </summary>
		private int actSubGroup=-1;
		/// <summary>
		/// Last line read from the file; GetNextLine returns it again on pushback.
		/// </summary>
		private string line=string.Empty;
		private System.Collections.ArrayList mainGroups=new ArrayList();
		/// <summary>
		/// Matches a bracketed header with an optional number and trailing ; comment, e.g. "[
		/// UNTERGRUPPE2 ] ; x" succeeds on sub with Nr 2; which of main, sub or end succeeded
		/// decides the branch in each reader.
		/// </summary>
		private static Regex groupRegEx = new Regex(
			@"^\s*\[\s*((?<main>HAUPTGRUPPE)|(?<sub>UNTERGRUPPE)|(?<end>GRUPPENENDE))(?<Nr>\d*)\s*\]\s*(?<komment>;.*)*",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase );

		/// <summary>
		/// Matches a [VW_USER] header, which is handled like the start of a main group.
		/// </summary>
		private static Regex groupV14RegEx = new Regex(
			@"^\s*(?<vwuserv14>\[VW_USER\])",
			RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase );

		/// <summary>
		/// Captures the value of NAME= or TITEL= up to the first semicolon, so a trailing comment
		/// is dropped but spaces before it are kept.
		/// </summary>
		private static Regex groupPropertyRegEx = new Regex(
			@"^\s*((?<name>NAME)|(?<title>TITEL))\s*=\s*(?<value>[^;]*)",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

		/// <summary>
		/// Matches [P] with one or two digits; callers act only on P1 to P10, so [P0] or [P11]
		/// match here but fill no parameter.
		/// </summary>
		private static Regex paramRegEx = new Regex(
			@"^\s*\[(?<name>P\d{1,2})\s*\]",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

		private static Regex visibleRegEx=new Regex(
			@"^\s*(Visible\s*=\s*(?<visible>(true|false)))",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

		/// <summary>
		/// Captures only letters, digits and commas; anything after them is ignored.
		/// </summary>
		private static Regex hideRegEx=new Regex(
			@"^\s*Hide\s*=\s*(?<hide>[a-zA-Z0-9,]*)",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

		/// <summary>
		/// Case-sensitive, unlike most patterns here: a lowercase shortcut such as t lands here,
		/// while uppercase T falls through to boolRegEx. The index is digits, empty or the literal
		/// *n, and the rule runs to the first semicolon.
		/// </summary>
		private static Regex numRegEx=new Regex(
			@"^\s*(?<shortcut>(num|Num|nUm|nuM|NUm|NuM|nUM|NUM|i|bin|binin|t|ana|anain|p))(?<index>(\d*|\*n))\s*=\s*(?<rule>[^;]*)",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// An optional leading ! marks negation; the index may be digits, *n or absent, as for EIN
		/// and AUS.
		/// </summary>
		private static Regex boolRegEx=new Regex(
			@"^\s*((?<neg>\!)*(?<shortcut>(EIN|AUS|E|A|M|F|T|S))(?<index>(\d*|\*n)){0,1}\s*=\s*(?<rule>[^;]*))",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		private static Regex paramNameRegEx=new Regex(
			@"^\s*(Name)\s*=\s*(?<paramName>[^;]*)",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

		private static Regex paramUnitRegEx=new Regex(
			@"^\s*(Unit)\s*=\s*(?<paramUnit>[^;]*)",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

		private static Regex paramEnumRegEx=new Regex(
			@"^\s*(Enum)\s*=\s*(?<paramEnum>[^;]*)",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase );

		/// <summary>
		/// Requires at least one whitespace character after dryrun, so a bare dryrun line does not
		/// match.
		/// </summary>
		private static Regex dryRunRegex = new Regex(
			@"^\s*dryrun\s+", /* starting regex */ 
			RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// Reads and parses the given file at once; check FileError afterwards, since failures are
		/// not thrown.
		/// </summary>
		public VW_User(string path)
		{
			wvuserIniPath=path;
			ReadIniFile();
		}

		public VW_User() 
		{
			//ist bereits initialisiert
			ReadIniFile();
		}

		/// <summary>
		/// A file that cannot be opened, or any exception while parsing, leaves fileError set and
		/// keeps whatever groups were added before it. Top-level lines that are neither main-group
		/// headers nor [VW_USER] are skipped.
		/// </summary>
		private void ReadIniFile()
		{
			try
			{
				FileStream iniStream=new FileStream(wvuserIniPath,FileMode.Open,FileAccess.Read);
				fileError=false;
				StreamReader fileReader=new StreamReader(iniStream,Encoding.Default);
				fileReader.BaseStream.Seek(0,SeekOrigin.Begin);
				while(fileReader.Peek()>-1)
				{
					string actLine=GetNextLine(fileReader);
					if (actLine!=null && !actLine.Trim().StartsWith(";") && actLine.Trim().Length!=0)
					{
						Match m=groupRegEx.Match(actLine);
						if (m!=Match.Empty)
						{
							if (m.Groups["main"].Success)
							{
								//Neue Hauptgruppe
								actMainGroup++;
								actSubGroup=-1;
								mainGroups.Add(new MainGroup());
								ReadMainGroup(fileReader);
							}
							else if (m.Groups["sub"].Success)
							{
								// An [UNTERGRUPPE] or [GRUPPENENDE] outside a main group is
								// recorded as an error and the line is skipped.
								fileError=true;
								errorLine=actLine;
							}
							else
							{
								fileError=true;
								errorLine=actLine;
							}
						}
						// Tested separately from the header check above, on every non-comment
						// line.
						m=groupV14RegEx.Match(actLine);
						if (m.Groups["vwuserv14"].Success)
						{
							//Neue Hauptgruppe
							actMainGroup++;
							actSubGroup=-1;
							mainGroups.Add(new MainGroup());
							// Pushes the [VW_USER] line back so ReadMainGroup reads it first and
							// sets the title VW_USER.
							noNewLine=true;
							ReadMainGroup(fileReader);
						}
					}
					
				}
				fileReader.Close();
				iniStream.Close();
			}
			catch
			{
				fileError=true;
			}
		}

		/// <summary>
		/// Returns the cached line when a pushback is pending, otherwise reads a new one. At end of
		/// file it returns the previous line again, so every caller tests Peek before calling.
		/// </summary>
		private string GetNextLine(StreamReader fileReader)
		{
			if (noNewLine)
			{
				noNewLine=false;
			}
			else
			{
				if (fileReader.Peek()>-1)
				{
					line=fileReader.ReadLine();
				}
			}
			return line;
		}

		/// <summary>
		/// Reads until a [GRUPPENENDE] header returns control to ReadIniFile or the file ends. Each
		/// line is tested against every pattern in turn, not as alternatives. A nested
		/// [HAUPTGRUPPE] is flagged and otherwise ignored.
		/// </summary>
		private void ReadMainGroup(StreamReader fileReader)
		{
			while(fileReader.Peek()>-1)
			{
				string actLine=GetNextLine(fileReader);
				if (actLine!=null && !actLine.Trim().StartsWith(";") && actLine.Trim().Length!=0)
				{
					Match m=groupPropertyRegEx.Match(actLine);
					if (m!=Match.Empty)
					{
						if(m.Groups["title"].Success)
						{
							((MainGroup)mainGroups[actMainGroup]).Tilte=m.Groups["value"].Value;
						}
						if(m.Groups["name"].Success)
						{
							((MainGroup)mainGroups[actMainGroup]).Name=m.Groups["value"].Value;
						}
					}
					m=groupRegEx.Match(actLine);
					if (m!=Match.Empty)
					{
						if (m.Groups["main"].Success)
						{
							fileError=true;
							errorLine=actLine;
						}
						else if (m.Groups["sub"].Success)
						{
							//Neue Untergruppe
							actSubGroup++;
							((MainGroup)mainGroups[actMainGroup]).AddSubGroup(new SubGroup());
							// ReadSubGroup consumes its own [GRUPPENENDE], so the main group
							// continues until a second one.
							ReadSubGroup(fileReader);
						}
						else
						{
							return;
						}
					}
					m=paramRegEx.Match(actLine);
					if (m!=Match.Empty)
					{
						// Names compare case-insensitively through ToUpper; Setparam reads the
						// lines of this block and returns with the next header pushed back, so the
						// loop sees that header next.
						if (m.Groups["name"].Value.ToUpper()=="P1")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P1);
						}
						if (m.Groups["name"].Value.ToUpper()=="P2")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P2);
						}
						if (m.Groups["name"].Value.ToUpper()=="P3")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P3);
						}
						if (m.Groups["name"].Value.ToUpper()=="P4")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P4);
						}
						if (m.Groups["name"].Value.ToUpper()=="P5")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P5);
						}
						if (m.Groups["name"].Value.ToUpper()=="P6")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P6);
						}
						if (m.Groups["name"].Value.ToUpper()=="P7")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P7);
						}
						if (m.Groups["name"].Value.ToUpper()=="P8")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P8);
						}
						if (m.Groups["name"].Value.ToUpper()=="P9")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P9);
						}
						if (m.Groups["name"].Value.ToUpper()=="P10")
						{
							Setparam(fileReader,((MainGroup)mainGroups[actMainGroup]).P10);
						}
					}
					m=groupV14RegEx.Match(actLine);
					if (m.Groups["vwuserv14"].Success)
					{
						((MainGroup)mainGroups[actMainGroup]).Tilte=@"VW_USER";
					}
				}
			}
		}
	
		/// <summary>
		/// Reads a sub-group until [GRUPPENENDE]; only NAME is taken, a TITEL line is ignored, and
		/// a main or sub header inside is flagged as an error but not acted on.
		/// </summary>
		private void ReadSubGroup(StreamReader fileReader)
		{
			while(fileReader.Peek()>-1)
			{
				string actLine=GetNextLine(fileReader);
				if (actLine!=null && !actLine.Trim().StartsWith(";") && actLine.Trim().Length!=0)
				{
					Match m=groupRegEx.Match(actLine);
					if (m!=Match.Empty)
					{
						if (m.Groups["main"].Success)
						{
							fileError=true;
							errorLine=actLine;
						}
						else if (m.Groups["sub"].Success)
						{
							fileError=true;
							errorLine=actLine;
						}
						else
						{
							return;
						}
					}
					m=groupPropertyRegEx.Match(actLine);
					if (m!=Match.Empty)
					{
						if(m.Groups["name"].Success)
						{
							((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).Name=m.Groups["value"].Value;
						}
					}
					m=paramRegEx.Match(actLine);
					if (m!=Match.Empty)
					{
						if (m.Groups["name"].Value.ToUpper()=="P1")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P1);
						}
						if (m.Groups["name"].Value.ToUpper()=="P2")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P2);
						}
						if (m.Groups["name"].Value.ToUpper()=="P3")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P3);
						}
						if (m.Groups["name"].Value.ToUpper()=="P4")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P4);
						}
						if (m.Groups["name"].Value.ToUpper()=="P5")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P5);
						}
						if (m.Groups["name"].Value.ToUpper()=="P6")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P6);
						}
						if (m.Groups["name"].Value.ToUpper()=="P7")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P7);
						}
						if (m.Groups["name"].Value.ToUpper()=="P8")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P8);
						}
						if (m.Groups["name"].Value.ToUpper()=="P9")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P9);
						}
						if (m.Groups["name"].Value.ToUpper()=="P10")
						{
							Setparam(fileReader,((SubGroup)((MainGroup)mainGroups[actMainGroup])[actSubGroup]).P10);
						}
					}
		
				}
			}
		}
		
		
		/// <summary>
		/// Fills one parameter from the lines after its [Pn] header. Patterns are tried in a fixed
		/// order and the first match wins; lines matching none, including blanks and ; comments,
		/// are skipped. A group or parameter header ends the block and is pushed back through
		/// noNewLine so the calling reader handles it.
		/// </summary>
		private void Setparam(StreamReader fileReader, Parameter para)
		{
			while(fileReader.Peek()>-1)
			{
				string actLine=GetNextLine(fileReader);
					Match m=visibleRegEx.Match(actLine);
					if (m!=Match.Empty)
					{
						// The pattern admits only true or false; true in any case sets Visible.
						para.Visible=m.Groups["visible"].Value.ToUpper()=="TRUE";
					}
					else
					{
						m=hideRegEx.Match(actLine);
						if (m!=Match.Empty)
						{
							para.Hide=m.Groups["hide"].Value.ToUpper();
						}
						else
						{
							m=paramNameRegEx.Match(actLine);
							if (m!=Match.Empty)
							{
								para.ParamName=m.Groups["paramName"].Value;
								// A Name= holding only whitespace marks the parameter as having an
								// empty name.
								if(para.ParamName.Trim()==string.Empty)
								{
									para.IsEmptyName=true;
								}
							}
							else
							{
								m=paramUnitRegEx.Match(actLine);
								if (m!=Match.Empty)
								{
									para.ParamUnit=m.Groups["paramUnit"].Value;
								}
								else
								{
									m=paramEnumRegEx.Match(actLine);
									if(m!=Match.Empty)
									{
										// Only the word true, in any case, sets IsList; any other
										// value clears it.
										para.IsList=m.Groups["paramEnum"].Value.ToUpper()=="TRUE";
									}
									else
									{
										m=numRegEx.Match(actLine);
										if (m!=Match.Empty)
										{
											// A rule the parameter rejects flags the file but does
											// not stop parsing.
											if (!para.SetParameterRule(m.Groups["shortcut"].Value,m.Groups["index"].Value,m.Groups["rule"].Value))
											{
												fileError=true;
												errorLine=actLine;
											}
										}
										else
										{
											m=boolRegEx.Match(actLine);
											if (m!=Match.Empty)
											{
												string val=m.Groups["shortcut"].Value;
												string s;
												// EIN and AUS use the shortcut itself as the index;
												// the others use the captured index, which may be
												// empty. Example: "!E3 = x" passes ("!E", "3", "x"),
												// and "AUS = x" passes ("AUS", "AUS", "x").
												if (val=="EIN" || val=="AUS")
												{
													s=val;
												}
												else
												{
													s=m.Groups["index"].Value;
												}
												if (m.Groups["neg"].Success)
												{
													val="!"+m.Groups["shortcut"].Value;
												}
												else
												{
													val=m.Groups["shortcut"].Value;
												}
												if (!para.SetParameterRule(val,s,m.Groups["rule"].Value))
												{
													fileError=true;
													errorLine=actLine;
												}
											}
											else
											{
												m=dryRunRegex.Match(actLine);
												if (m!=Match.Empty)
												{
													// The whole line is passed, not the captured groups.
													if (!para.DryRunParameter.SetDryRunRules(actLine))
													{
														fileError=true;
														errorLine=actLine;
													}
												}
												else
												{
													// A header ends the block only here, after every
													// property pattern has failed.
													m=groupRegEx.Match(actLine);
													if (m!=Match.Empty)
													{
														this.noNewLine=true;
														return;
													}
													m=paramRegEx.Match(actLine);
													if (m!=Match.Empty)
													{
														this.noNewLine=true;
														return;
													}
												}
											}
										}
									}
								}
							}
						}
					}
			}
		}

		/// <summary>
		/// True if opening failed, an exception occurred or any malformed line or rejected rule was
		/// seen.
		/// </summary>
		public bool FileError
		{
			get {return fileError;}
		}
		/// <summary>
		/// Empty unless fileError is set; then the last recorded offending line, which stays empty
		/// when the only error was an exception.
		/// </summary>
		public string ErrorLine
		{
			get 
			{
				if (fileError)
				{
					return errorLine;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Group numbers are 1-based: with two groups, 1 returns the first, while 0 or 3 returns
		/// null.
		/// </summary>
		public MainGroup GetMainGroup(int no)
		{
			if (no>0 & no<=mainGroups.Count)
			{
				return (MainGroup)mainGroups[no-1];
			}
			else 
			{
				return null;
			}

		}
		/// <summary>
		/// Number of parsed main groups, counting [VW_USER] sections too.
		/// </summary>
		public int MainGroupsCout
		{
			get {return mainGroups.Count;}
		}

	}
}
