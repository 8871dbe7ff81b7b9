using System.Windows;

namespace ModuleSupport
{
	public static class MessageDialog
	{
		public static MessageBoxResult Show(string message, MessageBoxButton button, MessageBoxImage image)
		{
			// The caption is always empty; use EmailDialog when a title is needed.
			return MessageBox.Show(message, string.Empty, button, image);
		}
	}
}
