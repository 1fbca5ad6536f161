using System;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   /// <summary>
   /// A separate application domain for the expressions the user compiles: the assemblies compiled
   /// in it are unloaded with it when it is disposed.
   /// </summary>
   public class Sandbox : IDisposable
   {
      #region Fields

      private AppDomain domain;

      #endregion

      #region Constructors

      public Sandbox()
      {
         var current = AppDomain.CurrentDomain;
         var setup = new AppDomainSetup
                     {
                        ApplicationBase = current.SetupInformation.ApplicationBase,
                        PrivateBinPath = current.SetupInformation.PrivateBinPath,
                        ConfigurationFile = current.SetupInformation.ConfigurationFile
                     };
         this.domain = AppDomain.CreateDomain("Sandbox " + Guid.NewGuid(), null, setup);
      }

      #endregion

      #region Methods

      /// <summary>
      /// Creates a <typeparamref name="T"/> in the sandbox and returns the proxy to it.
      /// </summary>
      public T Create<T>() where T : MarshalByRefObject
      {
         if (this.domain == null)
         {
            throw new ObjectDisposedException(nameof(Sandbox));
         }

         var type = typeof(T);
         return (T)this.domain.CreateInstanceAndUnwrap(type.Assembly.FullName, type.FullName);
      }

      public void Dispose()
      {
         if (this.domain != null)
         {
            AppDomain.Unload(this.domain);
            this.domain = null;
         }
      }

      #endregion
   }
}
