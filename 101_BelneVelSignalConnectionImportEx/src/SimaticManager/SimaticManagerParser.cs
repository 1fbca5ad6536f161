/*
 * Reads a text export file into a SimaticManagerProject in one pass, entirely inside the
 * constructor. ReadToken and its helpers turn characters into tokens and record the row and column
 * of each one, but keep only one current token. The Parse methods walk the file by recursive
 * descent, using IsToken to check the current token and ExpectToken to advance and then check.
 * Values are copied onto model objects by SetProperty through reflection, which silently skips
 * names that have no matching property. Each Parse method leaves the token after its section
 * current, and the top-level dispatch loop depends on that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BelneVel.SignalConnection.ImportExportWizards.SimaticManager.Parameters;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    /// <summary>
    /// An instance is single-use: the constructor does all the work, and the result is read from
    /// ParseResult afterwards. No method parses a second file with the same instance.
    /// </summary>
    public class SimaticManagerParser
    {
        /// <summary>
        /// Opened by the constructor. Every character the lexer sees passes through ReadCharacter
        /// or PeekCharacter on this reader.
        /// </summary>
        readonly StreamReader streamReader;
        
        /// <summary>
        /// One-based line number of the next character to be read. Only ReadCharacter changes it,
        /// when it consumes a '\n'.
        /// </summary>
        int CurrentRowIndex
        {
            get;
            set;
        }

        /// <summary>
        /// One-based column of the next character. It goes back to 1 after each '\n', and a tab or
        /// '\r' counts as one column like any other character.
        /// </summary>
        int CurrentColumnIndex
        {
            get;
            set;
        }

        /// <summary>
        /// The parser's only lookahead. ReadToken overwrites it and PeekToken returns it, so every
        /// decision is made on this single token and nothing can look two tokens ahead.
        /// </summary>
        Token CurrentToken
        {
            get;
            set;
        }

        /// <summary>
        /// Replaced by a new SimaticManagerProject at the start of Parse and then filled section by
        /// section. Only the parser can assign it.
        /// </summary>
        internal SimaticManagerProject ParseResult
        {
            get;
            private set;
        }

        public SimaticManagerParser(string path)
        {
            // Positions start at 1, so a token at the very start of the file is reported at row 1,
            // column 1.
            CurrentColumnIndex = 1;
            CurrentRowIndex = 1;
            streamReader = new StreamReader(path);
            // Primes CurrentToken before Parse runs. The dispatch loop and each Parse method can
            // therefore begin by inspecting the current token with PeekToken or IsToken instead of
            // reading first.
            ReadToken();
            Parse();
            streamReader.Close();
        }

        char ReadCharacter()
        {
            ushort character;
            // Read returns an int, and at end of stream its -1 becomes 65535 through this cast.
            // Callers test EndOfStream before they depend on the character.
            character = (ushort)streamReader.Read();

            //Newline character
            if (character == 10)
            {
                // Only '\n' starts a new row. In files with CRLF line ends, the '\r' first
                // advances the column once and the '\n' then resets it, so row numbers come out
                // right for both line-ending styles.
                CurrentRowIndex++;
                CurrentColumnIndex = 1;
                return (char)character;
            }

            CurrentColumnIndex++;
            return (char)character;
        }

        char PeekCharacter()
        {
            return (char)streamReader.Peek();
        }

        /// <summary>
        /// Consumes one token, stores it in CurrentToken and returns it. The result has one of four
        /// shapes: end of file, quoted string, lone comma, or bare word. A bare word is then
        /// classified as keyword, number or identifier.
        /// </summary>
        Token ReadToken()
        {
            // Skipping first keeps leading blanks and '#' comment lines out of the token text. It
            // also makes the position captured next point at the token's own first character.
            RemoveWhitespacesCommentsNewLines();

            int tokenRow = CurrentRowIndex;
            int tokenCol = CurrentColumnIndex;
            StringBuilder tokenValueBuilder = new StringBuilder();
            TokenType tokenType = TokenType.Unknown;

            //End of file
            if (streamReader.EndOfStream)
            {
                // The value is empty. Parse's loop stops on this token type. Later calls keep
                // returning EndOfFile, so an ExpectToken at the end of the file fails with a type
                // mismatch in the message.
                CurrentToken = new Token(tokenRow, tokenCol, TokenType.EndOfFile, string.Empty);
                return CurrentToken;
            }

            // For quoted strings the opening quote is dropped and everything up to the closing
            // quote is kept as it is, including spaces, commas and '#'. A doubled quote stands for
            // one quote: for "a""b" the first inner quote is consumed, the peek sees the second,
            // that one is appended, and the value is a"b.
            if (PeekCharacter() == '"')
            {
                tokenType = TokenType.String;
                ReadCharacter();

                // If the file ends before a closing quote, the loop simply stops and the text
                // collected so far becomes the string value.
                while (!streamReader.EndOfStream)
                {
                    if (PeekCharacter() == '"')
                    {
                        ReadCharacter();

                        // A quote followed by anything other than a second quote closes the
                        // string. The following character stays in the stream for the next token.
                        if (PeekCharacter() != '"')
                        {
                            break;
                        }
                        tokenValueBuilder.Append(ReadCharacter());
                    }
                    else
                    {
                        tokenValueBuilder.Append(ReadCharacter());
                    }
                }
            }
            else
            {
                // A bare word ends at a space, CR, LF or the end of the stream. A tab does not end
                // it and becomes part of the word. For input X, the word X is returned and the
                // comma is left for the next call.
                while (PeekCharacter() != ' ' && PeekCharacter() != '\r' && PeekCharacter() != '\n' && !streamReader.EndOfStream)
                {
                    if (PeekCharacter() == ',' && tokenValueBuilder.Length == 0)
                    {
                        // A comma becomes a token only when it is the first character, so a Comma
                        // token's value is always ",".
                        tokenValueBuilder.Append(ReadCharacter());
                        tokenType = TokenType.Comma;
                        break;
                    }

                    if (PeekCharacter() == ',')
                    {
                        // A comma after text ends the word without being consumed.
                        break;
                    }

                    tokenValueBuilder.Append(ReadCharacter());
                }
            }

            // Whitespace was skipped and end of stream was handled above, so a bare word has at
            // least one character here. IsNumber relies on that when it indexes value[0].
            string parsed = tokenValueBuilder.ToString();

            // Only bare words are classified here; String and Comma tokens already have their
            // type. A quoted "BEGIN" therefore stays a String and never becomes a keyword.
            if (tokenType == TokenType.Unknown)
            {
                if (IsKeyword(parsed))
                {
                    // This works because each entry of Keywords has a TokenType member with the
                    // same name. A keyword added to the list without a matching enum member would
                    // make Enum.Parse throw here.
                    tokenType = (TokenType)Enum.Parse(typeof(TokenType), parsed);
                }
                else
                {
                    // The choice rests on the first character alone, so "0x0010", "-", "+A" and
                    // "12abc" all become Number tokens. Their text is converted only later, by
                    // SetProperty or int.Parse.
                    if (IsNumber(parsed))
                        tokenType = TokenType.Number;
                    else
                        tokenType = TokenType.Identifier;
                }
            }

            CurrentToken = new Token(tokenRow, tokenCol, tokenType, parsed);
            return CurrentToken;
        }

        Token PeekToken()
        {
            // Reads nothing; it returns the token that the last ReadToken produced.
            return CurrentToken;
        }

        /// <summary>
        /// Skips blanks and '#' comments. A '#' starts a comment only where a token could begin;
        /// inside a quoted string or after the first character of a bare word it is ordinary text.
        /// </summary>
        void RemoveWhitespacesCommentsNewLines()
        {
            while (PeekCharacter() == ' ' || PeekCharacter() == '\t' || PeekCharacter() == '\r' || PeekCharacter() == '\n')
            {
                ReadCharacter();
            }

            if (PeekCharacter() == '#')
            {
                // The body is empty because the condition does the work: it reads characters up to
                // and including the '\n', or until the stream ends.
                do
                {
                } while (!streamReader.EndOfStream && ReadCharacter() != '\n');
                // Recurses to skip the blank lines and further comment lines that follow. Each
                // consecutive comment line adds one level of recursion.
                RemoveWhitespacesCommentsNewLines();
            }
        }

        static bool IsKeyword(string value)
        {
            // Exact, case-sensitive match, so "begin" becomes an Identifier, not the BEGIN
            // keyword.
            return Keywords.Contains(value);
        }

        static bool IsNumber(string value)
        {
            // Checks only the first character: a digit, '-' or '+' makes the word a Number.
            // ReadToken never passes an empty string here.
            switch (value[0])
            {
                case '0':
                    return true;

                case '1':
                    return true;

                case '2':
                    return true;

                case '3':
                    return true;

                case '4':
                    return true;

                case '5':
                    return true;

                case '6':
                    return true;

                case '7':
                    return true;

                case '8':
                    return true;

                case '9':
                    return true;

                case '-':
                    return true;

                case '+':
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each top-level section starts with a keyword. The matching method consumes the whole
        /// section and leaves the next token current, so the switch always sees the start of the
        /// next section.
        /// </summary>
        void Parse()
        {
            ParseResult = new SimaticManagerProject();

            // Any other token at this level throws, including a stray identifier or END. A
            // repeated STATION or IRT_DOMAIN replaces the earlier one, while subnets, racks and
            // subsystems accumulate in file order.
            while (PeekToken().Type != TokenType.EndOfFile)
            {
                switch (PeekToken().Type)
                {
                    case TokenType.FILEVERSION:
                        ParseFileversion();
                        break;
                    case TokenType.STATION:
                        ParseStation();
                        break;
                    case TokenType.SUBNET:
                        ParseSubnet();
                        break;
                    case TokenType.RACK:
                        ParseRack();
                        break;
                    case TokenType.IOSUBSYSTEM:
                        ParseIoSubsystem();
                        break;
                    case TokenType.DPSUBSYSTEM:
                        ParseDpSubsystem();
                        break;
                    case TokenType.IRT_DOMAIN:
                        ParseIrtSubsystem();
                        break;
                    default:
                        throw new SimaticManagerParserException("Unexpected token.");
                }
            }
        }

        void ParseFileversion()
        {
            // Arguments are evaluated left to right. IsToken therefore yields the keyword text
            // "FILEVERSION" as the property name before ExpectToken moves on to the quoted value.
            // The value is stored only if SimaticManagerProject has a property with exactly that
            // name.
            SetProperty(ParseResult, IsToken(TokenType.FILEVERSION).Value, ExpectToken(TokenType.String).Value);
            // Steps past the value so that the dispatch loop sees the next section's keyword.
            ReadToken();
        }

        /// <summary>
        /// Expects STATION, an identifier stored as STATION_TYPE, a comma, a quoted name stored as
        /// STATION_NAME, and BEGIN. Attribute lines of the form identifier plus quoted string
        /// follow, up to END.
        /// </summary>
        void ParseStation()
        {
            IsToken(TokenType.STATION);
            Station station = new Station();

            SetProperty(station, "STATION_TYPE", ExpectToken(TokenType.Identifier).Value);
            ExpectToken(TokenType.Comma);
            SetProperty(station, "STATION_NAME", ExpectToken(TokenType.String).Value);
            ExpectToken(TokenType.BEGIN);

            // Each pass reads the next token. An identifier starts another attribute: its text is
            // the property name and the quoted string after it is the value. The first token that
            // is not an identifier ends the list. Attributes with no matching Station property are
            // dropped by SetProperty.
            while (ReadToken().Type == TokenType.Identifier)
            {
                SetProperty(station, PeekToken().Value, ExpectToken(TokenType.String).Value);
            }

            // Any token other than END here throws, with the offending token in the message; a
            // number used as an attribute name is one example.
            IsToken(TokenType.END);
            ReadToken();
            // Only one station is kept; a later STATION section replaces this one.
            ParseResult.Station = station;
        }

        /// <summary>
        /// Same shape as a station, with SUBNET_TYPE and SUBNET_NAME. The result is appended to a
        /// list, so several subnets are kept in file order.
        /// </summary>
        void ParseSubnet()
        {
            IsToken(TokenType.SUBNET);
            Subnet subnet = new Subnet();

            SetProperty(subnet, "SUBNET_TYPE", ExpectToken(TokenType.Identifier).Value);
            ExpectToken(TokenType.Comma);
            SetProperty(subnet, "SUBNET_NAME", ExpectToken(TokenType.String).Value);
            ExpectToken(TokenType.BEGIN);

            while (ReadToken().Type == TokenType.Identifier)
            {
                SetProperty(subnet, PeekToken().Value, ExpectToken(TokenType.String).Value);
            }

            IsToken(TokenType.END);
            ReadToken();
            ParseResult.Subnets.Add(subnet);
        }

        /// <summary>
        /// The header is a number and a comma followed by one of two forms. The module form has one
        /// to three "identifier number," pairs, a product code string, an optional version string,
        /// a comma and a product type string. The name form is a single quoted name. Optional
        /// AUTOCREATED and MASTER clauses follow, then BEGIN, body items and END.
        /// </summary>
        void ParseIoSubsystem()
        {
            //IOSUBSYSTEM GSD_SIEMENS_DP_GE_COMM 2, "", GEA
            //IOSUBSYSTEM 4, GSD_SIEMENS_DP "SIEMENS_AG 0x0934", "SIEMENS AG\208IM 151-7 NET\207PN/DP CPU 1516PRO-2\203V2.7", "CPU 1516PRO-2 PN/DP"
            //IOSUBSYSTEM 5, GSD_SIEMENS_DP_GSDML "GSDML-V2.25-Siemens-ET200SP-20221030.xml", "ET200SP", "V2.3"
            //IOSUBSYSTEM 1, DRVSYSPROFINETCONTROLLER_INTERNAL, "ProfinetIntern"
            IsToken(TokenType.IOSUBSYSTEM);
            // Filled while the header and body are read. It is added to ParseResult only after END
            // has been accepted.
            IoSubsystem ioSubsystem = new IoSubsystem();

            // The keyword itself serves as the property name, so the leading number lands in a
            // property called IOSUBSYSTEM if IoSubsystem defines one.
            SetProperty(ioSubsystem, IsToken(TokenType.IOSUBSYSTEM).Value, ExpectToken(TokenType.Number).Value);
            ExpectToken(TokenType.Comma);

            // The token after the first comma selects the header form. An identifier leads to the
            // module form; anything else leads to the name form, where it must be a string.
            if (ReadToken().Type == TokenType.Identifier)
            {
                // The identifier's text becomes the property name and the number after it the
                // value. For example, "X 3," sets property X from "3", converted by SetProperty
                // according to X's type.
                SetProperty(ioSubsystem, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                ReadToken();

                // The second and third pairs are optional, and each one must end with a comma.
                if (PeekToken().Type == TokenType.Identifier)
                {
                    SetProperty(ioSubsystem, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                    ExpectToken(TokenType.Comma);
                    ReadToken();
                }

                if (PeekToken().Type == TokenType.Identifier)
                {
                    SetProperty(ioSubsystem, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                    ExpectToken(TokenType.Comma);
                    ReadToken();
                }

                // The current token must be the quoted product code.
                SetProperty(ioSubsystem, "PRODUCT_CODE", IsToken(TokenType.String).Value);
                ReadToken();

                // After the code comes either a comma directly (no version) or a version string
                // followed by a comma; any other token throws. Both paths leave the comma current,
                // so the ExpectToken below reads the product type string.
                if (PeekToken().Type != TokenType.Comma)
                {
                    if (PeekToken().Type == TokenType.String)
                    {
                        SetProperty(ioSubsystem, "PRODUCT_VERSION", IsToken(TokenType.String).Value);
                        ExpectToken(TokenType.Comma);
                    }
                    else
                    {
                        throw new SimaticManagerParserException("Unexpected token.");
                    }
                }

                // The product type is mandatory in the module form.
                SetProperty(ioSubsystem, "PRODUCT_TYPE", ExpectToken(TokenType.String).Value);
            }
            else
            {
                // In the name form, the token after the first comma must be a quoted string.
                SetProperty(ioSubsystem, "IOSUBSYSTEM_NAME", IsToken(TokenType.String).Value);
            }

            // Steps past the last header token so that the optional clauses can be tested on the
            // current token.
            ReadToken();

            // AUTOCREATED carries no value in the file. "1" is stored instead, and SetProperty
            // turns it into true for a Boolean property.
            if (PeekToken().Type == TokenType.AUTOCREATED)
            {
                SetProperty(ioSubsystem, "AUTOCREATED", "1");
                ReadToken();
            }

            // The MASTER clause is: MASTER DPSUBSYSTEM number, "name", identifier number. The
            // keyword text DPSUBSYSTEM is the property name for the first number, the string
            // becomes MASTER_NAME, and the final pair is stored under the identifier's name.
            // AUTOCREATED is tested first, so it must come before MASTER when both appear.
            if (PeekToken().Type == TokenType.MASTER)
            {
                SetProperty(ioSubsystem, ExpectToken(TokenType.DPSUBSYSTEM).Value, ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                SetProperty(ioSubsystem, "MASTER_NAME", ExpectToken(TokenType.String).Value);
                ExpectToken(TokenType.Comma);
                SetProperty(ioSubsystem, ExpectToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                ReadToken();
            }

            // BEGIN must be current whichever optional clauses were present.
            IsToken(TokenType.BEGIN);
            ReadToken();

            // Each branch consumes one body item and leaves the first token of the next item
            // current. The first token that matches no branch ends the body.
            while (true)
            {
                if (PeekToken().Type == TokenType.Identifier)
                {
                    // Same identifier-plus-string attribute form as in the header. ExpectToken
                    // supplies the value, and ReadToken then moves to the next item.
                    SetProperty(ioSubsystem, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.String).Value);
                    ReadToken();
                }
                else if (PeekToken().Type == TokenType.SYMBOL)
                {
                    // Reads a SYMBOL line of the form: SYMBOL identifier, number, "text", "text".
                    // The four values go into P1 to P4 of a new Symbol in that order, and it is
                    // appended to Symbols.
                    ReadToken();
                    Symbol symbol = new Symbol();
                    SetProperty(symbol, "P1", IsToken(TokenType.Identifier).Value);
                    ExpectToken(TokenType.Comma);
                    SetProperty(symbol, "P2", ExpectToken(TokenType.Number).Value);
                    ExpectToken(TokenType.Comma);
                    SetProperty(symbol, "P3", ExpectToken(TokenType.String).Value);
                    ExpectToken(TokenType.Comma);
                    SetProperty(symbol, "P4", ExpectToken(TokenType.String).Value);
                    ioSubsystem.Symbols.Add(symbol);
                    ReadToken();
                }
                else if (PeekToken().Type == TokenType.REDUNDANCY)
                {
                    // REDUNDANCY is accepted only as an empty BEGIN END pair, and nothing is
                    // stored. Any content between the two makes ExpectToken throw.
                    ExpectToken(TokenType.BEGIN);
                    ExpectToken(TokenType.END);
                    ReadToken();
                }
                else if (PeekToken().Type == TokenType.LOCAL_IN_ADDRESSES)
                {
                    // The address and parameter helpers read up to the first token that is not
                    // theirs and leave it current. After they return, the loop examines that token
                    // again without calling ReadToken.
                    ParseIoSubsystemLocalInAddresses(ioSubsystem);
                }
                else if (PeekToken().Type == TokenType.LOCAL_OUT_ADDRESSES)
                {
                    ParseIoSubsystemLocalOutAddresses(ioSubsystem);
                }
                else if (PeekToken().Type == TokenType.PARAMETER)
                {
                    ParseIoSubsystemParameter(ioSubsystem);
                }
                else
                {
                    break;
                }
            }

            // The token that ended the body must be END. If it is not, the token is written to the
            // console before the exception is thrown.
            if (PeekToken().Type != TokenType.END)
            {
                Console.WriteLine(PeekToken().ToString());
                throw new SimaticManagerParserException("Unexpected token.");
            }

            IsToken(TokenType.END);
            ReadToken();
            // Reached only after END is accepted, so a subsystem is never added half-read.
            ParseResult.IoSubsystems.Add(ioSubsystem);
        }

        /// <summary>
        /// Reads the ADDRESS lines that follow LOCAL_IN_ADDRESSES. Each line holds six
        /// comma-separated numbers, which become A1 to A6. For example, "ADDRESS 0, 0, 1, 0, 2, 0"
        /// gives A3 = 1 and A5 = 2, with the rest 0.
        /// </summary>
        void ParseIoSubsystemLocalInAddresses(IoSubsystem ioSubsystem)
        {
            IsToken(TokenType.LOCAL_IN_ADDRESSES);

            while (true)
            {
                // On the first pass this moves past the LOCAL_IN_ADDRESSES keyword; on later
                // passes it moves past the previous line's A6.
                ReadToken();

                // ADDRESS is not in Keywords, so it arrives as an Identifier and is matched by its
                // text. The first token that is not such an identifier ends the list and stays
                // current for the caller.
                if (PeekToken().Type != TokenType.Identifier || PeekToken().Value != "ADDRESS")
                {
                    break;
                }

                // int.Parse with the default style accepts decimal digits with an optional sign. A
                // value outside the Int32 range throws OverflowException here, not
                // SimaticManagerParserException.
                Address address = new Address
                {
                    A1 = int.Parse(ExpectToken(TokenType.Number).Value)
                };
                ExpectToken(TokenType.Comma);
                address.A2 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A3 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A4 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A5 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A6 = int.Parse(ExpectToken(TokenType.Number).Value);
                ioSubsystem.InAddresses.Add(address);
            }
        }

        /// <summary>
        /// Same grammar as the input list, but the entries go to OutAddresses.
        /// </summary>
        void ParseIoSubsystemLocalOutAddresses(IoSubsystem ioSubsystem)
        {
            IsToken(TokenType.LOCAL_OUT_ADDRESSES);

            while (true)
            {
                ReadToken();

                if (PeekToken().Type != TokenType.Identifier || PeekToken().Value != "ADDRESS")
                {
                    break;
                }

                Address address = new Address
                {
                    A1 = int.Parse(ExpectToken(TokenType.Number).Value)
                };
                ExpectToken(TokenType.Comma);
                address.A2 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A3 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A4 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A5 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A6 = int.Parse(ExpectToken(TokenType.Number).Value);
                ioSubsystem.OutAddresses.Add(address);
            }
        }

        /// <summary>
        /// A PARAMETER block has three entry forms. Identifier, "value" sets a property on
        /// Parameters. Identifier, identifier, number, "text" builds a typed entry chosen by the
        /// first identifier. "key", "value" is passed to Parameters.Add. The block ends at the
        /// first token that is neither an identifier nor a string.
        /// </summary>
        void ParseIoSubsystemParameter(IoSubsystem ioSubsystem)
        {
            IsToken(TokenType.PARAMETER);


            while (true)
            {
                ReadToken();

                if (PeekToken().Type != TokenType.Identifier && PeekToken().Type != TokenType.String)
                {
                    break;
                }

                // For an identifier key, the token after the comma decides between a scalar string
                // value and a three-part entry.
                if (PeekToken().Type == TokenType.Identifier)
                {
                    string id = IsToken(TokenType.Identifier).Value;
                    ExpectToken(TokenType.Comma);
                    ReadToken();

                    if (PeekToken().Type == TokenType.String)
                    {
                        string value = IsToken(TokenType.String).Value;
                        // Goes through reflection, so names with no matching property on
                        // Parameters are silently dropped.
                        SetProperty(ioSubsystem.Parameters, id, value);
                    }
                    else
                    {
                        // The id selects the entry class and the list it joins. P1 comes from the
                        // identifier already current, then a number for P2 and a string for P3. An
                        // id not listed here throws, so each new three-part parameter needs its
                        // own case.
                        switch (id)
                        {
                            case "WIRE_BREAK":
                                WireBreak wirebreak = new WireBreak();
                                SetProperty(wirebreak, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(wirebreak, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(wirebreak, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.WireBreak.Add(wirebreak);
                                break;
                            case "SMOOTHING":
                                Smoothing smoothing = new Smoothing();
                                SetProperty(smoothing, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(smoothing, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(smoothing, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.Smoothing.Add(smoothing);
                                break;
                            case "AI_TYPE":
                                AIType aitype = new AIType();
                                SetProperty(aitype, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aitype, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aitype, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.AIType.Add(aitype);
                                break;
                            case "AO_RANGE":
                                AORange aorange = new AORange();
                                SetProperty(aorange, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aorange, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aorange, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.AORange.Add(aorange);
                                break;
                            case "COMPARISON_LOCATION":
                                ComparsionLocation comparsionLocation = new ComparsionLocation();
                                SetProperty(comparsionLocation, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(comparsionLocation, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(comparsionLocation, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.ComparsionLocation.Add(comparsionLocation);
                                break;
                            case "SUBSTITUTE_VALUE":
                                SubstituteValue substitutevalue = new SubstituteValue();
                                SetProperty(substitutevalue, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(substitutevalue, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(substitutevalue, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.SubstituteValue.Add(substitutevalue);
                                break;
                            case "SHORT_CIRCUIT_TO_GROUND":
                                ShortCircuitToGround shortcircuittoground = new ShortCircuitToGround();
                                SetProperty(shortcircuittoground, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(shortcircuittoground, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(shortcircuittoground, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.ShortCircuitToGround.Add(shortcircuittoground);
                                break;
                            case "RISING_EDGE":
                                RisingEdge risingedge = new RisingEdge();
                                SetProperty(risingedge, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(risingedge, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(risingedge, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.RisingEdge.Add(risingedge);
                                break;
                            // The F_CHANNEL_ cases exist only in this IO switch. The DP switch
                            // instead accepts GROUP_DIAGNOSIS, REACTION_TO_CPU_STOP and AO_TYPE,
                            // and the rack parameter method has no three-part form at all.
                            case "F_CHANNEL_ENABLE_WIRE_BREAK":
                                ChannelEnableWireBreak fchannelenablewirebreak = new ChannelEnableWireBreak();
                                SetProperty(fchannelenablewirebreak, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(fchannelenablewirebreak, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(fchannelenablewirebreak, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.ChannelEnableWireBreak.Add(fchannelenablewirebreak);
                                break;
                            case "F_CHANNEL_ENABLE_ACTIV":
                                ChannelEnableActive fchannelenableactive = new ChannelEnableActive();
                                SetProperty(fchannelenableactive, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(fchannelenableactive, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(fchannelenableactive, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.ChannelEnableActive.Add(fchannelenableactive);
                                break;
                            case "F_CHANNEL_READ_BACK_TIME":
                                ChannelReadBackTime fchannelreadbacktime = new ChannelReadBackTime();
                                SetProperty(fchannelreadbacktime, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(fchannelreadbacktime, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(fchannelreadbacktime, "P3", ExpectToken(TokenType.String).Value);
                                ioSubsystem.Parameters.ChannelReadBackTime.Add(fchannelreadbacktime);
                                break;
                            default:
                                throw new SimaticManagerParserException("Unexpected token.");
                        }
                    }
                }
                else
                {
                    // Both key and value are quoted strings. They are stored through
                    // Parameters.Add rather than reflection, so the key needs no matching
                    // property.
                    string id = IsToken(TokenType.String).Value;
                    ExpectToken(TokenType.Comma);
                    string value = ExpectToken(TokenType.String).Value;
                    ioSubsystem.Parameters.Add(id, value);
                }
            }
        }

        /// <summary>
        /// Expects IRT_DOMAIN and two quoted strings in a row with no comma between them, then
        /// BEGIN, attribute lines and END. Only one domain is kept; a later section replaces it.
        /// </summary>
        void ParseIrtSubsystem()
        {
            IsToken(TokenType.IRT_DOMAIN);
            IrtDomain irt = new IrtDomain();

            // The first string is stored as SUBNET_NAME and the second as IRT_DOMAIN_NAME.
            SetProperty(irt, "SUBNET_NAME", ExpectToken(TokenType.String).Value);
            SetProperty(irt, "IRT_DOMAIN_NAME", ExpectToken(TokenType.String).Value);
            ExpectToken(TokenType.BEGIN);

            while (ReadToken().Type == TokenType.Identifier)
            {
                SetProperty(irt, PeekToken().Value, ExpectToken(TokenType.String).Value);
            }

            IsToken(TokenType.END);
            ReadToken();
            ParseResult.IrtDomain = irt;
        }

        /// <summary>
        /// The header is a number and a comma, zero to two "identifier number," pairs, and a
        /// product code string. Then come an optional comma or a version string plus comma, an
        /// optional type string, and optional AUTOCREATED. BEGIN, the body and END follow. Unlike
        /// racks and IO modules, the product type may be missing, and there is no MASTER clause.
        /// </summary>
        void ParseDpSubsystem()
        {
            //"DPSUBSYSTEM 2, DP_DRIVE, 0x0010, PROFIBUS "PROFIBUS_1", DRP_PROFIBUS_NETWORK0001", ""

            IsToken(TokenType.DPSUBSYSTEM);
            DpSubsystem dpSubsystem = new DpSubsystem();

            SetProperty(dpSubsystem, IsToken(TokenType.DPSUBSYSTEM).Value, ExpectToken(TokenType.Number).Value);
            ExpectToken(TokenType.Comma);
            ReadToken();

            // Each pair is optional here. With none, the token after the first comma must already
            // be the product code string.
            if (PeekToken().Type == TokenType.Identifier)
            {
                SetProperty(dpSubsystem, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                ReadToken();
            }

            if (PeekToken().Type == TokenType.Identifier)
            {
                SetProperty(dpSubsystem, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                ReadToken();
            }

            SetProperty(dpSubsystem, "PRODUCT_CODE", IsToken(TokenType.String).Value);
            ReadToken();

            // A comma directly after the code is skipped. A string is taken as the version and
            // must be followed by a comma. Any other token is left, without error, for the checks
            // below.
            if (PeekToken().Type == TokenType.Comma)
            {
                ReadToken();
            }
            else if (PeekToken().Type == TokenType.String)
            {
                SetProperty(dpSubsystem, "PROCUCT_VERSION", IsToken(TokenType.String).Value);
                ExpectToken(TokenType.Comma);
                ReadToken();
            }

            // The product type is optional; without it the next check sees the token directly.
            if (PeekToken().Type == TokenType.String)
            {
                SetProperty(dpSubsystem, "PRODUCT_TYPE", IsToken(TokenType.String).Value);
                ReadToken();
            }

            if (PeekToken().Type == TokenType.AUTOCREATED)
            {
                // The property name comes from the keyword's own text, which has the same effect
                // as the literal "AUTOCREATED" used in the IO and rack methods.
                SetProperty(dpSubsystem, IsToken(TokenType.AUTOCREATED).Value, "1");
                ReadToken();
            }

            IsToken(TokenType.BEGIN);
            ReadToken();

            // Same body loop as the IO subsystem, but without a SYMBOL branch. A SYMBOL line here
            // ends the body and then fails the END check below.
            while (true)
            {
                if (PeekToken().Type == TokenType.Identifier)
                {
                    SetProperty(dpSubsystem, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.String).Value);
                    ReadToken();
                }
                else if (PeekToken().Type == TokenType.REDUNDANCY)
                {
                    ExpectToken(TokenType.BEGIN);
                    ExpectToken(TokenType.END);
                    ReadToken();
                }
                else if (PeekToken().Type == TokenType.LOCAL_IN_ADDRESSES)
                {
                    ParseDpSubsystemLocalInAddresses(dpSubsystem);
                }
                else if (PeekToken().Type == TokenType.LOCAL_OUT_ADDRESSES)
                {
                    ParseDpSubsystemLocalOutAddresses(dpSubsystem);
                }
                else if (PeekToken().Type == TokenType.PARAMETER)
                {
                    ParseDpSubsystemParameter(dpSubsystem);
                }
                else
                {
                    break;
                }
            }

            // Unlike the IO method, nothing is written to the console before throwing.
            if (PeekToken().Type != TokenType.END)
            {
                throw new SimaticManagerParserException("Unexpected token.");
            }

            IsToken(TokenType.END);
            ReadToken();
            ParseResult.DpSubsystems.Add(dpSubsystem);
        }

        /// <summary>
        /// Same ADDRESS grammar as for IO subsystems, filling this DP subsystem's InAddresses.
        /// </summary>
        void ParseDpSubsystemLocalInAddresses(DpSubsystem dpSubsystem)
        {
            IsToken(TokenType.LOCAL_IN_ADDRESSES);

            while (true)
            {
                ReadToken();

                if (PeekToken().Type != TokenType.Identifier || PeekToken().Value != "ADDRESS")
                {
                    break;
                }
                Address address = new Address
                {
                    A1 = int.Parse(ExpectToken(TokenType.Number).Value)
                };
                ExpectToken(TokenType.Comma);
                address.A2 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A3 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A4 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A5 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A6 = int.Parse(ExpectToken(TokenType.Number).Value);
                dpSubsystem.InAddresses.Add(address);
            }
        }

        /// <summary>
        /// Same ADDRESS grammar, filling OutAddresses.
        /// </summary>
        void ParseDpSubsystemLocalOutAddresses(DpSubsystem dpSubsystem)
        {
            IsToken(TokenType.LOCAL_OUT_ADDRESSES);

            while (true)
            {
                ReadToken();

                if (PeekToken().Type != TokenType.Identifier || PeekToken().Value != "ADDRESS")
                {
                    break;
                }

                Address address = new Address
                {
                    A1 = int.Parse(ExpectToken(TokenType.Number).Value)
                };
                ExpectToken(TokenType.Comma);
                address.A2 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A3 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A4 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A5 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A6 = int.Parse(ExpectToken(TokenType.Number).Value);
                dpSubsystem.OutAddresses.Add(address);
            }
        }

        /// <summary>
        /// Same as the IO parameter method, except that quoted key/value pairs are read but not
        /// stored, and the set of accepted three-part ids differs.
        /// </summary>
        void ParseDpSubsystemParameter(DpSubsystem dpSubsystem)
        {
            IsToken(TokenType.PARAMETER);

            while (true)
            {
                ReadToken();

                if (PeekToken().Type != TokenType.Identifier && PeekToken().Type != TokenType.String)
                {
                    // Returning here has the same effect as the break used by the other parameter
                    // methods: the stopping token stays current for the caller.
                    return;
                }

                if (PeekToken().Type == TokenType.Identifier)
                {
                    string id = IsToken(TokenType.Identifier).Value;
                    ExpectToken(TokenType.Comma);
                    ReadToken();

                    if (PeekToken().Type == TokenType.String)
                    {
                        string value = IsToken(TokenType.String).Value;
                        SetProperty(dpSubsystem.Parameters, id, value);
                    }
                    else
                    {
                        // Same three-part layout as for IO subsystems (identifier, number, string
                        // into P1 to P3). An unknown id throws.
                        switch (id)
                        {
                            case "WIRE_BREAK":
                                WireBreak wirebreak = new WireBreak();
                                SetProperty(wirebreak, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(wirebreak, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(wirebreak, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.WireBreak.Add(wirebreak);
                                break;
                            case "SHORT_CIRCUIT_TO_GROUND":
                                ShortCircuitToGround shortcircuittoground = new ShortCircuitToGround();
                                SetProperty(shortcircuittoground, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(shortcircuittoground, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(shortcircuittoground, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.ShortCircuitToGround.Add(shortcircuittoground);
                                break;
                            case "AO_RANGE":
                                AORange aorange = new AORange();
                                SetProperty(aorange, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aorange, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aorange, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.AORange.Add(aorange);
                                break;
                            case "SUBSTITUTE_VALUE":
                                SubstituteValue substitutevalue = new SubstituteValue();
                                SetProperty(substitutevalue, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(substitutevalue, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(substitutevalue, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.SubstituteValue.Add(substitutevalue);
                                break;
                            case "RISING_EDGE":
                                RisingEdge risingedge = new RisingEdge();
                                SetProperty(risingedge, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(risingedge, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(risingedge, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.RisingEdge.Add(risingedge);
                                break;
                            case "GROUP_DIAGNOSIS":
                                GroupDiagnosis groupDiagnosis = new GroupDiagnosis();
                                SetProperty(groupDiagnosis, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(groupDiagnosis, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(groupDiagnosis, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.GroupDiagnosis.Add(groupDiagnosis);
                                break;
                            case "REACTION_TO_CPU_STOP":
                                ReactionToCpuStop reactiontocpustop = new ReactionToCpuStop();
                                SetProperty(reactiontocpustop, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(reactiontocpustop, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(reactiontocpustop, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.ReactionToCpuStop.Add(reactiontocpustop);
                                break;
                            case "AO_TYPE":
                                AOType aotype = new AOType();
                                SetProperty(aotype, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aotype, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aotype, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.AOType.Add(aotype);
                                break;
                            case "SMOOTHING":
                                Smoothing smoothing = new Smoothing();
                                SetProperty(smoothing, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(smoothing, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(smoothing, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.Smoothing.Add(smoothing);
                                break;
                            case "COMPARISON_LOCATION":
                                ComparsionLocation comparsionLocation = new ComparsionLocation();
                                SetProperty(comparsionLocation, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(comparsionLocation, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(comparsionLocation, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.ComparsionLocation.Add(comparsionLocation);
                                break;
                            case "AI_TYPE":
                                AIType aitype = new AIType();
                                SetProperty(aitype, "P1", IsToken(TokenType.Identifier).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aitype, "P2", ExpectToken(TokenType.Number).Value);
                                ExpectToken(TokenType.Comma);
                                SetProperty(aitype, "P3", ExpectToken(TokenType.String).Value);
                                dpSubsystem.Parameters.AIType.Add(aitype);
                                break;
                            default:
                                throw new SimaticManagerParserException("Unexpected token.");
                        }
                    }
                }
                else
                {
                    // These tokens are read only to move past the pair; nothing is stored.
                    IsToken(TokenType.String);
                    ExpectToken(TokenType.Comma);
                    ExpectToken(TokenType.String);
                }
            }
        }

        /// <summary>
        /// The header is a number and a comma, zero to two "identifier number," pairs, a product
        /// code string, an optional version string, a comma and a mandatory type string. Optional
        /// AUTOCREATED, CONTROLLER and MASTER clauses follow in that fixed order, then BEGIN.
        /// </summary>
        void ParseRack()
        {
            IsToken(TokenType.RACK);
            Rack rack = new Rack();

            // As in the other sections, the keyword text RACK is the property name for the leading
            // number.
            SetProperty(rack, IsToken(TokenType.RACK).Value, ExpectToken(TokenType.Number).Value);
            ExpectToken(TokenType.Comma);
            ReadToken();

            if (PeekToken().Type == TokenType.Identifier)
            {
                SetProperty(rack, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                ReadToken();
            }

            if (PeekToken().Type == TokenType.Identifier)
            {
                SetProperty(rack, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                ReadToken();
            }

            SetProperty(rack, "PRODUCT_CODE", IsToken(TokenType.String).Value);
            ReadToken();

            // Same rule as for IO modules: either a comma, or a version string and then a comma.
            // Both leave the comma current for the type string.
            if (PeekToken().Type != TokenType.Comma)
            {
                if (PeekToken().Type == TokenType.String)
                {
                    SetProperty(rack, "PRODUCT_VERSION", IsToken(TokenType.String).Value);
                    ExpectToken(TokenType.Comma);
                }
                else
                {
                    throw new SimaticManagerParserException("Unexpected token.");
                }
            }

            SetProperty(rack, "PRODUCT_TYPE", ExpectToken(TokenType.String).Value);
            ReadToken();

            if (PeekToken().Type == TokenType.AUTOCREATED)
            {
                SetProperty(rack, "AUTOCREATED", "1");
                ReadToken();
            }

            // The CONTROLLER clause mirrors MASTER: CONTROLLER IOSUBSYSTEM number, "name",
            // identifier number. The number goes into a property named IOSUBSYSTEM and the string
            // into CONTROLLER_NAME.
            if (PeekToken().Type == TokenType.CONTROLLER)
            {
                SetProperty(rack, ExpectToken(TokenType.IOSUBSYSTEM).Value, ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                SetProperty(rack, "CONTROLLER_NAME", ExpectToken(TokenType.String).Value);
                ExpectToken(TokenType.Comma);
                SetProperty(rack, ExpectToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                ReadToken();
            }

            // Tested after CONTROLLER, so a file with both clauses must list CONTROLLER first.
            if (PeekToken().Type == TokenType.MASTER)
            {
                SetProperty(rack, ExpectToken(TokenType.DPSUBSYSTEM).Value, ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                SetProperty(rack, "MASTER_NAME", ExpectToken(TokenType.String).Value);
                ExpectToken(TokenType.Comma);
                SetProperty(rack, ExpectToken(TokenType.Identifier).Value, ExpectToken(TokenType.Number).Value);
                ReadToken();
            }

            IsToken(TokenType.BEGIN);
            ReadToken();

            // Each handled item ends with continue. The break at the bottom is reached only by a
            // token that no branch claims.
            while (true)
            {
                if (PeekToken().Type == TokenType.Identifier)
                {
                    SetProperty(rack, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.String).Value);
                    ReadToken();
                    continue;
                }

                // F_PARAMETER is followed either by one quoted string, which is skipped without
                // being stored, or by a BEGIN … END block. Identifier/string attributes inside
                // that block are set on the rack itself, not on Parameters. Any other token after
                // F_PARAMETER stays current and is handled as the next body item.
                if (PeekToken().Type == TokenType.F_PARAMETER)
                {
                    ReadToken();
                    if (PeekToken().Type == TokenType.String)
                    {
                        ReadToken();
                    }
                    else if (PeekToken().Type == TokenType.BEGIN)
                    {
                        ReadToken();

                        while (true)
                        {
                            // Inside the block, an identifier is an attribute, END stops the loop,
                            // and anything else throws. The ReadToken at the bottom is skipped on
                            // END, so END is still current for IsToken.
                            if (PeekToken().Type == TokenType.Identifier)
                            {
                                SetProperty(rack, IsToken(TokenType.Identifier).Value, ExpectToken(TokenType.String).Value);
                            }
                            else if (PeekToken().Type == TokenType.END)
                            {
                                break;
                            }
                            else
                            {
                                throw new SimaticManagerParserException("Unexpected token.");
                            }
                            ReadToken();
                        }
                        // This END closes the F_PARAMETER block; the rack's own END is checked
                        // after the body loop.
                        IsToken(TokenType.END);
                        ReadToken();
                    }
                    continue;
                }

                if (PeekToken().Type == TokenType.REDUNDANCY)
                {
                    ExpectToken(TokenType.BEGIN);
                    ExpectToken(TokenType.END);
                    ReadToken();
                    continue;
                }

                if (PeekToken().Type == TokenType.LOCAL_IN_ADDRESSES)
                {
                    ParseRackLocalInAddresses(rack);
                    continue;
                }

                if (PeekToken().Type == TokenType.LOCAL_OUT_ADDRESSES)
                {
                    ParseRackLocalOutAddresses(rack);
                    continue;
                }

                if (PeekToken().Type == TokenType.PARAMETER)
                {
                    ParseRackParameter(rack);
                    continue;
                }

                break;
            }

            // The token that stopped the body must be the rack's END.
            if (PeekToken().Type != TokenType.END)
            {
                throw new SimaticManagerParserException("Unexpected token.");
            }

            IsToken(TokenType.END);
            ReadToken();
            ParseResult.Racks.Add(rack);
        }

        void ParseRackLocalInAddresses(Rack rack)
        {
            IsToken(TokenType.LOCAL_IN_ADDRESSES);

            while (true)
            {
                ReadToken();

                if (PeekToken().Type != TokenType.Identifier || PeekToken().Value != "ADDRESS")
                {
                    break;
                }

                Address address = new Address
                {
                    A1 = int.Parse(ExpectToken(TokenType.Number).Value)
                };
                ExpectToken(TokenType.Comma);
                address.A2 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A3 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A4 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A5 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A6 = int.Parse(ExpectToken(TokenType.Number).Value);
                rack.InAddresses.Add(address);
            }
        }

        void ParseRackLocalOutAddresses(Rack rack)
        {
            IsToken(TokenType.LOCAL_OUT_ADDRESSES);

            while (true)
            {
                ReadToken();

                if (PeekToken().Type != TokenType.Identifier || PeekToken().Value != "ADDRESS")
                {
                    break;
                }

                Address address = new Address
                {
                    A1 = int.Parse(ExpectToken(TokenType.Number).Value)
                };
                ExpectToken(TokenType.Comma);
                address.A2 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A3 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A4 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A5 = int.Parse(ExpectToken(TokenType.Number).Value);
                ExpectToken(TokenType.Comma);
                address.A6 = int.Parse(ExpectToken(TokenType.Number).Value);
                rack.OutAddresses.Add(address);
            }
        }

        /// <summary>
        /// Accepts only identifier, "value" entries, set on Parameters through reflection, and
        /// quoted key/value pairs, which are read and discarded. A non-string after the comma makes
        /// ExpectToken throw.
        /// </summary>
        void ParseRackParameter(Rack rack)
        {
            IsToken(TokenType.PARAMETER);

            while (true)
            {
                ReadToken();

                if (PeekToken().Type != TokenType.Identifier && PeekToken().Type != TokenType.String)
                {
                    break;
                }

                if (PeekToken().Type == TokenType.Identifier)
                {
                    string id = IsToken(TokenType.Identifier).Value;
                    ExpectToken(TokenType.Comma);
                    // Unlike the IO and DP methods, there is no branch for a non-string value
                    // here.
                    string value = ExpectToken(TokenType.String).Value;
                    SetProperty(rack.Parameters, id, value);
                }
                else
                {
                    IsToken(TokenType.String);
                    ExpectToken(TokenType.Comma);
                    ExpectToken(TokenType.String);
                }
            }
        }

        /// <summary>
        /// Advance-then-check: reads the next token, requires the given type and returns it; the
        /// returned token is also the current one. The message is the token's text form, a space,
        /// the expected type name and " expected.".
        /// </summary>
        Token ExpectToken(TokenType type)
        {
            if (ReadToken().Type != type)
            {
                throw new SimaticManagerParserException(PeekToken()?.ToString() + " " + type + " expected.");
            }

            return PeekToken();
        }

        /// <summary>
        /// Check-without-advance: requires the current token to have the given type. Combined with
        /// ExpectToken, IsToken(A) followed by ExpectToken(B) accepts A and then the token after
        /// it. Calling IsToken twice on the same token changes nothing.
        /// </summary>
        Token IsToken(TokenType type)
        {
            if (PeekToken().Type != type)
            {
                throw new SimaticManagerParserException(PeekToken()?.ToString() + " " + type + " expected.");
            }

            return PeekToken();
        }

        /// <summary>
        /// Looks up a public property by exact, case-sensitive name on the object's runtime type
        /// and converts the text to that property's type. If no such property exists, it returns
        /// without error. That is what lets attribute lines with unknown names pass through every
        /// section.
        /// </summary>
        static void SetProperty(object obj, string property, string value)
        {
            if (obj.GetType().GetProperty(property) == null)
            {
                return;
            }

            Type type = obj.GetType().GetProperty(property).PropertyType;

            // Enum.Parse is case-sensitive and accepts either a member name or numeric text. A
            // name that is not a member throws ArgumentException.
            if (type.IsEnum)
            {
                obj.GetType().GetProperty(property).SetValue(obj, Enum.Parse(type, value));
                return;
            }

            switch (type.FullName)
            {
                // "0" and "1" map directly to false and true. Other text goes to bool.Parse, which
                // accepts "true" or "false" in any letter case and throws FormatException for
                // anything else, such as "yes".
                case "System.Boolean":
                    if (value == "0")
                    {
                        obj.GetType().GetProperty(property).SetValue(obj, false);
                        break;
                    }
                    if (value == "1")
                    {
                        obj.GetType().GetProperty(property).SetValue(obj, true);
                        break;
                    }

                    obj.GetType().GetProperty(property).SetValue(obj, bool.Parse(value));
                    break;
                // The integer types use Parse with the default style, so "-12" gives -12. Hex text
                // such as "0x0010" throws FormatException, and values outside the type's range
                // throw OverflowException.
                case "System.Int16":
                    obj.GetType().GetProperty(property).SetValue(obj, short.Parse(value));
                    break;
                case "System.Int32":
                    obj.GetType().GetProperty(property).SetValue(obj, int.Parse(value));
                    break;
                case "System.Int64":
                    obj.GetType().GetProperty(property).SetValue(obj, long.Parse(value));
                    break;
                case "System.String":
                    obj.GetType().GetProperty(property).SetValue(obj, value);
                    break;
                // Any other property type throws, including nullable and floating-point types.
                // Model properties filled from the file must be Boolean, Int16, Int32, Int64,
                // String or an enum.
                default:
                    throw new SimaticManagerParserException("Unsupported datatype.");
            }
        }

        
        /// <summary>
        /// The words ReadToken treats as keywords. Each must equal a TokenType member name. Words
        /// not listed, such as ADDRESS or parameter names, arrive as Identifier tokens and are
        /// compared by their text.
        /// </summary>
        static readonly List<string> Keywords = new List<string>
        {
            "AUTOCREATED", 
            "BEGIN",
            "CONTROLLER",
            "DPSUBSYSTEM",
            "END",
            "F_PARAMETER",
            "FILEVERSION",
            "IOSUBSYSTEM",
            "LOCAL_IN_ADDRESSES",
            "LOCAL_OUT_ADDRESSES",
            "MASTER",
            "PARAMETER",
            "RACK",
            "REDUNDANCY",
            "STATION",
            "SUBNET",
            "SYMBOL",
            "IRT_DOMAIN"
        };
    }
}
