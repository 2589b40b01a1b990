using System.Windows;

namespace PelraRix.Common
{
    public static class CustomMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return MessageBox.Show(text, caption, button, image);
        }

        /// <summary>
        /// A null owner, as a popup whose Parent is no Window gives, shows the box on its own.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            if (owner == null)
            {
                return Show(text, caption, button, image);
            }
            return MessageBox.Show(owner, text, caption, button, image);
        }
    }
}
