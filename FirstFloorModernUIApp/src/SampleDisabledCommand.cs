/*
 * Command that always reports it cannot run, so bound controls stay disabled; executing it anyway
 * throws NotSupportedException.
 */
using System;
using FirstFloor.ModernUI.Presentation;

namespace FirstFloor.ModernUI.App
{
    public class SampleDisabledCommand : CommandBase
    {
        public override bool CanExecute(object parameter)
        {
            return false;
        }

        protected override void OnExecute(object parameter)
        {
            throw new NotSupportedException();
        }
    }
}
