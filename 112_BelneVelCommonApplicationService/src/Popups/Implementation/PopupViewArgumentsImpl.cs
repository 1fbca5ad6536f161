/*
 * Carries one popup's arguments between the popup manager and the opened view. It exposes the
 * parameter map and the input control that the popup was opened with, and it holds the view's
 * closing results for the manager to read when the view disconnects. Custom events are forwarded
 * to the owning manager, which passes them to the caller's callback only while the view is
 * connected.
 */
using System.Collections.Generic;

namespace BelneVel.Common.ApplicationServices.Popups.Implementation
{
    public class PopupViewArgumentsImpl : IPopupViewArguments
    {


        #region Construction

        internal PopupViewArgumentsImpl(PopupManagerImpl owner, IDictionary<string, object> parameterMap, IInputControl inputCtrl)
        {
            this.owner = owner;
            // The map is kept by reference, so it is the same dictionary that the manager filled,
            // including any caller-supplied entries.
            this.parameterMap = parameterMap;
            this.inputCtrl = inputCtrl;
        }

        #endregion


        #region IPopupViewArguments Members

        /// <summary>
        /// See <see cref="IPopupViewArguments.ParameterMap"/>
        /// </summary>
        public IDictionary<string, object> ParameterMap
        {
            get { return parameterMap; }
        }


        /// <summary>
        /// See <see cref="IPopupViewArguments.FireCustomEvent(object)"/>
        /// </summary>
        public void FireCustomEvent(object eventData)
        {
            // The owner drops the event unless this popup's view is currently connected.
            owner.FireCustomPopupEvent(eventData);
        }


        /// <summary>
        /// See <see cref="IPopupViewArguments.ClosingResults"/>
        /// </summary>
        public object ClosingResults
        {
            // Only the manager reads the results, once, on disconnection. The view sets them
            // before it closes.
            internal get { return resultData; }
            set { resultData = value; }
        }


        /// <summary>
        /// See <see cref="IPopupViewArguments.InputControl"/>
        /// </summary>
        public IInputControl InputControl
        {
            get { return inputCtrl; }
        }

        #endregion


        #region member variables

        PopupManagerImpl owner;

        IDictionary<string, object> parameterMap;

        IInputControl inputCtrl;

        /// <summary>
        /// Null unless the view assigns ClosingResults, and passed to the Closed callback as it is.
        /// </summary>
        object resultData;

        #endregion

    }

}
