/*
 * Keeps the original path data of a path statement and mirrors it into a hidden, persistent string
 * property on that statement, so the path travels with the program and can be rebuilt elsewhere.
 * Extract captures a live ISnapperPath and serializes it immediately. ToSnapperPath rebuilds a
 * live path and falls back to that property when nothing is held in memory. Layout load and save
 * events keep the in-memory data and the property in step, and these subscriptions are dropped
 * once the statement is invalidated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.CustomScopePathStatement;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData
{
    public class OriginalPath : IOriginalPath
    {
        /// <summary>
        /// The name of the statement property that carries the serialized OriginalPathData.
        /// </summary>
        public static readonly string origPathSavePropertyName = "OriginalPathSaveProperty";
        private readonly ICustomPathScopeStatement _pathStatement;
        private readonly IProperty origPathSaveProperty;
        private IApplication _application;

        public OriginalPath(ICustomPathScopeStatement pathStatement)
        {
            _pathStatement = pathStatement;
            // When the statement is invalidated, PathStatementInvalidated unsubscribes this object
            // from all events.
            _pathStatement.ObjectInvalidated += PathStatementInvalidated;

            // An existing property is reused, so reopening a saved program keeps its data;
            // otherwise a hidden, persistent string property is added.
            origPathSaveProperty = _pathStatement.GetProperty(origPathSavePropertyName);
            if (origPathSaveProperty == null)
            {
                origPathSaveProperty =
                    _pathStatement.AddProp(typeof(string), origPathSavePropertyName);
                origPathSaveProperty.IsVisible = false;
                origPathSaveProperty.IsPersistent = true;
            }

            // Must be initialized, otherwise we can't save anything (if the path is generated without the plugin itself)
            OriginalPathData = new OriginalPathData
            {
                Segments = new List<IOriginalSegment>(),
                Properties = new List<IOriginalSnapperProperty>()
            };

            // Application is resolved through IoC on first use; these handlers stay attached until
            // the statement is invalidated.
            Application.LayoutLoaded += Application_LayoutLoaded;
            Application.LayoutSaving += Application_LayoutSaving;
        }

        private IApplication Application
        {
            get
            {
                _application = _application ?? IoC.Get<IApplication>();
                return _application;
            }
        }

        /// <summary>
        /// OriginalPathData is a struct, so reading this property yields a copy, but the copy's
        /// lists are the same objects; Extract clears and fills them in place through that copy.
        /// </summary>
        public OriginalPathData OriginalPathData { get; set; }

        public void Extract(ISnapperPath snapperPath)
        {
            if (!Utils.IsNotNullAndIsValid(snapperPath))
                return;

            // Fresh lists replace missing or read-only ones, because Clear and Add cannot be used
            // on a read-only list; otherwise the existing lists are emptied in place.
            if (OriginalPathData.Segments == null ||
                OriginalPathData.Properties == null || OriginalPathData.Segments.IsReadOnly)
            {
                OriginalPathData = new OriginalPathData
                {
                    Segments = new List<IOriginalSegment>(),
                    Properties = new List<IOriginalSnapperProperty>()
                };
            }
            else
            {
                OriginalPathData.Segments.Clear();
                OriginalPathData.Properties.Clear();
            }

            foreach (var prop in snapperPath.Properties
                .Where(prop => prop is IOriginalSnapperProperty)
                .Select(prop => prop as IOriginalSnapperProperty))
            {
                OriginalPathData.Properties.Add(prop.Clone() as IOriginalSnapperProperty);
            }

            // Only the OriginalSegments of the snapper path are captured, each into a new
            // OriginalSegment.
            foreach (var snapperSegment in snapperPath.OriginalSegments)
            {
                IOriginalSegment originalSegment = new OriginalSegment();
                originalSegment.Extract(snapperSegment);
                OriginalPathData.Segments.Add(originalSegment);
            }

            // Save path to hidden property, it is stored in any program path and will be read if path is
            // opened in another UX process.
            origPathSaveProperty.Value =
                DataContractSerializerHelper.GenerateSerializedStringFromObject(OriginalPathData);
        }

        /// <summary>
        /// A missing list is replaced first so that the Count check and the loops below do not meet
        /// null.
        /// </summary>
        public ISnapperPath ToSnapperPath()
        {
            if (OriginalPathData.Segments == null ||
                OriginalPathData.Properties == null)
            {
                OriginalPathData = new OriginalPathData
                {
                    Segments = new List<IOriginalSegment>(),
                    Properties = new List<IOriginalSnapperProperty>()
                };
            }

            // We use an additional property for save directly in the path (not only in the app layout).
            // This can only be used if there was no path here.
            if (OriginalPathData.Segments.Count == 0)
            {
                // The saved string is used only when the in-memory data has no segments. If
                // deserialization fails, empty data is used, so the returned path is empty.
                if (!String.IsNullOrEmpty(origPathSaveProperty?.Value as string))
                {
                    var origPathData = new OriginalPathData
                    {
                        Segments = new List<IOriginalSegment>(),
                        Properties = new List<IOriginalSnapperProperty>()
                    };
                    if (!DataContractSerializerHelper.GenerateObjectFromSerializedString(ref origPathData,
                        origPathSaveProperty.Value as String))
                    {
                        origPathData = new OriginalPathData
                        {
                            Segments = new List<IOriginalSegment>(),
                            Properties = new List<IOriginalSnapperProperty>()
                        };
                    }
                    OriginalPathData = origPathData;
                }
            }

            // World transformations are refreshed before conversion, so points follow nodes that
            // have moved since the data was captured.
            UpdateTrafoToWorldInEveryPosition();
            ISnapperPath snapperPath = new SnapperPath();
            foreach (var originalSegment in OriginalPathData.Segments)
            {
                snapperPath.OriginalSegments.Add(originalSegment.ToSnapperSegment(snapperPath));
            }

            foreach (var originalSnapperProperty in OriginalPathData.Properties)
            {
                snapperPath.Properties.Add(originalSnapperProperty.Clone());
            }

            // Restore is called only after all segments and properties are in place.
            snapperPath.Restore();

            return snapperPath;
        }

        public void ClearData()
        {
            OriginalPathData = new OriginalPathData
            {
                Segments = new List<IOriginalSegment>(),
                Properties = new List<IOriginalSnapperProperty>()
            };
            // An empty string is written instead of null; ToSnapperPath treats both as nothing
            // saved.
            if (origPathSaveProperty != null)
                origPathSaveProperty.Value = "";
        }

        /// <summary>
        /// After a layout load, replaces the in-memory data with whatever the save property holds
        /// and refreshes the world transformations for the loaded scene; if deserialization fails,
        /// empty data is used.
        /// </summary>
        private void Application_LayoutLoaded(object sender, LayoutLoadedEventArgs e)
        {
            var originalPath = new OriginalPathData {Segments = new List<IOriginalSegment>()};

            if (!DataContractSerializerHelper.GenerateObjectFromSerializedString(ref originalPath,
                origPathSaveProperty.Value as string))
            {
                originalPath = new OriginalPathData
                {
                    Segments = new List<IOriginalSegment>(),
                    Properties = new List<IOriginalSnapperProperty>()
                };
            }

            OriginalPathData = originalPath;
            UpdateTrafoToWorldInEveryPosition();
        }

        /// <summary>
        /// Serializes the current data into the save property just before the layout is written, so
        /// the property matches the in-memory data.
        /// </summary>
        private void Application_LayoutSaving(object sender, LayoutSavingEventArgs e)
        {
            origPathSaveProperty.Value =
                DataContractSerializerHelper.GenerateSerializedStringFromObject(OriginalPathData);
        }

        /// <summary>
        /// Detaches all three handlers so this object no longer receives events from the
        /// invalidated statement or the application.
        /// </summary>
        private void PathStatementInvalidated(object sender, EventArgs args)
        {
            _pathStatement.ObjectInvalidated -= PathStatementInvalidated;
            Application.LayoutLoaded -= Application_LayoutLoaded;
            Application.LayoutSaving -= Application_LayoutSaving;
        }

        private void UpdateTrafoToWorldInEveryPosition()
        {
            foreach (var segment in OriginalPathData.Segments)
            {
                segment.UpdateTrafoToWorldInEveryPosition();
            }
        }
    }
}
