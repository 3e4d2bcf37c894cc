using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.App.Content {

    /// <summary>
    /// ControlsModernButton
    /// </summary>
    public partial class ControlsModernButton : UserControl {

        public ControlsModernButton() {
            InitializeComponent();

            var assembly = GetType().Assembly;
            var resourceNames = assembly.GetManifestResourceNames()
                .Where(name => name.StartsWith("FirstFloor.ModernUI.App.Assets.appbar."));

            foreach (var resourceName in resourceNames) {
                using (var stream = assembly.GetManifestResourceStream(resourceName)) {
                    var document = XDocument.Load(stream);
                    var path = document.Root.Element(XName.Get("Path", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
                    if (path != null) {
                        var data = (string)path.Attribute("Data");
                        ButtonPanel.Children.Add(new ModernButton {
                            IconData = Geometry.Parse(data),
                            Margin = new Thickness(0, 0, 8, 0)
                        });
                    }
                }
            }
        }
    }
}
