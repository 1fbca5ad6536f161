/*
 * Runs delegates, reflected methods, constructors and event handlers so that their exceptions are
 * reported through an IExceptionLogger instead of reaching the caller. Calls made on an IDtmBase
 * or an IOwnedByDtm are forwarded to the DtmMessageNotifier of that DTM or of its Owner, which
 * then serves as the logger. A TargetInvocationException is unwrapped so the logger sees the inner
 * exception. A failed call yields null or default(R) as its result. If the logger itself throws
 * while reporting, that exception is shown in a warning message box instead.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.Invokation
{
    public static class InvokationExtensions
    {
        /// <summary>
        /// A logger that fails while reporting must not throw back into the call it guards, so its
        /// own exception is shown to the user instead.
        /// </summary>
        private static void LogSafely(this IExceptionLogger instance, Exception x)
        {
            try
            {
                instance.NotifyError(x);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Each handler is called on its own through reflection, so a handler that throws is logged
        /// and the rest of the list still runs. The same parameters array, holding sender and event
        /// args, is passed to every handler.
        /// </summary>
        private static void Fire(this IExceptionLogger logger, Delegate[] invocationList, object[] parameters)
        {
            foreach (var handler in invocationList)
            {
                // This resolves to the private MethodInfo overload of Invoke, so handler.Target
                // may be null for a static handler.
                logger.Invoke(handler.Target, handler.Method, parameters);
            }
        }

        #region Firing events

        [CLSCompliant(false)]
        public static void Fire<T>(this IDtmBase dtm, EventHandler<T> handler, T eventArgs) where T : System.EventArgs
        {
            // A null eventArgs is rejected before the null-handler check, so it throws even when
            // nobody is subscribed.
            if (eventArgs == null)
                throw new ArgumentNullException("eventArgs");

            if (handler == null)
                return;

            // The DTM itself is the sender, and its DtmMessageNotifier logs handler failures.
            Fire(dtm.DtmMessageNotifier, handler.GetInvocationList(), new object[] { dtm, eventArgs });
        }

        [CLSCompliant(false)]
        public static void Fire(this IDtmBase dtm, EventHandler handler)
        {
            if (handler == null)
                return;

            // EventArgs.Empty is passed because a plain EventHandler carries no data.
            Fire(dtm.DtmMessageNotifier, handler.GetInvocationList(), new object[] { dtm, System.EventArgs.Empty });        
        }

        [CLSCompliant(false)]
        public static void Fire(this IOwnedByDtm sender, EventHandler handler)
        {
            // Without an owner there is no logger to report to, so the event is not raised and
            // nothing is reported.
            if (handler == null || sender.Owner == null)
                return;

            // Handlers receive the owned object as sender; the owner only supplies the logger.
            Fire(sender.Owner.DtmMessageNotifier, handler.GetInvocationList(), new object[] { sender, System.EventArgs.Empty });
        }

        public static void Fire(this IExceptionLogger sender, EventHandler handler)
        {
            if (handler == null)
                return;

            // The logger is both the sender and the one that reports handler failures.
            Fire(sender, handler.GetInvocationList(), new object[] { sender, System.EventArgs.Empty });
        }

        #endregion Firing events

        #region IExceptionLogger

        /// <summary>
        /// Returns the new object, or null once the failure has been logged. An exception from the
        /// constructor body arrives as a TargetInvocationException and is reduced to its inner
        /// exception.
        /// </summary>
        public static object Invoke(this IExceptionLogger logger, ConstructorInfo constructor, object[] parameters)
        {
            try
            {
                return constructor.Invoke(parameters);
            }
            catch (TargetInvocationException x)
            {
                logger.LogSafely(x.InnerException);
            }
            catch (Exception x)
            {
                logger.LogSafely(x);
            }
            // Reached only after one of the catch blocks has run.
            return null;
        }

        /// <summary>
        /// On failure the caller gets default(R), which for reference types cannot be told apart
        /// from a real null result.
        /// </summary>
        public static R Invoke<R>(this IExceptionLogger logger, Func<R> method)
        {
            try
            {
                return method();
            }
            catch (Exception x)
            {
                // LogException unwraps a TargetInvocationException in case the delegate throws
                // one.
                logger.LogException(x);
                return default(R);
            }
        }

        /// <summary>
        /// The overloads with one to four parameters differ only in arity: each passes its
        /// arguments straight to the delegate and handles failure the same way.
        /// </summary>
        public static R Invoke<R, P>(this IExceptionLogger logger, Func<P, R> method, P parameter)
        {
            try
            {
                return method(parameter);
            }
            catch (Exception x)
            {
                logger.LogException(x);
                return default(R);
            }
        }

        public static R Invoke<R, P1, P2>(this IExceptionLogger logger, Func<P1, P2, R> method, P1 parameter1, P2 parameter2)
        {
            try
            {
                return method(parameter1, parameter2);
            }
            catch (Exception x)
            {
                logger.LogException(x);
                return default(R);
            }
        }

        public static R Invoke<R, P1, P2, P3>(this IExceptionLogger logger, Func<P1, P2, P3, R> method, P1 parameter1, P2 parameter2, P3 parameter3)
        {
            try
            {
                return method(parameter1, parameter2, parameter3);
            }
            catch (Exception x)
            {
                logger.LogException(x);
                return default(R);
            }
        }

        public static R Invoke<R, P1, P2, P3, P4>(this IExceptionLogger logger, Func<P1, P2, P3, P4, R> method, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4)
        {
            try
            {
                return method(parameter1, parameter2, parameter3, parameter4);
            }
            catch (Exception x)
            {
                logger.LogException(x);
                return default(R);
            }
        }

        /// <summary>
        /// Same pattern without a result: the exception is logged and the call returns normally.
        /// </summary>
        public static void Invoke(this IExceptionLogger logger, Action method)
        {
            try
            {
                method();
            }
            catch (Exception x)
            {
                logger.LogException(x);
            }
        }

        public static void Invoke<P>(this IExceptionLogger logger, Action<P> method, P parameter)
        {
            try
            {
                method(parameter);
            }
            catch (Exception x)
            {
                logger.LogException(x);
            }
        }

        public static void Invoke<P1, P2>(this IExceptionLogger logger, Action<P1, P2> method, P1 parameter1, P2 parameter2)
        {
            try
            {
                method(parameter1, parameter2);
            }
            catch (Exception x)
            {
                // LogException is called here in static form; the effect is the same as the
                // extension-method calls above.
                LogException(logger, x);
            }
        }

        public static void Invoke<P1, P2, P3>(this IExceptionLogger logger, Action<P1, P2, P3> method, P1 parameter1, P2 parameter2, P3 parameter3)
        {
            try
            {
                method(parameter1, parameter2, parameter3);
            }
            catch (Exception x)
            {
                LogException(logger, x);
            }
        }

        public static void Invoke<P1, P2, P3, P4>(this IExceptionLogger logger, Action<P1, P2, P3, P4> method, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4)
        {
            try
            {
                method(parameter1, parameter2, parameter3, parameter4);
            }
            catch (Exception x)
            {
                LogException(logger, x);
            }
        }

        public static void Invoke<P1, P2, P3, P4, P5>(this IExceptionLogger logger, Action<P1, P2, P3, P4, P5> method, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, P5 parameter5)
        {
            try
            {
                method(parameter1, parameter2, parameter3, parameter4, parameter5);
            }
            catch (Exception x)
            {
                LogException(logger, x);
            }
        }
        #endregion

        #region IOwnedByDtm

        /// <summary>
        /// Owner must be set. It is dereferenced outside any try, so a missing owner throws
        /// NullReferenceException to the caller instead of being logged.
        /// </summary>
        [CLSCompliant(false)]
        public static void Invoke(this IOwnedByDtm target, Action method)
        {
            // An exception from method does not reach the caller; the owner's notifier reports it.
            target.Owner.DtmMessageNotifier.Invoke(method);
        }

        [CLSCompliant(false)]
        public static void Invoke<P1>(this IOwnedByDtm target, Action<P1> method, P1 parameter1)
        {
            target.Owner.DtmMessageNotifier.Invoke(method, parameter1);
        }

        [CLSCompliant(false)]
        public static void Invoke<P1, P2>(this IOwnedByDtm target, Action<P1, P2> method, P1 parameter1, P2 parameter2)
        {
            target.Owner.DtmMessageNotifier.Invoke(method, parameter1, parameter2);
        }

        [CLSCompliant(false)]
        public static void Invoke<P1, P2, P3>(this IOwnedByDtm target, Action<P1, P2, P3> method, P1 parameter1, P2 parameter2, P3 parameter3)
        {
            target.Owner.DtmMessageNotifier.Invoke(method, parameter1, parameter2, parameter3);
        }

        [CLSCompliant(false)]
        public static void Invoke<P1, P2, P3, P4>(this IOwnedByDtm target, Action<P1, P2, P3, P4> method, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4)
        {
            target.Owner.DtmMessageNotifier.Invoke(method, parameter1, parameter2, parameter3, parameter4);
        }

        /// <summary>
        /// Result overloads mirror the Action ones: default(R) comes back when the call failed.
        /// </summary>
        [CLSCompliant(false)]
        public static R Invoke<R>(this IOwnedByDtm target, Func<R> method)
        {
            return target.Owner.DtmMessageNotifier.Invoke(method);
        }

        [CLSCompliant(false)]
        public static R Invoke<R, P1>(this IOwnedByDtm target, Func<P1, R> method, P1 parameter1)
        {
            return target.Owner.DtmMessageNotifier.Invoke(method, parameter1);
        }

        [CLSCompliant(false)]
        public static R Invoke<R, P1, P2>(this IOwnedByDtm target, Func<P1, P2, R> method, P1 parameter1, P2 parameter2)
        {
            return target.Owner.DtmMessageNotifier.Invoke(method, parameter1, parameter2);
        }

        [CLSCompliant(false)]
        public static R Invoke<R, P1, P2, P3>(this IOwnedByDtm target, Func<P1, P2, P3, R> method, P1 parameter1, P2 parameter2, P3 parameter3)
        {
            return target.Owner.DtmMessageNotifier.Invoke(method, parameter1, parameter2, parameter3);
        }

        [CLSCompliant(false)]
        public static R Invoke<R, P1, P2, P3, P4>(this IOwnedByDtm target, Func<P1, P2, P3, P4, R> method, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4)
        {
            return target.Owner.DtmMessageNotifier.Invoke(method, parameter1, parameter2, parameter3, parameter4);
        }

        /// <summary>
        /// Resolves to the private reflective Invoke at the end of this class, which returns null
        /// if the method threw.
        /// </summary>
        [CLSCompliant(false)]
        public static object Invoke(this IOwnedByDtm target, object instance, MethodInfo method, object[] parameters)
        {
            return target.Owner.DtmMessageNotifier.Invoke(instance, method, parameters);
        }

        #endregion IOwnedByDtm

        #region IDtmBase

        /// <summary>
        /// These match the IOwnedByDtm overloads but use the DTM's own DtmMessageNotifier, so no
        /// owner is involved.
        /// </summary>
        [CLSCompliant(false)]
        public static void Invoke(this IDtmBase target, Action method)
        {
            target.DtmMessageNotifier.Invoke(method);
        }

        [CLSCompliant(false)]
        public static void Invoke<P1>(this IDtmBase target, Action<P1> method, P1 parameter1)
        {
            target.DtmMessageNotifier.Invoke(method, parameter1);
        }

        [CLSCompliant(false)]
        public static void Invoke<P1, P2>(this IDtmBase target, Action<P1, P2> method, P1 parameter1, P2 parameter2)
        {
            target.DtmMessageNotifier.Invoke(method, parameter1, parameter2);
        }

        [CLSCompliant(false)]
        public static void Invoke<P1, P2, P3>(this IDtmBase target, Action<P1, P2, P3> method, P1 parameter1, P2 parameter2, P3 parameter3)
        {
            target.DtmMessageNotifier.Invoke(method, parameter1, parameter2, parameter3);
        }

        [CLSCompliant(false)]
        public static void Invoke<P1, P2, P3, P4>(this IDtmBase target, Action<P1, P2, P3, P4> method, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4)
        {
            target.DtmMessageNotifier.Invoke(method, parameter1, parameter2, parameter3, parameter4);
        }

        [CLSCompliant(false)]
        public static void Invoke<P1, P2, P3, P4, P5>(this IDtmBase target, Action<P1, P2, P3, P4, P5> method, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, P5 parameter5)
        {
            target.DtmMessageNotifier.Invoke(method, parameter1, parameter2, parameter3, parameter4, parameter5);
        }


        [CLSCompliant(false)]
        public static R Invoke<R>(this IDtmBase target, Func<R> method)
        {
            return target.DtmMessageNotifier.Invoke(method);
        }

        [CLSCompliant(false)]
        public static R Invoke<R, P1>(this IDtmBase target, Func<P1, R> method, P1 parameter1)
        {
            return target.DtmMessageNotifier.Invoke(method, parameter1);
        }

        [CLSCompliant(false)]
        public static R Invoke<R, P1, P2>(this IDtmBase target, Func<P1, P2, R> method, P1 parameter1, P2 parameter2)
        {
            return target.DtmMessageNotifier.Invoke(method, parameter1, parameter2);
        }

        [CLSCompliant(false)]
        public static R Invoke<R, P1, P2, P3>(this IDtmBase target, Func<P1, P2, P3, R> method, P1 parameter1, P2 parameter2, P3 parameter3)
        {
            return target.DtmMessageNotifier.Invoke(method, parameter1, parameter2, parameter3);
        }

        [CLSCompliant(false)]
        public static R Invoke<R, P1, P2, P3, P4>(this IDtmBase target, Func<P1, P2, P3, P4, R> method, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4)
        {
            return target.DtmMessageNotifier.Invoke(method, parameter1, parameter2, parameter3, parameter4);
        }

        /// <summary>
        /// The result is null on failure, and also for a void method.
        /// </summary>
        [CLSCompliant(false)]
        public static object Invoke(this IDtmBase target, object instance, MethodInfo method, object[] parameters)
        {
            return target.DtmMessageNotifier.Invoke(instance, method, parameters);
        }
        #endregion IDtmBase

        #region Exception Logging helper methods
        /// <summary>
        /// Shared by the delegate overloads: a TargetInvocationException is replaced by its
        /// InnerException, and any other exception is passed on unchanged.
        /// </summary>
        private static void LogException(this IExceptionLogger logger, Exception x)
        {
            var ex = x as TargetInvocationException;
            logger.LogSafely(ex != null ? ex.InnerException : x);
        }
        #endregion

        /// <summary>
        /// Reflective call used for event handlers and MethodInfo calls. The instance is ignored
        /// for a static method. A parameters array that does not fit the method raises an exception
        /// that is caught here, logged, and turned into a null result.
        /// </summary>
        private static object Invoke(this IExceptionLogger logger, object instance, MethodInfo method, object[] parameters)
        {
            try
            {
                return method.Invoke(instance, parameters);
            }
            catch (TargetInvocationException x)
            {
                // The reflected method's own exception arrives wrapped; logging the inner one
                // reports the actual error.
                logger.LogSafely(x.InnerException);
            }
            catch (Exception x)
            {
                logger.LogSafely(x);
            }
            // Reached only after a logged failure.
            return null;
        }
    }
}
