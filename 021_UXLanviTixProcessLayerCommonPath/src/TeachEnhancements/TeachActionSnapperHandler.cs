/*
 * Pairs a path snapper with two optional callbacks chosen by its creator. UpdateSnapper and Handle
 * pass the Snapper property's current value to the matching callback, and do nothing when that
 * callback is null. Snapper, SnapperName and the texts are set after construction, so a callback
 * can receive null if Snapper was never assigned.
 */
using System;
using System.Collections.Generic;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;


namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public class TeachActionSnapperHandler : ITeachActionSnapperHandler
    {
        private readonly Action<SnapperChangedMessage, IPathSnapper> snapperChangedAction;
        private readonly Action<IList<IProperty>, IPathSnapper> updateSnapperAction;

        /// <summary>
        /// With this constructor there is no snapper-changed callback, so Handle does nothing.
        /// </summary>
        public TeachActionSnapperHandler(Action<IList<IProperty>, IPathSnapper> updateSnapper)
        {
            updateSnapperAction = updateSnapper;
        }

        public TeachActionSnapperHandler(Action<IList<IProperty>, IPathSnapper> updateSnapper, Action<SnapperChangedMessage, IPathSnapper> snapperChanged)
        {
            updateSnapperAction = updateSnapper;
            snapperChangedAction = snapperChanged;
        }

        public void Handle(SnapperChangedMessage message)
        {
            snapperChangedAction?.Invoke(message, Snapper);
        }

        /// <summary>
        /// StatementTeachAction compares this name with TeachProperties.ActiveSnapper to choose the
        /// handler.
        /// </summary>
        public string SnapperName  { get; set; }
        public void UpdateSnapper(IList<IProperty> actionProperties)
        {
            updateSnapperAction?.Invoke(actionProperties, Snapper);
        }

        public IPathSnapper Snapper { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
    }
}
