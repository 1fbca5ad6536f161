using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Sidebars.IconBar;
using Point = System.Drawing.Point;

namespace BelneVel.EditorsAdapter.Common.IconBarMargin
{
    /// <summary>
    /// This class represents the sidebar for the editor.
    /// In this class can a different context menu for the editor sidebar be defined. 
    /// </summary>
    public class WorkVisualIconBarMargin : BelneVel.Editors.Common.Sidebars.IconBar.IconBarMargin
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of the class <see cref="WorkVisualIconBarMargin"/>.
        /// </summary>
        /// <param name="landaliaTextEditor">The text editor</param>
        /// <param name="sidebar">The sidebar</param>
        public WorkVisualIconBarMargin(LandaliaTextEditor landaliaTextEditor, Sidebar sidebar)
            : base(landaliaTextEditor, sidebar)
        {
            // Both services are looked up once, when the margin is created.
            this.ContextMenuManager = TheApplication.GetService<ISyritiaContextMenuManager2>();
            this.UIFramework = TheApplication.GetService<IUIFramework2>();
        }

        #endregion

        #region Properties

        public ISyritiaContextMenuManager2 ContextMenuManager { get; private set; }

        public IUIFramework2 UIFramework { get; private set; }

        #endregion

        #region IconBarMargin overrides

        /// <summary>
        /// The "EditorSidebar" context is active while the menu is built and shown, and is restored
        /// as soon as Show returns.
        /// </summary>
        protected override void ShowContextMenuOverride(MouseButtonEventArgs e, ISidebarElement element)
        {
            using(SidebarContext())
            {
                ISyritiaContextMenu2 cm = GetMergedContextMenu(this.TextEditor, element);
                ShowContextMenu(e, cm);
            }
        }

        protected override void ShowContextMenuOverride(MouseButtonEventArgs e)
        {
            using(SidebarContext())
            {
                ISyritiaContextMenu2 cm = GetMergedContextMenu(this.TextEditor);
                ShowContextMenu(e, cm);
            }
        }

        /// <summary>
        /// The event is marked handled even when no menu appears, so the click does not route
        /// further.
        /// </summary>
        private static void ShowContextMenu(MouseButtonEventArgs e, ISyritiaContextMenu2 contextMenu)
        {
            e.Handled = true;

            if(contextMenu != null)
            {
                Form mainWindow = TheApplication.MainUIParent.Window as Form;

                // When the main window is not a Form, nothing is shown.
                if (mainWindow != null) // size of context menu can only get retrieved if a form was set as mainWindow
                {
                    // Cursor.Position is in screen pixels, but Show needs client coordinates of
                    // the main window. For example, a cursor at (500, 300) with the client origin
                    // at (100, 50) gives (400, 250).
                    Point mPoint = System.Windows.Forms.Cursor.Position;
                    mPoint = mainWindow.PointToClient(mPoint);

                    contextMenu.Show(mainWindow, mPoint.X, mPoint.Y);
                }
            }
        }

        #endregion

        #region Merged context menu

        /// <summary>
        /// Gets the context menu for the current text editor and current sidebar element 
        /// </summary>
        /// <param name="textEditor">Current text editor</param>
        /// <param name="element">Element in the sidebar</param>
        private ISyritiaContextMenu2 GetMergedContextMenu(LandaliaTextEditor textEditor, ISidebarElement element)
        {
            try
            {
                Type type = textEditor.GetType();

                // The key comes from runtime type names: an editor type MyEditor and an element
                // type MyElement give "BelneVel.MyEditor.Sidebar.MyElement". Any exception is
                // logged and null is returned, so no menu opens.
                return ContextMenuManager.GetContextMenu(String.Format("BelneVel.{0}.Sidebar.{1}", type.Name, element.GetType().Name));
            }
            catch(Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            return null;
        }

        /// <summary>
        /// Gets the context menu for the current text editor and current sidebar element 
        /// </summary>
        /// <param name="textEditor">Current text editor</param>
        private ISyritiaContextMenu2 GetMergedContextMenu(LandaliaTextEditor textEditor)
        {
            try
            {
                ISyritiaContextMenu2 editorSidebarContextMenu = ContextMenuManager.GetContextMenu("BelneVel.LandaliaTextEditor.Sidebar");

                var type = textEditor.GetType();

                // type is LandaliaTextEditor or a subclass, so this is true only for subclasses.
                // The plain editor gets the shared menu alone, while a subclass also gets the
                // items from "BelneVel.<type>.Sidebar".
                if(!type.IsAssignableFrom(typeof(LandaliaTextEditor)))
                {
                    try
                    {
                        // A failure here is only logged; the shared menu is still returned,
                        // without the extra items.
                        foreach(ISyritiaContextMenuItem cm in
                            ContextMenuManager.GetContextMenu(String.Format("BelneVel.{0}.Sidebar", type.Name)).Items)
                        {
                            editorSidebarContextMenu.Items.Add(cm);
                        }
                    }
                    catch(Exception ex)
                    {
                        DebugLogger.WriteError(ex);
                    }
                }

                return editorSidebarContextMenu;
            }
            catch(Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            return null;
        }

        #endregion

        #region Private

        private IDisposable SidebarContext()
        {
            return new TeporaryWindowContext(this.UIFramework, "EditorSidebar", this);
        }

        #endregion
    }
}
