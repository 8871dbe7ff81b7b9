using System.Windows;
using ModuleSupport;

namespace _4n6UI.Helpers
{
	public static class ConfirmationHelper
	{
		public static bool GetConfirmationInYesOrNo()
		{
			MessageBoxButton button = MessageBoxButton.YesNo;
			MessageBoxImage question = MessageBoxImage.Question;
			// Any result other than Yes counts as a refusal, so deletion goes ahead only on an
			// explicit Yes.
			bool flag = MessageDialog.Show("Are you sure you want to delete selected artifacts?", button, question) == MessageBoxResult.Yes;
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public static bool GetDeleteConfirmationInYesOrNoForEmail()
		{
			// Same Yes-only rule, shown through EmailDialog with a title and an Asterisk icon.
			bool flag = EmailDialog.Show("Are you sure you want to delete selected artifacts?", "Delete Artifacts", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes;
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}
}
