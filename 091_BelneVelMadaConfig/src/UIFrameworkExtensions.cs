/*
 * Resolves one selected object from the UI framework, whether it exposes a plain object or a
 * selection wrapper. For a wrapper, the explicit selection wins and the focused object is the
 * fallback.
 */
using Syritia.UIFramework;

namespace BelneVel.MadaConfig
{
    public static class UiFrameworkExtensions
    {
        public static object GetSingleSelectedObject(this IUIFramework2 uiFramework)
        {
            var selectedObject = uiFramework?.SelectedObject as ISelectedObject;
            if (selectedObject == null)
            {
                // This is not a wrapper, so the raw selection is returned as it is. That includes
                // null when the framework itself is null.
                return uiFramework?.SelectedObject;
            }

            return selectedObject.GetSingleSelectedObject();
        }

        public static object GetSingleSelectedObject(this ISelectedObject selectedObject)
        {
            if (selectedObject == null)
            {
                return null;
            }

            return selectedObject.SelectedObject != null ? selectedObject.SelectedObject : selectedObject.FocusedObject;
        }
    }
}
