/*
 * Runs a delegate on a new thread and waits a fixed number of milliseconds for it to finish. On
 * timeout the worker thread is aborted and a TimeoutException is thrown; otherwise an exception
 * caught on the worker is rethrown on the calling thread.
 */
using System;
using System.Security.Permissions;
using System.Threading;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   /// <summary>
   /// Führt die übergebene Methode in einem separaten Thread aus. lässt allerdings nur einen bestimmten Timebox zu.
   /// Wird dieser überschritten, wird der Thread abgebrochen und eine TimeoutFehler geworfen
   ///
   /// Nach einer bestimmten Zeit, muss die Methode abgebrochen werden, deshalb wird sie in einem extra
   /// Thread ausgefürt.
   /// </summary>
   /// <remarks>
   /// Die geworfenen Exceptions sind allerdings nur so lange gültig, wie die Originalobjekte leben.
   /// </remarks>
   public class TimeboxedExecutor
   {
      /// <summary>
      /// Wait limit in milliseconds, passed straight to WaitOne; Timeout.Infinite (-1) waits
      /// without limit.
      /// </summary>
      private readonly int timebox;

      public TimeboxedExecutor(int timebox)
      {
         this.timebox = timebox;
      }

      public void Execute<T>(Action<Func<T, T>> function, Func<T, T> parameter)
      {
         var resetEvent = new AutoResetEvent(false);
         Exception exception = null;

         var thread = new Thread(() =>
         {
            try
            {
               // The parameter delegate is handed to function, and it runs only if function calls
               // it.
               function(parameter);
            }
            catch (Exception ex)
            {
               exception = ex;
            }

            // Signalled after both success and failure, so the waiting caller wakes in either
            // case.
            resetEvent.Set();

         });

         thread.Start();
         if (!resetEvent.WaitOne(this.timebox))
         {
            thread.Abort();
            throw new TimeoutException();
         }

         // Rethrown on the calling thread after the worker has finished within the timebox.
         if (exception != null) 
            throw exception;
      }
   }
}
