/*
 * Adapts a pair of delegates to WPF's ICommand, so that Execute passes its parameter to the action
 * and CanExecute passes it to the predicate.
 */
using System;
using System.Windows.Input;

namespace hgserverbrowser.winfrontend
{
	public class RelayCommand : ICommand
	{
		private readonly Action<object> executeAction;
		
		private readonly Predicate<object> canExecutePredicate;

		/// <summary>
		/// Neither delegate is checked for null here, so a null one throws only when its method is
		/// first called.
		/// </summary>
		public RelayCommand(Action<object> executeAction, Predicate<object> canExecutePredicate)
		{
			this.executeAction = executeAction;
			this.canExecutePredicate = canExecutePredicate;
		}
		
		public void Execute(object parameter)
		{
			this.executeAction(parameter);
		}

		public bool CanExecute(object parameter)
		{
			return this.canExecutePredicate(parameter);
		}

		public event EventHandler CanExecuteChanged;
	}
}
