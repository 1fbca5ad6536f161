namespace Landalia.MachineConfig.Model
{
    using System;
    using System.IO;
    using System.Linq;

    using Google.Protobuf;

    /// <summary>Provides extensions methods for working with Protobuf information.</summary>
    public static class ProtobufExtensions
    {
        /// <summary>Determines if a field descriptor is a dictionary.</summary>
        /// <param name="fieldDescriptor">The field descriptor.</param>
        /// <returns>True if a dictionary; otherwise false.</returns>
        public static bool IsDictionary(this Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor)
        {
            // Map fields are always repeated, so this is true exactly for map fields.
            if (fieldDescriptor.IsMap && fieldDescriptor.IsRepeated)
            {
                return true;
            }

            return false;
        }

        /// <summary>Determines if a field descriptor is a list.</summary>
        /// <param name="fieldDescriptor">The field descriptor.</param>
        /// <returns>True if a list; otherwise false.</returns>
        public static bool IsList(this Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor)
        {
            // This is true for repeated fields that are not maps, whatever the element type.
            if (!fieldDescriptor.IsMap && fieldDescriptor.IsRepeated)
            {
                return true;
            }

            return false;
        }

        /// <summary>Determines if a field descriptor is a message (other than a wrapper).</summary>
        /// <param name="fieldDescriptor">The field descriptor.</param>
        /// <returns>True if a message; otherwise false.</returns>
        public static bool IsMessage(this Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor)
        {
            // Map fields have a message type, their entry type, so this also returns true for
            // them.
            return fieldDescriptor.FieldType == Google.Protobuf.Reflection.FieldType.Message &&
                   !fieldDescriptor.MessageType.IsWrapperType();
        }

        /// <summary>Gets the CLR type for a field descriptor.</summary>
        /// <param name="fieldDescriptor">The field descriptor.</param>
        /// <returns>The CLR type.</returns>
        public static Type GetClrType(this Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor)
        {
            if (fieldDescriptor.IsDictionary())
            {
                // A map field is a repeated field of a generated entry message. In that entry
                // message, field number 1 is the key and field number 2 is the value.
                return typeof(System.Collections.Generic.IDictionary<,>).MakeGenericType(
                    fieldDescriptor.MessageType.FindFieldByNumber(1).GetSimpleClrType(),
                    fieldDescriptor.MessageType.FindFieldByNumber(2).GetSimpleClrType());
            }
            else if (fieldDescriptor.IsList())
            {
                return typeof(System.Collections.Generic.IList<>).MakeGenericType(fieldDescriptor.GetSimpleClrType());
            }
            else if (fieldDescriptor.FieldType == Google.Protobuf.Reflection.FieldType.Message &&
                     fieldDescriptor.MessageType.IsWrapperType())
            {
                return fieldDescriptor.GetClrWrapperType();
            }
            else
            {
                return fieldDescriptor.GetSimpleClrType();
            }
        }

        /// <summary>Gets the message descriptors for a message descriptor's children.</summary>
        /// <param name="messageDescriptor">The message descriptor.</param>
        /// <returns>The enumeration of message descriptors.</returns>
        public static System.Collections.Generic.IEnumerable<Google.Protobuf.Reflection.MessageDescriptor>
            GetChildMessages(this Google.Protobuf.Reflection.MessageDescriptor messageDescriptor)
        {
            // Skip(1) drops the first item, which is always the descriptor itself, because
            // GetSelfAndChildMessages yields self before any child. A new set is created for each
            // call, so separate calls do not affect each other.
            return messageDescriptor.GetSelfAndChildMessages(new System.Collections.Generic.HashSet<string>()).Skip(1);
        }

        /// <summary>
        /// Gets the enumeration of field descriptors that use a message but are not contained within the root message
        /// descriptor hierarchy.
        /// </summary>
        /// <param name="messageDescriptor">The message descriptor.</param>
        /// <param name="root">The root message of the potential parents.</param>
        /// <returns>The enumeration of message descriptors.</returns>
        public static System.Collections.Generic.IEnumerable<Google.Protobuf.Reflection.FieldDescriptor>
            GetUsages(
                this Google.Protobuf.Reflection.MessageDescriptor messageDescriptor,
                Google.Protobuf.Reflection.MessageDescriptor root)
        {
            // The root is listed first and child types follow at most once each, so a field
            // declared on a type is yielded once even when that type is reachable by several
            // paths. Fields of the target type itself are included if it lies under root.
            System.Collections.Generic.List<Google.Protobuf.Reflection.MessageDescriptor> root_and_children =
                new Google.Protobuf.Reflection.MessageDescriptor[] { root }
                    .Concat(root.GetChildMessages()).ToList();

            foreach (Google.Protobuf.Reflection.MessageDescriptor message in root_and_children)
            {
                foreach (Google.Protobuf.Reflection.FieldDescriptor field in message.Fields.InDeclarationOrder())
                {
                    if (field.IsMessage() && field.MessageType == messageDescriptor)
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the message descriptor's decendant fields, i.e. the fields of all decendant messages and not the fields
        /// of the message descriptor.
        /// </summary>
        /// <param name="messageDescriptor">The message descriptor.</param>
        /// <returns>The enumeration of field descriptors.</returns>
        public static System.Collections.Generic.IEnumerable<Google.Protobuf.Reflection.FieldDescriptor>
            GetDescendantFields(this Google.Protobuf.Reflection.MessageDescriptor messageDescriptor)
        {
            // Despite the summary, the enumeration starts with the descriptor itself, so its own
            // fields come first, followed by those of each distinct nested message type.
            foreach (Google.Protobuf.Reflection.MessageDescriptor message in messageDescriptor.GetSelfAndChildMessages(
                new System.Collections.Generic.HashSet<string>()))
            {
                foreach (Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor in message.Fields.InDeclarationOrder(
                    ))
                {
                    yield return fieldDescriptor;
                }
            }
        }

        /// <summary>Gets the number of fields declared by a message descriptor.</summary>
        /// <param name="messageDescriptor">The message descriptor.</param>
        /// <returns>The number of fields declared by a message descriptor.</returns>
        public static int FieldCount(this Google.Protobuf.Reflection.MessageDescriptor messageDescriptor)
        {
            // This counts only the fields this message declares. Fields of nested messages are not
            // included.
            return messageDescriptor.Fields.InDeclarationOrder().Count;
        }

        /// <summary>Gets all child IMessages (skipping the message itself).</summary>
        /// <param name="message">The message.</param>
        /// <returns>The enumeration of messages.</returns>
        public static System.Collections.Generic.IEnumerable<Google.Protobuf.IMessage> GetChildMessages(
            this Google.Protobuf.IMessage message)
        {
            return message.GetSelfAndChildMessages().Skip(1);
        }

        /// <summary>Gets all child messages of a specific type (skipping the message itself).</summary>
        /// <typeparam name="T">The type of messages to get.</typeparam>
        /// <param name="message">The message.</param>
        /// <returns>The enumeration of messages.</returns>
        public static System.Collections.Generic.IEnumerable<T> GetChildMessages<T>(this Google.Protobuf.IMessage message)
            where T : IMessage
        {
            return message.GetSelfAndChildMessages().Skip(1).OfType<T>();
        }

        /// <summary>Parses a message from a file.</summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="parser">The message parser.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns>The parsed message.</returns>
        public static T ParseFromFile<T>(this MessageParser<T> parser, string filePath)
            where T : IMessage<T>
        {
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }
            else
            {
                FileInfo fileInfo = new FileInfo(filePath);

                return parser.ParseFromFile(fileInfo);
            }
        }

        /// <summary>Parses a message from a file.</summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="parser">The message parser.</param>
        /// <param name="fileInfo">File information for a file containing a Protobuf message.</param>
        /// <returns>The parsed message.</returns>
        public static T ParseFromFile<T>(this MessageParser<T> parser, FileInfo fileInfo)
            where T : IMessage<T>
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException(nameof(fileInfo));
            }

            if (fileInfo.Exists)
            {
                // The extension is compared without regard to case. A ".json" file tries JSON
                // first; any other extension, including none, tries binary first. Either way both
                // formats are attempted.
                if (string.Equals(fileInfo.Extension.ToLowerInvariant(), ".json", StringComparison.InvariantCultureIgnoreCase))
                {
                    return parser.ParseJsonOrProto(fileInfo.OpenRead, false);
                }
                else
                {
                    return parser.ParseJsonOrProto(fileInfo.OpenRead, true);
                }
            }
            else
            {
                throw new FileNotFoundException("The input file was not found.", fileInfo.FullName);
            }
        }

        /// <summary>Parses a message from a stream.</summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="parser">The message parser.</param>
        /// <param name="openFunc">A function that will return a stream when invoked.</param>
        /// <returns>The parsed message.</returns>
        public static T ParseFrom<T>(this MessageParser<T> parser, Func<Stream> openFunc)
            where T : IMessage<T>
        {
            // The stream is disposed after parsing even if parsing throws, so every retry opens a
            // fresh stream.
            using (Stream inputData = openFunc.Invoke())
            {
                return parser.ParseFrom(inputData);
            }
        }

        /// <summary>Parses a message from a stream.</summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="parser">The message parser.</param>
        /// <param name="openFunc">A function that will return a stream when invoked.</param>
        /// <returns>The parsed message.</returns>
        public static T ParseJson<T>(this MessageParser<T> parser, Func<Stream> openFunc)
            where T : IMessage<T>
        {
            using (Stream inputData = openFunc.Invoke())
            {
                return parser.ParseJson(inputData);
            }
        }

        /// <summary>Parses a message from a stream.</summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="parser">The message parser.</param>
        /// <param name="stream">The stream.</param>
        /// <returns>The parsed message.</returns>
        public static T ParseJson<T>(this MessageParser<T> parser, Stream stream)
            where T : IMessage<T>
        {
            // Disposing the reader also closes the supplied stream. StreamReader uses UTF-8 unless
            // a byte order mark indicates otherwise.
            using (StreamReader streamReader = new StreamReader(stream))
            {
                string data = streamReader.ReadToEnd();

                return parser.ParseJson(data);
            }
        }

        /// <summary>Parses a message from a file or a stream, first attempting JSON and then binary parsing.</summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="parser">The message parser.</param>
        /// <param name="openFunc">A function that will return a stream when invoked.</param>
        /// <returns>The parsed message.</returns>
        public static T ParseJsonOrProto<T>(this MessageParser<T> parser, Func<Stream> openFunc)
            where T : IMessage<T>
        {
            // The public overload always tries JSON before binary.
            return parser.ParseJsonOrProto(openFunc, false);
        }

        /// <summary>Writes a protobuf message to a file.</summary>
        /// <param name="message">The protobuf message.</param>
        /// <param name="filePath">The file path.</param>
        public static void WriteToFile(this IMessage message, string filePath)
        {
            // FileMode.Create truncates an existing file. Other processes can read the file while
            // it is written, but they cannot write to it.
            using (FileStream outputStream =
                new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                message.WriteTo(outputStream);
            }
        }

        /// <summary>Writes a protobuf message to a file as JSON.</summary>
        /// <param name="message">The protobuf message.</param>
        /// <param name="filePath">The file path.</param>
        public static void WriteJsonToFile(this IMessage message, string filePath)
        {
            using (FileStream outputStream =
                new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                message.WriteJsonTo(outputStream);
            }
        }

        /// <summary>Writes a protobuf message to a file as formatted JSON.</summary>
        /// <param name="message">The protobuf message.</param>
        /// <param name="filePath">The file path.</param>
        public static void WriteFormattedJsonToFile(this IMessage message, string filePath)
        {
            using (FileStream outputStream =
                new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                message.WriteFormattedJsonTo(outputStream);
            }
        }

        /// <summary>Writes a protobuf message to a stream as JSON.</summary>
        /// <param name="message">The protobuf message.</param>
        /// <param name="stream">The output stream.</param>
        public static void WriteJsonTo(this IMessage message, Stream stream)
        {
            // Disposing the writer closes the supplied stream, so the caller cannot use that
            // stream afterwards. Encoding.UTF8 writes a byte order mark at the start of the
            // stream.
            using (StreamWriter outputStream = new StreamWriter(stream, System.Text.Encoding.UTF8))
            {
                outputStream.Write(message.ToJson());
            }
        }

        /// <summary>Writes a protobuf message to a stream as formatted JSON.</summary>
        /// <param name="message">The protobuf message.</param>
        /// <param name="stream">The output stream.</param>
        public static void WriteFormattedJsonTo(this IMessage message, Stream stream)
        {
            using (StreamWriter outputStream = new StreamWriter(stream, System.Text.Encoding.UTF8))
            {
                outputStream.Write(message.ToFormattedJson());
            }
        }

        /// <summary>Converts a protobuf message to a JSON string.</summary>
        /// <param name="message">The protobuf message.</param>
        /// <returns>The JSON string representing the protobuf and its child protobuf(s).</returns>
        public static string ToJson(this IMessage message)
        {
            return Google.Protobuf.JsonFormatter.Default.Format(message);
        }

        /// <summary>Converts a protobuf message to a formatted JSON string.</summary>
        /// <param name="message">The protobuf message.</param>
        /// <returns>The JSON string representing the protobuf and its child protobuf(s).</returns>
        public static string ToFormattedJson(this IMessage message)
        {
            // The default formatter leaves out fields that hold default values. The overload that
            // takes a flag can include them.
            return Google.Protobuf.JsonFormatter.Default.Format(message).FormatJson();
        }

        /// <summary>Converts a protobuf message to a formatted JSON string with or without default values.</summary>
        /// <param name="message">The protobuf message.</param>
        /// <param name="formatDefaultValues">Whether to include default valued fields or not.</param>
        /// <returns>The JSON string representing the protobuf and its child protobuf(s).</returns>
        public static string ToFormattedJson(this IMessage message, bool formatDefaultValues)
        {
            JsonFormatter formatter =
                new Google.Protobuf.JsonFormatter(new Google.Protobuf.JsonFormatter.Settings(formatDefaultValues));

            return formatter.Format(message).FormatJson();
        }

        /// <summary>Open ByteString as readable stream.</summary>
        /// <param name="byteString">The ByteString.</param>
        /// <returns>The <see cref="Stream"/>.</returns>>
        public static Stream OpenRead(this ByteString byteString)
        {
            // The bytes are copied into a new array, so the stream does not share memory with the
            // ByteString.
            return new MemoryStream(byteString.ToByteArray());
        }

        /// <summary>Gets the message descriptor and all child message descriptors.</summary>
        /// <param name="messageDescriptor">The message descriptor.</param>
        /// <param name="handled">The message full names that have been handled.</param>
        /// <returns>The enumeration of message descriptors.</returns>
        private static System.Collections.Generic.IEnumerable<Google.Protobuf.Reflection.MessageDescriptor>
            GetSelfAndChildMessages(
                this Google.Protobuf.Reflection.MessageDescriptor messageDescriptor,
                System.Collections.Generic.HashSet<string> handled)
        {
            // Messages are tracked by FullName across the whole walk. This stops recursive or
            // shared message types from being yielded twice or looping forever, and each type
            // appears once, at its first place in depth-first declaration order.
            if (handled.Contains(messageDescriptor.FullName))
            {
                yield break;
            }
            else
            {
                handled.Add(messageDescriptor.FullName);
                yield return messageDescriptor;
                // Only non-wrapper message fields are followed. Map fields count as message fields
                // through their entry type, so map entry messages are included in the result.
                foreach (Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor in messageDescriptor.Fields.InDeclarationOrder())
                {
                    if (fieldDescriptor.IsMessage())
                    {
                        foreach (Google.Protobuf.Reflection.MessageDescriptor childMessageDescriptor in fieldDescriptor
                            .MessageType.GetSelfAndChildMessages(handled))
                        {
                            yield return childMessageDescriptor;
                        }
                    }
                }
            }
        }

        /// <summary>Gets the message and all child messages.</summary>
        /// <param name="message">The message.</param>
        /// <returns>The enumeration of messages.</returns>
        private static System.Collections.Generic.IEnumerable<Google.Protobuf.IMessage> GetSelfAndChildMessages(
            this Google.Protobuf.IMessage message)
        {
            yield return message;
            // Map fields are skipped, so message values stored in maps are never visited. Wrapper
            // fields are also skipped. Unlike the descriptor walk, there is no set of visited
            // items here: every occurrence of a message is yielded, in depth-first field
            // declaration order.
            foreach (Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor in message.Descriptor.Fields.InDeclarationOrder())
            {
                if (fieldDescriptor.IsMessage() && !fieldDescriptor.IsDictionary())
                {
                    if (fieldDescriptor.IsList())
                    {
                        // A repeated field's accessor returns a repeated-field collection. It is
                        // enumerated without a generic type, since the element type is only known
                        // at run time.
                        System.Collections.IEnumerable messages =
                            (System.Collections.IEnumerable)fieldDescriptor.Accessor.GetValue(message);

                        foreach (IMessage childMessage in messages)
                        {
                            foreach (IMessage nestedChildMessage in childMessage.GetSelfAndChildMessages())
                            {
                                yield return nestedChildMessage;
                            }
                        }
                    }
                    else
                    {
                        IMessage childMessage = (Google.Protobuf.IMessage)fieldDescriptor.Accessor.GetValue(message);
                        // An unset singular message field reads as null, so there is nothing to
                        // descend into.
                        if (childMessage != null)
                        {
                            foreach (IMessage nestedChildMessage in childMessage.GetSelfAndChildMessages())
                            {
                                yield return nestedChildMessage;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Gets the actual CLR wrapper type.</summary>
        /// <param name="fieldDescriptor">The field descriptor.</param>
        /// <returns>The CLR wrapper type.</returns>
        private static Type GetClrWrapperType(this Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor)
        {
            // Every wrapper message has a single field with number 1. String is a reference type
            // and cannot be made Nullable<>, so it maps directly to string.
            if (fieldDescriptor.MessageType.FindFieldByNumber(1).FieldType == Google.Protobuf.Reflection.FieldType.String)
            {
                return typeof(string);
            }

            if (fieldDescriptor.MessageType.FindFieldByNumber(1).FieldType == Google.Protobuf.Reflection.FieldType.Bytes)
            {
                return typeof(ByteString);
            }

            // The remaining wrapper fields hold value types, so they map to Nullable<>.
            return typeof(Nullable<>).MakeGenericType(fieldDescriptor.MessageType.FindFieldByNumber(1).GetSimpleClrType());
        }

        /// <summary>Gets the simple CLR type.</summary>
        /// <param name="fieldDescriptor">The field descriptor.</param>
        /// <returns>The simple CLR type.</returns>
        private static Type GetSimpleClrType(this Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor)
        {
            switch (fieldDescriptor.FieldType)
            {
                case Google.Protobuf.Reflection.FieldType.Double:
                    return typeof(double);
                case Google.Protobuf.Reflection.FieldType.Float:
                    return typeof(float);
                case Google.Protobuf.Reflection.FieldType.Int64:
                case Google.Protobuf.Reflection.FieldType.SFixed64:
                case Google.Protobuf.Reflection.FieldType.SInt64:
                    return typeof(System.Int64);
                case Google.Protobuf.Reflection.FieldType.UInt64:
                case Google.Protobuf.Reflection.FieldType.Fixed64:
                    return typeof(System.UInt64);
                case Google.Protobuf.Reflection.FieldType.Int32:
                case Google.Protobuf.Reflection.FieldType.SFixed32:
                case Google.Protobuf.Reflection.FieldType.SInt32:
                    return typeof(System.Int32);
                case Google.Protobuf.Reflection.FieldType.Fixed32:
                case Google.Protobuf.Reflection.FieldType.UInt32:
                    return typeof(System.UInt32);
                case Google.Protobuf.Reflection.FieldType.Bool:
                    return typeof(System.Boolean);
                case Google.Protobuf.Reflection.FieldType.String:
                    return typeof(System.String);
                case Google.Protobuf.Reflection.FieldType.Enum:
                    return fieldDescriptor.EnumType.ClrType;
                case Google.Protobuf.Reflection.FieldType.Group:
                    // Group fields are rejected here instead of being mapped to a CLR type.
                    throw new NotSupportedException("Groups are not supported.");
                case Google.Protobuf.Reflection.FieldType.Message:
                    return fieldDescriptor.MessageType.ClrType;
                case Google.Protobuf.Reflection.FieldType.Bytes:
                    return typeof(ByteString);
                default:
                    // This throws for any field type the cases above do not cover.
                    throw new NotSupportedException($"Unsupported field type {fieldDescriptor.FieldType}.");
            }
        }

        /// <summary>Determines if it is a wrapper type.</summary>
        /// <param name="messageDescriptor">The message descriptor.</param>
        /// <returns>True if a wrapper type;otherwise false.</returns>
        private static bool IsWrapperType(this Google.Protobuf.Reflection.MessageDescriptor messageDescriptor)
        {
            // Both the package and the file name must match. Only types declared in wrappers.proto
            // count as wrappers, while other well-known types in the same package, such as
            // Timestamp, do not.
            return messageDescriptor.File.Package == "google.protobuf" &&
                   messageDescriptor.File.Name == "google/protobuf/wrappers.proto";
        }

        /// <summary>
        /// Adds line breaks and two-space indentation to compact JSON. Every character of the input
        /// is kept in order; a newline and indent follow '{', '[' and a comma outside a string, and
        /// come before '}' and ']'; inside a string nothing is added. For example, {"a":1,"b":[2]} becomes { / "a":1, / "b":[ / 2 / ]
        /// / } on separate lines, each indented two spaces per open level.
        /// </summary>
        private static string FormatJson(this string json)
        {
            int Indentation = 0;

            int QuoteCount = 0;

            // The query mutates Indentation and QuoteCount while it runs, so it relies on
            // string.Concat enumerating the characters once, in order. Evaluating the sequence
            // twice would give wrong indentation.
            return string.Concat(from ch in json

                                 let quotes = ch == '"' ? QuoteCount++ : QuoteCount

                                 let lineBreak =
                                     ch == ',' && quotes % 2 == 0
                                         ? ch + Environment.NewLine + string.Concat(Enumerable.Repeat("  ", Indentation))
                                         : null

                                 let openChar =
                                     (ch == '{' || ch == '[') && quotes % 2 == 0
                                         ? ch + Environment.NewLine + string.Concat(Enumerable.Repeat("  ", ++Indentation))
                                         : ch.ToString()

                                 let closeChar =
                                     (ch == '}' || ch == ']') && quotes % 2 == 0
                                         ? Environment.NewLine + string.Concat(Enumerable.Repeat("  ", --Indentation))
                                           + ch
                                         : ch.ToString()

                                 select lineBreak ?? (openChar.Length > 1 ? openChar : closeChar));
        }

        /// <summary>Either parses JSON or binary Protobuf.Try JSON first or Proto first.</summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="parser">The message parser.</param>
        /// <param name="openFunc">A function that will return a stream when invoked.</param>
        /// <param name="protoFirst">Whether to try proto or JSON first.</param>
        /// <returns>The parsed message.</returns>
        private static T ParseJsonOrProto<T>(this MessageParser<T> parser, Func<Stream> openFunc, bool protoFirst)
            where T : IMessage<T>
        {
            // Each attempt calls openFunc again, so it must return a new stream positioned at the
            // start on every call. For a file this means up to three opens.
            if (protoFirst)
            {
                if (TryParseProto(parser, openFunc, out T protoMessage))
                {
                    return protoMessage;
                }
                else if (TryParseJson(parser, openFunc, out T jsonMessage))
                {
                    return jsonMessage;
                }
                else
                {
                    // When both attempts fail, the parse is run again without catching anything,
                    // so the caller gets the exception from the preferred format rather than a
                    // false result.
                    return parser.ParseFrom(openFunc);
                }
            }
            else
            {
                if (TryParseJson(parser, openFunc, out T jsonMessage))
                {
                    return jsonMessage;
                }
                else if (TryParseProto(parser, openFunc, out T protoMessage))
                {
                    return protoMessage;
                }
                else
                {
                    return parser.ParseJson(openFunc);
                }
            }
        }

        /// <summary>Tries the protobuf.</summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="parser">The message parser.</param>
        /// <param name="openRead">The function that will open the stream for reading.</param>
        /// <param name="message">The out parsed message.</param>
        /// <returns>True if parsed; otherwise false.</returns>
        private static bool TryParseProto<T>(MessageParser<T> parser, Func<Stream> openRead, out T message)
            where T : IMessage<T>
        {
            try
            {
                // Any exception, including I/O errors from opening the stream, is treated as "not
                // this format" so that the other format is tried next.
                message = parser.ParseFrom(openRead);

                return true;
            }
            catch (Exception)
            {
                message = default;

                return false;
            }
        }

        /// <summary>Tries the JSON.</summary>
        /// <typeparam name="T">The message type.</typeparam>
        /// <param name="parser">The message parser.</param>
        /// <param name="openRead">The function that will open the stream for reading.</param>
        /// <param name="message">The out parsed message.</param>
        /// <returns>True if parsed; otherwise false.</returns>
        private static bool TryParseJson<T>(MessageParser<T> parser, Func<Stream> openRead, out T message)
            where T : IMessage<T>
        {
            try
            {
                message = parser.ParseJson(openRead);

                return true;
            }
            catch (Exception)
            {
                message = default;

                return false;
            }
        }
    }
}
