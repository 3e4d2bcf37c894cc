namespace FirstFloor.ModernUI.App.Pages
{
	using System.Windows;
	using FirstFloor.ModernUI.Windows.Navigation;

	/// <summary>
	/// Interaction logic for ContentLoader.xaml
	/// </summary>
	public partial class ContentLoader
	{
		/// <summary>
		/// Code-behind only loads the XAML.
		/// </summary>
		public ContentLoader()
		{
			this.InitializeComponent();
		}

	}
}
