using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.ToolBaseManagement.FileHandling
{

    /// <summary>
    /// Provides a exception for the tool base management module.
    /// </summary>
    /// <remarks>This class must not be flagged with Serializable.</remarks>
    public class ToolBaseManagementException : LocalizableException
    {
        /// <summary>Initializes a new instance of the ToolBaseManagementException</summary>
        /// <param name="resourceKey">The resource key that represents the message.</param>
        /// <param name="parameters">Parameters that will be applied to the StringFormat to enrich the message.</param>
        public ToolBaseManagementException(string resourceKey, params object[] parameters) : base(CreateMessageInfo(resourceKey, parameters))
        {
        }

        /// <summary>
        /// Every parameter is turned into text with ToString, so a null entry in the array throws.
        /// </summary>
        private static MessageInfo CreateMessageInfo(string resourceKey, IEnumerable<object> parameters)
        {
            var messageArguments = new List<string>();

            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    messageArguments.Add(parameter.ToString());
                }
            }

            // All exceptions of this module share the same source and number; they differ only in
            // their resource key and arguments.
            return new MessageInfo(ExceptionSource.ToolBaseManagement, 666)
            {
                MessageResource = "BelneVel.ToolBaseManagement.Properties.Resources",
                MessageKey = resourceKey,
                MessageArguments = messageArguments,
            };
        }
    }
}
