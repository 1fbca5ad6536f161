/*
 * Looks through an object's private instance fields with reflection to find the delegates stored
 * there, which is where field-like events keep their handlers, and uses them to warn about, list
 * or detach subscribers. CheckNoSubscriptions writes a Trace warning naming each remaining handler
 * as target.method(parameter types), ListSubscriber returns similar text to the caller, and
 * RemoveSubscribtions detaches the delegate held in one named field through the public event of
 * the same name. The methods share no state and need no call order; UserAccessProviderImpl.Dispose
 * calls CheckNoSubscriptions after unhooking itself.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Event handler hepler class for better handling.
    /// </summary>
    internal static class EventHelper
    {
        /// <summary>
        /// Does nothing for a null object; otherwise collects every handler still attached through
        /// a delegate field and writes the text only when at least one was found, so an object
        /// without subscribers produces no trace output.
        /// </summary>
        public static void CheckNoSubscriptions(object obj)
        {
            if (obj is null)
            {
                return;
            }

            // Private fields of base classes are not returned by this call, so a field-like event
            // declared in a base class is not inspected here.
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

            // The report begins with obj.ToString(), which for a type without an override is its
            // full type name.
            StringBuilder sb = new StringBuilder(obj.ToString());
            sb.AppendLine(" should not have consumers any more. But is has the following:");
            bool noSubscriptions = true; // there are no subscriptions when no delegate fields with value not null
            foreach (FieldInfo fieldInfo in fields)
            {
                // Fields holding something other than a delegate, and null delegate fields (an
                // event nobody subscribed to), are passed over.
                if (fieldInfo.GetValue(obj) is Delegate eventHandler)
                {
                    MethodInfo getInvocationListMeth = eventHandler.GetType().GetMethod("GetInvocationList");
                    if (getInvocationListMeth is null)
                    {
                        return;
                    }

                    // The invocation list splits a multicast delegate into its single handlers, so
                    // two subscriptions to one event give two report lines.
                    Delegate[] invokeList = (Delegate[])getInvocationListMeth.Invoke(eventHandler, new object[0]);
                    foreach (Delegate d in invokeList)
                    {
                        noSubscriptions = false;
                        // For a static handler Target is null and interpolates as an empty string,
                        // so a handler M(object sender, EventArgs e) reads "-
                        // .M(Object,EventArgs)"; for an instance handler the target's ToString
                        // comes before the dot.
                        sb.Append($"- {d.Target}");
                        sb.Append(".");
                        sb.Append(d.Method.Name);
                        sb.Append("(");
                        bool first = true;
                        foreach (ParameterInfo p in d.Method.GetParameters())
                        {
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                sb.Append(",");
                            }

                            sb.Append(p.ParameterType.Name);
                        }

                        sb.AppendLine(")");
                    }
                }
            }

            // Reported, not thrown: callers run this from Dispose inside finally blocks.
            if (!noSubscriptions)
            {
                Trace.TraceWarning(sb.ToString());
            }
        }

        /// <summary>
        /// Lists every private instance field, not only delegate fields, and the header is always
        /// written, so for a non-null object the result is never empty even when nothing is
        /// subscribed.
        /// </summary>
        public static string ListSubscriber(object obj)
        {
            if (obj == null)
            {
                return "No Subscriber";
            }

            FieldInfo[] fields = obj.GetType().GetFields(
                BindingFlags.NonPublic | BindingFlags.Instance);

            StringBuilder sb = new StringBuilder("Eventhandler should not have consumers any more. " +
                                                 "But is has the following:");
            foreach (FieldInfo fieldInfo in fields)
            {
                object eventHandler = fieldInfo.GetValue(obj);
                if (eventHandler == null)
                {
                    // A null field is reported as "- handler null" instead of being skipped, and a
                    // value whose type has no GetInvocationList method is reported as "-
                    // InvocationList null".
                    sb.AppendLine("- handler null");
                    continue;
                }

                MethodInfo getInvocationListMeth = eventHandler.GetType().GetMethod("GetInvocationList");
                if (getInvocationListMeth is null)
                {
                    sb.AppendLine("- InvocationList null");
                    continue;
                }

                Delegate[] invokeList = (Delegate[])getInvocationListMeth.Invoke(eventHandler, new object[0]);
                foreach (Delegate d in invokeList)
                {
                    sb.AppendLine($"- {d.Target}");
                    sb.Append(".");
                    sb.Append("(");
                    sb.Append(d.Method.Name);
                    bool first = true;
                    foreach (ParameterInfo p in d.Method.GetParameters())
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            sb.Append(",");
                        }

                        sb.Append(p.ParameterType.Name);
                    }

                    sb.Append(")");
                }
            }

            return sb.ToString();
        }

        public static void OutputSubscriber(object obj)
        {
        }

        /// <summary>
        /// Finds the private instance field named eventHandlerName and, if it exists, removes the
        /// delegate stored in it from the event of the same name. That delegate is the whole
        /// combined list, so all of its handlers are detached together.
        /// </summary>
        public static void RemoveSubscribtions(object source, string eventHandlerName)
        {
            FieldInfo field = source.GetType().GetField(eventHandlerName, BindingFlags.NonPublic | BindingFlags.Instance);
            if (field is null)
            {
                return;
            }

            object eventHandler = field.GetValue(source);
            source.GetType().GetEvent(eventHandlerName).RemoveEventHandler(source, eventHandler as Delegate);
        }
    }
}
