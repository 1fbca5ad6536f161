/*
 * Abstract base for commands that ties each command to a TciMediator and caches its resource
 * manager and the process main window title at construction. The constructor throws
 * ServiceNotFoundException for a null mediator and ArgumentNullException when the mediator has no
 * resource manager. Subclasses use the protected GetString to fetch formatted resource text.
 */
using System;
using System.Diagnostics;
using System.Resources;

using Syritia.Components;      

namespace Syritia.Tci.Mediator.Commands
{
	/// <summary>
	/// Summary description for AbstractBaseCommand.
	/// </summary>
	public abstract class AbstractBaseCommand : Command
	{
		#region Fields
        
		private readonly TciMediator    tciMediator;
		private readonly ResourceManager	resourceManager;
		private readonly string				applicationTitle;

		#endregion

		#region Public Properties
    
		public    ITciMediator      TciMediator
		{
			get
			{
				return tciMediator;
			}
		}

		public	ResourceManager	ResourceManager
		{
			get
			{
				return resourceManager;
			}
		}

		public	string	ApplicationTitle
		{
			get
			{
				return applicationTitle;
			}
		}

		#endregion

		#region Constructors

        protected AbstractBaseCommand(TciMediator tciMediator)
		{
            this.tciMediator = tciMediator;

			if (    this.tciMediator == null
				)
			{
				throw new ServiceNotFoundException("ServiceNotFoundException.ISyritiaFdtContainerIntegration");
			}

			resourceManager = this.tciMediator.ResourceManager;

			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}

			// Read once at construction, so later changes to the main window title are not
			// reflected in ApplicationTitle.
			applicationTitle = Process.GetCurrentProcess().MainWindowTitle;
		}

		#endregion
        
		#region Private Methods
		private string GetString (
		string	key
		)
		{
			return resourceManager.GetString(key);
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Falls back in two steps. A missing resource returns the key itself. A format failure
		/// returns the raw text. Example: with resource text "Open {0}" and ps {"a"} the result is
		/// "Open a"; with text "Bad {1}" and one argument, FormatException is caught and "Bad {1}"
		/// is returned.
		/// </summary>
		protected string	GetString (
		string	key,
		params object[]	ps
		)
		{
			string returnStr = GetString(key);
			if ( returnStr == null )
				return key;
			try
			{
				return string.Format(returnStr,ps);
			}
			catch (System.FormatException)
			{
				return returnStr;
			}
		}

		#endregion

	}
}
