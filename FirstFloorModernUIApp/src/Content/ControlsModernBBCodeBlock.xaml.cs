using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.Content {

    /// <summary>
    /// ControlsModernBBCodeBlock
    /// </summary>
    public partial class ControlsModernBBCodeBlock : UserControl {

        public ControlsModernBBCodeBlock() {
            InitializeComponent();
        }
    }
}
