/*
 * Keeps a per-type stack of reusable property editors and a per-type answer to whether an editor
 * supports multi-selection. GetEditorInstance hands out the most recently released editor of the
 * requested type, or builds a new one through its parameterless constructor when none is waiting.
 * ReleaseEditorInstance pushes an editor back under its runtime type. IsMultiSelectionSupported
 * borrows one instance to read the flag, returns it to the pool, and answers later calls from its
 * cache.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.Properties.Grid
{
    internal class ItemEditorPool
    {
        /// <summary>
        /// Answers are computed once per editor type and are never invalidated.
        /// </summary>
        private readonly Dictionary<Type, bool> multiSelectSupportCache;
        private readonly Dictionary<Type, List<IPropertyItemEditor>> editorPool;

        public ItemEditorPool()
        {
            multiSelectSupportCache = new Dictionary<Type, bool>();
            editorPool = new Dictionary<Type, List<IPropertyItemEditor>>();
        }

        public bool IsMultiSelectionSupported(Type editorType)
        {
            if (multiSelectSupportCache.TryGetValue(editorType, out var multiSelectSupported))
            {
                return multiSelectSupported;
            }

            var editor = GetEditorInstance(editorType);
            multiSelectSupported = editor.MultiSelectionSupport;
            ReleaseEditorInstance(editor);
            multiSelectSupportCache.Add(editorType, multiSelectSupported);

            return multiSelectSupported;
        }

        public IPropertyItemEditor GetEditorInstance(Type editorType)
        {
            if (!editorPool.TryGetValue(editorType, out var items))
            {
                items = new List<IPropertyItemEditor>();
                editorPool.Add(editorType, items);
            }

            if (items.Count > 0)
            {
                // Taking from the end avoids shifting the list, so the pool behaves as a stack.
                var instance = items[items.Count - 1];
                items.RemoveAt(items.Count - 1);
                return instance;
            }

            return (IPropertyItemEditor)Activator.CreateInstance(editorType);
        }

        public void ReleaseEditorInstance(IPropertyItemEditor editor)
        {
            if (editor == null)
            {
                throw new ArgumentNullException(nameof(editor));
            }

            // Keyed by the runtime type, so GetEditorInstance finds this editor again only when it
            // is asked for that same concrete type.
            if (!editorPool.TryGetValue(editor.GetType(), out var items))
            {
                items = new List<IPropertyItemEditor>();
                editorPool.Add(editor.GetType(), items);
            }

            items.Add(editor);
        }
    }
}
