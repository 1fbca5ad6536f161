using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.ToolBaseManagement.Properties;

namespace BelneVel.ToolBaseManagement.BackToModel
{
   /// <summary>
   /// ToolBase localizable exception class
   /// </summary>
  public class ToolBaseBackToModelException : LocalizableException
  {
    /// <summary>
    /// The message resources file for ToolBase exceptions
    /// </summary>
    public const string MessageResources = "BelneVel.ToolBaseManagement.Properties.Resources";
    
    /// <summary>
    /// Initializes a new instance of the ToolBaseBackToModelException class
    /// </summary>
    /// <param name="resourceKey"></param>
    public ToolBaseBackToModelException(string resourceKey)
      : base(BuildMessageInfo(resourceKey, null), SeverityLevel.Error)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ToolBaseBackToModelException class
    /// </summary>
    /// <param name="resourceKey"></param>
    /// <param name="message"></param>
    /// <param name="arguments"></param>
    public ToolBaseBackToModelException(string resourceKey, string message, params object[] arguments)
      : base(BuildMessageInfo(resourceKey, message, arguments))
     {
     }

    /// <summary>
    /// Initializes a new instance of the ToolBaseBackToModelException class
    /// </summary>
    /// <param name="resourceKey"></param>
    /// <param name="message"></param>
    /// <param name="innerException"></param>
    /// <param name="arguments"></param>
    public ToolBaseBackToModelException(string resourceKey, string message, Exception innerException, params object[] arguments)
    :  base(BuildMessageInfo(resourceKey, message, arguments), innerException)
    {
    }

    /// <summary>
    /// Turns the arguments into strings, with null entries shown as "&lt;null&gt;", and formats the
    /// message only when at least one argument is given.
    /// </summary>
    private static MessageInfo BuildMessageInfo(string resourceKey, string message, params object[] arguments)
    {
      List<string> messageArguments = new List<string>();
      if (arguments != null)
      {
        if (arguments.Length != 0)
        {
          foreach (object argument in arguments)
          {
            if (argument != null)
            {
              messageArguments.Add(argument.ToString());
            }
            else
            {
              messageArguments.Add("<null>");
            }
          }
          // A message without arguments is kept unformatted, so literal braces in it never reach
          // string.Format.
          if (message != null) 
          {
            message = string.Format(message, arguments);
          }
        }
      }  

      // The message resource is always this assembly's resource file, whatever the key.
      return new MessageInfo
      {
        MessageKey = resourceKey, 
        Message = message,
        MessageArguments = messageArguments,
        MessageResource = MessageResources
      };
    }
  }
}
