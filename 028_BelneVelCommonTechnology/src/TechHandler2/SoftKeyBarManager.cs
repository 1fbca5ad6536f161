/*
 * Owns the "TechHandler" soft key bar set: it builds a real bar for each SoftKeyBar it is given
 * and dispatches key clicks. Each real bar gets fixed cancel and ok keys at positions 0 and 6,
 * both of which run module procedures through the legacy loader command. Positions 1 to 5 run the
 * SoftKeyBar's Button2 to Button6. Real bar and SoftKeyBar are linked both ways, through the bar's
 * Tag and through SoftKeyBar.RealBar, so clicks and later changes reach the same object. Dispose
 * releases the set, the click subscription and the resource accessor.
 */
using System;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Technology.TechHandler2.Commands;

namespace BelneVel.Common.Technology.TechHandler2
{
    public class SoftKeyBarManager : IDisposable
    {
        private const string moduleProcCommandName = "LegacyLoader.InvokeModuleProc";

        private readonly ICommandInfo invokeModuleProcCommand;
        private readonly IViewManager viewManager;
        private readonly IServiceProvider serviceProvider;

        private FrameworkResourceAccessor resourceAccessor;
        private ISoftkeyBarProvider softkeyBarProvider;
        private ISoftkeyBarSet softkeyBarSet;

        public SoftKeyBarManager(ISoftkeyBarProvider softkeyBarProvider, IViewManager viewManager, ICommandManager commandManager, IServiceProvider serviceProvider)
        {
            this.softkeyBarProvider = softkeyBarProvider;
            this.viewManager = viewManager;
            this.serviceProvider = serviceProvider;

            // The accessor is created here and released in Dispose.
            this.resourceAccessor = new FrameworkResourceAccessor("TechHandler");
            this.softkeyBarSet = softkeyBarProvider.CreateSoftkeyBarSet("TechHandler", this.resourceAccessor);
            this.softkeyBarSet.SoftkeyClicked += OnBarClicked;

            this.invokeModuleProcCommand = commandManager.GetCommandInfo(moduleProcCommandName);

            // A missing legacy loader command makes construction fail, because the ok and cancel
            // keys depend on it.
            if (this.invokeModuleProcCommand == null)
            {
                throw new System.InvalidOperationException($"Could not aquire command '{moduleProcCommandName}'.");
            }

            // The built-in "Default" bar is registered here only, because AddSoftKeyBar rejects
            // that id.
            this.AddSoftKeyBarCore(new SoftKeyBar("Default"), nameof(SoftKeyBarManager));
        }

        /// <summary>
        /// This is also true after Dispose, which sets the set to null.
        /// </summary>
        public bool IsSoftkeySetDisposed => this.softkeyBarSet == null || this.softkeyBarSet.IsDisposed;

        public void AddSoftKeyBar(SoftKeyBar softKeyBar, string providerName)
        {
            if (softKeyBar.Id == SoftKeyBarProvider.DefaultSoftkeyBarId)
            {
                throw new ArgumentException("A softkeybar must not be named Default.", nameof(softKeyBar));
            }

            this.AddSoftKeyBarCore(softKeyBar, providerName);
        }

        /// <summary>
        /// Each field is set to null after it is released, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.softkeyBarSet != null)
            {
                this.softkeyBarSet.SoftkeyClicked -= this.OnBarClicked;
            }

            if (this.softkeyBarProvider != null && this.softkeyBarSet != null)
            {
                this.softkeyBarProvider.RemoveSoftkeyBarSet(this.softkeyBarSet.SetID);
                this.softkeyBarProvider = null;
            }

            this.softkeyBarSet = null;

            if (this.resourceAccessor != null)
            {
                this.resourceAccessor.Dispose();
                this.resourceAccessor = null;
            }
        }

        public SoftKeyBar GetSoftKeyBar(string id, string providerName)
        {
            // Looks the bar up under the same name that AddSoftKeyBarCore used and casts its Tag
            // back to the SoftKeyBar.
            return (SoftKeyBar)this.softkeyBarSet.GetSoftkeyBar(this.GetBarName(id, providerName)).Tag;
        }

        private void AddSoftKeyBarCore(SoftKeyBar softKeyBar, string providerName)
        {
            string barName = this.GetBarName(softKeyBar.Id, providerName);
            ISoftkeyBar bar = this.softkeyBarSet.CreateSoftkeyBar(barName);
            // Position 0 always carries the cancel entry, and OnBarClicked maps it to module
            // procedure 2001.
            bar.Softkeys[0].Set("SoftKeyBar#EditCancel", "SoftKeyBar#EditCancel", true);

            // Button2 goes to position 1 and Button6 to position 5, matching the index - 1 mapping
            // in SoftKeyBar. Null buttons leave their key as created.
            this.SetCommandToSoftkeyBar(bar, 0 + 1, softKeyBar.Button2);
            this.SetCommandToSoftkeyBar(bar, 1 + 1, softKeyBar.Button3);
            this.SetCommandToSoftkeyBar(bar, 2 + 1, softKeyBar.Button4);
            this.SetCommandToSoftkeyBar(bar, 3 + 1, softKeyBar.Button5);
            this.SetCommandToSoftkeyBar(bar, 4 + 1, softKeyBar.Button6);

            bar.Softkeys[6].Set("SoftKeyBar#EditOk", "SoftKeyBar#EditOk", true);

            // The Tag lets OnBarClicked find the SoftKeyBar from a clicked key.
            bar.Tag = softKeyBar;
            softKeyBar.RealBar = bar;
            softKeyBar.ViewManager = this.viewManager;
        }

        /// <summary>
        /// "Default" ignores the provider name. Other ids are qualified, for example provider
        /// "Spot" and id "Main" give "Spot.Main", so different providers can reuse an id.
        /// </summary>
        private string GetBarName(string id, string providerName)
        {
            if (id == SoftKeyBarProvider.DefaultSoftkeyBarId)
            {
                return SoftKeyBarProvider.DefaultSoftkeyBarId;
            }

            return $"{providerName}.{id}";
        }

        private void InvokeModuleProc(int moduleProc)
        {
            // The procedure number is passed as a short, with "INLINEFORM" and an empty string as
            // the other arguments.
            this.invokeModuleProcCommand.Execute(this, "INLINEFORM", (short)moduleProc, string.Empty);
        }

        private void OnBarClicked(object sender, SoftkeyClickedEventArgs e)
        {
            // The command is read from the SoftKeyBar at click time, so changes made through
            // SetCommandAt take effect without rebuilding the bar.
            SoftKeyBar toolbar = (SoftKeyBar)e.Softkey.OwnerSoftkeyBar.Tag;
            int position = e.Softkey.Position;

            switch (position)
            {
                case 0:
                    this.InvokeModuleProc(2001);
                    break;
                case 1:
                    this.ExecuteCommand(toolbar.Button2);
                    break;
                case 2:
                    this.ExecuteCommand(toolbar.Button3);
                    break;
                case 3:
                    this.ExecuteCommand(toolbar.Button4);
                    break;
                case 4:
                    this.ExecuteCommand(toolbar.Button5);
                    break;
                case 5:
                    this.ExecuteCommand(toolbar.Button6);
                    break;
                case 6:
                    this.InvokeModuleProc(2000);
                    break;
                default:
                    throw new System.InvalidOperationException("Position of softkeybar button must not be " + e.Softkey.Position);
            }
        }

        private void ExecuteCommand(Command command)
        {
            // A CommandGroup opens its menu in the "EditorMenu" view instead of executing, and any
            // other command runs directly.
            var commandGroup = command as CommandGroup;
            if (commandGroup != null)
            {
                CommandCall showMenuCall = new CommandCall("MenuManager.OpenMenu");
                showMenuCall.Arguments = new[]
                                        {
                                        new CommandCallArgument("MenuName") { ValueString = commandGroup.MenuName },
                                        new CommandCallArgument("ViewName") { ValueString = "EditorMenu" }
                                        };

                showMenuCall.Attach(this.serviceProvider);
                showMenuCall.SafeExecute(null);
            }
            else
            {
                command.Execute();
            }
        }

        private void SetCommandToSoftkeyBar(ISoftkeyBar bar, int index, Command command)
        {
            if (command == null)
            {
                return;
            }

            bar.Softkeys[index].Set(command.Id, command.ResourceKey, true);
        }
    }
}
