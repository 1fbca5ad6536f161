using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using BelneVel.MadaConfiguration.WorkVisual.Properties;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    /// <summary>
    /// Base view data for diagram links. It derives stroke, thickness, tooltip and automation
    /// values from HasErrors, IsWarning and IsUserDefined.
    /// </summary>
    public abstract class Wire : GraphLinksModelLinkData<string, string>
    {
        /// <summary>
        /// Image used as icon for errors in tooltip.
        /// </summary>
        private static readonly ImageSource error = new BitmapImage(new Uri(@"pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Error.ico"));

        /// <summary>
        /// Image used as icon for regular information in tooltip.
        /// </summary>
        private static readonly ImageSource info = new BitmapImage(new Uri(@"pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Information.ico"));

        /// <summary>
        /// Image used as icon for warnings in tooltip.
        /// </summary>
        private static readonly ImageSource warning = new BitmapImage(new Uri(@"pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Warning.ico"));

        #region Fields
        private ResourceDictionary brushes;
        private LinkEndSegmentDirection endSegmentDirection;
        private bool highlight;
        #endregion

        #region Properties
        public abstract double FromEndSegmentLength { get; }
        public abstract bool HasErrors { get; }
        public abstract bool IsUserDefined { get; set; }
        public abstract bool IsWarning { get; }
        public abstract bool IsRelinkable { get; }
        public abstract Brush PrimaryStroke { get; }
        public abstract DoubleCollection StrokeDashArray { get; }
        public abstract double ToEndSegmentLength { get; }
        public abstract IList<string> ToolTipData { get; }

        /// <summary>
        /// Gets the automation name.
        /// </summary>
        public string AutomationName
        {
            get
            {
                return this.HasErrors ? "ErrorConnection" : "Connection";
            }
        }

        /// <summary>
        /// Gets the color of the background.
        /// </summary>
        public Brush BackgroundStroke
        {
            get
            {
                // A warning is only shown when HasErrors is also true; IsWarning alone changes
                // nothing.
                if (HasErrors)
                {
                    //check if there are errors or only warnings
                    if (IsWarning)
                    {
                        return BrushResources["WarningConnectionBrush"] as Brush;
                    }
                    return BrushResources["ErrorConnectionBrush"] as Brush;
                }
                return Brushes.Transparent;
            }
        }

        /// <summary>
        /// Gets the strokethickness of the background.
        /// </summary>
        public double BackgroundStrokeThickness
        {
            // The background is thin (2) when there is an error and a wide transparent band (7)
            // otherwise.
            get { return HasErrors ? 2 : 7; }
        }

        /// <summary>
        /// Gets the brushes.
        /// </summary>
        public ResourceDictionary BrushResources
        {
            get
            {
                // The brush dictionary is loaded once per wire, on first access.
                return brushes ??
                       (brushes =
                        new ResourceDictionary
                        {
                            Source = new Uri(@"pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Brushes.xaml")
                        });
            }
        }

        /// <summary>
        /// Gets or sets the end direction of the line.
        /// </summary>
        public LinkEndSegmentDirection EndSegmentDirection
        {
            get
            {
                return endSegmentDirection;
            }
            set
            {
                if (endSegmentDirection != value)
                {
                    LinkEndSegmentDirection oldValue = endSegmentDirection;
                    endSegmentDirection = value;
                    RaisePropertyChanged("EndSegmentDirection", oldValue, value);
                }
            }
        }

        public string FirstError
        {
            get
            {
                // Returns the first tooltip line, which is not necessarily an error.
                if (ToolTipData.Count > 0)
                {
                    return ToolTipData[0];
                }
                else
                {
                    return "No error";
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to highlight or not.
        /// </summary>
        public bool Highlight
        {
            get
            {
                return highlight;
            }
            set
            {
                if (this.highlight != value)
                {
                    this.highlight = value;
                    this.RaisePropertyChanged("Highlight", !value, value);
                    // Thickness depends on Highlight, so its change is raised together with it.
                    this.RaisePropertyChanged("PrimaryStrokeThickness", !value, value);
                }
            }
        }

        /// <summary>
        /// Gets the strokethickness of the frontground.
        /// </summary>
        public double PrimaryStrokeThickness
        {
            get
            {
                //any wire which is being highlighted (that is mouse is hovering on it) and
                //user defined should be having thickness as 0.7
                if (this.Highlight && this.IsUserDefined)
                {
                    return 0.7;
                }

                //consider the errors so as to ensure that errors are rendered on top of the wires
                if (this.HasErrors)
                {
                    // Zero width hides the primary stroke, so only the error or warning background
                    // shows.
                    return 0;
                }
                else
                {
                    return 2;
                }
            }
        }

        public string ToolTipHeader
        {
            get
            {
                if (this.HasErrors)
                {
                    return IsWarning ? Resources.ConnectionToolTipHeaderWarning : Resources.ConnectionToolTipHeaderError;
                }
                return Resources.ConnectionToolTipHeader;
            }
        }

        /// <summary>
        /// Gets the tool tip image.
        /// </summary>
        public ImageSource ToolTipImage
        {
            get
            {
                if (HasErrors)
                {
                    return IsWarning ? warning : error;
                }
                return info;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Raises the <c>PropertyChanged</c> event for all properties.
        /// </summary>
        public void RaiseAllPropertyChangedEvents()
        {
            this.RaisePropertyChanged("IsUserDefined", null, IsUserDefined);
            this.RaisePropertyChanged("HasErrors", true, HasErrors);
            this.RaisePropertyChanged("ToolTipData", null, null);
            this.RaisePropertyChanged("ToolTipImage", null, null);
            this.RaisePropertyChanged("PrimaryStroke", null, this.PrimaryStroke);
            this.RaisePropertyChanged("PrimaryStrokeThickness", null, this.PrimaryStrokeThickness);
            this.RaisePropertyChanged("BackgroundStroke", null, this.BackgroundStroke);
            this.RaisePropertyChanged("BackgroundStrokeThickness", null, this.BackgroundStrokeThickness);
            this.RaisePropertyChanged("StrokeDashArray", null, this.StrokeDashArray);
            this.RaisePropertyChanged("AutomationName", null, null);
            this.RaisePropertyChanged("FirstError", null, null);
        }
        #endregion
    }
}
