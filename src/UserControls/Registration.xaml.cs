/*
 * Shows the stored licence details when the app is already registered, or lets the user enter an
 * email and serial key to register. Registering first checks the input locally and rejects keys
 * listed in the registry's InvalidKeys value. It then verifies the key online when a connection
 * exists, or records an offline registration otherwise, and saves the email and key to the
 * registry. Parent views learn the outcome through the bubbling CancelAction and RegisterAction
 * routed events, and they read the resulting state from applicationStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

using PelraRix.Common;
using PelraRix.AppSettings;

namespace PelraRix.UserControls
{
    /// <summary>
    /// Interaction logic for Registration.xaml
    /// </summary>
    public partial class Registration : UserControl
    {
        /// <summary>
        /// Bubbling routed event raised by the close button, so an enclosing element can dismiss
        /// this control.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent = EventManager.RegisterRoutedEvent("CancelAction",
                                                                                                RoutingStrategy.Bubble,
                                                                                                typeof (RoutedEventHandler),
                                                                                                typeof (Registration));

        /// <summary>
        /// Bubbling routed event raised at the end of btnRegister_Click whenever the register
        /// button is still enabled at that point.
        /// </summary>
        public static readonly RoutedEvent RegisterActionEvent = EventManager.RegisterRoutedEvent("RegisterAction",
                                                                                                RoutingStrategy.Bubble,
                                                                                                typeof(RoutedEventHandler),
                                                                                                typeof(Registration));

        /// <summary>
        /// Outcome of the last registration attempt: it is set from the online response's Status,
        /// or to LocalRegistered for an offline registration, and stays a new AppStatus until then.
        /// </summary>
        public AppStatus applicationStatus = new AppStatus();

        /// <summary>
        /// CLR event wrapper, so XAML and code can attach handlers to the routed event with += and
        /// -=.
        /// </summary>
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { AddHandler(CancelActionEvent, value); }
            remove { RemoveHandler(CancelActionEvent, value); }
        }

        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { AddHandler(RegisterActionEvent, value); }
            remove { RemoveHandler(RegisterActionEvent, value); }
        }

        public Registration()
        {
            InitializeComponent();
            try
            {
                // Either a local or an online registration counts. The stored email and key are
                // then shown read-only, and the purchase and register controls are hidden.
                if (AppManager.IsAppLocalRegistered() || AppManager.IsAppRegistered())
                {
                    txtRegEmail.IsEnabled = false;
                    txtRegEmail.BorderThickness = new Thickness(0);
                    txtRegEmail.Text = Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredEmail"));
                    txtRegKey.IsEnabled = false;
                    txtRegKey.BorderThickness = new Thickness(0);
                    txtRegKey.Text = Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredKey"));
                    btnRegister.Visibility = Visibility.Collapsed;
                    txtbuyTxt.Visibility = Visibility.Collapsed;
                    btnBuyNow.Visibility = Visibility.Collapsed;
                    registeredLicence.Text = "Your Licence Information";
                }
                else
                {
                    txtRegEmail.IsEnabled = true;
                    txtRegKey.IsEnabled = true;
                    btnRegister.Visibility = Visibility.Visible;
                    txtbuyTxt.Visibility = Visibility.Visible;
                    btnBuyNow.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // An error while reading the registration state is reported, and the fields keep
                // whatever state was set before the failure.
                MessageBox.Show(ex.Message.ToString(), "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
      
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            bool isvalid = false;

            // Checks run in order and stop at the first failure: empty email, empty key, email
            // format, key shape, then LicenseManager.ValidateKey.
            if (txtRegEmail.Text.Trim().Length<1)
            {
                CustomMessageBox.Show(this.Parent as Window, "Please enter your registered email address", "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (txtRegKey.Text.Trim().Length < 1)
            {
                CustomMessageBox.Show(Application.Current.MainWindow , "Please enter your registered serial key", "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The pattern is matched case-sensitively with only a-z letter classes, so an email
            // containing uppercase letters does not match; \A and \Z anchor the whole trimmed
            // text.
            if (!Regex.IsMatch(txtRegEmail.Text.Trim(),
                  @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z"))
            {
                CustomMessageBox.Show(Application.Current.MainWindow, "Please enter your valid email address", "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The key must contain at least three hyphens, giving four or more parts. For example,
            // AAAA-BBBB-CCCC-DDDD splits into 4 parts and passes, while AAAA-BBBB-CCCC splits into
            // 3 and fails.
            if (txtRegKey.Text.Trim().Split(new[] { '-' }).Count() < 4)
            {
                CustomMessageBox.Show(Application.Current.MainWindow, "Please enter your valid serial key", "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Only keys that pass the local check reach the blocklist and online steps; any other
            // key gets a generic error dialog.
            if (LicenseManager.ValidateKey(txtRegEmail.Text.Trim(),txtRegKey.Text.Trim()))
            {
                string response = "";
                try
                {
                    // InvalidKeys holds comma-separated rejected keys. An exact, case-sensitive
                    // match between the trimmed key and any entry blocks registration and sets the
                    // rejection message.
                    string invalidKeysCollection = Convert.ToString(RegistryHelper.GetRegistryKeyValue("InvalidKeys"));
                    if (invalidKeysCollection != string.Empty)
                    {
                        if (invalidKeysCollection.Split(new[] { ',' }).Count() > 0)
                        {
                            List<string> keyList = new List<string>(invalidKeysCollection.Split(new[] { ',' }));
                            if (keyList.Contains(txtRegKey.Text.Trim()))
                            {
                                response = "Please enter a valid serial key.";
                                isvalid = false;
                            }
                            else
                            {
                                isvalid = true;
                            }
                        }
                        else
                        {
                            if (invalidKeysCollection == txtRegKey.Text.Trim())
                            {
                                response = "Please enter a valid serial key.";
                                isvalid = false;
                            }
                            else
                            {
                                isvalid = true;
                            }
                        }
                    }
                    else
                    {
                        isvalid = true;
                    }
                    if (isvalid)
                    {
                        // With a connection the server decides. Without one, the key is accepted
                        // on the local check alone and marked only as offline registered.
                        if (Functions.CheckForInternetConnection())
                        {
                            AppManagerResponse appRes = AppManager.OnlineVerifyKey(txtRegEmail.Text.Trim(), txtRegKey.Text.Trim());

                            // On success, both registry flags and the credentials are stored, and
                            // the form switches to the same read-only layout the constructor uses
                            // for a registered app.
                            if (appRes.Success)
                            {
                                response = appRes.Message;
                                txtRegEmail.IsEnabled = false;
                                txtRegKey.IsEnabled = false;
                                txtbuyTxt.Visibility = Visibility.Collapsed;
                                btnBuyNow.Visibility = Visibility.Collapsed;
                                btnRegister.Visibility = Visibility.Collapsed;
                                registeredLicence.Text = "Your Licence Information";
                                RegistryHelper.SetRegistryKeyValue("IsOnlineRegistered", true);
                                RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", true);
                                RegistryHelper.SetRegistryKeyValue("RegisteredEmail", txtRegEmail.Text.Trim());
                                RegistryHelper.SetRegistryKeyValue("RegisteredKey", txtRegKey.Text.Trim());
                                applicationStatus = appRes.Status;
                            }
                            else
                            {
                                // A server rejection keeps the form editable and records the
                                // returned status and message for the dialog below.
                                applicationStatus = appRes.Status;
                                response = appRes.Message;
                                txtRegEmail.IsEnabled = true;
                                txtRegKey.IsEnabled = true;
                                btnRegister.Visibility = Visibility.Visible;
                                txtbuyTxt.Visibility = Visibility.Visible;
                                btnBuyNow.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            applicationStatus = AppStatus.LocalRegistered;
                            RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", true);
                            RegistryHelper.SetRegistryKeyValue("RegisteredEmail", txtRegEmail.Text.Trim());
                            RegistryHelper.SetRegistryKeyValue("RegisteredKey", txtRegKey.Text.Trim());
                            response = "Congratulations! You Have Registered ST Cleaner.";
                            registeredLicence.Text = "Your Licence Information";
                            txtRegEmail.IsEnabled = false;
                            txtRegKey.IsEnabled = false;
                            // Disabling the button here, and not only collapsing it, is what stops
                            // RegisterAction from being raised after an offline registration.
                            btnRegister.IsEnabled = false;
                            btnRegister.Visibility = Visibility.Collapsed;
                            txtbuyTxt.Visibility = Visibility.Collapsed;
                            btnBuyNow.Visibility = Visibility.Collapsed;
                        }
                    }

                }
                catch (Exception)
                {
                    // Any exception in the blocklist or verification steps ends the handler with
                    // no dialog and no event.
                    return;
                }
                // One information dialog reports every outcome that reaches this point, including
                // blocklist and server rejections.
                CustomMessageBox.Show(Application.Current.MainWindow, String.Format("{0}", response), "ST Cleaner",
                                      MessageBoxButton.OK, MessageBoxImage.Information);
                // btnRegister stays enabled after the online path, whether it succeeds or fails,
                // and after a blocklist rejection, so RegisterAction is raised in those cases;
                // only the offline path disables it.
                if (btnRegister.IsEnabled)
                {
                    RoutedEventArgs newEventArgs = new RoutedEventArgs(RegisterActionEvent);
                    RaiseEvent(newEventArgs);
                }
            }
            else
            {
                CustomMessageBox.Show("Your Registered Email Or Serial Key is Invalid.", "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Only signals cancellation; closing or removing the control is left to whatever handles
        /// CancelAction.
        /// </summary>
        private void btnClose_Click_1(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(CancelActionEvent);
            RaiseEvent(newEventArgs);
        }

        private void btnBuyNow_Click(object sender, RoutedEventArgs e)
        {
            // A configured PurchasePath overrides the built-in purchase page, and Process.Start
            // opens either one through the shell.
            if (string.IsNullOrEmpty(Settings.Default.PurchasePath)) 
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(@"http://www.purchase-portal.example/register.html"));
            else
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Settings.Default.PurchasePath));            
        }
    }
}
