/*
 * Implements the KRL message system calls over the interpreter's message list. SET_KRLMSG
 * validates its arguments and converts the message, parameter and option structures into a
 * KrlMessage. It may wait for motion to complete, then adds the message and returns its handle.
 * GET_MSGBUFFER does the reverse, writing each stored message into a MSGBUF_T structure.
 * CLEAR_KRLMSG and EXISTS_KRLMSG delegate to the message list by handle. The dialog calls return
 * constants.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
	[SystemCallProvider]
	public static class MessageCalls
	{
		[SystemCall("CLEAR_KRLMSG")]
		public static bool ClearKrlMessage(IInvocationContext context, int handle)
		{
			return context.Interpreter.Messages.RemoveMessage(handle);
		}

		[SystemCall("EXISTS_KRLDLG")]
		public static bool ExistsKrlDialog(IInvocationContext context)
		{
			return false;
		}

		[SystemCall("EXISTS_KRLMSG")]
		public static bool ExistsKrlMessage(IInvocationContext context, int handle)
		{
			return context.Interpreter.Messages.ContainsMessage(handle);
		}

		[SystemCall("GET_MSGBUFFER")]
		public static int GetMessageBuffer(IInvocationContext context, IIndexedMemoryValue messageBuffer)
		{
			var type = context.MemoryAccess.GetType("MSGBUF_T");

			var index = 0;
			var messages = context.Interpreter.Messages.GetMessages();
			// Entries are written at 1-based positions 1 to n and n is returned. With no messages,
			// the buffer is untouched and 0 is returned.
			foreach (var message in messages)
			{
				var structure = (IStructure)type.GetProtoType();
				structure["HANDLE"] = message.Handle;
				structure["TYPE"] = GetMessageType(message);
				structure["NR"] = message.Number;
				structure["MSG_TXT"] = KrlArray.FromString(message.Text);

				// With no module, MODUL keeps its prototype value.
				if(message.Module != null)
				{
					structure["MODUL"] = KrlArray.FromString(message.Module);
				}
				// Only the first three parameters are exported. Missing ones appear as type Empty
				// with an empty 40-character text.
				structure["PAR_TYPE1"] = GetParameterType(message.Parameters, 0);
				structure["PAR_TXT1"] = GetParameterText(message.Parameters, 0);
				structure["PAR_TYPE2"] = GetParameterType(message.Parameters, 1);
				structure["PAR_TXT2"] = GetParameterText(message.Parameters, 1);
				structure["PAR_TYPE3"] = GetParameterType(message.Parameters, 2);
				structure["PAR_TXT3"] = GetParameterText(message.Parameters, 2);
				
				messageBuffer.Array.SetValue(structure, ++index);
			}

			return index;
		}

		[SystemCall("SET_KRLDLG")]
		public static int SetKrlDialog(IInvocationContext context)
		{
			return 0;
		}

		[SystemCall("SET_KRLDLGANSWER")]
		public static bool SetKrlDialogAnswer(IInvocationContext context)
		{
			return false;
		}

		[SystemCall("SET_KRLMSG")]
		public static int SetKrlMessage(
			IInvocationContext context,
			EnumValue messageType,
			IMemoryValue msg,
			IMemoryValue parameters,
			IMemoryValue options)
		{
			// All four arguments must be present. The message type counts as missing when its enum
			// text is null.
			if (messageType.StringValue == null)
			{
				throw new MissingParameterException("TYPE");
			}

			if (msg == null)
			{
				throw new MissingParameterException("MSG");
			}

			if (parameters == null)
			{
				throw new MissingParameterException("PAR");
			}

			if (options == null)
			{
				throw new MissingParameterException("OPT");
			}

			// The type name is parsed case-insensitively into MessageType, and an unrecognized
			// name makes Enum.Parse throw.
			return SetMessageInternal(context, CreateType(messageType), msg, parameters, options);
		}

		public static int SetMessageInternal(IInvocationContext context, MessageType type, IMemoryValue msg, IMemoryValue parameters, IMemoryValue options)
		{
			var messageData = CreateMessageData(context, msg);
			var messageOptions = CreateOptions(options, context.Requester);

			// VL_STOP defaults to true, so unless it is explicitly false the call blocks,
			// honouring the cancellation token, until queued motion completes before the message
			// is added.
			if (messageOptions.AdvanceRunStop)
			{
				context.Interpreter.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
			}

			var krlMessage = CreateKrlMessage(context, messageData, type, parameters, messageOptions);
			return context.Interpreter.Messages.AddMessage(krlMessage);
		}

		private static KrlMessage CreateKrlMessage(
			IInvocationContext context,
			MessageData message,
			MessageType type,
			IMemoryValue parameters,
			MessageOptions options)
		{
			var messageParameters = CreateParameters(parameters, context.Requester).ToArray();
			var krlMessage = new KrlMessage
			{
				Number = message.Number,
				Text = message.Text,
				Module = message.Module,
				Type = type,
				Parameters = messageParameters,
				Options = options
			};

			return krlMessage;
		}

		private static MessageData CreateMessageData(IInvocationContext context, IMemoryValue message)
		{
			var wholeMessage = message.GetValue<IStructure>(context.Requester);
			if (wholeMessage == null)
			{
				throw new ArgumentException("message");
			}

			// MODUL and MSG_TXT must be non-empty, while NR is read without any check.
			var modul = wholeMessage.GetValue<IArray>("MODUL").GetValue<string>();
			if (string.IsNullOrEmpty(modul))
			{
				throw new MemoryException(InterpreterError.ComponentNotInitialized("MSG.MODUL[]"));
			}

			var text = wholeMessage.GetValue<IArray>("MSG_TXT").GetValue<string>();
			if (string.IsNullOrEmpty(text))
			{
				throw new MemoryException(InterpreterError.ComponentNotInitialized("MSG.MSG_TXT[]"));
			}

			var number = wholeMessage.GetValue<int>("NR");

			var messageData = new MessageData
			{
				Text = text,
				Module = modul,
				Number = number
			};

			return messageData;
		}

		private static MessageParameter CreateMessageParameter(IStructure structure)
		{
			var type = structure.GetValue<EnumValue>("PAR_TYPE");
			// PAR_TYPE is parsed case-insensitively.
			var parameterType = (ParameterType)Enum.Parse(typeof(ParameterType), type.StringValue, true);

			object parameterValue;
			// The first initialized component in the order INT, REAL, BOOL, TXT supplies the
			// value. If none is set, the value is an empty string.
			if (structure.IsComponentInitialized("PAR_INT"))
			{
				parameterValue = structure.GetValue<int>("PAR_INT");
			}
			else if (structure.IsComponentInitialized("PAR_REAL"))
			{
				parameterValue = structure.GetValue<double>("PAR_REAL");
			}
			else if (structure.IsComponentInitialized("PAR_BOOL"))
			{
				parameterValue = structure.GetValue<bool>("PAR_BOOL");
			}
			else if (structure.IsComponentInitialized("PAR_TXT"))
			{
				parameterValue = structure.GetValue<IArray>("PAR_TXT").GetValue<string>();
			}
			else
			{
				parameterValue = string.Empty;
			}

			var parameter = new MessageParameter
			{
				ParameterType = parameterType,
				Value = parameterValue
			};

			return parameter;
		}

		private static MessageOptions CreateOptions(IMemoryValue options, IRequester requester)
		{
			// Uninitialized option components take the given default. An empty options structure
			// therefore enables waiting for motion and clear-on-reset, and disables
			// clear-on-select and logging.
			bool GetComponent(IStructure optionStructure, string componentName, bool defaultValue)
			{
				return optionStructure.IsComponentInitialized(componentName)
					? optionStructure.GetValue<bool>(componentName)
					: defaultValue;
			}

			var structure = options.GetValue<IStructure>(requester);

			var messageOptions = new MessageOptions
			{
				AdvanceRunStop = GetComponent(structure, "VL_STOP", true),
				ClearOnReset = GetComponent(structure, "CLEAR_P_RESET", true),
				ClearOnSelect = GetComponent(structure, "CLEAR_P_SAW", false),
				LogMessage = GetComponent(structure, "LOG_TO_DB", false)
			};

			return messageOptions;
		}

		private static IEnumerable<MessageParameter> CreateParameters(IMemoryValue parameters, IRequester requester)
		{
			var messageParameters = parameters.GetValue<IArray>(requester);

			foreach (var messageParameter in messageParameters)
			{
				var structure = messageParameter as IStructure;
				// Prototype elements are skipped, so later parameters move up. If element 1 is
				// unset and element 2 is set, element 2 becomes the first parameter. The sequence
				// is lazy and is materialized by ToArray in CreateKrlMessage.
				if (structure != null && (!structure.IsPrototype))
				{
					yield return CreateMessageParameter(structure);
				}
			}
		}

		private static MessageType CreateType(EnumValue messageType)
		{
			return (MessageType)Enum.Parse(typeof(MessageType), messageType.StringValue, true);
		}

		/// <summary>
		/// Returns the (interpreter) MessageType for the krl message.
		/// </summary>
		/// <param name="message">The KRL message.</param>
		/// <returns>The interpreter MessageType.</returns>
		private static EnumValue GetMessageType(KrlMessage message)
		{
			// Any other message type throws, which aborts GET_MSGBUFFER for the whole buffer.
			switch (message.Type)
			{
				case MessageType.State:
					return new EnumValue("USR_STATE");
				case MessageType.Quit:
					return new EnumValue("USR_QUIT");
				case MessageType.Waiting:
					return new EnumValue("USR_WAIT");
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static KrlArray GetParameterText(MessageParameter[] parameters, int index)
		{
			KrlArray ParameterText()
			{
				var value = parameters[index].Value;
				// Doubles use invariant formatting, so 1.5 is always "1.5" whatever the culture.
				// Other values use ToString.
				var stringValue = value is double
					? ((double)value).ToString(NumberFormatInfo.InvariantInfo)
					: value.ToString();

				return KrlArray.FromString(40, stringValue);
			}

			// An index past the parameter count gives an uninitialized 40-element array.
			return parameters.Length > index ? ParameterText() : new KrlArray(new[] { 40 });
		}

		private static EnumValue GetParameterType(MessageParameter[] parameters, int index)
		{
			EnumValue GetParameterType()
			{
				switch (parameters[index].ParameterType)
				{
					case ParameterType.Value:
						return new EnumValue("Value");
					case ParameterType.Key:
						return new EnumValue("Key");
					case ParameterType.Empty:
						return new EnumValue("Empty");
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			return parameters.Length > index ? GetParameterType() : new EnumValue("Empty");
		}

		private class MessageData
		{
			public string Module { get; set; }

			public int Number { get; set; }

			public string Text { get; set; }
		}
	}
}
