/*
 * Runs a caller's action or function on a WCF client, closing the client on success and aborting
 * it before rethrowing on any exception, including one thrown by Close.
 */
using System;
using System.ServiceModel;

namespace BelneVel.Test.TestServiceComponent
{
    public static class WcfClientExtensions
    {
        public static Boolean Using<T>(this T client, Action<T> action)
        {
            // The cast sits outside the try, so a client that is not an ICommunicationObject
            // throws InvalidCastException before the action runs and nothing is aborted.
            ICommunicationObject communicationObject = (ICommunicationObject)client;
            Boolean returnValue = false;

            try
            {
                action(client);

                communicationObject.Close();
                // Set only after Close succeeds; every failure rethrows, so this overload never
                // returns false.
                returnValue = true;
            }
            catch (CommunicationException)
            {
                communicationObject.Abort();
                throw;
            }
            catch (TimeoutException)
            {
                communicationObject.Abort();
                throw;
            }
            catch (System.Exception)
            {
                communicationObject.Abort();
                throw;
            }

            return returnValue;
        }

        public static TResult Using<T, TResult>(this T client, Func<T, TResult> func)
        {
            ICommunicationObject communicationObject = (ICommunicationObject)client;
            TResult returnValue = default(TResult);

            try
            {
                // The result is returned only if the following Close also succeeds.
                returnValue = func(client);
                communicationObject.Close();
            }
            catch (CommunicationException)
            {
                communicationObject.Abort();
                throw;
            }
            catch (TimeoutException)
            {
                communicationObject.Abort();
                throw;
            }
            catch (System.Exception)
            {
                communicationObject.Abort();
                throw;
            }

            return returnValue;
        }

    }
}
