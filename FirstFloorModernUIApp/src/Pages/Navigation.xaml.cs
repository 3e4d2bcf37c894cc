using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.Pages {

    /// <summary>
    /// Navigation
    /// </summary>
    public partial class Navigation : UserControl {

        public Navigation() {
            InitializeComponent();
        }
    }
}
