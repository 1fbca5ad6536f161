/*
 * Declares the popup service contract. Callers open a named popup, a list selector, a keyboard or
 * a tooltip for a control handle or a screen area. Each call passes a PopupCallback and caller
 * data; the callback's signature carries a PopupEvent, that caller data and a result object. The
 * Open* properties and CloseAnyPopup refer to the popup that is currently open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BelneVel.Common.ApplicationServices.Popups;

namespace BelneVel.KRCModel.HmiPopus
{
    public interface IHmiPopups
    {
        bool IsAnyPopupOpen { get; }

        object OpenPopupCallerData { get; }
        IntPtr OpenPopupControlHandle { get; }
        string OpenPopupName { get; }

        void CloseAnyPopup();
        
        bool IsPopupAvailable(string name);

        void OpenListSelectorPopup(IntPtr hwndCtrl, object[] items, int selectedItemIndex,
            IDictionary<string, object> parameterMap, PopupCallback callback, object callerData);

        void OpenPopup(string name, IntPtr hwndCtrl, IDictionary<string, object> parameterMap, PopupCallback callback,
            object callerData);
    
        void OpenPopupKeyboard(PopupKeyboardTypes type, IntPtr hwndEdit, PopupCallback callback, object callerData);

        void OpenTooltipPopup(IntPtr hwndCtrl, string tooltipText, bool observeBounds, PopupCallback callback,
            object callerData);

        /// <summary>
        /// This overload takes a screen rectangle instead of a window handle and has no
        /// observeBounds flag.
        /// </summary>
        void OpenTooltipPopup(Rectangle releatedArea, string tooltipText, PopupCallback callback, object callerData);
    }

    public delegate void PopupCallback(PopupEvent popupEvent, object callerData, object result);

    public enum PopupEvent
    {
        Opened,
        Closed,
        Custom,
    }
}
