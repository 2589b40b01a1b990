/*
 * Shows the trial-limit screen and reports the user's choice to its host. Registering in the app
 * and continuing the trial raise plain events, which are skipped when nothing subscribed. Closing
 * raises a bubbling routed event. The purchase button opens an address from settings, or a fixed
 * fallback when that setting is empty.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace PelraRix.UserControls 
{ 
   /// <summary>
   /// Interaction logic for TrialLimitation.xaml
   /// </summary> 
   public partial class TrialLimitation : UserControl 
   { 
      public TrialLimitation() 
      {
         InitializeComponent();
      }

      public event EventHandler OnOpenRegisterView;
      public event EventHandler OnTrailContinue;

      /// <summary>
      /// This event shares the name CancelAction with the AboutUs event but has a different owner
      /// type, so it is a separate RoutedEvent and handlers for one do not receive the other.
      /// </summary>
      public static readonly RoutedEvent CancelActionEvent =
   EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble,
   typeof(RoutedEventHandler), typeof(TrialLimitation));

      public event RoutedEventHandler CancelActionEventHandler
      {
         add { AddHandler(CancelActionEvent, value); }
         remove { RemoveHandler(CancelActionEvent, value); }
      }

      private void btnOpenRegsterPage_Click(object sender, RoutedEventArgs e)
      {
         if (string.IsNullOrEmpty(AppSettings.Settings.Default.PurchasePath))
         {  
            Process.Start(new ProcessStartInfo("http://www.product-site.example/register.html")); 
         }
         else
         Process.Start(new ProcessStartInfo(AppSettings.Settings.Default.PurchasePath)); 
      }

      private void btnOpenRegView_Click(object sender, RoutedEventArgs e)
      {
         // Without this null check, raising the event with no subscriber would throw a
         // NullReferenceException.
         if (OnOpenRegisterView != null)
         {
            OnOpenRegisterView(this, EventArgs.Empty);
         }
      }

      private void btnKeepTrail_Click(object sender, RoutedEventArgs e)
      {
         if (OnTrailContinue != null)
         {
            OnTrailContinue(this, EventArgs.Empty);
         }
      }

      private void TrialClose_Click(object sender, RoutedEventArgs e)
      {
         RoutedEventArgs _eventArgs = new RoutedEventArgs(CancelActionEvent);

         RaiseEvent(_eventArgs);
      }
   } 
}
