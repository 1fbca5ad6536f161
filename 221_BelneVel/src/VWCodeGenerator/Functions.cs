/*
 * Helpers for a robot-program code generator. They read settings from the Windows registry, sort
 * program file names into kinds by regex, and turn design-model operands into short text and KRL
 * snippets. They also build KRL data declarations, rewrite an outdated user INI file, and parse
 * values with the invariant culture. Functions holds only static members, and its compiled regexes
 * are static fields shared by the name, version and operand checks. VWBooleanOperandExpression
 * walks a boolean expression tree once, in its constructor, through a named callback set. It keeps
 * one operand and an optional NOT, gives them back as KRL or enum text, and can flip the negation.
 */
using BelneVel.VWCodeGenerator.Vv_user;
using BelneVel.KrcFileLib.Code.KRLDOM;
using BelneVel.KrcFileLib.Implementation;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.ElraVio;

namespace BelneVel.VWCodeGenerator
{
#pragma warning disable 1591

	/// <summary>
	/// Static-only holder for the helpers; the private constructor stops instances from being made.
	/// </summary>
	public class Functions
	{
		/// <summary>
		/// Each value is a separate power of two, so values can be ORed into a mask. The alias
		/// members reuse existing bits, so an alias and its original compare equal.
		/// </summary>
		[Flags]
		public enum KnownTypes
		{
			None = 0,
			Folge = 1,
			Cell = 2,
			Up = 4,
			Makro = 8,
			MakroSPS = 0x10,
			MakroSAW = 0x20,
			MakroSG = 0x40,
			MakroStep = 0x80,
			MakroTrigger = 0x100,
			Ibgn = 0x200,
			ServoGun = 0x400,
			Select = 0x800,
			VWUser = 0x1000,
			MakroNeustart = 0x2000,
			MakroSubmit = 0x4000,
			// The names another version of the inline forms uses: the same module types, and new ones.
			ModuleSub = Up,
			ModuleMacro = Makro,
			TypeMacro = Makro,
			MacroTrigger = MakroTrigger,
			Sps = 0x8000,
			Trp = 0x10000,
			TypeInters = 0x20000,
			TypeExits = 0x40000,
			INLINE_FORMS = 0x80000,
			DirectorySafetyFile = 0x100000,
			DirectorySingularityModule = 0x200000,
			BackwardDirectoryRestart = 0x400000,
			Src = 0x800000,
			Dat = 0x1000000
		};

		private Functions() { }

		#region version numbers



		/// <summary>
		/// Reads the unnamed default value of the given template's registry key and resolves it
		/// through SystemInfo.GetFullPath. If any subkey is missing, OpenSubKey returns null and
		/// the next call throws NullReferenceException, which is caught and leaves the path empty.
		/// An empty path then falls back to a fixed folder: one for "Folge" and another for every
		/// other name.
		/// </summary>
		public static string TemplatePath(string templateName)
		{
			string pathName = string.Empty;
			try
			{
				RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("LANDALIA Roboter GmbH").OpenSubKey("LANDALIA BOF").OpenSubKey("OCX Control's").OpenSubKey("FileHandler").OpenSubKey("Template").OpenSubKey(templateName);
				pathName = regKey.GetValue(string.Empty).ToString();
				regKey.Close();
			}
			catch (NullReferenceException) { }

			if (pathName == string.Empty)
			{
				if (templateName == "Folge")
				{
					pathName = @"C:\KRC\Roboter\Template\vorgabe";
				}
				else
				{
					pathName = @"C:\KRC\Roboter\Template\upvorgabe";
				}
			}
			else //full path name l. gfs
			{
				pathName = SystemInfo.GetFullPath(pathName);
			}
			return pathName;
		}

		/// <summary>
		/// Each subkey is checked for null before the next one is opened, so a missing key gives an
		/// empty string. A missing "TPVW" value makes ToString throw, which the catch also turns
		/// into an empty string.
		/// </summary>
		public static string VersionNr()
		{
			string versionNr = string.Empty;
			try
			{
				RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE");
				if (regKey != null)
					regKey = regKey.OpenSubKey("LANDALIA Roboter GmbH");
				if (regKey != null)
					regKey = regKey.OpenSubKey("Version");
				if (regKey != null)
					regKey = regKey.OpenSubKey("TechPack");
				if (regKey != null)
					versionNr = regKey.GetValue("TPVW").ToString();
				if (regKey != null)
					regKey.Close();
			}
			catch (NullReferenceException) { }
			return versionNr;
		}

		#endregion

		/// <summary>
		/// Get Min- und Max number for MakroUES (100-140)
		/// </summary>
		public static void GetNrMakroUES(out short minNumber, out short maxNumber)
		{
			// Zero stands for "not read". The finally block replaces any zero with 100 or 140, so
			// missing keys or missing values still give the documented range.
			minNumber = 0;
			maxNumber = 0;
			try
			{
				RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\VB and VBA Program Settings\KUKATPVW\MakroUES");
				if (key != null)
				{
					minNumber = Convert.ToInt16(key.GetValue("Min").ToString());
					maxNumber = Convert.ToInt16(key.GetValue("Max").ToString());
					key.Close();
				}
			}
			catch (NullReferenceException) { }
			finally
			{
				if (minNumber == 0)
					minNumber = 100;
				if (maxNumber == 0)
					maxNumber = 140;
			}

		}

		/// <summary>
		/// Get number of makro 
		/// </summary>
		public static int GetMakroNumber(string makroName)
		{
			// Uses makroNrRegEx, which allows leading whitespace and ignores case. For example,
			// "makro12" gives 12, while "MAKROSPS" has no digits after MAKRO and gives 0.
			Match m = makroNrRegEx.Match(makroName);

			if (m.Success)
				return Convert.ToInt32(m.Groups["Nr"].Value);
			else
				return 0;
		}

		/// <summary>
		/// Return Number of MakroSubmit
		/// </summary>
		public static string GetMakroSubmitNumber(string name)
		{
			// Only a single digit from 1 to 5 is accepted: "MAKROSUBMIT3" returns "3", while
			// "MAKROSUBMIT6" or a name without a digit throws.
			Regex makro = new Regex(@"^\s*MAKROSUBMIT(?<Nr>[1-5]{1})\s*", RegexOptions.IgnoreCase);
			Match m = makro.Match(name);
			if (m.Success)
				return m.Groups["Nr"].Value;
			else
				throw new Exception("Wrong name for MakroSubmit");
		}

		public static bool IsVersionNumber(string line)
		{
			// True for lines such as "&PARAM TPVW_VERSION = 1.2.3". Because every part of the
			// version group is optional, a line with nothing after the "=" also counts.
			Match m = VersionNrRegEx.Match(line);
			return m.Success;
		}

		/// <summary>
		/// Test if Servo Gun exists
		/// </summary>
		public static bool IsServoGun()
		{
			string isServoGun;
			try
			{
				// A missing key returns false at once. A missing "Name" value throws
				// NullReferenceException and also gives false. The comparison upper-cases the
				// value, so any casing of "servo gun" counts.
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\LANDALIA Roboter GmbH\Options\Servo Gun"))
				{
					if (key == null)
						return false;
					isServoGun = key.GetValue("Name").ToString();
					key.Close();
				}
			}
			catch (NullReferenceException)
			{
				return false;
			}
			return (isServoGun.ToUpper() == "SERVO GUN");
		}
		#region E6Pos and MPara Decl

		public static KRLMemberVariable E6PosDecl(BRAVIDOR.KRC.VW.Design.E6Pos e6pos, int pointNumber)
		{
			// Produces a point declaration named P followed by the number, e.g. point 5 gives P5,
			// initialised with the position's text form.
			KRLMemberVariable m = new KRLMemberVariable("DECL E6POS", $"P{ pointNumber }");
			m.InitExpression = new KRLSnippetExpression(e6pos.ToString());
			return m;
		}

		public static KRLMemberVariable E6PosDecl(string e6posValue, int pointNumber)
		{
			KRLMemberVariable m = new KRLMemberVariable("DECL E6POS", $"P{ pointNumber }");
			// Same as the other overload, but takes the position as text and upper-cases it.
			m.InitExpression = new KRLSnippetExpression(e6posValue.ToUpper());
			return m;
		}

		public static KRLMemberVariable MParaDecl(int pointNr, byte tool, byte baseNr, short velocity, byte approximation, byte acceleration, byte thePLCTriggerTime, string moveType)
		{
			// Widens the byte approximation to short and delegates, so both overloads produce the
			// same text.
			return Functions.MParaDecl(pointNr, tool, baseNr, velocity, (short)approximation, acceleration, thePLCTriggerTime, moveType);
		}
		public static KRLMemberVariable MParaDecl(int pointNr, byte tool, byte baseNr, short velocity, short approximation, byte acceleration, byte thePLCTriggerTime, string moveType)
		{
			// The doubled braces give literal KRL braces. For example, point 3, tool 1, base 2, VB
			// 100 give a variable P3_D initialised to {TOOL_NO 1,BASE_NO 2,VB 100,...,MOVE_TYPE
			// x}, where moveType is inserted as given.
			KRLMemberVariable m = new KRLMemberVariable("DECL VW_MPARA_TYP", $"P{ pointNr }_D");
			m.InitExpression = new KRLSnippetExpression($"{{TOOL_NO {tool },BASE_NO {baseNr },VB {velocity },VE {approximation },ACC {acceleration },TRG_TIME {thePLCTriggerTime },MOVE_TYPE {moveType }}}");
			return m;
		}


		public static KRLMemberVariable MsplineParaDecl(int pointNr, byte tool, byte baseNr, int velocity, int approximation, byte acceleration, byte triggerTime, string oriType, bool isSplineBlock)
		{
			// Spline block points get the suffix _BD and single spline points get _SD, e.g. point
			// 4 in a block becomes P4_BD.
			string splineType = isSplineBlock ? "_BD" : "_SD";
			KRLMemberVariable m = new KRLMemberVariable("DECL VW_SPARA_TYP", $"P{ pointNr }{ splineType }");
			// velocity is also used for AXIS_VEL, acceleration for AXIS_ACC, and approximation for
			// APO_DIST. Both jerk values are fixed at 50, oriType is prefixed with '#', and the
			// last two flags are always TRUE.
			m.InitExpression = new KRLSnippetExpression($"{{TOOL_NO {tool },BASE_NO {baseNr },VB {velocity },VE {approximation },ACC {acceleration },AXIS_VEL {velocity },AXIS_ACC {acceleration },JERK_FAC 50,GEAR_JERK {50 },APO_DIST {approximation },TRG_TIME {triggerTime },ORITYP #{oriType },SPS_FERTIG TRUE,MAKRO_COND TRUE}}");
			return m;
		}
		#endregion

		public static string GetVWOperand(BRAVIDOR.KRC.VW.Design.Operand opernad)
		{
			// Maps the operand's runtime type to a prefix plus its index, e.g. a DigitalInput with
			// index 12 gives "E12". An integer literal gives its value, a boolean literal gives
			// EIN for 1 and AUS otherwise, and any other type throws.
			if (opernad is BRAVIDOR.KRC.VW.Design.IntegerLiteral)
			{
				int value = ((BRAVIDOR.KRC.VW.Design.IntegerLiteral)opernad).Value;
				return value.ToString();
			}
			if (opernad is BRAVIDOR.KRC.VW.Design.BooleanLiteral)
			{
				if (((BRAVIDOR.KRC.VW.Design.BooleanLiteral)opernad).Value == 1)
					return "EIN";
				else
					return "AUS";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.IntegerCounter)
			{
				return "i" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.BinaryOutput)
			{
				return "bin" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.Timer)
			{
				return "t" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.AnalogOutput)
			{
				return "ana" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.AnalogInput)
			{
				return "anain" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.BinaryInput)
			{
				return "binin" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.DigitalInput)
			{
				return "E" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.DigitalOutput)
			{
				return "A" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.Merker)
			{
				return "M" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.Flag)
			{
				return "F" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.TimerFlag)
			{
				return "T" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.SensorFlag)
			{
				return "S" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.IntegerConstant)
			{
				return "p" + GetOperandIndex(opernad);
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.MakroParameter)
			{
				return "par" + GetOperandIndex(opernad);
			}

			else
				throw new ApplicationException("unknown type of operand ");
		}

		public static string GetVW_UserShortCut(BRAVIDOR.KRC.VW.Design.Operand opernad)
		{
			// Returns the same prefixes as GetVWOperand but without the index; integer literals
			// give "num".
			if (opernad is BRAVIDOR.KRC.VW.Design.IntegerLiteral)
			{
				return "num";
			}
			if (opernad is BRAVIDOR.KRC.VW.Design.BooleanLiteral)
			{
				if (((BRAVIDOR.KRC.VW.Design.BooleanLiteral)opernad).Value == 1)
					return "EIN";
				else
					return "AUS";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.IntegerCounter)
			{
				return "i";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.BinaryOutput)
			{
				return "bin";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.Timer)
			{
				return "t";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.AnalogOutput)
			{
				return "ana";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.AnalogInput)
			{
				return "anain";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.BinaryInput)
			{
				return "binin";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.DigitalInput)
			{
				return "E";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.DigitalOutput)
			{
				return "A";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.Merker)
			{
				return "M";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.Flag)
			{
				return "F";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.TimerFlag)
			{
				return "T";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.SensorFlag)
			{
				return "S";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.IntegerConstant)
			{
				return "p";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.MakroParameter)
			{
				return "par";
			}

			else
				throw new ApplicationException("unknown type of operand ");
		}

		public static bool IsSimpleExp(BRAVIDOR.KRC.VW.Design.Expression opernad, out string negation, out string operand, out string index)
		{
			negation = string.Empty;
			operand = string.Empty;
			index = string.Empty;

			try
			{
				// The argument is an Expression, so this calls the overload that returns the
				// trimmed source text, not the operand mapping.
				string op = GetVWOperand(opernad);

				// The match is case-sensitive and checks only the start of the text. For "!E12",
				// neg is "!", shortcut is "E" and index is "12". EIN and AUS are tried before E
				// and A, so "EIN" is not split.
				Match m = VWOperandrRegEx.Match(op);

				if (m.Success)
				{
					negation = m.Groups["neg"].Value;
					operand = m.Groups["shortcut"].Value;
					index = m.Groups["index"].Value;

					return true;
				}
				else
					return false;
			}
			catch
			{
				// Any exception, such as a null expression, is reported as "not simple" instead of
				// being thrown.
				return false;
			}
		}


		public static bool IsCompareCommand(string sourceString)
		{
			try
			{
				// The pattern is anchored at both ends. It accepts text like "F3 = i5 >= p2": a
				// flag number, then two operands that may have a prefix, with a comparison
				// operator between them.
				if (VWCompareRegEx.Match(sourceString).Success)
					return true;
				else
					return false;
			}
			catch
			{
				return false;
			}
		}

		public static string GetVWOperand(BRAVIDOR.KRC.VW.Design.Expression opernad)
		{
			return opernad.SourceString.Trim();
		}

		public static string GetOperandIndex(BRAVIDOR.KRC.VW.Design.Operand opernad)
		{
			// Literals have no index, so they give an empty string. Every other operand is cast to
			// ElementOperand, so a type that is not an ElementOperand throws InvalidCastException.
			if (opernad is BRAVIDOR.KRC.VW.Design.BooleanLiteral || opernad is BRAVIDOR.KRC.VW.Design.IntegerLiteral)
			{
				return string.Empty;
			}
			else
			{
				ushort value = ((BRAVIDOR.KRC.VW.Design.ElementOperand)opernad).Index;
				return value.ToString();
			}
		}

		public static string GetValueOrIndex(BRAVIDOR.KRC.VW.Design.Operand opernad)
		{
			// A boolean literal gives "0", an integer literal gives its value, and element
			// operands give their index.
			if (opernad is BRAVIDOR.KRC.VW.Design.BooleanLiteral)
			{
				return "0";
			}
			else if (opernad is BRAVIDOR.KRC.VW.Design.IntegerLiteral)
			{
				int value = ((BRAVIDOR.KRC.VW.Design.IntegerLiteral)opernad).Value;
				return value.ToString();
			}
			else
			{
				ushort value = ((BRAVIDOR.KRC.VW.Design.ElementOperand)opernad).Index;
				return value.ToString();
			}
		}

		public static Functions.KnownTypes GetVWType(string fileName)
		{
			Functions.KnownTypes type = KnownTypes.None;

			// Only the file name is matched, so "C:\x\UP12.SRC" is checked as "UP12.SRC" and
			// yields Up. The extension is optional.
			Match m = fileNameRegEx.Match(Path.GetFileName(fileName));
			if (m.Success)
			{
				// A name that matches none of the named groups leaves type as None.
				if (m.Groups["Folge"].Success)
				{
					type = Functions.KnownTypes.Folge;
				}
				else if (m.Groups["Up"].Success)
				{
					type = Functions.KnownTypes.Up;
				}
				else if (m.Groups["Makro"].Success)
				{
					type = Functions.KnownTypes.Makro;
				}
				else if (m.Groups["MakroSPS"].Success)
				{
					type = Functions.KnownTypes.MakroSPS;
				}
				else if (m.Groups["MakroSAW"].Success)
				{
					type = Functions.KnownTypes.MakroSAW;
				}
				else if (m.Groups["MakroNeustart"].Success)
				{
					type = Functions.KnownTypes.MakroNeustart;
				}
				else if (m.Groups["MakroSG"].Success)
				{
					type = Functions.KnownTypes.MakroSG;
				}
				else if (m.Groups["MakroStep"].Success)
				{
					type = Functions.KnownTypes.MakroStep;
				}
				else if (m.Groups["MakroTrigger"].Success)
				{
					type = Functions.KnownTypes.MakroTrigger;
				}
				else if (m.Groups["MakroSubmit"].Success)
				{
					type = Functions.KnownTypes.MakroSubmit;
				}
				else if (m.Groups["Ibgn"].Success)
				{
					type = Functions.KnownTypes.Ibgn;
				}
				else if (m.Groups["Cell"].Success)
				{
					type = Functions.KnownTypes.Cell;
				}
				else if (m.Groups["ServoGun"].Success)
				{
					type = Functions.KnownTypes.ServoGun;
				}
				else if (m.Groups["Select"].Success)
				{
					type = Functions.KnownTypes.Select;
				}
				else if (m.Groups["VWUser"].Success)
				{
					type = Functions.KnownTypes.VWUser;
				}

			}
			return type;
		}

		public static string GetKRLNegation(BRAVIDOR.KRC.VW.Design.ExpressionToken expression, string expString)
		{
			// For a NotOperation, the first four characters of expString are dropped, so "NOT X"
			// becomes "X". expString must therefore be at least four characters long.
			if (expression is BRAVIDOR.KRC.VW.Design.NotOperation)
				return expString.Substring(4);
			else if (expression is BRAVIDOR.KRC.VW.Design.BooleanLiteral)
			{
				// The literal is inverted: a value of 1 gives "FALSE", anything else gives "TRUE".
				if (((BRAVIDOR.KRC.VW.Design.BooleanLiteral)expression).Value == 1)
					return "FALSE";
				else
					return "TRUE";
			}
			else if (expression is BRAVIDOR.KRC.VW.Design.DigitalInput ||
							 expression is BRAVIDOR.KRC.VW.Design.DigitalOutput ||
							 expression is BRAVIDOR.KRC.VW.Design.Merker ||
							 expression is BRAVIDOR.KRC.VW.Design.Flag ||
							 expression is BRAVIDOR.KRC.VW.Design.TimerFlag ||
							 expression is BRAVIDOR.KRC.VW.Design.SensorFlag)
				return "NOT " + expString;
			else
				return "NOT (" + expString + ")";
		}

		/// <summary>
		/// Returns the time the caller should keep for the file. A missing file gives now. Valid
		/// content gives changeTime unchanged. Converted content gives the new last write time.
		/// </summary>
		public static DateTime UpgradeIniWhenNotValid(string userIniFilePath, DateTime changeTime)
		{
			try
			{
				if (!File.Exists(userIniFilePath))
				{
					return DateTime.Now;
				}

				string iniContent;
				using (var sr = new StreamReader(userIniFilePath))
				{
					iniContent = sr.ReadToEnd();
					sr.Dispose();
				}

				Regex vvRegEx = new Regex(@"VERSION\s*=\s*\d+\.\d+");
				// A "VERSION = <major>.<minor>" entry anywhere in the text counts as current
				// content, so nothing is rewritten.
				Match m = vvRegEx.Match(iniContent);
				if (m.Success)
				{
					//Valid Content
					return changeTime;
				}

				// Obsolete VV_Content
				var userIniFile = new IniFile(iniContent);
				// IniFile converts the old content, and FileMode.Create then truncates and
				// overwrites the file with the result.
				var convertedContent = userIniFile.ConvertedContent;

				// Converted Content nachtŠglich schreiben
				var fs = new FileStream(userIniFilePath, FileMode.Create, FileAccess.Write);
				using (var sw = new StreamWriter(fs))
				{
					sw.Write(convertedContent);
					sw.Dispose();
					fs.Close();
				}
				return GetlastWriteTime(userIniFilePath);

			}
			catch (Exception e)
			{
				// Read, convert or write errors are written to the console and not thrown; the
				// result is then the file's current last write time.
				Console.WriteLine("The file could not be read:");

				Console.WriteLine(e.Message);

				return GetlastWriteTime(userIniFilePath);
			}

		}

		public static DateTime GetlastWriteTime(string filePath)
		{
			// Returns the local last write time, or the current time when the file does not exist.
			if (File.Exists(filePath))
			{
				var fileInfo = new FileInfo(filePath);
				return fileInfo.LastWriteTime;
			}
			return DateTime.Now;
		}
		#region RegEx

		/// <summary>
		/// IgnorePatternWhitespace drops the spaces inside the pattern, and the matching ignores
		/// case. The numbered kinds take one to three digits, e.g. FOLGE1 to FOLGE999. IBGN files
		/// take the .IBG extension.
		/// </summary>
		private static Regex fileNameRegEx = new Regex(@"^(?<Folge>FOLGE[0-9]{1,3}(?:\.(?<Ext>SRC|DAT))?) |(?<Up>   UP[0-9]{1,3}(?:\.(?<Ext>SRC|DAT))?) |(?<Makro>MAKRO[0-9]{1,3}(?:\.(?<Ext>SRC))?) |(?<MakroSPS>MAKROSPS(?:\.(?<Ext>SRC))?) |(?<MakroSAW>MAKROSAW(?:\.(?<Ext>SRC))?) |(?<MakroNeustart>MAKRONEUSTART(?:\.(?<Ext>SRC))?) |(?<MakroSG>MAKROSG(?:\.(?<Ext>SRC))?) |(?<MakroStep>MAKROSTEP(?:\.(?<Ext>SRC))?) |(?<MakroTrigger>MAKROTRIGGER(?:\.(?<Ext>SRC))?) |(?<MakroSubmit>MAKROSUBMIT(?:\.(?<Ext>SRC))?) |(?<Ibgn> IBGN[0-9]{1,3}(?:\.(?<Ext>IBG))?) |(?<Cell> CELL(?:\.(?<Ext>SRC))?) |(?<ServoGun>VW_(?:CAL|FLEX|FORCE)(?:\.(?<Ext>SRC|DAT))?) |(?<Select>SELECT(?:\.(?<Ext>SRC|DAT))?) |(?<VWUser>VW_(?:USER|USR)(?:\.(?<Ext>SRC|DAT))?) |$",
			RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		private static Regex makroNrRegEx = new Regex(@"^\s*(?<Makro>MAKRO(?<Nr>[0-9]{1,3})\s*)",
			RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		private static Regex VersionNrRegEx = new Regex(@"(^\s*(\&PARAM\s+TPVW_VERSION\s*=\s*(?<VersionNr>((\d+){0,1}(\.\d+){0,1}(\.\d+){0,1})\s*)))",
			RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// Matches case-sensitively, so a lowercase "e12" is not recognised. The index may be
		/// digits or the literal "*n".
		/// </summary>
		private static Regex VWOperandrRegEx = new Regex(@"^\s*((?<neg>\!){0,1})(?<shortcut>(EIN|AUS|E|A|M|F|T|S))((?<index>(\d*|\*n)){0,1})",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// The longer prefixes come first (binin before bin, anain before ana), and &gt;= and &lt;=
		/// come before = &gt; &lt;, so the longer token is taken first.
		/// </summary>
		private static Regex VWCompareRegEx = new Regex(@"^\s*F(\d+)\s*=\s*(?<Op1>(binin|anain|ana|bin|p|i|t){0,1}(\d+))\s*(?<Operator>(\>=|\<=|=|>|<|!){1})\s*(?<Op2>(binin|anain|ana|bin|p|i|t){0,1}(\d+))\s*$",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
		#endregion

		#region Getting values from userInI
		public static bool ConvertToBool(string strValue, bool defaultValue)
		{
			bool value;
			// bool.TryParse accepts "true" or "false" in any casing. Anything else, such as "1" or
			// null, gives defaultValue.
			return bool.TryParse(strValue, out value) ? value : defaultValue;
		}

		public static bool ConvertToBool(string strValue)
		{
			return bool.Parse(strValue);
		}
		public static double ConvertToDouble(string strValue, double defaultValue)
		{
			double value;
			// The invariant culture makes "1.5" parse the same on every system locale.
			// NumberStyles.Float allows an exponent but no thousands separators.
			return double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static double ConvertToDouble(string strValue)
		{
			// Unlike the overload with a default, this one throws on text it cannot parse.
			return double.Parse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static int ConvertToInt(string strValue, int defaultValue)
		{
			int value;
			// Text that is not a plain integer in the invariant culture, or is out of int range,
			// gives defaultValue.
			return int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static int ConvertToInt(string strValue)
		{
			return int.Parse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}
		#endregion

	}

	/// <summary>
	/// Holds a boolean expression made of one operand with an optional NOT, filled in while its
	/// tree is read.
	/// </summary>
	public class VWBooleanOperandExpression : BRAVIDOR.KRC.VW.Design.Expression
	{
		/// <summary>
		/// Id of the callback set made in SetCallbacks; it is passed on every ReadValue so that
		/// this set's delegates handle the visit.
		/// </summary>
		int CallbackSet;

		public VWBooleanOperandExpression(BRAVIDOR.KRC.VW.Design.ExpressionToken theRoot) : base(theRoot)
		{
			// SetCallbacks must run before ReadValue; otherwise the visit would not reach
			// ReadOperand or ReadOperator, and opd and opt would stay null.
			this.myRoot = theRoot;
			SetCallbacks();
			myRoot.ReadValue(CallbackSet);
		}

		public void RemoveCallbacks()
		{
			// Removes the set by name rather than by the stored id.
			BRAVIDOR.KRC.VW.Parser.Parser.RemoveCallbackSet("VWBooleanOperandExpression");
		}

		private void SetCallbacks()
		{
			// Registers handlers for the seven boolean operand kinds and for NOT only. The visit
			// therefore fills opd with the operand it reaches and opt with a NOT above it.
			CallbackSet = BRAVIDOR.KRC.VW.Parser.Parser.CreateCallbackSet("VWBooleanOperandExpression");
			BRAVIDOR.KRC.VW.Design.DigitalOutput.SetReadOperandCallback(new BRAVIDOR.KRC.VW.Design.ReadOperandDelegate(ReadOperand), CallbackSet);
			BRAVIDOR.KRC.VW.Design.DigitalInput.SetReadOperandCallback(new BRAVIDOR.KRC.VW.Design.ReadOperandDelegate(ReadOperand), CallbackSet);
			BRAVIDOR.KRC.VW.Design.Flag.SetReadOperandCallback(new BRAVIDOR.KRC.VW.Design.ReadOperandDelegate(ReadOperand), CallbackSet);
			BRAVIDOR.KRC.VW.Design.Merker.SetReadOperandCallback(new BRAVIDOR.KRC.VW.Design.ReadOperandDelegate(ReadOperand), CallbackSet);
			BRAVIDOR.KRC.VW.Design.TimerFlag.SetReadOperandCallback(new BRAVIDOR.KRC.VW.Design.ReadOperandDelegate(ReadOperand), CallbackSet);
			BRAVIDOR.KRC.VW.Design.SensorFlag.SetReadOperandCallback(new BRAVIDOR.KRC.VW.Design.ReadOperandDelegate(ReadOperand), CallbackSet);
			BRAVIDOR.KRC.VW.Design.BooleanLiteral.SetReadOperandCallback(new BRAVIDOR.KRC.VW.Design.ReadOperandDelegate(ReadOperand), CallbackSet);
			BRAVIDOR.KRC.VW.Design.NotOperation.SetReadCallback(new BRAVIDOR.KRC.VW.Design.ProcessUnaryOperatorDelegate(ReadOperator), CallbackSet);
		}

		int ReadOperand(BRAVIDOR.KRC.VW.Design.Operand thisOperand)
		{
			// Each operand visited overwrites opd, so the last one read is kept.
			opd = thisOperand;
			return 0;
		}

		int ReadOperator(BRAVIDOR.KRC.VW.Design.Operator thisOperator)
		{
			// Records the NOT and then continues into its right operand, so for "NOT E5" opt is
			// the NOT and opd is E5.
			opt = thisOperator;
			thisOperator.RightOperand.ReadValue(CallbackSet);
			return 0;
		}

		#region Properties

		BRAVIDOR.KRC.VW.Design.ExpressionToken myRoot;
		BRAVIDOR.KRC.VW.Design.Operand opd;
		BRAVIDOR.KRC.VW.Design.Operator opt;

		public BRAVIDOR.KRC.VW.Design.Operand operand
		{
			get { return opd; }
		}

		public BRAVIDOR.KRC.VW.Design.Operator @operator
		{
			get { return opt; }
		}

		public int OperandNumber
		{
			get
			{
				// The number comes from FoldConstants.GetBoolOperandNumber for the captured
				// operand.
				int retValue = FoldConstants.GetBoolOperandNumber(opd);
				return retValue;
			}
		}

		public int OperandIndex
		{
			get
			{
				// Literals report 0; every other operand is cast to ElementOperand for its index.
				if (opd is BRAVIDOR.KRC.VW.Design.BooleanLiteral)
					return 0;
				else
					return ((BRAVIDOR.KRC.VW.Design.ElementOperand)opd).Index;
			}
		}

		public string OperatorToKrl
		{
			get
			{
				// Gives "NOT " only when a NotOperation was captured, ready to put in front of
				// OperandToKrl.
				if (opt != null && opt is BRAVIDOR.KRC.VW.Design.NotOperation)
					return "NOT ";
				else
					return string.Empty;
			}
		}

		public string OperandToKrl
		{
			get
			{
				if (opd is BRAVIDOR.KRC.VW.Design.BooleanLiteral)
				{
					// Literals become TRUE or FALSE; element operands are turned into KRL text by
					// FoldConstants.GetKrlExpression.
					if (((BRAVIDOR.KRC.VW.Design.BooleanLiteral)opd).Value == 1)
						return "TRUE";
					else
						return "FALSE";
				}
				else
					return FoldConstants.GetKrlExpression((BRAVIDOR.KRC.VW.Design.ElementOperand)opd);
			}
		}

		public string GetKRLExpressionText()
		{
			// Joins the two parts, e.g. "NOT " plus the operand's KRL text, or the operand text
			// alone.
			return this.OperatorToKrl + OperandToKrl;
		}

		public string GetVwEnumForExpression
		{
			get
			{
				// Builds enum text from the operand's VwEnums name, with "#NOT_" when negated and
				// "#" otherwise.
				if (this.@operator != null && this.@operator is BRAVIDOR.KRC.VW.Design.NotOperation)
					return "#NOT_" + FoldConstants.VwEnums(this.operand);
				else
					return "#" + FoldConstants.VwEnums(this.operand);
			}
		}
		#endregion

		public void Negate()
		{
			// Toggles the negation. An existing NOT is removed. A literal is replaced by its
			// opposite instead of getting a NOT. Any other operand gets a new NOT. Only the
			// captured fields change; myRoot is left as it was.
			if (opt != null && opt is BRAVIDOR.KRC.VW.Design.NotOperation)
			{
				opt = null;
			}
			else if (opd is BRAVIDOR.KRC.VW.Design.BooleanLiteral)
			{
				if (((BRAVIDOR.KRC.VW.Design.BooleanLiteral)opd).Value == 1)
				{
					opd = new BRAVIDOR.KRC.VW.Design.BooleanLiteral(false);
				}
				else
				{
					opd = new BRAVIDOR.KRC.VW.Design.BooleanLiteral(true);
				}
			}
			else
			{
				opt = new BRAVIDOR.KRC.VW.Design.NotOperation();
			}
		}
	}

#pragma warning restore 1591
}
