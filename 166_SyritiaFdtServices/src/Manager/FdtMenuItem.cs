using Syritia.Fdt.Container;
using Syritia.UIFramework;
using System;
using System.Windows.Forms;
    
namespace Syritia.Fdt.Services.Manager {

	/// <summary>
	/// Wraps one context menu item of the host menu and exposes only the state the FDT menus need;
	/// the wrapped item is created by the menu passed to the constructor.
	/// </summary>
	internal class FdtMenuItem {
	
		private ISyritiaContextMenuItem syritiaContextMenuItem;
        private ApplicationID appId;
		private bool hidden;
		private bool forceDeactivate;

		/// <summary>
		/// Returns null while the item is hidden, so callers that add items (see AddSubMenuItem)
		/// leave a hidden item out of the menu.
		/// </summary>
		public ISyritiaContextMenuItem SyritiaContextMenuItem {
            get {
				// SPATH:SURI-529 In fact it is useless to dig a path to ascertain that a control 
				// must be hidden.
                if (hidden){
                    return null;
                }
                return this.syritiaContextMenuItem;
            }
		}

        public ApplicationID AppId {
            get { return this.appId; }
        }

		/// <summary>
		/// Checked and Enabled are single flags inside Status; each setter clears or sets only its
		/// own flag and leaves the others as they are.
		/// </summary>
		public bool Checked {
			get {
			   return (this.syritiaContextMenuItem.Status & Syritia.Components.CommandStates.Checked)
					== Syritia.Components.CommandStates.Checked;
			}
			set {
				if (value) {
					this.syritiaContextMenuItem.Status |= Syritia.Components.CommandStates.Checked;
				}
				else {
					this.syritiaContextMenuItem.Status &= ~Syritia.Components.CommandStates.Checked;
				}
			}
		}

		public event EventHandler Click {
			add {
				this.syritiaContextMenuItem.Click += value;
			}
			remove {
				this.syritiaContextMenuItem.Click -= value;
			}
		}

		/// <summary>
		/// A new item starts disabled, so callers must set Enabled to true for the item to be
		/// usable.
		/// </summary>
		public bool Enabled { 
			set {
				if (value == true) {
					this.syritiaContextMenuItem.Status |= Syritia.Components.CommandStates.Enabled;
				}
				else {
					this.syritiaContextMenuItem.Status &= ~Syritia.Components.CommandStates.Enabled;
				}
			}
			get {
				return (this.syritiaContextMenuItem.Status & Syritia.Components.CommandStates.Enabled) 
					== Syritia.Components.CommandStates.Enabled;
			}
		}

		public bool HasSubItems {
			get { return this.syritiaContextMenuItem.SubItems.Count > 0; }
		}

		public object Tag { 
			get {return this.syritiaContextMenuItem.Tag;}
			set { this.syritiaContextMenuItem.Tag = value;}
		}

		/// <summary>
		/// The text "-" makes the item a separator rather than a normal entry.
		/// </summary>
		public string Text { 
			set {
				if (value.Equals("-")) {
					this.InitializeSeparator();
				} else {
					this.syritiaContextMenuItem.DisplayName = value;
				}
			}
			get {
				return this.syritiaContextMenuItem.DisplayName;
			}
		}

		/// <summary>
		/// Visible only toggles the hidden flag; the wrapped item stays as it is and is simply not
		/// handed out through SyritiaContextMenuItem.
		/// </summary>
		public bool Visible {
			set {
				hidden = !value;
			}
			get {
				return !hidden;
			}
		}
	
		/// <summary>Creation of an internal FdtMenuItem, 
		/// builds a new SyritiaContextMenuItem and owns it as a private value.
		/// The item is disabled at creation time.
		/// </summary>
		public FdtMenuItem(ISyritiaContextMenu2 currentMenu) {
			this.syritiaContextMenuItem = currentMenu.CreateMenuItem();
			 // Every constructor chains to this one, so every item starts disabled.
			 this.Enabled = false; 
		}
	
		
		/// <summary>Creation of an internal FdtMenuItem,
		/// builds first a new SyritiaContextMenuItem, sets its DisplayName to displayName,
		/// and owns it as a private value.
		/// </summary>
		public FdtMenuItem(ISyritiaContextMenu2 currentMenu, string displayName) 
            : this(currentMenu) {
			// displayName must not be null, since Equals is called on it.
			if (displayName.Equals("-")) {
				this.InitializeSeparator();
				return;
			}
			this.SyritiaContextMenuItem.DisplayName = displayName;
		}
	
		/// <summary>Sets the displayName of the contextMenuItem as -.
		/// </summary>
		private void InitializeSeparator() {
			this.syritiaContextMenuItem.DisplayName = "-";
		}

		/// <summary>Creation of an internal FdtMenuItem, 
		/// builds first a new SyritiaContextMenuItem, sets its DisplayName to displayName,
		/// and owns it as a private value. Then the eventHandler is added 
		/// to this internal MenuItem.
		/// </summary>
		public FdtMenuItem(ISyritiaContextMenu2 currentMenu, string displayName, EventHandler eventHandler) 
            : this(currentMenu, displayName) {
            // A null handler is allowed and simply leaves the item without a click action.
            if (eventHandler != null) {
                this.SyritiaContextMenuItem.Click += eventHandler;
            }
		}
	
		/// <summary>Creation of an internal FdtMenuItem, 
		/// builds first a new SyritiaContextMenuItem, sets its DisplayName to displayName,
		/// and owns it as a private value. Then the eventHandler is added 
		/// to this internal MenuItem. 
		/// </summary>
		/// <remarks> The shortcut is not used.
		/// </remarks>
		public FdtMenuItem(ISyritiaContextMenu2 currentMenu, string displayName, EventHandler eventHandler, Shortcut shortCut) 
            : this(currentMenu, displayName, eventHandler){
            
		}
	

		/// <summary>Creation of an internal FdtMenuItem, 
		/// builds first a new SyritiaContextMenuItem, sets its DisplayName to displayName,
		/// and owns it as a private value. Then the eventHandler is added 
		/// to this internal MenuItem. Finally the AppId is saved for further treatments.
		/// </summary>
		public FdtMenuItem(ISyritiaContextMenu2 currentMenu, string displayName, EventHandler eventHandler, ApplicationID appId) 
            : this(currentMenu, displayName, eventHandler){
			this.appId = appId;
		}

		/// <summary>Method used to add a subitem in the internal contextMenuItem.
		/// </summary>
		/// <param name="subMenuItem">FdtMenuItem to add.</param>
		public void AddSubMenuItem(FdtMenuItem subMenuItem) {
			// Hidden sub-items return null here and are skipped, so hiding must happen before the
			// item is added.
			if (subMenuItem.SyritiaContextMenuItem != null) {
				this.syritiaContextMenuItem.SubItems.Add(subMenuItem.SyritiaContextMenuItem);
			}
		}

		/// <summary>
		/// Only stored here; this class never reads the flag itself.
		/// </summary>
		public bool ForceDeactivate { 
			get {
				return forceDeactivate;
			}
			set {
				forceDeactivate = value;
			}
		}
	}
}
