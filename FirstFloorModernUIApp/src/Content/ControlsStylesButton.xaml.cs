using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.Content {

    /// <summary>
    /// ControlsStylesButton
    /// </summary>
    public partial class ControlsStylesButton : UserControl {

        public ControlsStylesButton() {
            InitializeComponent();
        }
    }
}
