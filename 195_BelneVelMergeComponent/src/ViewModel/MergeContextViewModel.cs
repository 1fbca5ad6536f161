/*
 * Presents one merge context to the view. Name, description and icon come straight from the
 * context, while enabled, executed, visible and preview state are kept here and raise change
 * notifications only when a value actually changes. ComputePreview runs the context's own preview
 * on the thread pool and maps the outcome to preview text and a brush chosen by change type. The
 * starting brush is the application's ThemeFgBrush resource when one is found, otherwise black.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.MergeComponent.Properties;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;

namespace BelneVel.MergeComponent.ViewModel
{
  internal class MergeContextViewModel : NotifyPropertyChanged
  {
    private bool computingPreview;
    private bool enabled = true;
    private bool executed;
    private Brush previewColor = Brushes.Black;
    private string previewText;
    private bool visible = true;

    public MergeContextViewModel(IMergeContext context)
    {
      Context = context;
      // Application.Current is null outside a running WPF application; the black default is then
      // kept.
      var brush = System.Windows.Application.Current?.TryFindResource("ThemeFgBrush") as Brush;
      if (brush != null)
        previewColor = brush;
    }

    public bool ComputingPreview
    {
      get { return computingPreview; }
      set
      {
        if (computingPreview == value)
          return;

        computingPreview = value;
        FirePropertyChanged("ComputingPreview");
      }
    }

    public IMergeContext Context { get; }

    public string Description
    {
      get { return Context.Description; }
    }

    public string DisplayName
    {
      get { return Context.DisplayName; }
    }

    public bool Enabled
    {
      get { return enabled; }
      set
      {
        if (enabled == value)
          return;

        enabled = value;
        FirePropertyChanged("Enabled");
      }
    }

    public bool Executed
    {
      get { return executed; }
      set
      {
        if (value == executed)
          return;
        executed = value;
        FirePropertyChanged(() => Executed);
      }
    }

    public object Icon
    {
      get { return Context.Icon; }
    }

    public Brush PreviewColor
    {
      get { return previewColor; }
      set
      {
        if (Equals(value, previewColor))
          return;
        previewColor = value;
        FirePropertyChanged("PreviewColor");
      }
    }

    public string PreviewText
    {
      get { return previewText; }
      set
      {
        if (value == previewText)
          return;

        previewText = value;
        FirePropertyChanged("PreviewText");
      }
    }

    public bool Visible
    {
      get { return visible; }
      set
      {
        if (visible == value)
          return;

        visible = value;
        FirePropertyChanged("Visible");
      }
    }

    #region Methods

    public async Task ComputePreview(IDeviceController targetController, IDeviceController sourceController)
    {
      // Disables the row while the preview runs. Enabled is set back to true only on success, so a
      // failed preview leaves it false.
      ComputingPreview = true;
      PreviewText = Resources.ComputingPreview;
      Enabled = false;

      try
      {
        // The context's computation runs on the thread pool, and the continuation is not bound to
        // the caller's synchronization context.
        var previewData = await Task.Run(() => Context.ComputePreview(targetController, sourceController)).ConfigureAwait(false);
        // A null result still counts as success: the row is re-enabled and shows the no-preview
        // text.
        if (previewData == null)
        {
          PreviewText = Resources.NoPreviewAvailable;
          PreviewColor = previewColor;
        }
        else
        {
          PreviewText = previewData.Text;
          // Example: a Delete result shows the context's text in red. An unknown change type
          // throws in GetBrush and lands in the generic catch below.
          PreviewColor = GetBrush(previewData.ChangeType);
        }

        Enabled = true;
      }
      catch (MergeContextException mergeContextException)
      {
        DebugLogger.WriteError(mergeContextException);
        // The message of a MergeContextException is shown as is; any other exception shows only
        // the generic error text. Both are logged.
        PreviewText = mergeContextException.Message;
        PreviewColor = previewColor;
      }
      catch (Exception exception)
      {
        DebugLogger.WriteError(exception);
        PreviewText = Resources.ErrorWhileComputingPreview;
        PreviewColor = previewColor;
      }
      finally
      {
        // Cleared on every path, failures included.
        ComputingPreview = false;
      }
    }

    private Brush GetBrush(MergeChangeType changeType)
    {
      switch (changeType)
      {
        case MergeChangeType.None:
          // None keeps whatever brush previewColor currently holds.
          return previewColor;
        case MergeChangeType.Change:
          return Brushes.Orange;
        case MergeChangeType.Delete:
          return Brushes.Red;
        case MergeChangeType.Add:
          return Brushes.Green;
      }

      throw new ArgumentOutOfRangeException("changeType", changeType, null);
    }

    #endregion
  }
}
