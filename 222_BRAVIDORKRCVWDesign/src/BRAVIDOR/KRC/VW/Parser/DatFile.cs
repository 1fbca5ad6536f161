/*
 * Reads a KRC data file and keeps what the program parser needs from it. The lines before the
 * first DEFDAT line are stored unchanged. After that, each line is matched against one combined
 * pattern: the three INT counters land in fields, and each E6POS declaration becomes a numbered
 * entry in a list. The parser creates one instance per parse and reads the file before it walks
 * the program. Motion statements then fetch their points by number through GetAndRemoveE6Pos. Each
 * call uses up the entry it returns, so a point number can be fetched only once.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

using BelneVel.KrcFileLib;
using BRAVIDOR.KRC.VW.Design;

namespace BRAVIDOR.KRC.VW.Parser
{
  public partial class Parser
  {
    #region class DatFile, implements DAT-filestructure and -parsing

    /// <summary>
    /// All DAT-related data encapsulated.
    /// </summary>
    internal class DatFile
    {
      #region regular expressions

      /// <summary>
      /// These names must equal the (?&lt;...&gt;) group names in the patterns below, because the
      /// reader looks each group up by these strings.
      /// </summary>
      private const string PNumGroup = "PNum";
      private const string XGroup = "X";
      private const string YGroup = "Y";
      private const string ZGroup = "Z";
      private const string AGroup = "A";
      private const string BGroup = "B";
      private const string CGroup = "C";
      private const string SGroup = "S";
      private const string TGroup = "T";
      private const string E1Group = "E1";
      private const string E2Group = "E2";
      private const string E3Group = "E3";
      private const string E4Group = "E4";
      private const string E5Group = "E5";
      private const string E6Group = "E6";
      private const string NextFreeGroup = "NextFree";
      private const string NFreeGroup = "NFree";
      private const string MaxSPSGroup = "MaxSPS";

      /// <summary>
      /// Matches "E6POS Pn={X..,Y..,Z..,A..,B..,C..}", optionally after DECL, with two nested
      /// optional tails: ",S..,T.." and then ",E1.. to ,E5..,E6". The E6 group sits outside both
      /// optional parts. It captures the value before "}" only in the full form; otherwise it
      /// matches empty because C or T backtracks off the "}". Each value is whatever lies up to the
      /// next comma, so spaces and signs are left for Convert to handle.
      /// </summary>
      private const string E6POSFilter = "^\\s*(DECL\\s*)?E6POS\\s+P(?<PNum>\\d+)\\s*=\\s*{\\s*X\\s*(?<X>[^,]*),\\s*Y\\s*(?<Y>[^,]*),\\s*Z\\s*(?<Z>[^,]*),\\s*A\\s*(?<A>[^,]*),\\s*B\\s*(?<B>[^,]*),\\s*C\\s*(?<C>[^,]*)(,\\s*S\\s*(?<S>[^,]*),\\s*T\\s*(?<T>[^,]*)(,\\s*E1\\s*(?<E1>[^,]*),\\s*E2\\s*(?<E2>[^,]*),\\s*E3\\s*(?<E3>[^,]*),\\s*E4\\s*(?<E4>[^,]*),\\s*E5\\s*(?<E5>[^,]*),\\s*E6\\s*)?)?(?<E6>[^}]*)}\\s*";
      /// <summary>
      /// The INT counter lines must hold only digits after "=" up to the end of the line, so a
      /// trailing comment or a negative value does not match and the counter keeps its default.
      /// </summary>
      private const string NextFreeFilter = "^\\s*(DECL\\s*)?INT\\s+VW_NEXT_FREE\\s*=\\s*(?<NextFree>\\d+)\\s*$";
      private const string NFreeFilter = "^\\s*(DECL\\s*)?INT\\s+VW_NFREE_SPS\\s*=\\s*(?<NFree>\\d+)\\s*$";
      private const string MaxSPSFilter = "^\\s*(DECL\\s*)?INT\\s+VW_MAX_SPS\\s*=\\s*(?<MaxSPS>\\d+)\\s*$";
      /// <summary>
      /// All four patterns are joined as alternatives, so one match tells which kind of line it
      /// was: only the groups of the matching alternative have a non-zero length.
      /// </summary>
      private const string DatFileFilter = "(" + E6POSFilter + "|" + NextFreeFilter + "|" + NFreeFilter + "|" + MaxSPSFilter + ")";

      #endregion

      #region attributes

      public int VW_NEXT_FREE
      {
        get { return VWNextFreeVariable; }
      }
      /// <summary>
      /// Stays 0 when the file has no VW_NEXT_FREE line. The same holds for the other two counters.
      /// </summary>
      private int VWNextFreeVariable;

      public int VW_NFREE_SPS
      {
        get { return VWNFreeSPSVariable; }
      }
      private int VWNFreeSPSVariable;

      public int VW_MAX_SPS
      {
        get { return VWMaxSPSVariable; }
      }
      private int VWMaxSPSVariable;

      public ArrayList PreDEFDATLines
      {
        get { return thePreDEFDATLines; }
      }
      /// <summary>
      /// Raw lines that precede DEFDAT, in file order. They are handed to the ParseTree constructor
      /// together with the three counters.
      /// </summary>
      private ArrayList thePreDEFDATLines;
      #endregion

      #region E6POS variables handling

      private class E6PosVar
      {
        public readonly int VarNumber;
        public readonly E6Pos VarValue;

        public E6PosVar(int theVarNumber, E6Pos theVarValue)
        {
          VarNumber = theVarNumber;
          VarValue = theVarValue;
        }
      }

      /// <summary>
      /// Holds E6PosVar entries in file order. GetAndRemoveE6Pos sets entries to null instead of
      /// removing them, so the list keeps its length.
      /// </summary>
      private ArrayList E6PosVariables = new ArrayList();

      #endregion

      #region read DAT-files

      public DatFile()
      {
        thePreDEFDATLines = new ArrayList(10);
      }
      /// <summary>
      /// Read data from a DAT-file and store relevant data items.
      /// </summary>
      /// <param name="fileName">Name of the DAT-file.</param>
      public void ReadDatFile(string fileName)
      {
        using (System.IO.Stream datFileStream = new KRCFileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
          ReadDatFile(datFileStream);
        }
      }

      /// <summary>
      /// Read data from an opened DAT-file and store relevant data items.
      /// </summary>
      /// <param name="fileStream">Opened stream for DAT-file.</param>
      public void ReadDatFile(System.IO.Stream fileStream)
      {
        try
        {
          System.IO.StreamReader DatStreamReader = new System.IO.StreamReader(fileStream);
          // Rewinds first, so a stream that has already been read, or moved by the caller, is
          // still read from the start.
          DatStreamReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);

          Regex theDATRegEx = new Regex(DatFileFilter, RegexOptions.IgnoreCase | RegexOptions.Compiled);
          Match theDATMatch;

          string theDATLine;

          bool foundDEF = false;
          while ((DatStreamReader.Peek() > -1) && !foundDEF)
          {

            theDATLine = DatStreamReader.ReadLine();

            // The first seven characters must be exactly "DEFDAT " ignoring case: the substring
            // has the same length as the literal, so StartsWith works as an equality test.
            // Everything up to that line is kept raw and never pattern-matched.
            if ((theDATLine.Length >= 7) && "DEFDAT ".StartsWith(theDATLine.Substring(0, 7).ToUpper()))
            {
              foundDEF = true;
            }
            else
            {
              thePreDEFDATLines.Add(theDATLine);
            }
          }

          while (DatStreamReader.Peek() > -1)
          {
            theDATLine = DatStreamReader.ReadLine();

            theDATMatch = theDATRegEx.Match(theDATLine);

            // Lines that match none of the four patterns, such as other declarations or ENDDAT,
            // are skipped.
            if (theDATMatch != Match.Empty)
            {

              // The counters are tested before E6POS, so the else branch is reached only when none
              // of the three counter groups captured anything.
              if (theDATMatch.Groups[NextFreeGroup].Length > 0)
                VWNextFreeVariable = Convert.ToInt32(theDATMatch.Groups[NextFreeGroup].Value);
              else
                if (theDATMatch.Groups[NFreeGroup].Length > 0)
                  VWNFreeSPSVariable = Convert.ToInt32(theDATMatch.Groups[NFreeGroup].Value);
                else
                  if (theDATMatch.Groups[MaxSPSGroup].Length > 0)
                    VWMaxSPSVariable = Convert.ToInt32(theDATMatch.Groups[MaxSPSGroup].Value);
                  else
                  {
                    int PNum = Convert.ToInt32(theDATMatch.Groups[PNumGroup].Value);
                    // InvariantInfo makes '.' the decimal separator whatever the machine culture
                    // is. For example, "12.5" gives 12.5.
                    float x = Convert.ToSingle(theDATMatch.Groups[XGroup].Value,
                      System.Globalization.NumberFormatInfo.InvariantInfo);
                    float y = Convert.ToSingle(theDATMatch.Groups[YGroup].Value,
                      System.Globalization.NumberFormatInfo.InvariantInfo);
                    float z = Convert.ToSingle(theDATMatch.Groups[ZGroup].Value,
                      System.Globalization.NumberFormatInfo.InvariantInfo);
                    float a = Convert.ToSingle(theDATMatch.Groups[AGroup].Value,
                      System.Globalization.NumberFormatInfo.InvariantInfo);
                    float b = Convert.ToSingle(theDATMatch.Groups[BGroup].Value,
                      System.Globalization.NumberFormatInfo.InvariantInfo);
                    float c = Convert.ToSingle(theDATMatch.Groups[CGroup].Value,
                      System.Globalization.NumberFormatInfo.InvariantInfo);

                    int s;
                    int t;
                    // Without the S/T tail, both values default to 0 and the six-value E6Pos
                    // constructor is used.
                    if (theDATMatch.Groups[SGroup].Length == 0)
                    {
                      s = 0;
                      t = 0;
                    }
                    else
                    {
                      // Parse 'hexadecimal' S and T properly
                      if (theDATMatch.Groups[SGroup].Value[0] == '\'')
                      {
                        // A quoted value loses its first two characters and the closing quote
                        // before being read as hex. For example, "'x1A'" becomes "1A", which
                        // parses to 26.
                        s = int.Parse(theDATMatch.Groups[SGroup].Value.Remove(0, 2).TrimEnd('\''),
                          System.Globalization.NumberStyles.HexNumber);
                      }
                      else
                      {
                        s = Convert.ToInt32(theDATMatch.Groups[SGroup].Value);
                      }
                      if (theDATMatch.Groups[TGroup].Value[0] == '\'')
                      {
                        t = int.Parse(theDATMatch.Groups[TGroup].Value.Remove(0, 2).TrimEnd('\''),
                          System.Globalization.NumberStyles.HexNumber);
                      }
                      else
                      {
                        t = Convert.ToInt32(theDATMatch.Groups[TGroup].Value);
                      }

                    }

                    E6Pos newPos;
                    // A captured E1 means the full form with E1 to E6 is present. The short form
                    // gets the eight-argument constructor.
                    if (theDATMatch.Groups[E1Group].Length == 0)
                    {
                      newPos = new E6Pos(x, y, z, a, b, c, s, t);
                    }
                    else
                    {
                      float e1 = Convert.ToSingle(theDATMatch.Groups[E1Group].Value,
                        System.Globalization.NumberFormatInfo.InvariantInfo);
                      float e2 = Convert.ToSingle(theDATMatch.Groups[E2Group].Value,
                        System.Globalization.NumberFormatInfo.InvariantInfo);
                      float e3 = Convert.ToSingle(theDATMatch.Groups[E3Group].Value,
                        System.Globalization.NumberFormatInfo.InvariantInfo);
                      float e4 = Convert.ToSingle(theDATMatch.Groups[E4Group].Value,
                        System.Globalization.NumberFormatInfo.InvariantInfo);
                      float e5 = Convert.ToSingle(theDATMatch.Groups[E5Group].Value,
                        System.Globalization.NumberFormatInfo.InvariantInfo);
                      float e6 = Convert.ToSingle(theDATMatch.Groups[E6Group].Value,
                        System.Globalization.NumberFormatInfo.InvariantInfo);
                      newPos = new E6Pos(x, y, z, a, b, c, s, t, e1, e2, e3, e4, e5, e6);
                    }

                    E6PosVar theE6PosVar = new E6PosVar(PNum, newPos);
                    // A point number that is declared twice produces two entries. Each lookup
                    // takes the first live entry only.
                    E6PosVariables.Add(theE6PosVar);
                  }

            }

          }
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }

      #endregion

      #region write *.DAT-debug messages
      [System.Diagnostics.Conditional("DEBUG")]
      public void WriteDebugE6POSMatches(Match matches)
      {
      }
      #endregion

      /// <summary>
      /// Get E6POS value (specified in VW VAR statement at position /P nn; mm/)
      /// and remove it from the variable list.
      /// </summary>
      /// <param name="variableNumber">/P nn; mm/ - variable number - here are nn</param>
      /// <returns>Structured E6POS in space coordinates.</returns>
      public E6Pos GetAndRemoveE6Pos(int variableNumber)
      {
        int i = 0;

        E6PosVar theE6PosVar;
        E6Pos result = null;
        bool found = false;

        // Linear scan that stops at the first live entry with the requested number. Slots set to
        // null by earlier calls are skipped.
        while ((i < E6PosVariables.Count) && (!found))
        {
          if (E6PosVariables[i] != null)
          {
            theE6PosVar = (E6PosVar)E6PosVariables[i];
            if (theE6PosVar.VarNumber == variableNumber)
            {
              result = theE6PosVar.VarValue;
              // The slot is cleared rather than removed, so a second request for the same number
              // fails with E6POSNotFound.
              E6PosVariables[i] = null;
              found = true;
            }
          }
          i++;
        }
        // The missing number is passed as the only value of the exception. Callers in the parser
        // turn this into an ErrorStatement for the line.
        if (!found)
        {
          System.Collections.Specialized.StringCollection values =
            new System.Collections.Specialized.StringCollection();
          values.Add(variableNumber.ToString());
          throw new
            VWProgramException(VWProgramError.E6POSNotFound, values);
        }

        return result;
      }

    }
    #endregion
  }
}
