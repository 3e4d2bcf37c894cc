/*
 * Two commands that each open a modal ModernDialog with an OK button. One of them echoes its
 * command parameter.
 */
using System.Globalization;
using System.Windows;

using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.App
{
	public class SampleParameterCommand : Presentation.CommandBase
	{
		protected override void OnExecute(object parameter)
		{
			// The parameter is formatted with the current UI culture, and a null parameter shows
			// as empty quotes.
			ModernDialog.ShowMessage(string.Format(CultureInfo.CurrentUICulture, "Executing command, command parameter = '{0}'", parameter), "SampleCommand", MessageBoxButton.OK);
		}
	}
	public class SampleMsgBoxCommand : Presentation.CommandBase
	{
		protected override void OnExecute(object parameter)
		{
			ModernDialog.ShowMessage("A messagebox triggered by selecting a hyperlink", "Messagebox", MessageBoxButton.OK);
		}
	}
}
