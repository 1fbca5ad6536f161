/*
 * Declares the message service contract. CreateMessage and CreateDialog build message or dialog
 * data from a source, a number and a database module and key, with optional parameters. The params
 * overloads are short forms of the full ones, which take flag arrays and a time. Add takes a
 * MessageData and returns one, and Consumer exposes the subscription side.
 */
using System;
using BelneVel.KrcEventLog;

namespace BelneVel.KRCModel.Messages
{
    public interface IMessage
    {
        IMessageConsumer Consumer { get; }

        MessageData Add(MessageData message);
        DialogData CreateDialog(MessageData.MessageTypes msgtype, string source, int messageNo, string dBModuleName,
            string dBMessage, string[] answers, bool[] dbAnswers, string[] parameter, bool[] dbParameter, DateTime time);
        DialogData CreateDialog(string source, int messageNo, string dBModuleName, string dBMessage, params string[] answers);
        MessageData CreateMessage(MessageData.MessageTypes msgtype, string source, int messageNo, string dBModuleName,
                                  string dBMessage, string[] parameter, bool[] dbParameter, DateTime time);
        MessageData CreateMessage(MessageData.MessageTypes msgtype, string source, int messageNo, string dBModuleName,
                                  string dBMessage, params string[] parameter);
    }
}
