/*
 * Defines four protobuf messages for a service that lists programs and their methods. One is a
 * request with no fields, one is a request carrying a single path string, and the other two are
 * responses carrying repeated lists of Program or Method messages. Each class parses through its
 * static Parser or MergeFrom and writes through WriteTo. The library routes those calls to
 * InternalMergeFrom and InternalWriteTo through the IBufferMessage interface. CalculateSize must
 * agree byte for byte with InternalWriteTo. Every class keeps fields it does not recognise in an
 * unknown-field set, so they survive a read followed by a write.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using A4 = global::Grpc.Core;
using P4 = global::Google.Protobuf;
using G4 = global::Google.Protobuf.Collections;
using M4 = global::Google.Protobuf.Reflection;
using Code4 = global::System.CodeDom.Compiler;

#pragma warning disable 1591, 0612, 3021, 8981
#pragma warning disable CA1050
#pragma warning disable CA1707
#pragma warning disable CA1812
#pragma warning disable CA1819
#pragma warning disable CA1830
#pragma warning disable CA2201
#pragma warning disable S1104
#pragma warning disable SA1008
#pragma warning disable SA1009
#pragma warning disable SA1024
#pragma warning disable SA1121

namespace LanviTix.RemoteAccess
{

	#region Messages
	/// <summary>
	/// A message with no declared fields, so its only state is whatever unknown fields arrive, and
	/// a fresh instance serializes to zero bytes.
	/// </summary>
	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class GetProgramsRequest : P4::IMessage<GetProgramsRequest>, P4::IBufferMessage
	{
		/// <summary>
		/// Stays null until an unrecognised field is read or merged in, which is why every use
		/// below checks for null first.
		/// </summary>
		private P4::UnknownFieldSet _unknownFields;

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public static P4::MessageParser<GetProgramsRequest> Parser { get { return _parser; } }

		/// <summary>
		/// Index 0 ties this class to the first message type of the file descriptor; the four
		/// classes here use indexes 0 to 3, so their order must match the descriptor's.
		/// </summary>
		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public static M4::MessageDescriptor Descriptor =>
			ProgrammingServiceReflection.Descriptor.MessageTypes[0];

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		M4::MessageDescriptor P4::IMessage.Descriptor => Descriptor;


		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetProgramsRequest()
		{
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetProgramsRequest(GetProgramsRequest other) : this()
		{
			// Cloning the unknown set means later merges into the copy do not show up in the
			// source message.
			_unknownFields = P4::UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetProgramsRequest Clone() => new GetProgramsRequest(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override bool Equals(object other) => Equals(other as GetProgramsRequest);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public bool Equals(GetProgramsRequest other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(other, this))
			{
				return true;
			}

			// With no declared fields, equality rests only on unknown fields; two fresh requests
			// both hold null, and Equals(null, null) is true, so they compare equal.
			return Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			// Starting at 1 gives every message without unknown fields the hash 1, which agrees
			// with Equals treating all such messages as equal.
			var hash = 1;

			if (_unknownFields != null)
			{
				hash ^= _unknownFields.GetHashCode();
			}

			return hash;
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override string ToString() => P4::JsonFormatter.ToDiagnosticString(this);

		/// <summary>
		/// Hands the stream to the library, which calls InternalWriteTo below through the
		/// IBufferMessage interface.
		/// </summary>
		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void WriteTo(P4::CodedOutputStream output) => output.WriteRawMessage(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		void P4::IBufferMessage.InternalWriteTo(ref P4::WriteContext output)
		{
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			// Callers use this size to write length prefixes for nested messages, so it must equal
			// what InternalWriteTo emits; here that is 0 unless unknown fields were kept.
			var size = 0;

			if (_unknownFields != null)
			{
				size += _unknownFields.CalculateSize();
			}

			return size;
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void MergeFrom(GetProgramsRequest other)
		{
			// Merging from null does nothing, not even clear existing state.
			if (other == null)
			{
				return;
			}

			_unknownFields = P4::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void MergeFrom(P4::CodedInputStream input) => input.ReadRawMessage(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		void P4::IBufferMessage.InternalMergeFrom(ref P4::ParseContext input)
		{
			uint tag;
			// ReadTag returns 0 at the end of the input or of the current length limit, which ends
			// the loop.
			while ((tag = input.ReadTag()) != 0)
			{
				// The low three bits of a tag are the wire type, and 4 marks the end of a group;
				// returning leaves that tag for an enclosing group parser to consume.
				if ((tag & 7) == 4)
				{
					// Abort on any end group tag.
					return;
				}

				// No field number is known here, so every field read is stored in the unknown set
				// and written back unchanged by InternalWriteTo.
				_unknownFields = P4::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
			}
		}

		/// <summary>
		/// Each parse starts from a new empty instance produced by this factory and merges the
		/// input into it.
		/// </summary>
		private static readonly P4::MessageParser<GetProgramsRequest> _parser = new P4::MessageParser<GetProgramsRequest>(() => new GetProgramsRequest());
	}

	/// <summary>
	/// A response holding an ordered, repeated list of Program messages under field 1.
	/// </summary>
	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class GetProgramsResponse : P4::IMessage<GetProgramsResponse>, P4::IBufferMessage
	{
		private P4::UnknownFieldSet _unknownFields;

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public static P4::MessageParser<GetProgramsResponse> Parser { get { return _parser; } }

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public static M4::MessageDescriptor Descriptor =>
			ProgrammingServiceReflection.Descriptor.MessageTypes[1];

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		M4::MessageDescriptor P4::IMessage.Descriptor => Descriptor;


		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetProgramsResponse()
		{
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetProgramsResponse(GetProgramsResponse other) : this()
		{
			// The copy gets a new list from Clone, so adding to one response's Programs does not
			// change the other's.
			programs_ = other.programs_.Clone();
			_unknownFields = P4::UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetProgramsResponse Clone() => new GetProgramsResponse(this);

		/// <summary>Field number for the "programs" field.</summary>
		public const int ProgramsFieldNumber = 1;

		/// <summary>
		/// Tag 10 is field 1 with wire type 2 (1 &lt;&lt; 3 | 2), so each Program is written
		/// length-delimited and read back with Program.Parser.
		/// </summary>
		private static readonly P4::FieldCodec<Program> _repeated_programs_codec
			= P4::FieldCodec.ForMessage(10, Program.Parser);

		/// <summary>
		/// Readonly with a getter only, so callers fill or clear this list in place and cannot
		/// replace it.
		/// </summary>
		private readonly G4::RepeatedField<Program> programs_ = new G4::RepeatedField<Program>();
		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public G4::RepeatedField<Program> Programs
		{
			get { return programs_; }
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override bool Equals(object other) => Equals(other as GetProgramsResponse);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public bool Equals(GetProgramsResponse other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(other, this))
			{
				return true;
			}

			// Lists compare by count and then element by element in order, so the same programs in
			// a different order make two responses unequal.
			if (!programs_.Equals(other.programs_)) return false;
			return Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			var hash = 1;

			// The list hash is mixed in even when the list is empty, matching Equals, which also
			// compares empty lists.
			hash ^= programs_.GetHashCode();
			if (_unknownFields != null)
			{
				hash ^= _unknownFields.GetHashCode();
			}

			return hash;
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override string ToString() => P4::JsonFormatter.ToDiagnosticString(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void WriteTo(P4::CodedOutputStream output) => output.WriteRawMessage(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		void P4::IBufferMessage.InternalWriteTo(ref P4::WriteContext output)
		{
			// Writes one tag-10 record per element, each with its own length prefix; an empty list
			// writes nothing.
			programs_.WriteTo(ref output, _repeated_programs_codec);
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			var size = 0;
			// Each element costs one tag byte, a length varint and its own size; for example, two
			// programs of 3 and 5 bytes give (1+1+3)+(1+1+5)=12.
			size += programs_.CalculateSize(_repeated_programs_codec);
			if (_unknownFields != null)
			{
				size += _unknownFields.CalculateSize();
			}

			return size;
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void MergeFrom(GetProgramsResponse other)
		{
			if (other == null)
			{
				return;
			}

			// Merging appends the other response's programs after the existing ones rather than
			// replacing them, so merging the same response twice duplicates its entries.
			programs_.Add(other.programs_);
			_unknownFields = P4::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void MergeFrom(P4::CodedInputStream input) => input.ReadRawMessage(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		void P4::IBufferMessage.InternalMergeFrom(ref P4::ParseContext input)
		{
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				if ((tag & 7) == 4)
				{
					// Abort on any end group tag.
					return;
				}

				switch (tag)
				{
					default:
						// Any other tag is kept as an unknown field, including field 1 sent with a
						// different wire type.
						_unknownFields = P4::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;

					case 10: {
						// Tag 10 may appear many times, and each occurrence adds one Program to
						// the end of the list, in wire order.
						programs_.AddEntriesFrom(ref input, _repeated_programs_codec);
						break;
					}
				}
			}
		}

		private static readonly P4::MessageParser<GetProgramsResponse> _parser = new P4::MessageParser<GetProgramsResponse>(() => new GetProgramsResponse());
	}

	/// <summary>
	/// A request carrying one string, ProgramPath, as field 1.
	/// </summary>
	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class GetMethodsRequest : P4::IMessage<GetMethodsRequest>, P4::IBufferMessage
	{
		private P4::UnknownFieldSet _unknownFields;

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public static P4::MessageParser<GetMethodsRequest> Parser { get { return _parser; } }

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public static M4::MessageDescriptor Descriptor =>
			ProgrammingServiceReflection.Descriptor.MessageTypes[2];

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		M4::MessageDescriptor P4::IMessage.Descriptor => Descriptor;


		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetMethodsRequest()
		{
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetMethodsRequest(GetMethodsRequest other) : this()
		{
			// Strings are immutable, so sharing the reference gives the copy an independent value.
			programPath_ = other.programPath_;
			_unknownFields = P4::UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetMethodsRequest Clone() => new GetMethodsRequest(this);

		/// <summary>Field number for the "programPath" field.</summary>
		public const int ProgramPathFieldNumber = 1;

		/// <summary>
		/// Starts empty and can never become null, because the setter rejects null.
		/// </summary>
		private string programPath_ = "";
		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public string ProgramPath
		{
			get { return programPath_; }
			set
			{
				// CheckNotNull throws ArgumentNullException for null, so null cannot be used to
				// mean "unset"; an empty string plays that role.
				programPath_ = P4::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override bool Equals(object other) => Equals(other as GetMethodsRequest);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public bool Equals(GetMethodsRequest other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(other, this))
			{
				return true;
			}

			// String == is an ordinal comparison, so paths differing only in case are unequal.
			if (ProgramPath != other.ProgramPath) return false;
			return Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			var hash = 1;

			// The default value is left out of the hash, in line with it not being written to the
			// wire.
			if (ProgramPath.Length != 0) hash ^= ProgramPath.GetHashCode();
			if (_unknownFields != null)
			{
				hash ^= _unknownFields.GetHashCode();
			}

			return hash;
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override string ToString() => P4::JsonFormatter.ToDiagnosticString(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void WriteTo(P4::CodedOutputStream output) => output.WriteRawMessage(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		void P4::IBufferMessage.InternalWriteTo(ref P4::WriteContext output)
		{
			// Following proto3 rules, an empty path is not written, so a request with no path and
			// no unknown fields serializes to zero bytes.
			if (ProgramPath.Length != 0)
			{
				output.WriteRawTag(10);
				output.WriteString(ProgramPath);
			}

			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			var size = 0;
			if (ProgramPath.Length != 0)
			{
				// One byte for tag 10 plus ComputeStringSize, which counts a length varint and the
				// UTF-8 bytes; a two-character ASCII path costs 1 + 1 + 2 = 4 bytes.
				size += 1 + P4::CodedOutputStream.ComputeStringSize(ProgramPath);
			}

			if (_unknownFields != null)
			{
				size += _unknownFields.CalculateSize();
			}

			return size;
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void MergeFrom(GetMethodsRequest other)
		{
			if (other == null)
			{
				return;
			}

			// An empty path in the other message counts as unset, so it never overwrites a path
			// already held here.
			if (other.ProgramPath.Length != 0)
			{
				ProgramPath = other.ProgramPath;
			}

			_unknownFields = P4::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void MergeFrom(P4::CodedInputStream input) => input.ReadRawMessage(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		void P4::IBufferMessage.InternalMergeFrom(ref P4::ParseContext input)
		{
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				if ((tag & 7) == 4)
				{
					// Abort on any end group tag.
					return;
				}

				switch (tag)
				{
					default:
						_unknownFields = P4::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;

					case 10: {
						// Each occurrence of tag 10 goes through the setter and replaces the
						// earlier value, so the last path on the wire wins.
						ProgramPath = input.ReadString();
						break;
					}
				}
			}
		}

		private static readonly P4::MessageParser<GetMethodsRequest> _parser = new P4::MessageParser<GetMethodsRequest>(() => new GetMethodsRequest());
	}

	/// <summary>
	/// A response with the same layout as GetProgramsResponse, holding a repeated list of Method
	/// messages under field 1.
	/// </summary>
	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class GetMethodsResponse : P4::IMessage<GetMethodsResponse>, P4::IBufferMessage
	{
		private P4::UnknownFieldSet _unknownFields;

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public static P4::MessageParser<GetMethodsResponse> Parser { get { return _parser; } }

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public static M4::MessageDescriptor Descriptor =>
			ProgrammingServiceReflection.Descriptor.MessageTypes[3];

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		M4::MessageDescriptor P4::IMessage.Descriptor => Descriptor;


		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetMethodsResponse()
		{
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetMethodsResponse(GetMethodsResponse other) : this()
		{
			// As with programs, the copy owns a separate list, so edits to either response stay
			// apart.
			methods_ = other.methods_.Clone();
			_unknownFields = P4::UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public GetMethodsResponse Clone() => new GetMethodsResponse(this);

		/// <summary>Field number for the "methods" field.</summary>
		public const int MethodsFieldNumber = 1;

		/// <summary>
		/// Tag 10 again encodes field 1 as length-delimited, and each entry is read with
		/// Method.Parser.
		/// </summary>
		private static readonly P4::FieldCodec<Method> _repeated_methods_codec
			= P4::FieldCodec.ForMessage(10, Method.Parser);

		private readonly G4::RepeatedField<Method> methods_ = new G4::RepeatedField<Method>();
		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public G4::RepeatedField<Method> Methods
		{
			get { return methods_; }
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override bool Equals(object other) => Equals(other as GetMethodsResponse);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public bool Equals(GetMethodsResponse other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(other, this))
			{
				return true;
			}

			// Method lists must match in count and order for two responses to be equal.
			if (!methods_.Equals(other.methods_)) return false;
			return Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			var hash = 1;

			hash ^= methods_.GetHashCode();
			if (_unknownFields != null)
			{
				hash ^= _unknownFields.GetHashCode();
			}

			return hash;
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public override string ToString() => P4::JsonFormatter.ToDiagnosticString(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void WriteTo(P4::CodedOutputStream output) => output.WriteRawMessage(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		void P4::IBufferMessage.InternalWriteTo(ref P4::WriteContext output)
		{
			// Writes one length-prefixed tag-10 record per method and writes nothing for an empty
			// list.
			methods_.WriteTo(ref output, _repeated_methods_codec);
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			var size = 0;
			// Sums, for each method, one tag byte, its length varint and its encoded size,
			// mirroring what InternalWriteTo writes.
			size += methods_.CalculateSize(_repeated_methods_codec);
			if (_unknownFields != null)
			{
				size += _unknownFields.CalculateSize();
			}

			return size;
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void MergeFrom(GetMethodsResponse other)
		{
			if (other == null)
			{
				return;
			}

			// Appends rather than replaces, so repeated merges grow the list.
			methods_.Add(other.methods_);
			_unknownFields = P4::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		public void MergeFrom(P4::CodedInputStream input) => input.ReadRawMessage(this);

		[DebuggerNonUserCode]
		[Code4::GeneratedCode("protoc", null)]
		void P4::IBufferMessage.InternalMergeFrom(ref P4::ParseContext input)
		{
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				if ((tag & 7) == 4)
				{
					// Abort on any end group tag.
					return;
				}

				switch (tag)
				{
					default:
						_unknownFields = P4::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;

					case 10: {
						// Each tag-10 occurrence appends one Method, so methods split across
						// several chunks of input end up in one list.
						methods_.AddEntriesFrom(ref input, _repeated_methods_codec);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Static, so one parser instance serves every parse of this message type.
		/// </summary>
		private static readonly P4::MessageParser<GetMethodsResponse> _parser = new P4::MessageParser<GetMethodsResponse>(() => new GetMethodsResponse());
	}
	#endregion
}

#region Designer generated code
#pragma warning restore CA1050
#pragma warning restore CA1707
#pragma warning restore CA1812
#pragma warning restore CA1819
#pragma warning restore CA1830
#pragma warning restore CA2201
#pragma warning restore S1104
#pragma warning restore SA1008
#pragma warning restore SA1009
#pragma warning restore SA1024
#pragma warning restore SA1121

#pragma warning restore 1591, 0612, 3021, 8981
#endregion Designer generated code
