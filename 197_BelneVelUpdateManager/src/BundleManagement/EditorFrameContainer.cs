/*
 * Keeps the editor frames that are open, in the order they were added. It can show or hide all of
 * them together, report whether any is shown or hidden, and bring one to the front by caption. Its
 * captions double as reserved names through IReservedNameProvider.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.UIFramework;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement
{
    [UsedImplicitly]
    internal class EditorFrameContainer : IEditorFrameContainer, IReservedNameProvider
    {
        private readonly IList<IEditorFrame2> editorFrames;

        public EditorFrameContainer() => editorFrames = new List<IEditorFrame2>();

        public void Add(IEditorFrame2 editorFrame) => editorFrames.Add(editorFrame);

        /// <summary>
        /// Evaluated lazily over the current frames. Captions are not made distinct, so two frames
        /// with the same caption yield the name twice.
        /// </summary>
        public IEnumerable<string> GetReservedNames() => editorFrames.Select(editorFrame => editorFrame.Caption);

        public bool IsAnyHidden() => editorFrames.Any(x => x.Visible == false);

        public bool IsAnyVisible() => editorFrames.Any(x => x.Visible);

        public bool Remove(IEditorFrame2 editorFrame) => editorFrames.Remove(editorFrame);

        public void SetVisibility(bool value)
        {
            foreach (IEditorFrame2 editorFrame in editorFrames)
            {
                editorFrame.Visible = value;
            }
        }

        /// <summary>
        /// Only the first frame whose caption is equal under == is activated. False means no frame
        /// matched, and nothing changes.
        /// </summary>
        public bool TryActivateEditor(string caption)
        {
            IEditorFrame2 editorFrame = editorFrames.FirstOrDefault(x => x.Caption == caption);
            if (editorFrame == null)
            {
                return false;
            }

            editorFrame.Activate();
            return true;
        }
    }
}
