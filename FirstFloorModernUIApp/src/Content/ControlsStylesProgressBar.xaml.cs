/*
 * Code-behind for a user control whose constructor only loads the layout declared in its XAML.
 */
namespace FirstFloor.ModernUI.App.Content
{
    using System.Windows;
    using System.Windows.Controls;

    // Interaction logic for ControlsStylesProgressBar.xaml
    public partial class ControlsStylesProgressBar : UserControl
    {

        public ControlsStylesProgressBar()
        {
            this.InitializeComponent();
        }
    }
}
