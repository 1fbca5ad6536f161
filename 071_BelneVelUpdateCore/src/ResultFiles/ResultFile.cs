/*
 * Names a result file tied to an action id. Its content is read lazily: OpenRead passes the stored
 * name and action id to the supplied delegate and returns the stream the delegate produces.
 */
using System;
using System.IO;

namespace BelneVel.Update.Core.ResultFiles
{
    public class ResultFile : IResultFile
    {
        private readonly Func<string, string, Stream> openRead;

        public ResultFile(string name, string actionId, Func<string, string, Stream> openRead)
        {
            this.openRead = openRead;
            Name = name;
            ActionId = actionId;
        }

        public string Name { get; }

        public string ActionId { get; }

        public Stream OpenRead()
        {
            return openRead.Invoke(Name, ActionId);
        }
    }
}
