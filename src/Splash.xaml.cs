using System;
using System.Windows;

namespace PelraRix
{
    /// <summary>
    /// Shown while the main window is built; opens it, then closes.
    /// </summary>
    public partial class Splash : Window
    {
        public Splash()
        {
            InitializeComponent();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            new MainWindow().Show();
            Close();
        }
    }
}
