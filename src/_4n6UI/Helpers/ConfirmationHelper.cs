/*
 * Asks the user to confirm deleting selected artifacts and returns true only for a Yes answer,
 * through either MessageDialog or EmailDialog.
 */
using System.Windows;
using ModuleSupport;

namespace _4n6UI.Helpers
{
	public static class ConfirmationHelper
	{
		public static bool GetConfirmationInYesOrNo()
		{
			return MessageDialog.Show("Are you sure you want to delete selected artifacts?", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
		}

		public static bool GetDeleteConfirmationInYesOrNoForEmail()
		{
			// Unlike the MessageDialog call, this one also passes a window title and uses the
			// Asterisk icon instead of Question.
			return EmailDialog.Show("Are you sure you want to delete selected artifacts?", "Delete Artifacts", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes;
		}
	}
}
