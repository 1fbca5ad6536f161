/*
 * Reads and writes per-language descriptions of named domain objects through static helpers, keyed
 * by three-letter ISO language names. The public GetValue overloads hand off to the object's own
 * GetDescription. SetValue requires an AutomationObject, opens a transaction and writes only when
 * the text changed, registering the culture with the solution first. InternalGetValue and
 * InternalSetValue work directly on the Descriptions list, and with fallback the getter copies a
 * legacy "_Description" string into that list. A static string pool cache is shared by all calls
 * and cleared when the solution closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms
{
   public class DefaultDescriptionAttribute
   {
      /// <summary>
      /// Static cache state shared by every caller: the project the cached string pool was fetched
      /// for. Both fields are reset together in OnSolutionClosed.
      /// </summary>
      private static IProject knownProject = null;
      private static IGlobalStringPool knownStringPool = null;

      /// <summary>
      /// No instances of this class needed
      /// </summary>
      private DefaultDescriptionAttribute()
      {
      }

      /// <summary>
      /// Gets the value.
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <returns></returns>
      public static string GetValue( object obj )
      {
         return GetValue( obj, null );
      }

      public static string GetValue( object obj, CultureInfo cultureInfo )
      {
         return GetValue( obj, cultureInfo, false );
      }

      /// <summary>
      /// Gets the value.
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="cultureInfo">The culture info.</param>
      /// <param name="fallBackToDefaultCulture">If <c>true</c> and the description is not found, fall back to the default project culture.</param>
      /// <returns></returns>
      public static string GetValue( object obj, CultureInfo cultureInfo, bool fallBackToDefaultCulture )
      {
         INamedDomainObject namedDomainObject = obj as INamedDomainObject;
         // Objects that do not implement INamedDomainObject yield null rather than an exception,
         // and a null culture is passed through unchanged.
         return( namedDomainObject == null ? null : namedDomainObject.GetDescription( cultureInfo, fallBackToDefaultCulture ) );
      }

      /// <summary>
      /// Sets the value.
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="localizedDescription">The localized description.</param>
      static public void SetValue( object obj, string localizedDescription )
      {
         SetValue( obj, localizedDescription, null );
      }

      /// <summary>
      /// Sets the value.
      /// </summary>
      /// <param name="obj">The obj.</param>
      /// <param name="localizedDescription">The localized description.</param>
      /// <param name="cultureInfo">The culture info.</param>
      /// <exception cref="System.InvalidOperationException">Provided params.. is not an Automation Object.</exception>
      static public void SetValue( object obj, string localizedDescription, CultureInfo cultureInfo )
      {
         Syritia.Internal.ObjectStore.Model.AutomationObject automationObject = obj as Syritia.Internal.ObjectStore.Model.AutomationObject;
         // Only AutomationObjects are accepted, because the object store, its string pool and the
         // solution are reached through this cast.
         if( automationObject == null )
            throw new InvalidOperationException( "Provided obj is not an AutomationObject." );

         IObjectStore os = automationObject.ObjectStore;
         IGlobalStringPool globalStringPool = os.GlobalStringPool;

         // Here a null culture means the string pool's default culture, whereas InternalGetValue
         // and InternalSetValue substitute CurrentUICulture instead.
         if( cultureInfo == null )
            cultureInfo = globalStringPool.DefaultCulture;

         INamedDomainObject namedDomainObject = obj as INamedDomainObject;
         // An AutomationObject that is not an INamedDomainObject is left unchanged without any
         // error.
         if( namedDomainObject != null )
         {
            // The current text is read without fallback, so the change check compares against this
            // culture's own entry only.
            string originalDescription = namedDomainObject.GetDescription( cultureInfo, false );
            // The flag from StartTransactionIf goes to both CommitTransaction and
            // RollbackTransaction, so each sees whether this call opened the transaction.
            bool startedTransaction = os.CurrentTransactionDomain.StartTransactionIf( "SetDescription" );
            try
            {
               SetDescriptionInternal( automationObject, cultureInfo, namedDomainObject, originalDescription, localizedDescription );
               os.CurrentTransactionDomain.CommitTransaction( startedTransaction );
            }
            catch( Exception )
            {
               // Unlike InternalSetValue, a failure here is rolled back and then rethrown to the
               // caller.
               os.CurrentTransactionDomain.RollbackTransaction( startedTransaction );
               throw;
            }
         }
      }

      internal static string InternalGetValue( INamedDomainObject domainObject, IObjectStore objectStore, CultureInfo cultureInfo, bool fallBackToDefaultCulture )
      {
         if( cultureInfo == null )
            cultureInfo = CultureInfo.CurrentUICulture;

         IDomainObjectList<ILanguageText> descriptions = domainObject.Descriptions;
         // Entries are keyed by ThreeLetterISOLanguageName, so en-US and en-GB both look up "eng"
         // and share one entry.
         if( descriptions.Contains( cultureInfo.ThreeLetterISOLanguageName ) )
            return descriptions[ cultureInfo.ThreeLetterISOLanguageName ].Text;

         // Without fallback, a missing entry gives an empty string, never null.
         if( !fallBackToDefaultCulture )
            return string.Empty;

         //
         // if we landet here we fall back to the default language
         // we have to call "_Description" in order to gurantee backwards compatibility
         //
         try
         {
            string description = Syritia.Internal.ObjectStore.Model.GlobalString.GetStatic( domainObject as Syritia.Internal.ObjectStore.Model.AutomationObject, "_Description", cultureInfo );

            if( !string.IsNullOrEmpty( description ) )
            {
               // A non-empty legacy text is copied into Descriptions under the requested culture,
               // so later reads find it directly. This copy is skipped when the root object is
               // read-only.
               if( !( (Syritia.ObjectStore.Model.IObject)domainObject ).Root.ReadOnly )
                  InternalSetValue( domainObject, objectStore, cultureInfo, description );

               return description;
            }
            // With no legacy text, the entry for the string pool's default culture is tried (e.g.
            // "deu" for a German default), else the empty string.
            string defaultLanguage = GetGlobalStringPool( objectStore ).DefaultCulture.ThreeLetterISOLanguageName;
            return( descriptions.Contains( defaultLanguage ) ) ? descriptions[ defaultLanguage ].Text : string.Empty;
         }
         catch {}
         // Any exception in the fallback path is caught and reported as an empty string.
         return string.Empty;
      }

      internal static void InternalSetValue( INamedDomainObject domainObject, IObjectStore objectStore, CultureInfo cultureInfo, string localizedVal )
      {
         // A null culture falls back to CurrentUICulture, the same rule InternalGetValue uses.
         if( cultureInfo == null )
            cultureInfo = CultureInfo.CurrentUICulture;

         IDomainObjectList<ILanguageText> descriptions = domainObject.Descriptions;

         bool startedTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf( "SetDescription" );
         try
         {
            // When no entry exists, one is created only for non-empty text, so clearing an absent
            // description changes nothing.
            if( !descriptions.Contains( cultureInfo.ThreeLetterISOLanguageName ) )
            {
               if( !string.IsNullOrEmpty( localizedVal ) )
               {
                  ILanguageText languageText = (ILanguageText)objectStore.DomainObjectManager.CreateDomainObject( typeof( ILanguageText ), cultureInfo.ThreeLetterISOLanguageName );
                  languageText.LanguageKey = cultureInfo.ThreeLetterISOLanguageName;
                  languageText.Text = localizedVal;
                  descriptions.Add( languageText );
               }
            }
            else
            {
               ILanguageText localizedText = descriptions[ cultureInfo.ThreeLetterISOLanguageName ];
               // An existing entry is overwritten by non-empty text. Empty text removes the entry
               // when the list allows it and otherwise blanks the text.
               if( !string.IsNullOrEmpty( localizedVal ) )
                  localizedText.Text = localizedVal;
               else if( descriptions.CanRemove( localizedText ) )
                  localizedText.Remove();
               else
                  localizedText.Text = string.Empty;
            }
            objectStore.CurrentTransactionDomain.CommitTransaction( startedTransaction );
         }
         catch( Exception e )
         {
            // Failures are traced and rolled back but not rethrown, so callers cannot tell a
            // failed write from a successful one.
            System.Diagnostics.Trace.WriteLine( e.ToString() );
            objectStore.CurrentTransactionDomain.RollbackTransaction( startedTransaction );
         }
      }

      private static void SetDescriptionInternal( Syritia.Internal.ObjectStore.Model.AutomationObject automationObject, CultureInfo cultureInfo, INamedDomainObject namedDomainObject, string originalDescription, string localizedDescription )
      {
         // The comparison is case-sensitive under the target culture: "Gripper" to "gripper"
         // counts as a change. An identical string skips both the write and the language
         // registration.
         if( string.Compare( originalDescription, localizedDescription, false, cultureInfo ) != 0 )
         {
            // The culture is registered with the solution before the description is stored under
            // it.
            if( !automationObject.ObjectStore.Solution.Languages.Contains( cultureInfo ) )
               automationObject.ObjectStore.Solution.AddLanguage( cultureInfo );
            namedDomainObject.SetDescription( cultureInfo, localizedDescription );
         }
      }

      /// <summary>
      /// holt die globalStringPool für den jeweiligen Kontext zurück
      /// </summary>
      /// <param name="objectStore">Methode muss auf Root ausgeführt werden</param>
      /// <returns></returns>
      private static IGlobalStringPool GetGlobalStringPool( IObjectStore objectStore )
      {
         // wenn sich das Projekt geändert hat, müssen wir wieder die gloable GlobalString holen
         // da wir wegen der Performance die IGlobalStingPool cachen
         if( knownStringPool == null || objectStore.Solution.WorkingProject != knownProject )
         {
            // The pool is fetched again when nothing is cached or the working project differs from
            // the one it was cached for.
            knownStringPool = objectStore.GlobalStringPool;
            knownProject = objectStore.Solution.WorkingProject;

            // The close handler is attached only when a working project exists.
            if( knownProject != null )
               objectStore.Solution.SolutionClosed += OnSolutionClosed;
         }

         return knownStringPool;
      }

      private static void OnSolutionClosed( object sender, EventArgs e )
      {
         knownStringPool = null;
         knownProject = null;

         // The handler removes one subscription from the closing solution; the next refetch
         // attaches it again.
         ISolution solution = sender as ISolution;
         if( solution != null )
            solution.SolutionClosed -= OnSolutionClosed;
      }
   }
}
