/*
 * Parses a PROFIBUS GSD device description, read byte by byte from a stream, into a GsdModel. Two
 * layers of one-item lookahead drive it. ReadCharacter supplies characters, folds line breaks into
 * '\r' and tracks the line and column. Read turns those characters into tokens, collapses runs of
 * line breaks into one LineBreak token, and drops ';' comments and backslash continuations. The
 * Expect and Is helpers consume tokens, and ReadGsd runs ReadTc for the header keys up to
 * "#Profibus_DP", then ReadBody, which hands nested blocks to dedicated readers. Unknown keys are
 * written to the console and their line is skipped, while any other failure surfaces as a
 * ParseException carrying a position.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Resources;
using System.Globalization;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
  using System.Collections.Generic;

  /// <summary>
  /// Holds the state for one stream. After a successful ReadGsd both lookaheads sit at the end of
  /// input, so a second call on the same instance yields an empty model.
  /// </summary>
  public class GsdReader
  {    
    /// <summary>
    /// Token kinds produced by Read. A HexNumber keeps its "0x" prefix in StringValue, and a
    /// LineBreak token stands for a whole run of line breaks once Read has collapsed them.
    /// </summary>
    public enum TokenType
    {
      Unknown,
      EndOfFile,
      InvalidCharacter,
      LineBreak,
      Assignment,
      Identifier,
      Number,
      OpenBracket,
      CloseBracket,
      HexNumber,
      /// <summary>
      /// A '-' taken as the separator between two bounds, as in "0-3", rather than as a sign.
      /// </summary>
      RangeIndicator,
      Comma,
      String
    }

    /// <summary>
    /// One lexeme with the 1-based line and column of its first character. The numeric getters
    /// re-parse StringValue on every access, so a bad or oversized number only fails when a caller
    /// asks for a typed value.
    /// </summary>
    public class Token
    {
      public TokenType TokenType { get; set; }
      public string StringValue { get; set; }
      public int Line { get; set; }
      public int Column { get; set; }

      internal Token(TokenType tokenType, String value, int line, int column)
      {
        TokenType = tokenType;
        this.StringValue = value;
        Line = line;
        Column = column;
      }

      internal Token(TokenType tokenType, StringBuilder value, int line, int column) : this(tokenType, value.ToString(), line, column)
      {}

      /// <summary>
      /// Formats the character with the invariant culture, so single-character tokens carry exactly
      /// that character as text.
      /// </summary>
      internal Token(TokenType tokenType, Char value, int line, int column) : this(tokenType, value.ToString(CultureInfo.InvariantCulture), line, column)
      {}


      /// <summary>
      /// A Number is parsed as decimal and a HexNumber as hex after dropping the two-character "0x"
      /// prefix, so "0x1F" becomes "1F", which is 31. Out-of-range text throws OverflowException,
      /// and any other token kind throws InvalidOperationException.
      /// </summary>
      public byte ByteValue
      {
        get 
        {
          switch (TokenType)
          {
            case TokenType.Number:
              return byte.Parse(StringValue);
            case TokenType.HexNumber:
              return byte.Parse(StringValue.Substring(2), NumberStyles.HexNumber);
            default:
              throw new InvalidOperationException();
          }
        }
      }

      /// <summary>
      /// Hex digits are read as two's complement, so "0xFF" gives -1 here, while the decimal "255"
      /// overflows.
      /// </summary>
      public sbyte SByteValue
      {
        get 
        {
          switch (TokenType)
          {
            case TokenType.Number:
              return sbyte.Parse(StringValue);
            case TokenType.HexNumber:
              return sbyte.Parse(StringValue.Substring(2), NumberStyles.HexNumber);
            default:
              throw new InvalidOperationException();
          }
        }
      }

      public ushort UShortValue
      {
        get 
        {
          switch (TokenType)
          {
            case TokenType.Number:
              return ushort.Parse(StringValue);
            case TokenType.HexNumber:
              return ushort.Parse(StringValue.Substring(2), NumberStyles.HexNumber);
            default:
              throw new InvalidOperationException();
          }
        }
      }

      public short ShortValue
      {
        get 
        {
          switch (TokenType)
          {
            case TokenType.Number:
              return short.Parse(StringValue);
            case TokenType.HexNumber:
              return short.Parse(StringValue.Substring(2), NumberStyles.HexNumber);
            default:
              throw new InvalidOperationException();
          }
        }
      }

      /// <summary>
      /// Hex follows the same two's-complement rule as the smaller signed getters: "0xFFFFFFFF"
      /// gives -1.
      /// </summary>
      public int IntValue
      {
        get 
        {
          switch (TokenType)
          {
            case TokenType.Number:
              return int.Parse(StringValue);
            case TokenType.HexNumber:
              return int.Parse(StringValue.Substring(2), NumberStyles.HexNumber);
            default:
              throw new InvalidOperationException();
          }
        }
      }

      public uint UIntValue
      {
        get 
        {
          switch (TokenType)
          {
            case TokenType.Number:
              return uint.Parse(StringValue);
            case TokenType.HexNumber:
              return uint.Parse(StringValue.Substring(2), NumberStyles.HexNumber);
            default:
              throw new InvalidOperationException();
          }
        }
      }

      public long LongValue
      {
        get 
        {
          switch (TokenType)
          {
            case TokenType.Number:
              return long.Parse(StringValue);
            case TokenType.HexNumber:
              return long.Parse(StringValue.Substring(2), NumberStyles.HexNumber);
            default:
              throw new InvalidOperationException();
          }
        }
      } 

      /// <summary>
      /// ReadIndex uses this getter, so an index in brackets may be any non-negative decimal or hex
      /// value up to the ulong range.
      /// </summary>
      public ulong ULongValue
      {
        get 
        {
          switch (TokenType)
          {
            case TokenType.Number:
              return ulong.Parse(StringValue);
            case TokenType.HexNumber:
              return ulong.Parse(StringValue.Substring(2), NumberStyles.HexNumber);
            default:
              throw new InvalidOperationException();
          }
        }
      }

      /// <summary>
      /// Lets generic readers pick a getter from a runtime type; the caller unboxes the result with
      /// (T). Only byte, sbyte, ushort, short, int and uint are mapped. Any other type, long and
      /// ulong included, throws ArgumentException.
      /// </summary>
      public object Value(System.Type T)
      {
        if (T == typeof(byte))
          return ByteValue;
        if (T == typeof(sbyte))
          return SByteValue;
        if (T == typeof(ushort))
          return UShortValue;
        if (T == typeof(short))
          return ShortValue;
        if (T == typeof(int))
          return IntValue;
        if (T == typeof(uint))
          return UIntValue;

        throw new System.ArgumentException();
      }
   }

    /// <summary>
    /// Messages are built from resource format strings with the line, the column, and either a text
    /// or an inner exception's message. The third constructor passes on only
    /// innerException.Message, not the exception object itself.
    /// </summary>
    public class ParseException : Exception
    {
      public ParseException(int line, int column, string message) : base(string.Format(Resources.GsdParseException1, line, column, message))
      {}

      /// <summary>
      /// Reports the start position of the offending token rather than the reader's current
      /// position.
      /// </summary>
      public ParseException(Token token, string message) : this(token.Line, token.Column, message)
      {}

      public ParseException(int line, int column, Exception innerException) : base(string.Format(Resources.GsdParseException2, line, column, innerException.Message))
      {}
    }

    /// <summary>
    /// line and column give the position of LookAheadCharacter. column starts at 0 because the
    /// constructor's priming read raises it to 1 for the first character.
    /// </summary>
    private int line = 1;
    private int column = 0;
    /// <summary>
    /// Each byte is cast straight to char, so bytes 0x80 to 0xFF become U+0080 to U+00FF; no text
    /// decoding is applied.
    /// </summary>
    private readonly Stream Stream;
    private char LookAheadCharacter;
    /// <summary>
    /// Next unconsumed token. Read returns it and scans a new one in its place, and the Expect and
    /// Is helpers decide by inspecting it.
    /// </summary>
    private Token LookAheadToken;

    /// <summary>
    /// Both lookaheads must be primed before any parsing. The character comes first, because token
    /// scanning reads LookAheadCharacter.
    /// </summary>
    public GsdReader(Stream stream)
    {
      if (stream == null)
        throw new System.ArgumentNullException("stream");
      
      Stream = stream;
      // The returned character is the default '\0' and is discarded. The call only loads the first
      // byte and moves column to 1.
      ReadCharacter();
      // A LineBreak seed makes Read's collapse loop swallow any blank or comment-only lines at the
      // top of the file. The following Read returns the seed and loads the first real token.
      LookAheadToken = new Token(TokenType.LineBreak, string.Empty, -1, -1);
      Read();
    }

    /// <summary>
    /// Refers to the lookahead character, so once a token has been read it points past that token.
    /// </summary>
    public int Line
    {
      get { return line; }
    }

    public int Column
    {
      get { return column; }
    }

    /// <summary>
    /// Returns the current lookahead character and loads the next byte. The returned character is
    /// normalized: "\r\n" becomes a single '\r' and a lone '\n' becomes '\r'. The lookahead itself
    /// is not normalized, so code that peeks at LookAheadCharacter can still see a raw '\n'.
    /// </summary>
    private char ReadCharacter()
    {
      char result = LookAheadCharacter;
      LookAheadCharacter = (char)Stream.ReadByte();

      switch (result)
      {
        case '\n':
          result = '\r'; // Canonical line break.
          break;
        case '\r':
          // Dropping the '\n' from the lookahead makes the pair count as one line break and one
          // line.
          if (LookAheadCharacter == '\n')
            // Combines \r\n into \r.
            LookAheadCharacter = (char)Stream.ReadByte();
          break;
      }

      // For "ab\r\ncd", returning the '\r' sets line to 2 and column to 1, which is the column of
      // 'c', now the lookahead.
      if (result == '\r')
      {
        line++;
        column = 0;
      }
      column++;

      return result;
    }


    /// <summary>
    /// Characters allowed inside an identifier. Digits, '.', '-' and '#' are included, so keys such
    /// as "9.6_supp" or "#Profibus_DP" come out as single tokens. 'é' and 'è' match the raw bytes
    /// 0xE9 and 0xE8 because of the byte-to-char cast.
    /// </summary>
    private static bool IsValidIdentifier(char c)
    {
      return char.IsLetter(c) || ('0' <= c && c <= '9') || c == '_' || c == '@' || c == '.' || c == '-' || c == '#' || c == '/' || c == '!' || c == '+' || c == '-' || c == 'é' || c == 'è' || c == '&';
    }

    /// <summary>
    /// Consumes the longest run of identifier characters. The position is captured first, so the
    /// token reports where the run starts.
    /// </summary>
    private Token ReadWordToken(TokenType tokenType)
    {
      var currentLine = Line;
      var currentColumn = Column;
      var sb = new StringBuilder();

      while (IsValidIdentifier(LookAheadCharacter))
        sb.Append(ReadCharacter());

      return new Token(tokenType, sb, currentLine, currentColumn);
    }

    /// <summary>
    /// Consumes exactly one character. A lone '\n' comes back as '\r' from ReadCharacter, so a
    /// LineBreak token's text is always "\r".
    /// </summary>
    private Token ReadCharacterToken(TokenType tokenType)
    {
      var currentLine = Line;
      var currentColumn = Column;
      return new Token(tokenType, ReadCharacter(), currentLine, currentColumn);
    }

    private static bool IsHexDigit(char value)
    {
      return '0' <= value && value <= '9' || 'A' <= value && value <= 'F' || 'a' <= value && value <= 'f';
    }

    /// <summary>
    /// Entered on a digit, or on a '-' that Read treats as a possible sign. Traces: "0x1F" gives
    /// HexNumber "0x1F", "12" gives Number, "1.5" gives Number "1.5", "9.6_supp" gives Identifier,
    /// "-5" gives Number "-5", and "- " gives RangeIndicator.
    /// </summary>
    private Token ReadNumberTokenOrRangeIndicator()
    {
      var currentLine = Line;
      var currentColumn = Column;
      var sb = new StringBuilder();

      // Both flags are taken from the first character before it is consumed.
      var firstCharWasZero = LookAheadCharacter == '0';
      var firstCharWasMinus = LookAheadCharacter == '-';
      sb.Append(ReadCharacter());

      if (firstCharWasMinus && char.IsWhiteSpace(LookAheadCharacter))
        // Found a minus sign preceeded, but not followed, by whitespaces.
        return new Token(TokenType.RangeIndicator, '-', currentLine, currentColumn);

      // Only a lowercase 'x' right after a leading '0' starts hex. "0X1F" falls through the digit
      // loops and ends up as Identifier "0X1F".
      if (LookAheadCharacter == 'x' && firstCharWasZero)
      {
        // Parse hexadecimal number.
        sb.Append(ReadCharacter());
        while (IsHexDigit(LookAheadCharacter))
          sb.Append(ReadCharacter());
        return new Token(TokenType.HexNumber, sb, currentLine, currentColumn);
      }

      while (char.IsDigit(LookAheadCharacter))
        sb.Append(ReadCharacter());
      // One decimal point is taken as part of a number. A second '.' is an identifier character,
      // so "1.2.3" becomes an Identifier.
      if (LookAheadCharacter == '.')
      {
        sb.Append(ReadCharacter());
        while (char.IsDigit(LookAheadCharacter))
          sb.Append(ReadCharacter());
      }

      // '-' is excluded so that "0-3" stops at "0" and leaves the '-' for a RangeIndicator token.
      // Any other identifier character after the digits turns the whole run into an Identifier.
      bool isIdentifier = IsValidIdentifier(LookAheadCharacter) && LookAheadCharacter != '-';

      if (isIdentifier)
      {
        while (IsValidIdentifier(LookAheadCharacter))
          sb.Append(ReadCharacter());

        return new Token(TokenType.Identifier, sb, currentLine, currentColumn);
      }

      return new Token(TokenType.Number, sb, currentLine, currentColumn);
    }

    /// <summary>
    /// Reads a double-quoted string and reports the position of the opening quote. A doubled quote
    /// yields one quote, a backslash before a line break joins lines, and tabs are dropped. Any
    /// other control character, or the end of the stream, throws.
    /// </summary>
    private Token ReadStringToken()
    {
      var currentLine = Line;
      var currentColumn = Column;

      // Consumes the opening quote.
      ReadCharacter();
      var sb = new StringBuilder();
      
      while (true)
      {
        var c = ReadCharacter();
        // Captured after c is consumed, so an error position points at the character following the
        // offending one.
        var line = Line;
        var column = Column;

        switch (c)
        {
          case '"':
            // "a""b" yields a"b. A single quote followed by anything else closes the string.
            if (LookAheadCharacter == c)
            {
              sb.Append(ReadCharacter());
              continue;
            }

            return new Token(TokenType.String, sb, currentLine, currentColumn);
          case '\\':
            // Spaces after a backslash are dropped in both branches. Thus "a\  b" yields a\b,
            // while a backslash followed by a line break joins the next line with no separator.
            while (LookAheadCharacter == ' ')
              ReadCharacter();

            // Consuming the '\r' advances the line count, and text on the next line continues the
            // same string.
            if (LookAheadCharacter == '\r')
              ReadCharacter();
            else
              sb.Append(c);

            continue;
        }

        if ((c < ' ' && c != '\t') || c == '\uffff')
          throw new ParseException(line, column, Resources.GsdParserInvalidCharacter);

        if (c != '\t') 
          sb.Append(c);
      }
    }

    /// <summary>
    /// Returns the pending token and scans the next one into LookAheadToken. The scan skips
    /// whitespace, ';' comments and backslash continuations, and picks the token kind from the
    /// first remaining character.
    /// </summary>
    private Token Read()
    {
      var result = LookAheadToken;

      // While the returned token is a LineBreak and the newly scanned one is also a LineBreak,
      // scanning repeats. Three blank lines therefore produce one LineBreak token, and
      // comment-only lines vanish the same way.
      do
      {
        // Records whether whitespace preceded the current character, which decides how a following
        // '-' is read.
        var whiteSpace = false;

        while (true)
        {
          switch (LookAheadCharacter)
          {
            // The end is not consumed, so every later Read keeps yielding EndOfFile at the same
            // position.
            case '\uffff':
              LookAheadToken = new Token(TokenType.EndOfFile, string.Empty, line, column);
              goto closeSwitch;
            case '(':
              LookAheadToken = ReadCharacterToken(TokenType.OpenBracket);
              goto closeSwitch;
            case ')':
              LookAheadToken = ReadCharacterToken(TokenType.CloseBracket);
              goto closeSwitch;
            // LookAheadToken still holds the previously scanned token here. "1-5" gives Number,
            // RangeIndicator, Number. "1 - 5" reaches the number reader, which returns
            // RangeIndicator. "0 -5" gives Number "-5". In "1--5", the second '-' follows a
            // RangeIndicator and so starts Number "-5".
            case '-':
              if (whiteSpace || LookAheadToken.TokenType == TokenType.RangeIndicator)
              {
                LookAheadToken = ReadNumberTokenOrRangeIndicator();
                goto closeSwitch;
              }
              LookAheadToken = ReadCharacterToken(TokenType.RangeIndicator);
              goto closeSwitch;
            case ',':
              LookAheadToken = ReadCharacterToken(TokenType.Comma);
              goto closeSwitch;
            case '=':
              LookAheadToken = ReadCharacterToken(TokenType.Assignment);
              goto closeSwitch;
            case '"':
              LookAheadToken = ReadStringToken();
              goto closeSwitch;
            // A raw '\n' can sit in the lookahead because normalization applies only to returned
            // characters.
            case '\n':
            case '\r':
              LookAheadToken = ReadCharacterToken(TokenType.LineBreak);
              goto closeSwitch;
            case '\\':
              do
              {
                ReadCharacter();
              } while (LookAheadCharacter != '\r' && LookAheadCharacter != '\uffff');

              ReadCharacter();
              continue;
            // A ';' comment is dropped up to a '\r' lookahead, then control jumps to the
            // line-break case, so the line still ends with a LineBreak token. At the end of the
            // stream the loop exits and the EndOfFile case fires on the next pass.
            case ';':
              do
              {
                ReadCharacter();
                if (LookAheadCharacter == '\r')
                  goto case '\r';
              } while (LookAheadCharacter != '\uffff');

              continue;
          }
          // Whitespace other than '\r' is skipped, and the flag is set so that a following '-' can
          // start a signed number or a spaced separator.
          if (!char.IsWhiteSpace(LookAheadCharacter))
            break;
          whiteSpace = true;
          while (char.IsWhiteSpace(LookAheadCharacter) && LookAheadCharacter != '\r')
            ReadCharacter();
        }

        // Digits are checked before identifier characters, so keys beginning with a digit go
        // through the number reader, which turns them into identifiers.
        if (char.IsDigit(LookAheadCharacter))
        {
          LookAheadToken = ReadNumberTokenOrRangeIndicator();
        }
        else if (IsValidIdentifier(LookAheadCharacter))
        {
          LookAheadToken = ReadWordToken(TokenType.Identifier);
        }
        else
        {
          // Any other character becomes a one-character InvalidCharacter token. No Expect call in
          // this reader asks for that kind, and at the start of a line ReadTc and ReadBody log it
          // and skip the line.
          LookAheadToken = ReadCharacterToken(TokenType.InvalidCharacter);
        }

      closeSwitch: ;
        whiteSpace = false;
      } while (result.TokenType == TokenType.LineBreak && LookAheadToken.TokenType == TokenType.LineBreak);

      return result;
    }

    /// <summary>
    /// Consumes the lookahead token if it has the wanted kind. A LineBreak expectation is also met
    /// by EndOfFile, so the last line needs no break, and by an Identifier, which is then returned
    /// and consumed in place of the break.
    /// </summary>
    private Token Expect(TokenType type)
    {
      if (LookAheadToken.TokenType == type 
          || LookAheadToken.TokenType == TokenType.EndOfFile && type == TokenType.LineBreak 
          || LookAheadToken.TokenType == TokenType.Identifier && type == TokenType.LineBreak)
        return Read();
      // The error carries the lookahead token's position and names the expected kind.
      throw new ParseException(LookAheadToken, string.Format(Resources.GsdParserExpected, type));
    }

    /// <summary>
    /// value must already be lowercase, because only the token's text is lowercased before the
    /// comparison.
    /// </summary>
    private Token Expect(TokenType type, string value)
    {
      var result = Expect(type);
      if (result.StringValue.ToLowerInvariant() != value)
        throw new ParseException(result, string.Format(Resources.GsdParserExpected, value));

      return result;
    }

    /// <summary>
    /// Lowercases the keyword, which makes keyword checks case-insensitive: "EndModule" matches
    /// "ENDMODULE".
    /// </summary>
    private Token Expect(string value)
    {
      value = value.ToLowerInvariant();
      return Expect(TokenType.Identifier, value);
    }

    /// <summary>
    /// Consumes tokens up to and including the next LineBreak. At the end it stops on EndOfFile,
    /// which stays the lookahead.
    /// </summary>
    private void SkipLine()
    {
      Token token;
      do token = Read(); while (token.TokenType != TokenType.LineBreak && token.TokenType != TokenType.EndOfFile);
    }

    /// <summary>
    /// Reads the header keys that come before "#Profibus_DP". Each handler consumes its "= value"
    /// and its line break, leaving the next keyword as the lookahead for the inner loop.
    /// </summary>
    private void ReadTc(GsdModel result)
    {
      while (true)
      {
        while (LookAheadToken.TokenType == TokenType.Identifier)
        {
          var keyword = Expect(TokenType.Identifier);
          switch (keyword.StringValue.ToLowerInvariant())
          {
            // The header ends here, and ReadBody resumes at the following line.
            case "#profibus_dp":
              {
                Expect(TokenType.LineBreak);
                return;
              }
            case "tc_kbus_supp":
              result.TcKBusSupported = ReadBooleanAssignment();
              break;
            case "tc_plc_supp":
              result.TcPlcSupported = ReadBooleanAssignment();
              break;
            case "tc_firmware_flashable":
              result.TcFirmwareFlashable = ReadBooleanAssignment();
              break;
            case "tc_complexterminals":
              result.TcComplexTerminals = ReadBooleanAssignment();
              break;
            case "tc_comment":
              result.TcComment = ReadStringAssignment().StringValue;
              break;
            case "tc_fc310x_slave_intern":
              result.TcFc310xSlaveIntern = ReadBooleanAssignment();
              break;
            case "tc_drive_supp":
              result.TcDriveSupported = ReadBooleanAssignment();
              break;
            case "tc_drive_channels":
              result.TcDriveChannels = ReadNumberAssignment().ByteValue;
              break;
            case "tc_intel_format":
              result.TcIntelFormat = ReadBooleanAssignment();
              break;
            case "tc_pkw_interface":
              result.TcPkwInterface = ReadBooleanAssignment();
              break;
            case "tc_bitmapfile":
              result.TcBitmapFile = ReadStringAssignment().StringValue;
              break;
            case "tc_vendorbitmapfile":
              result.TcVendorBitmapFile = ReadStringAssignment().StringValue;
              break;
            case "tc_statusmessage":
              result.TcStatusMessage = ReadBooleanAssignment();
              break;
            case "tc_amsblockcon":
              result.TcAmsBlockCon = ReadBooleanAssignment();
              break;
            case "tc_amssupported":
              result.TcAmsSupported = ReadBooleanAssignment();
              break;
            case "tc_amsfragmentsupported":
              result.TcAmsFragmentSupported = ReadBooleanAssignment();
              break;
            case "tc_vendor_treeimage":
              result.TcVendorTreeImage = ReadNumberAssignment().UShortValue;
              break;
            case "tc_fbb_supp":
              result.TcFbbSupported = ReadBooleanAssignment();
              break;
            case "tc_link_supp":
              result.TcLinkSupported = ReadBooleanAssignment();
              break;
            case "tc_valid_term":
              // "Tc_Valid_Term(3) = 17" adds an entry with Index 3 and Value 17.
              result.TcValidTerms.Add(ReadIndexed<uint>());
              break;
            case "module_reference":
              result.ModuleReference = ReadNumberAssignment().UShortValue;
              break;
            // Unknown keys are reported on the console and the rest of their line is dropped, so
            // parsing continues.
            default:
              Console.WriteLine("Line {0}, column {1}: Unknown key word: {2}", keyword.Line, keyword.Column, keyword.StringValue);
              SkipLine();
              break;
          }
        }

        // Reached when the lookahead is not an identifier. If the input ends before
        // "#Profibus_DP", ReadBody sees EndOfFile at once and the model holds only header values.
        if (Is(TokenType.EndOfFile))
          return;
        // A stray number, string or symbol at the start of a line is reported and its line
        // dropped. A pending LineBreak is skipped without a message.
        if (LookAheadToken.TokenType != TokenType.LineBreak)
          Console.WriteLine("Line {0}, column {1}: Invalid key word: {2}", LookAheadToken.Line, LookAheadToken.Column, LookAheadToken.StringValue);
        SkipLine();
      }
    }

    /// <summary>
    /// Reads the "(index) = value" form, as in Text(2) = "On". The assignment part also consumes
    /// the line break.
    /// </summary>
    private GsdModel.Indexed<T> ReadIndexed<T>()
    {
      return new GsdModel.Indexed<T> { Index = ReadIndex(), Value = (T)ReadAssignment<T>() };
    }

    /// <summary>
    /// Chooses the value reader by T and boxes the result. The (T) cast in ReadIndexed unboxes it.
    /// A T outside this list throws ArgumentException, which ReadGsd turns into a ParseException.
    /// </summary>
    private object ReadAssignment<T>()
    {
      if (typeof(T) == typeof(string))
      {
        return ReadStringAssignment().StringValue;
      }
      if (typeof(T) == typeof(byte))
        return ReadNumberAssignment().ByteValue;
      if (typeof(T) == typeof(sbyte))
        return ReadNumberAssignment().SByteValue;
      if (typeof(T) == typeof(short))
        return ReadNumberAssignment().ShortValue;
      if (typeof(T) == typeof(ushort))
        return ReadNumberAssignment().UShortValue;
      if (typeof(T) == typeof(int))
        return ReadNumberAssignment().IntValue;
      if (typeof(T) == typeof(uint))
        return ReadNumberAssignment().UIntValue;
      if (typeof(T) == typeof(byte[]))
        return ReadByteArrayAssignment();
      throw new System.ArgumentException();
    }

    /// <summary>
    /// Same loop shape as ReadTc, but it returns only at EndOfFile. A repeated scalar key
    /// overwrites the earlier value, while list-valued keys append.
    /// </summary>
    private void ReadBody(GsdModel result)
    {
      while (true)
      {
        while (LookAheadToken.TokenType == TokenType.Identifier)
        {
          var keyword = Expect(TokenType.Identifier);
          switch (keyword.StringValue.ToLowerInvariant())
          {
            case "prmtext":
              result.ParameterTexts.Add(ReadPrmText());
              break;
            case "user_prm_data":
              result.UserParamData = ReadByteArrayAssignment();
              break;
            case "extuserprmdata":
              result.ExternalUserParameterData.Add(ReadExtUserPrmData());
              break;
            case "gsd_revision":
              result.GsdRevision = ReadNumberAssignment().ByteValue;
              break;
            case "vendor_name":
              result.VendorName = ReadStringAssignment().StringValue;
              break;
            case "model_name":
              result.ModelName = ReadStringAssignment().StringValue;
              break;
            case "revision":
              result.Revision = ReadStringAssignment().StringValue;
              break;
            case "info_text":
              result.InfoText = ReadStringAssignment().StringValue;
              break;
            case "ident_number":
              result.IdentNumber = ReadNumberAssignment().UShortValue;
              break;
            case "protocol_ident":
              result.ProtocolIdent = ReadNumberAssignment().ByteValue;
              break;
            case "station_type":
              result.StationType = ReadNumberAssignment().ByteValue;
              break;
            case "fms_supp":
              result.FmsSupported = ReadBooleanAssignment();
              break;
            case "hardware_release":
              result.HardwareRelease = ReadStringAssignment().StringValue;
              break;
            case "software_release":
              result.SoftwareRelease = ReadStringAssignment().StringValue;
              break;
            case "ismaster":
              result.IsMaster = ReadBooleanAssignment();
              break;
            case "9.6_supp":
              result.Supports9_6 = ReadBooleanAssignment();
              break;
            case "19.2_supp":
              result.Supports19_2 = ReadBooleanAssignment();
              break;
            case "31.25_supp":
              result.Supports31_25 = ReadBooleanAssignment();
              break;
            case "45.45_supp":
              result.Supports45_45 = ReadBooleanAssignment();
              break;
            case "93.75_supp":
              result.Supports93_75 = ReadBooleanAssignment();
              break;
            case "187.5_supp":
              result.Supports187_5 = ReadBooleanAssignment();
              break;
            case "500_supp":
              result.Supports500 = ReadBooleanAssignment();
              break;
            case "1.5m_supp":
              result.Supports1_5M = ReadBooleanAssignment();
              break;
            case "3m_supp":
              result.Supports3M = ReadBooleanAssignment();
              break;
            case "6m_supp":
              result.Supports6M = ReadBooleanAssignment();
              break;
            case "12m_supp":
              result.Supports12M = ReadBooleanAssignment();
              break;
            case "maxtsdr_9.6":
              result.MaxTsdr9_6 = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_19.2":
              result.MaxTsdr19_2 = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_31.25":
              result.MaxTsdr31_25 = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_45.45":
              result.MaxTsdr45_45 = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_93.75":
              result.MaxTsdr93_75 = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_187.5":
              result.MaxTsdr187_5 = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_500":
              result.MaxTsdr500 = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_1.5m":
              result.MaxTsdr1_5M = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_3m":
              result.MaxTsdr3M = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_6m":
              result.MaxTsdr6M = ReadNumberAssignment().UShortValue;
              break;
            case "maxtsdr_12m":
              result.MaxTsdr12M = ReadNumberAssignment().UShortValue;
              break;
            case "implementation_type":
              result.ImplementationType = ReadStringAssignment().StringValue;
              break;
            case "bitmap_device":
              result.BitmapDevice = ReadStringAssignment().StringValue;
              break;
            case "bitmap_sf":
              result.BitmapSF = ReadStringAssignment().StringValue;
              break;
            case "ordernumber":
              result.OrderNumber = ReadStringAssignment().StringValue;
              break;
            case "freeze_mode_supp":
              result.FreezeModeSupported = ReadBooleanAssignment();
              break;
            case "sync_mode_supp":
              result.SyncModeSupported = ReadBooleanAssignment();
              break;
            case "auto_baud_supp":
              result.AutoBaudSupported = ReadBooleanAssignment();
              break;
            // Both spellings set the same property.
            case "fail_save":
            case "fail_safe":
              result.FailSafe = ReadBooleanAssignment();
              break;
            case "min_slave_intervall":
              result.MinSlaveIntervall = ReadNumberAssignment().UShortValue;
              break;
            case "max_diag_data_len":
              result.MaxDiagDataLength = ReadNumberAssignment().UShortValue;
              break;
            case "modul_offset":
              result.ModuleOffset = ReadNumberAssignment().UShortValue;
              break;
            case "slave_family":
              result.SlaveFamily = ReadIdentifierAssignment();
              break;
            case "family_name":
              result.FamilyName = ReadStringAssignment().StringValue;
              break;
            case "modular_station":
              result.ModularStation = ReadBooleanAssignment();
              break;
            case "max_module":
              result.MaxModule = ReadNumberAssignment().UShortValue;
              break;
            case "max_input_len":
              result.MaxInputLength = ReadNumberAssignment().UShortValue;
              break;
            case "max_output_len":
              result.MaxOutputLength = ReadNumberAssignment().UShortValue;
              break;
            case "max_data_len":
              result.MaxDataLength = ReadNumberAssignment().UShortValue;
              break;
            case "redundancy":
              result.Redundancy = ReadBooleanAssignment();
              break;
            case "repeater_ctrl_sig":
              result.RepeaterControlSignature = ReadNumberAssignment().UShortValue;
              break;
            case "24v_pins":
              result.Provides24VPins = ReadNumberAssignment().UShortValue;
              break;
            case "set_slave_add_supp":
              result.SetSlaveAddressSupported = ReadBooleanAssignment();
              break;
            case "diag_update_delay":
              result.DiagUpdateDelay = ReadNumberAssignment().UShortValue;
              break;
            case "fail_safe_required":
              result.FailSafeRequired = ReadBooleanAssignment();
              break;
            case "dpv1_data_types":
              result.Dpv1DataTypes = ReadBooleanAssignment();
              break;
            case "dpv1_slave":
              result.Dpv1Slave = ReadBooleanAssignment();
              break;
            case "c1_read_write_supp":
              result.C1ReadWriteSupported = ReadBooleanAssignment();
              break;
            case "c1_max_data_len":
              result.C1MaxDataLength = ReadNumberAssignment().UShortValue;
              break;
            case "c1_response_timeout":
              result.C1ResponseTimeout = ReadNumberAssignment().UShortValue;
              break;
            case "c1_read_write_required":
              result.C1ReadWriteRequired = ReadBooleanAssignment();
              break;
            case "c2_read_write_supp":
              result.C2ReadWriteSupported = ReadBooleanAssignment();
              break;
            case "c2_max_data_len":
              result.C2MaxDataLength = ReadNumberAssignment().UShortValue;
              break;
            case "c2_response_timeout":
              result.C2ResponseTimeout = ReadNumberAssignment().UShortValue;
              break;
            case "c2_read_write_required":
              result.C2ReadWriteRequired = ReadBooleanAssignment();
              break;
            case "c2_max_count_channels":
              result.C2MaxCountChannels = ReadNumberAssignment().UShortValue;
              break;
            case "max_initiate_pdu_length":
              result.MaxInitiatePduLength = ReadNumberAssignment().UShortValue;
              break;
            case "diagnostic_alarm_supp":
              result.DiagnosticAlarmSupported = ReadBooleanAssignment();
              break;
            case "process_alarm_supp":
              result.ProcessAlarmSupported = ReadBooleanAssignment();
              break;
            case "pull_plug_alarm_supp":
              result.PullPlugAlarmSupported = ReadBooleanAssignment();
              break;
            case "status_alarm_supp":
              result.StatusAlarmSupported = ReadBooleanAssignment();
              break;
            case "update_alarm_supp":
              result.UpdateAlarmSupported = ReadBooleanAssignment();
              break;
            case "manufacturer_specific_alarm_supp":
              result.ManufacturerSpecificAlarmSupported = ReadBooleanAssignment();
              break;
            case "extra_alarm_sap_supp":
              result.ExtraAlarmSapSupported = ReadBooleanAssignment();
              break;
            case "alarm_sequence_mode_count":
              result.AlarmSequenceModeCount = ReadNumberAssignment().UShortValue;
              break;
            case "alarm_type_mode_supp":
              result.AlarmTypeModeSupported = ReadBooleanAssignment();
              break;
            case "diagnostic_alarm_required":
              result.DiagnosticAlarmRequired = ReadBooleanAssignment();
              break;
            case "process_alarm_required":
              result.ProcessAlarmRequired = ReadBooleanAssignment();
              break;
            case "pull_plug_alarm_required":
              result.PullPlugAlarmRequired = ReadBooleanAssignment();
              break;
            case "status_alarm_required":
              result.StatusAlarmRequired = ReadBooleanAssignment();
              break;
            case "update_alarm_required":
              result.UpdateAlarmRequired = ReadBooleanAssignment();
              break;
            case "manufacturer_specific_alarm_required":
              result.ManufacturerSpecificAlarmRequired = ReadBooleanAssignment();
              break;
            case "wd_base_1ms_supp":
              result.WatchDogTime1MillisecondSupported = ReadBooleanAssignment();
              break;
            case "check_cfg_mode":
              result.CheckConfigMode = ReadBooleanAssignment();
              break;
            case "publisher_supp":
              result.PublisherSupported = ReadBooleanAssignment();
              break;
            case "max_user_prm_data_len":
              result.MaxUserParameterDataLength = ReadNumberAssignment().UShortValue;
              break;
            case "ext_user_prm_data_const":
              result.ExternalUserParameterConstants.Add(ReadIndexed<byte[]>());
              break;
            case "ext_user_prm_data_ref":
              result.ExternalUserParameterReferences.Add(ReadIndexed<UInt16>());
              break;
            case "ds248_fct":
              result.Ds248Fct = ReadNumberAssignment().UShortValue;
              break;
            case "ident_maintenance_supp":
              result.IdentMaintenanceSupported = ReadBooleanAssignment();
              break;
            case "prmcmd_supp":
              result.PrmCmdSupported = ReadBooleanAssignment();
              break;
            case "slave_max_switch_over_time":
              result.SlaveMaxSwitchOverTime = ReadNumberAssignment().UShortValue;
              break;
            case "slave_redundancy_supp":
              result.SlaveRedundancySupported = ReadNumberAssignment().UShortValue;
              break;
            case "tbase_dp":
              result.TBaseDP = ReadNumberAssignment().UShortValue;
              break;
            case "tdp_min":
              result.TDPMin = ReadNumberAssignment().UShortValue;
              break;
            case "tdp_max":
              result.TDPMax = ReadNumberAssignment().UShortValue;
              break;
            case "t_pll_w_max":
              result.TPllWMax = ReadNumberAssignment().UShortValue;
              break;
            case "tbase_io":
              result.TBaseIo = ReadNumberAssignment().UShortValue;
              break;
            case "ti_min":
              result.TIMin = ReadNumberAssignment().UShortValue;
              break;
            case "to_min":
              result.TOMin = ReadNumberAssignment().UShortValue;
              break;
            case "unit_diag_area":
              result.UnitDiagAreas.Add(ReadUnitDiagArea());
              break;
            // A repeated bit index keeps only its last text, because the earlier entry is removed
            // before the new one is added.
            case "unit_diag_bit":
              {
                var bit = ReadIndex();
                if (result.UnitDiagBits.ContainsKey(bit))
                  result.UnitDiagBits.Remove(bit);
                result.UnitDiagBits.Add(bit, ReadStringAssignment().StringValue);
                break;
              }
            case "unit_diag_!bit":
              {
                var bit = ReadIndex();
                if (result.UnitDiagInvBits.ContainsKey(bit))
                  result.UnitDiagInvBits.Remove(bit);
                result.UnitDiagInvBits.Add(bit, ReadStringAssignment().StringValue);
                break;
              }
            case "module":
              result.Modules.Add(ReadModule());
              break;
            // The flag records that the key was present, which the byte value alone cannot show.
            case "user_prm_data_len":
              result.UserParamDataLength = ReadNumberAssignment().ByteValue;
              result.UserParamDataLengthSpecified = true;
              break;
            case "c1_reaction_timeout":
              result.C1ReactionTimeout = ReadNumberAssignment().UShortValue;
              break;
            case "isochron_mode_supp":
              result.IsochronModeSupported = ReadBooleanAssignment();
              break;
            case "isochron_mode_required":
              result.IsochronModeRequired = ReadBooleanAssignment();
              break;
            case "bitmap_diag":
              result.BitmapDiag = ReadStringAssignment().StringValue;
              break;
            case "subscriber_supp":
              result.SubscriberSupported = ReadBooleanAssignment();
              break;
            case "prm_block_structure_supp":
              result.ParameterBlockStructureSupported = ReadBooleanAssignment();
              break;
            case "x_prm_sap_supp":
              result.ExtendedParameterSAPSupported = ReadBooleanAssignment();
              break;
            // A second SlotDefinition block replaces the slots read from the first one.
            case "slotdefinition":
              result.Slots = ReadSlots();
              break;
            case "channel_diag_help":
              result.ChannelDiagHelps.Add(ReadIndexed<string>());
              break;
            case "channel_diag":
              result.ChannelDiags.Add(ReadIndexed<string>());
              break;
            case "unitdiagtype":
              result.UnitDiag = ReadUnitDiagType();
              break;
            case "fixpresetmodules":
              result.FixPresetModules = ReadNumberAssignment().UShortValue;
              break;
            case "periphery":
              result.Periphery = ReadStringAssignment().StringValue;
              break;
            case "offsetfirstmpdblock":
              result.OffsetFirstMPDBlock = ReadNumberAssignment().UShortValue;
              result.OffsetFirstMPDBlockSpecified = true;
              break;
            case "eterdelay":
              result.ETERDelay = ReadNumberAssignment().UShortValue;
              result.ETERDelaySpecified = true;
              break;
            case "maxresponsedelay":
              result.MaxResponseDelay = ReadNumberAssignment().UShortValue;
              result.MaxResponseDelaySpecified = true;
              break;
            case "onlynormalmodules":
              result.OnlyNormalModules = ReadNumberAssignment().UShortValue;
              break;
            case "s7headercnf":
              result.S7HeaderCnf = ReadNumberAssignment().UShortValue;
              break;
            case "isactive":
              result.IsActive = ReadBooleanAssignment();
              result.IsActiveSpecified = true;
              break;
            case "diagbufferable":
              result.DiagBufferable = ReadNumberAssignment().UShortValue;
              result.DiagBufferableSpecified = true;
              break;
            default:
              Console.WriteLine("Line {0}, column {1}: Unknown key word: {2}", keyword.Line, keyword.Column, keyword.StringValue);
              SkipLine();
              break;
          }
        }

        if (Is(TokenType.EndOfFile))
          return;
        if (LookAheadToken.TokenType != TokenType.LineBreak)
          Console.WriteLine("Line {0}, column {1}: Invalid key word: {2}", LookAheadToken.Line, LookAheadToken.Column, LookAheadToken.StringValue);
        SkipLine();
      }
    }

    /// <summary>
    /// Public entry point. The header must be read before the body, because ReadTc stops only at
    /// "#Profibus_DP" or at the end of input.
    /// </summary>
    public GsdModel ReadGsd()
    {
      try
      {
        var result = new GsdModel();
        ReadTc(result);
        ReadBody(result);
        return result;
      }
      catch (ParseException)
      {
        throw;
      }
      catch (Exception ex)
      {
        // Other failures, such as an OverflowException from a value getter, are wrapped with the
        // reader's current position. That is the lookahead character, which lies past the token
        // whose value failed.
        throw new ParseException(Line, Column, ex);
      }
    }

    /// <summary>
    /// Reads "UnitDiagType = n" and then X_ entries until EndUnitDiagType. The loop test looks at
    /// the text of any token kind. At the end of input Expect(Identifier) throws, so a missing end
    /// marker raises a ParseException instead of looping.
    /// </summary>
    private GsdModel.UnitDiagType ReadUnitDiagType()
    {
      var result = new GsdModel.UnitDiagType();

      result.Index = ReadNumberAssignment().ByteValue;

      result.UnitDiagAreas = new List<GsdModel.XUnitDiagArea>();
      result.UnitDiagBits = new List<GsdModel.XUnitDiagBit>();
      result.UnitDiagNotBits = new List<GsdModel.XUnitDiagNotBit>();

      while (LookAheadToken.StringValue.ToLowerInvariant() != "endunitdiagtype")
      {
        var keyword = Expect(TokenType.Identifier);
        switch (keyword.StringValue.ToLowerInvariant())
        {
          case "x_unit_diag_area":
            result.UnitDiagAreas.Add(ReadXUnitDiagArea());
            break;
          case "x_unit_diag_bit":
            result.UnitDiagBits.Add(ReadXUnitDiagBit());
            break;
          case "x_unit_diag_not_bit":
            result.UnitDiagNotBits.Add(ReadXUnitDiagNotBit());
            break;
          default:
            Console.WriteLine("Line {0}, column {1}: Unknown key word: {2}", keyword.Line, keyword.Column, keyword.StringValue);
            SkipLine();
            break;
        }
      }

      Expect("endunitdiagtype");
      Expect(TokenType.LineBreak);
      return result;
    }

    /// <summary>
    /// Reads "= list" and its line break, then X_Value and X_Value_Help entries until
    /// X_Unit_Diag_Area_End, compared without regard to case.
    /// </summary>
    private GsdModel.XUnitDiagArea ReadXUnitDiagArea()
    {
      var result = new GsdModel.XUnitDiagArea();

      Expect(TokenType.Assignment);
      ReadValueList<UInt16>(result.Values);
      Expect(TokenType.LineBreak);

      while (!LookAheadToken.StringValue.Equals("X_Unit_Diag_Area_End", StringComparison.InvariantCultureIgnoreCase))
      {
        var keyword = Expect(TokenType.Identifier);
        switch (keyword.StringValue.ToLowerInvariant())
        {
          case "x_value":
            result.Texts.Add(ReadIndexed<string>());
            break;
          case "x_value_help":
            result.HelpTexts.Add(ReadIndexed<string>());
            break;
          default:
            Console.WriteLine("Line {0}, column {1}: Unknown key word: {2}", keyword.Line, keyword.Column, keyword.StringValue);
            SkipLine();
            break;
        }
      }

      Expect("X_Unit_Diag_Area_End");
      Expect(TokenType.LineBreak);

      return result;
    }

    /// <summary>
    /// Reads "(n) = "text"", giving the bit number and its message.
    /// </summary>
    private GsdModel.XUnitDiagBit ReadXUnitDiagBit()
    {
      var result = new GsdModel.XUnitDiagBit();

      result.Value = ReadIndex();
      result.Text = ReadStringAssignment().StringValue;

      return result;
    }

    private GsdModel.XUnitDiagNotBit ReadXUnitDiagNotBit()
    {
      var result = new GsdModel.XUnitDiagNotBit();

      result.Value = ReadIndex();
      result.Text = ReadStringAssignment().StringValue;

      return result;
    }

    /// <summary>
    /// Starts after the SlotDefinition keyword and reads Slot lines until EndSlotDefinition.
    /// </summary>
    private GsdModel.SlotDefinition ReadSlots()
    {
      Expect(TokenType.LineBreak);

      var result = new GsdModel.SlotDefinition();

      while (true)
      {
        var keyword = Expect(TokenType.Identifier);

        switch (keyword.StringValue.ToLowerInvariant())
        {
          case "slot":
            result.Slots.Add(ReadSlot());
            break;
          case "endslotdefinition":
            Expect(TokenType.LineBreak);
            return result;
          default:
            Console.WriteLine("Line {0}, column {1}: Unknown key word: {2}", keyword.Line, keyword.Column, keyword.StringValue);

            // Tokens are read until a LineBreak is consumed or the end is reached. At the end, the
            // next Expect(Identifier) throws, so a missing EndSlotDefinition becomes a
            // ParseException.
            while (!Is(TokenType.LineBreak) && LookAheadToken.TokenType != TokenType.EndOfFile)
              Read();
            break;
        }
      }
    }

    /// <summary>
    /// Reads Slot(n) = "name" followed by the numeric list that ReadValueList takes, then the line
    /// break.
    /// </summary>
    private GsdModel.Slot ReadSlot()
    {
      GsdModel.Slot slot = new GsdModel.Slot();
      slot.SlotNumber = ReadIndex();
      Expect(TokenType.Assignment);
      slot.Name = Expect(TokenType.String).StringValue;
      ReadValueList<ushort>(slot.ModuleIndex);
      Expect(TokenType.LineBreak);
      return slot;
    }

    /// <summary>
    /// Reads Module = "name" followed by the configuration bytes. After that come an optional line
    /// holding only the module id, and keyword lines up to EndModule.
    /// </summary>
    private GsdModel.Module ReadModule()
    {
      GsdModel.Module module = new GsdModel.Module();

      Expect(TokenType.Assignment);
      module.Name = Expect(TokenType.String).StringValue;
      module.ModuleParameters = ReadByteArray();

      Token keyword = null;
      do
      {
        // A line holding only a number sets ModuleId. It is checked at the top of every pass,
        // before the next keyword is taken.
        if (LookAheadToken.TokenType == TokenType.Number || LookAheadToken.TokenType == TokenType.HexNumber)
        {
          module.ModuleId = ExpectNumber().UShortValue;
          module.ModuleIdSpecified = true;
          Expect(TokenType.LineBreak);
        }

        keyword = Expect(TokenType.Identifier);
        switch (keyword.StringValue.ToLowerInvariant())
        {
          case "preset":
            module.Preset = ReadBooleanAssignment();
            break; 
          case "f_io_structuredesccrc":
            module.FIoStructureDescCRC = ReadNumberAssignment().UIntValue;
            module.FIoStructureDescCRCSpecified = true;
            break; 
          case "f_ext_module_prm_data_len":
            module.FExternalModuleParameterDataLengthSpecified = true;
            module.FExternalModuleParameterDataLength = ReadNumberAssignment().UShortValue;
            break; 
          case "f_ext_user_prm_data_const":
            module.FExternalUserParameterDataConstants.Add(ReadIndexed<byte[]>());
            break;
          case "f_ext_user_prm_data_ref":
            module.FExternalUserParameterDataReferences.Add(ReadIndexed<UInt16>());
            break;
          case "f_paramdesccrc":
            module.FParamDescCRC = ReadNumberAssignment().UIntValue;
            module.FParamDescCRCSpecified = true;
            break;
          case "ext_module_prm_data_len":
            module.ParameterDataLengthSpecified = true;
            module.ParameterDataLength = ReadNumberAssignment().UShortValue;
            break; 
          case "ext_user_prm_data_const":
            module.ExternalUserParameterDataConstant.Add(ReadIndexed<byte[]>());
            break;
          case "ext_user_prm_data_ref":
            module.ExternalUserParameterDataReferences.Add(ReadIndexed<UInt16>());
            break;
          case "data_area_beg":
            module.DataArea = ReadDataArea();
            break;
          case "info_text":
            module.InfoText = ReadStringAssignment().StringValue;
            break;
          case "channel_diag_help":
            module.ChannelDiagHelps.Add(ReadIndexed<string>());
            break;
          case "channel_diag":
            module.ChannelDiags.Add(ReadIndexed<string>());
            break;
          case "subsys_module_dir_index":
            module.SubsysModuleDirIndex.Add(ReadIndexed<UInt16>());
            break;
          // EndModule also lands here. Read consumes one token, which for EndModule is its line
          // break, and then the loop condition stops. For other unknown keywords only the one
          // token after the keyword is dropped, and the rest of the line is handled from the top
          // of the loop.
          default:
            Read();
            break;
        }
      } while (keyword.StringValue.ToLowerInvariant() != "endmodule");

      return module;
    }

    /// <summary>
    /// The keys must appear in exactly this order, each on its own line. Any other order fails in
    /// Expect with the position of the unexpected token.
    /// </summary>
    private GsdModel.DataArea ReadDataArea()
    {
      GsdModel.DataArea result = new GsdModel.DataArea();
      Expect(TokenType.LineBreak);

      Expect("Area_Name");
      result.AreaName = ReadStringAssignment().StringValue;
      
      Expect("Related_CFG_Identifier");
      result.RelatedConfigIdentifier = ReadNumberAssignment().UShortValue;

      Expect("IO_Direction");
      result.IoDirection = ReadNumberAssignment().ByteValue;

      Expect("Length");
      result.Length = ReadNumberAssignment().UShortValue;

      Expect("Consistency");
      result.Consistency = ReadBooleanAssignment();

      Expect("Publisher_Allowed");
      result.PublisherAllowed = ReadBooleanAssignment();

      Expect("DP_Master_Allowed");
      result.DpMasterAllowed = ReadBooleanAssignment();

      // Zero or more Data_Type lines, each adding one byte in file order.
      while (Is("Data_Type"))
      {
        result.DataTypes.Add(ReadNumberAssignment().ByteValue);
      }

      Expect("Data_Area_End");
      Expect(TokenType.LineBreak);

      return result;
    }

    /// <summary>
    /// "Unit_Diag_Area = 16-23" gives From 16 and To 23. The tokens are Number, RangeIndicator and
    /// Number, because '-' ends a number.
    /// </summary>
    private GsdModel.UnitDiagArea ReadUnitDiagArea()
    {
      var result = new GsdModel.UnitDiagArea();

      Expect(TokenType.Assignment);
      result.From = ExpectNumber().UShortValue;
      Expect(TokenType.RangeIndicator);
      result.To = ExpectNumber().UShortValue;
      Expect(TokenType.LineBreak);

      bool isValue;
      while ((isValue = Is("value")) || Is("value_help")) // Workaround for bad implemented GSD file
      {
        if (isValue)
          result.Values.Add(ReadIndexed<string>());
        else
          ReadIndexed<string>();
      }
      
      ExpectEnd("unit_diag_area_end");
      return result;
    }

    /// <summary>
    /// Requires the closing keyword, in any case, and the line break after it.
    /// </summary>
    private void ExpectEnd(string name)
    {
      Expect(name);
      Expect(TokenType.LineBreak);
    }

    /// <summary>
    /// Reads "(n)" with n in decimal or hex, returning it as ulong; callers narrow it where needed.
    /// </summary>
    private ulong ReadIndex()
    {
      Expect(TokenType.OpenBracket);
      var result = ExpectNumber().ULongValue;
      Expect(TokenType.CloseBracket);
      return result;
    }

    /// <summary>
    /// Reads "= bytes" through the end of the line.
    /// </summary>
    private byte[] ReadByteArrayAssignment()
    {
      Expect(TokenType.Assignment);
      return ReadByteArray();
    }

    /// <summary>
    /// Reads comma-separated bytes, each decimal or hex from 0 to 255, ending with a line break. At
    /// least one number is required.
    /// </summary>
    private byte[] ReadByteArray()
    {
      using (var stream = new MemoryStream())
      {
        do
        {
          stream.WriteByte(ExpectNumber().ByteValue);
          // This checks the raw character just after the already scanned next token. For "2,\" at
          // a line end, the backslash is consumed, and SkipLine then drops the pending comma and
          // the line break. The first number on the next line is read directly, and commas
          // continue from there.
          if (LookAheadCharacter == '\\')
          {
            ReadCharacter();
            SkipLine();
            stream.WriteByte(ExpectNumber().ByteValue);
          }
        }
        while (Is(TokenType.Comma));
        
        // ToArray still returns the contents after Close on a MemoryStream.
        stream.Close();
        Expect(TokenType.LineBreak);
        return stream.ToArray();
      }
    }

    /// <summary>
    /// Reads "= "text"" and the line break, returning the String token so that callers can take its
    /// text.
    /// </summary>
    private Token ReadStringAssignment()
    {
      Expect(TokenType.Assignment);
      var result = Expect(TokenType.String);
      Expect(TokenType.LineBreak);
      return result;
    }

    /// <summary>
    /// Joins the number and identifier tokens after '=' with single spaces. "= 3 Foo" gives "3
    /// Foo", while "3@TC" stays one token. An empty value, or any other token kind, throws.
    /// </summary>
    private string ReadIdentifierAssignment()
    {
      Expect(TokenType.Assignment);
      var result = new StringBuilder();
      do
      {
        if (result.Length != 0)
          result.Append(' ');

        switch (LookAheadToken.TokenType)
        {
          case TokenType.Number:
          case TokenType.Identifier:
          case TokenType.HexNumber:
            result.Append(Read().StringValue);
            break;
          default:
            throw new ParseException(LookAheadToken, Resources.GsdParserIdentifierExpected);
        }
      }
      while (!Is(TokenType.LineBreak) && !Is(TokenType.EndOfFile));
      return result.ToString();
    }

    /// <summary>
    /// Returns the number token unconverted. The range check happens when the caller reads a typed
    /// getter.
    /// </summary>
    private Token ReadNumberAssignment()
    {
      Expect(TokenType.Assignment);
      var result = ExpectNumber();
      
      Expect(TokenType.LineBreak);

      return result;
    }

    /// <summary>
    /// Only 0 and 1 are accepted. 2 to 255 throw a ParseException here, while 256 or a negative
    /// value fail earlier with OverflowException in ByteValue.
    /// </summary>
    private bool ReadBooleanAssignment()
    {
      Expect(TokenType.Assignment);
      var token = ExpectNumber();
      Expect(TokenType.LineBreak);

      var result = token.ByteValue;
      if (result > 1)
        throw new ParseException(token, string.Format(Resources.GsdParserInvalidValueForBool, result));

      return result == 1;
    }

    /// <summary>
    /// Reads "= index "name"" first. Prm_Text_Ref may come before or after the single data-type
    /// line. Optional Changeable and Visible lines are skipped, in that order only, before
    /// EndExtUserPrmData.
    /// </summary>
    private GsdModel.ExternalUserParameterDataSet ReadExtUserPrmData()
    {
      var result = new GsdModel.ExternalUserParameterDataSet();

      Expect(TokenType.Assignment);
      result.Index = ExpectNumber().UShortValue;

      result.Name = Expect(TokenType.String).StringValue;
      Expect(TokenType.LineBreak);

      if (Is("prm_text_ref"))
      {
        result.PrimaryTextReference = ReadNumberAssignment().UShortValue;
        result.PrimaryTextReferenceSpecified = true;
      }

      var keyword = Expect(TokenType.Identifier);
      switch (keyword.StringValue.ToLowerInvariant())
      {
        // "BitArea(0-3) 1 0-3" gives FromBit 0, ToBit 3, default 1 and allowed values 0 to 3.
        case "bitarea":
          {
            result.BitArea = new GsdModel.BitArea();
            Expect(TokenType.OpenBracket);
            result.BitArea.FromBit = ExpectNumber().ByteValue;
            Expect(TokenType.RangeIndicator);
            result.BitArea.ToBit = ExpectNumber().ByteValue;
            Expect(TokenType.CloseBracket);
            ReadValueList(result.BitArea);
            Expect(TokenType.LineBreak);
            break;
          }
        case "bit":
          {
            result.Bit = new GsdModel.Bit();
            result.Bit.Index = (byte)ReadIndex();
            ReadValueList(result.Bit);
            Expect(TokenType.LineBreak);
            break;
          }
        case "signed8":
          result.Signed8 = new GsdModel.Signed8();
          ReadValueList(result.Signed8);
          Expect(TokenType.LineBreak);
          break;
        case "unsigned8":
          result.Unsigned8 = new GsdModel.Unsigned8();
          ReadValueList(result.Unsigned8);
          Expect(TokenType.LineBreak);
          break;
        case "signed16":
          result.Signed16 = new GsdModel.Signed16();
          ReadValueList(result.Signed16);
          Expect(TokenType.LineBreak);
          break;
        case "unsigned16":
          result.Unsigned16 = new GsdModel.Unsigned16();
          ReadValueList(result.Unsigned16);
          Expect(TokenType.LineBreak);
          break;
        case "signed32":
          result.Signed32 = new GsdModel.Signed32();
          ReadValueList(result.Signed32);
          Expect(TokenType.LineBreak);
          break;
        case "unsigned32":
          result.Unsigned32 = new GsdModel.Unsigned32();
          ReadValueList(result.Unsigned32);
          Expect(TokenType.LineBreak);
          break;
        default:
          // The error points at the token after the unknown type keyword, not at the keyword
          // itself.
          throw new ParseException(LookAheadToken, Resources.GsdParserDataTypeDefinitionExpected);
      }

      if (Is("prm_text_ref"))
      {
        result.PrimaryTextReference = ReadNumberAssignment().UShortValue;
        result.PrimaryTextReferenceSpecified = true;
      }

      // The whole line is discarded, whatever value it holds.
      if (Is("Changeable"))
        SkipLine();

      if (Is("Visible"))
        SkipLine();

      ExpectEnd("endextuserprmdata");
      return result;
    }

    /// <summary>
    /// Reads the default value and, if more follows before the line break, the list of allowed
    /// values. "1 0-3,7" gives default 1 and the ranges 0 to 3 and 7 to 7.
    /// </summary>
    private void ReadValueList<T>(GsdModel.Value<T> result) where T : IComparable, IComparable<T>, IConvertible
    {
      Token t = null;
      try
      {
        t = ExpectNumber();
        result.DefaultValue = (T)t.Value(typeof(T));

        if (LookAheadToken.TokenType != TokenType.LineBreak)
          ReadValueList<T>(result.Values);
      }
      catch (FormatException ex)
      {
        // t is set only after ExpectNumber succeeds, and its failures are ParseExceptions, which
        // are not caught here. An OverflowException passes through to ReadGsd.
        throw new ParseException(t.Line, t.Column, ex);
      }
    }

    /// <summary>
    /// Reads one or more comma-separated values or ranges, converting each through Token.Value. The
    /// list must contain at least one number.
    /// </summary>
    private void ReadValueList<T>(List<GsdModel.ValueRange<T>> result) where T : IComparable, IComparable<T>, IConvertible
    {
      do
      {
        var valueRange = new GsdModel.ValueRange<T>();
        valueRange.From = (T)ExpectNumber().Value(typeof(T));
        if (Is(TokenType.RangeIndicator))
        {
          var to = ExpectNumber();
          valueRange.To = (T)to.Value(typeof(T));
        }
        else
          valueRange.To = valueRange.From;

        result.Add(valueRange);
      } while (Is(TokenType.Comma));
    }

    /// <summary>
    /// Reads "PrmText = n", then Text(i) lines in any number, until EndPrmText.
    /// </summary>
    private GsdModel.ParameterText ReadPrmText()
    {
      var result = new GsdModel.ParameterText();
      result.Index = ReadNumberAssignment().UShortValue;
      while (Is("text"))
      {
        result.Texts.Add(ReadIndexed<string>());
      }
      ExpectEnd("endprmtext");

      return result;
    }

    /// <summary>
    /// Takes a hex number as it is. Anything else must be a decimal Number, or a ParseException
    /// names Number as expected.
    /// </summary>
    private Token ExpectNumber()
    {
      if (LookAheadToken.TokenType == TokenType.HexNumber)
        return Read();
      return Expect(TokenType.Number);
    }

    /// <summary>
    /// Compares keywords without regard to case and consumes the token only on a match, so callers
    /// can probe optional keys.
    /// </summary>
    private bool Is(string name)
    {
      name = name.ToLowerInvariant();
      var result = LookAheadToken.TokenType == TokenType.Identifier && LookAheadToken.StringValue.ToLowerInvariant() == name;
      if (result)
        Read();
      return result;
    }

    /// <summary>
    /// Consumes the token only on a match.
    /// </summary>
    private bool Is(TokenType type)
    {
      var result = LookAheadToken.TokenType == type;
      if (result)
        Read();
      return result;
    }
  }

}
