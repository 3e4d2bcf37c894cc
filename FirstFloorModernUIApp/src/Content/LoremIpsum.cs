using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.Content {

    /// <summary>
    /// LoremIpsum, the page LoremIpsumLoader shows for every Uri.
    /// </summary>
    public class LoremIpsum : UserControl {
    }
}
