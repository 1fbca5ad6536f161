/*
 * Declares a KRL SIGNAL: a name bound either to a start I/O, optionally ranged up to an end I/O,
 * or to a boolean constant. It implements IIdentifiable with exactly one Id, which is how
 * Module.GetDeclaration finds a signal by its name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class Signal : DeclarationWithModifiers, IIdentifiable
    {
        public Signal()
        {
        }

        public Signal(Id id)
        {
            Id = id;
        }

        public Signal(string id)
        {
            Id = new Id(id);
        }

        public Io EndIo { get; set; }
        public Id Id { get; set; }

        public ConstantBool IsDefined { get; set; }

        public Io StartIo { get; set; }

        /// <summary>
        /// Replaces the single Id instead of appending, because a signal carries only one name.
        /// </summary>
        public void AddId(Id id)
        {
            Id = id;
        }

        public Id GetFirstId()
        {
            return Id;
        }

        public IList<Id> GetIds()
        {
            // A new one-element list is built on each call, so changes to the returned list leave
            // Id untouched.
            return new List<Id> {Id};
        }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var builder = new StringBuilder();

            if (Global)
            {
                builder.Append("GLOBAL ");
            }

            builder.Append("SIGNAL ");
            builder.Append(Id.Name);
            builder.Append(" ");

            // A set IsDefined takes the place of StartIo and EndIo; otherwise the output reads
            // like GLOBAL SIGNAL NAME start TO end.
            if (IsDefined == null)
            {
                builder.Append(StartIo.ToKrl(version, indentationCounter));

                if (EndIo != null)
                {
                    builder.Append(" TO ");
                    builder.Append(EndIo.ToKrl(version, indentationCounter));
                }
            }
            else
            {
                builder.Append(IsDefined.ToKrl(version, indentationCounter));
            }

            AppendCommentIfExisting(builder);

            return builder.ToString();
        }
    }
}
