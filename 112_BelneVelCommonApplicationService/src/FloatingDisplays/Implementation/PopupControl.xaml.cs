/*
 * Code-behind of the popup's visual: the floating display's layout puts its panel into
 * ContentPanel and sets the fill and outline geometries on AreaBackground and AreaOutline.
 */
using BelneVel.Common.Controls;
using System.ComponentModel;using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays.Implementation
{
    /// <summary>
    /// Interaction logic for PopupControl.xaml
    /// </summary>
    //SONAR-OFF
    public partial class PopupControl : UserControlBase
    //SONAR-ON
    {
        public PopupControl()
        {
            // Assigns the named XAML elements that the properties below return.
            InitializeComponent();
        }

        public ContentControl ContentPanel => contentPanel;
        public Path AreaBackground => areaBackground;
        public Path AreaOutline => areaOutline;
    }
}
