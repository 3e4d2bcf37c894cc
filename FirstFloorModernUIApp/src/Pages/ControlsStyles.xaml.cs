using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.Pages {

    /// <summary>
    /// ControlsStyles
    /// </summary>
    public partial class ControlsStyles : UserControl {

        public ControlsStyles() {
            InitializeComponent();
        }
    }
}
