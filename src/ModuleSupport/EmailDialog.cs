using System.Windows;

namespace ModuleSupport
{
	/// <summary>
	/// Thin pass-through to MessageBox that also takes a caption.
	/// </summary>
	public static class EmailDialog
	{
		public static MessageBoxResult Show(string message, string title, MessageBoxButton button, MessageBoxImage image)
		{
			// Returns whichever button the user pressed.
			return MessageBox.Show(message, title, button, image);
		}
	}
}
