/*
 * Defines command identifiers and the event-argument payloads that go with them. CommandIdentifyer
 * holds a non-empty plug-in name that compares case-insensitively. ModulProcIdentifyer adds a
 * procedure ID and a semicolon-separated parameter list. It exposes the ID as Key and the split
 * list as Arguments, which is the pair CommandMap uses to find and call a handler. The other
 * classes are small holders for menu bar, soft-key bar, param-key bar, enable, check, increment
 * and command calling/called notifications, and most of their fields are fixed at construction.
 */
using System;

namespace BelneVel.KRCModel.Commands
{
    public class ModulProcIdentifyer : CommandIdentifyer
    {
        public readonly short ProcID;

        public readonly string ParamList;

        /// <summary>
        /// Filled either by the string[] constructor or on the first read of Arguments, and then
        /// reused.
        /// </summary>
        private string[] arguments;

        /// <summary>
        /// Stores the list text unchanged; it is split only when Arguments is first read.
        /// </summary>
        public ModulProcIdentifyer(string pluginName, short procID, string paramList)
            : base(pluginName)
        {
            if (paramList == null)
                throw new ArgumentNullException("paramList", "ModulProcIdentifyer needs a valid paramList!");

            this.ProcID = procID;
            this.ParamList = paramList;
        }

        public ModulProcIdentifyer(string pluginName, short procID, string[] parameter)
            : base(pluginName)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter", "ModulProcIdentifyer needs a valid parameter!");

            this.ProcID = procID;
            this.arguments = parameter;
            // Keeps ParamList in step with the array, so Equals and GetHashCode behave the same
            // for both constructors; for example {"a","b"} gives "a;b".
            this.ParamList = String.Join(";", parameter);
        }

        public override object[] Arguments
        {
            get
            {
                if (this.arguments == null)
                {
                    // An empty list gives zero arguments, whereas Split would give one empty
                    // string.
                    if (this.ParamList == string.Empty)
                    {
                        this.arguments = new string[] {};
                    }
                    else
                    {
                        // For example "1;x;" splits into {"1","x",""}. The array is cached, so
                        // later reads return the same instance.
                        this.arguments = this.ParamList.Split(';');
                    }
                }

                return this.arguments;
            }
        }

        public override object Key
        {
            get
            {
                // Boxed as a short, so CommandMap matches this identifier only to items whose key
                // is a short.
                return this.ProcID;
            }
        }

        public override bool Equals(object cmi)
        {
            ModulProcIdentifyer mpi = cmi as ModulProcIdentifyer;

            if (mpi == null)
                return false;

            // The plug-in name is compared first, case-insensitively, by the base class.
            if (!base.Equals(cmi))
                return false;

            if (this.ProcID != mpi.ProcID)
                return false;

            // The parameter text also compares case-insensitively, so "A;b" equals "a;B".
            if (this.ParamList.ToUpper() != mpi.ParamList.ToUpper())
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Hashes the same upper-cased values that Equals compares, so identifiers that are
            // equal get equal hashes.
            return this.ProcID.GetHashCode() ^ this.ParamList.ToUpper().GetHashCode() ^ base.GetHashCode();
        }
    }

    public class ParamKeyBarEventArgs
    {
        protected ParamKeyBar paramKeyBar;



        public ParamKeyBarEventArgs(ParamKeyBar paramKeyBar)
        {
            this.paramKeyBar = paramKeyBar;
        }

        public ParamKeyBar ParamKeyBar { get { return this.paramKeyBar; } }
    }


    public class SoftKeyBarEventArgs
    {

		#region Variables

        private SoftKeyBar softKeyBar;

		#endregion

		#region methods

        public SoftKeyBarEventArgs(SoftKeyBar softKeyBar)
        {
            this.softKeyBar = softKeyBar;
        }

        public SoftKeyBar SoftKeyBar { get { return this.softKeyBar; } }

		#endregion 
    }

    public class MenuBarEventArgs
    {

		#region Variables

        private MenuBarIdentifyer menuBar;

		#endregion 

		#region methods

        public MenuBarEventArgs(MenuBarIdentifyer menuBar)
        {
            this.menuBar = menuBar;
        }


        public MenuBarEventArgs(string module, string name)
        {
            // Builds a new identifier; the one-argument constructor passes an empty module name
            // here.
            this.menuBar = new MenuBarIdentifyer(module, name);
        }

        public MenuBarEventArgs(string name) : this(string.Empty, name)
        {
        }

        public MenuBarIdentifyer MenuBar { get { return this.menuBar; } }

        public string ModuleName { get { return this.menuBar.Module; } }

        public string Name { get { return this.menuBar.Name; } }

		#endregion 
    }

    public class CheckModulProcEventArgs : EventArgs
    {
        public readonly string ModuleName;

        public readonly short ProcID;

        public readonly bool Check;

        public CheckModulProcEventArgs(string moduleName, short procID, bool check)
        {
            this.ModuleName = moduleName;
            this.ProcID = procID;
            this.Check = check;
        }
    }

    public class EnableModulProcEventArgs : EventArgs
    {
        public readonly string ModuleName;

        public readonly short ProcID;

        public readonly bool Enable;

        public EnableModulProcEventArgs(string moduleName, short procID, bool enable)
        {
            this.ModuleName = moduleName;
            this.ProcID = procID;
            this.Enable = enable;
        }

        /// <summary>
        /// When only a module is given, ProcID is 0.
        /// </summary>
        public EnableModulProcEventArgs(string moduleName, bool enable) : this(moduleName, 0, enable)
        {
        }
    }

    public class EnableButtonEventArgs : EventArgs
    {

		#region Variables

        private string buttonName;

        private bool enable;

		#endregion 

		#region methods

        public EnableButtonEventArgs(string buttonName, bool enable)
        {
            this.buttonName = buttonName;
            this.enable = enable;
        }

        public string ButtonName { get { return this.buttonName; } }

        public bool Enable { get { return this.enable; } }

		#endregion 
    }

    public class MenuBarIdentifyer
    {
        public string Module;

        public string Name;

        public MenuBarIdentifyer(string module, string name)
        {
            this.Module = module;
            this.Name = name;
        }
    }

    public class CommandCallingEventArgs : EventArgs
    {

		#region Variables

        private CommandIdentifyer command;



        private bool handled;



		#endregion 

		#region methods

        public CommandCallingEventArgs(CommandIdentifyer command)
        {
            this.command = command;
        }

        public CommandIdentifyer Command { get { return this.command; } }

        /// <summary>
        /// The setter ORs in the value, so once any handler sets true, a later assignment of false
        /// leaves it true.
        /// </summary>
        public bool Handled { get { return handled; } set { this.handled |= value; } }

		#endregion 
    }

    public class CommandCalledEventArgs : EventArgs
    {
        #region Variables

        private CommandIdentifyer command;

        private bool handled;

        #endregion 

        #region methods

        /// <summary>
        /// Here Handled is fixed at construction and has no setter.
        /// </summary>
        public CommandCalledEventArgs(CommandIdentifyer command, bool handled)
        {
            this.command = command;
            this.handled = handled;
        }

        public CommandIdentifyer Command { get { return this.command; } }

        public bool Handled { get { return this.handled; } }

        #endregion 
    }


    public abstract class CommandIdentifyer
    {

		#region Variables

        private string plugInName;

		#endregion 

		#region methods

        /// <summary>
        /// Null and empty names are rejected with different exception types.
        /// </summary>
        protected CommandIdentifyer(string plugInName)
        {
            if (plugInName == null)
                throw new ArgumentNullException("plugInName", "CommandIdentifyer needs a valid PlugIn name!");
            if (plugInName == string.Empty)
                throw new ArgumentException("CommandIdentifyer needs a valid PlugIn name!", "plugInName");

            this.plugInName = plugInName;
        }

        public string PlugInName { get { return this.plugInName; } }

        public abstract object[] Arguments { get; }

        public abstract object Key { get; }

        public override bool Equals(object cmi)
        {
            CommandIdentifyer ci = cmi as CommandIdentifyer;

            if (ci == null)
                return false;

            // ToUpper uses the current culture; for example "Plugin" and "PLUGIN" compare equal.
            if (this.PlugInName.ToUpper() != ci.PlugInName.ToUpper())
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Uses the same upper-cased name as Equals, so hashes stay consistent with equality.
            return this.PlugInName.ToUpper().GetHashCode();
        }

		#endregion 
    }

    public class IncrementEventArgs
    {

		#region Variables

        public readonly bool Plus;

        public readonly short Step;

		#endregion

		#region methods

        public IncrementEventArgs(bool plus, short step)
        {
            this.Plus = plus;
            this.Step = step;
        }

		#endregion 
    }
}
