/*
 * Defines the generator's localizable exception pair. ProjectVerifyException derives from
 * ProjectGeneratorException, so a handler for the base type also catches verify failures. Both are
 * marked as non-user code for the debugger.
 */
using BelneVel.CoreUtil.ExceptionHandling;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator
{
	[DebuggerNonUserCode]
	public class ProjectGeneratorException : LocalizableException
	{
		public ProjectGeneratorException()
		{}
		
		public ProjectGeneratorException(MessageInfo messageInfo)
			: base(messageInfo)
		{}

		public ProjectGeneratorException(MessageInfo messageInfo, Exception innerException)
			: base(messageInfo, innerException)
		{}
		
		/// <summary>
		/// Serialization constructor used when the exception is deserialized; it delegates all
		/// state restoration to the base class.
		/// </summary>
		protected ProjectGeneratorException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{}
	}

	[DebuggerNonUserCode]
	public class ProjectVerifyException : ProjectGeneratorException
	{
		public ProjectVerifyException()
		{}
		
		public ProjectVerifyException(MessageInfo messageInfo)
			: base(messageInfo)
		{}

		public ProjectVerifyException(MessageInfo messageInfo, Exception innerException)
			: base(messageInfo, innerException)
		{}
		
		protected ProjectVerifyException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{}
	}
}
