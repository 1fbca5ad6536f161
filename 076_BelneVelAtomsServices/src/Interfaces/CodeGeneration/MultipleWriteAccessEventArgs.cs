/*
 * Event data holding a single text message, which the constructor sets and the Message setter can
 * replace.
 */
using System;

namespace BelneVel.AtomsServices.Interfaces.CodeGeneration
{
    public class MultipleWriteAccessEventArgs : EventArgs
    {
        public MultipleWriteAccessEventArgs(string messageData)
        {
            msg = messageData;
        }

        /// <summary>
        /// Backing field for Message; it is null if the constructor received null.
        /// </summary>
        private string msg;

        public string Message
        {
            get { return msg; }
            set { msg = value; }
        }

    }
}
