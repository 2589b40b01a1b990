using System.Windows;
using System.Windows.Controls;
using PelraRix.Common;

namespace PelraRix.UserControls
{
   /// <summary>
   /// Shows the sections that "Ignore" has taken out of the scan.
   /// </summary>
   public partial class IgnoredList : UserControl
   {
      public static readonly RoutedEvent CancelActionEvent =
         EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble,
         typeof(RoutedEventHandler), typeof(IgnoredList));

      public event RoutedEventHandler CancelActionEventHandler
      {
         add { AddHandler(CancelActionEvent, value); }
         remove { RemoveHandler(CancelActionEvent, value); }
      }

      public IgnoredList()
      {
         InitializeComponent();
         lstIgnored.ItemsSource = DBManager.GetIgnoreList();
      }

      private void btnCloseIgnoreList_Click(object sender, RoutedEventArgs e)
      {
         RaiseEvent(new RoutedEventArgs(CancelActionEvent));
      }
   }
}
