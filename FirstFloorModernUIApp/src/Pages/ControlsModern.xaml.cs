using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.Pages {

    /// <summary>
    /// ControlsModern
    /// </summary>
    public partial class ControlsModern : UserControl {

        public ControlsModern() {
            InitializeComponent();
        }
    }
}
