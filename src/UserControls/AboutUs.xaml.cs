/*
 * Shows product information with a close button and buttons that open web pages. Closing raises a
 * bubbling routed event so a containing element can hide or remove the control. Each of the other
 * three buttons passes an address to Process.Start, reading it from application settings and using
 * a fixed fallback address when that setting is null or empty.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace PelraRix.UserControls 
{ 
   /// <summary>
   /// Interaction logic for AboutUs.xaml
   /// </summary> 
   public partial class AboutUs : UserControl 
   { 
      /// <summary>
      /// Bubble routing means handlers attached to any ancestor element receive CancelAction after
      /// the control raises it.
      /// </summary>
      public static readonly RoutedEvent CancelActionEvent = 
         EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble,
         typeof(RoutedEventHandler), typeof(AboutUs));

      public event RoutedEventHandler CancelActionEventHandler 
      {
         add { AddHandler(CancelActionEvent, value); }
         remove { RemoveHandler(CancelActionEvent, value); }
      }
      public AboutUs() 
      {
         InitializeComponent();
      } 

      private void btnCloseAbout_Click(object sender, RoutedEventArgs e)
      {
         // The event args carry this control as the source, so a shared ancestor handler can tell
         // which control asked to close.
         RoutedEventArgs _eventArgs = new RoutedEventArgs(CancelActionEvent);

         RaiseEvent(_eventArgs);
      }

      private void btnaboutUs_Click(object sender, RoutedEventArgs e)
      {
         if (string.IsNullOrEmpty(AppSettings.Settings.Default.SItePath))
       {  
          Process.Start(new ProcessStartInfo("http://www.product-site.example")); 
       }
         else
         Process.Start(new ProcessStartInfo(AppSettings.Settings.Default.SItePath)); 
      }

      private void btnSupport_Click(object sender, RoutedEventArgs e)
      {
         if (string.IsNullOrEmpty(AppSettings.Settings.Default.SupportPath))
         {  
            Process.Start(new ProcessStartInfo("http://www.product-site.example/support.php")); 
         }
         else

            Process.Start(new ProcessStartInfo(AppSettings.Settings.Default.SupportPath)); 
      }

      private void btnPrivacyPolicy_Click(object sender, RoutedEventArgs e)
      {
         if (string.IsNullOrEmpty(AppSettings.Settings.Default.Privacy))
         {  
            Process.Start(new ProcessStartInfo("http://www.product-site.example/privacy.html")); 
         }
         else
         Process.Start(new ProcessStartInfo(AppSettings.Settings.Default.Privacy)); 
      }
   } 
}
