/*
 * Lets the user keep several saved accounts and edit the selected one. Each account is a string
 * array in the application settings: entry 0 is the display name, 1 the user name, 2 the signature
 * and 19 the password, encrypted with DPAPI for the current Windows user and stored as Base64,
 * while entries 3 to 18 hold defaults. The list view items and the settings list must stay in the
 * same order, because every handler uses SelectedIndex on both. Selecting an account copies it
 * into the input fields and the CredentialsViewModel DataContext; OK writes the fields back to
 * that account, or adds one when nothing is selected, and saves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Security.Cryptography;
using System.Text;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    public partial class CredentialsWindow : Window
    {
        /// <summary>
        /// Copy of the saved accounts taken at construction; later adds and deletes change only the
        /// settings list.
        /// </summary>
        private readonly List<string[]> _accounts;
		


        
        #region windowState

        /// <summary>
        /// Centred position and starting size, captured on load relative to the owner window.
        /// </summary>
        private double? topAfterStart = null;
        private double? leftAfterStart = null;
        private double? widthAfterStart = null;
        private double? heightAfterStart = null;

        #endregion
        
        public CredentialsWindow()
        {
            InitializeComponent();
            _accounts = ExtractAccountInformations();
            FillListView();
        }

        /// <summary>
        /// AddRange copies the array references into a new list, so the arrays are shared with the
        /// settings but the list is not.
        /// </summary>
        private List<string[]> ExtractAccountInformations()
        {
            var accountList = new List<string[]>();
            accountList.AddRange(Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts);
            return accountList;

        }

        /// <summary>
        /// Replaces the placeholder label, the first item from markup, with one entry per saved
        /// account in settings order, then selects the first. Without saved accounts the placeholder
        /// stays and the list is disabled, so OK adds the first account.
        /// </summary>
        private void FillListView()
        {
            if (_accounts.Count == 0)
            {
                AccountsListView.IsEnabled = false;
                var defaultAccount = new string[20];
                const bool isFirstAccount = true;
                SetStandardParameterForNewCreatedPayPalAccount(defaultAccount, isFirstAccount);
                return;
            }
            AccountsListView.Items.Remove(AccountsListView.Items[0]);
            foreach (var account in _accounts)
            {
                AccountsListView.Items.Add(account[0]);
            }
            AccountsListView.SelectedItem = AccountsListView.Items[0];
        }



        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Hide();
            // Sized to 20 to match the stored layout; only entries 0, 1, 2 and 19 are filled here.
            var currentlyUsedAccountInformations = new string[20];
            currentlyUsedAccountInformations[0] = credentialsInput.bezeichnungControl.BezeichnungTextBox.Text;
            currentlyUsedAccountInformations[1] = credentialsInput.usernameControl1.UsernameTextBox.Text;
            currentlyUsedAccountInformations[2] = credentialsInput.signatureControl.SignatureTextBox.Text;

            var model = (CredentialsViewModel)DataContext;
            // Without a view model the handler returns before any settings are written.
            if (model == null) return;

            model.Username = currentlyUsedAccountInformations[1];
            model.Signature = currentlyUsedAccountInformations[2];

            // Only a password the user actually typed is encrypted; otherwise the box holds the
            // filler set on selection and the stored ciphertext is reused.
            if (credentialsInput.passwordControl1.UserChangedPasswort)
            {
                model.Password = credentialsInput.passwordControl1.pswBox.Password;
                try
                {
                    String password = credentialsInput.passwordControl1.pswBox.Password;
                    byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
                    // CurrentUser scope with no extra entropy ties the ciphertext to this Windows
                    // user; Base64 turns the bytes into a string that fits the settings array.
                    byte[] encodedPasswordBytes = ProtectedData.Protect(passwordBytes, null, DataProtectionScope.CurrentUser);
                    string encodedPassword = Convert.ToBase64String(encodedPasswordBytes);
                    currentlyUsedAccountInformations[19] = encodedPassword;
                }
                catch (CryptographicException ex)
                {
                    // On failure entry 19 stays null and only a console message is written.
                    Console.WriteLine("Es ist ein Fehler aufgetreten. Die Daten konnten nicht verschlüsselt werden.");
                    Console.WriteLine(ex.ToString());
                }
            }
            else
            {
                try
                {
                    // The stored ciphertext is copied unchanged and also decrypted so the view
                    // model gets the plain password.
                    string[] selectedAccountsInformation = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[AccountsListView.SelectedIndex];
                    currentlyUsedAccountInformations[19] = selectedAccountsInformation[19];
                    byte[] encodedPasswordBytes = Convert.FromBase64String(selectedAccountsInformation[19]);
                    byte[] passwordBytes = ProtectedData.Unprotect(encodedPasswordBytes, null, DataProtectionScope.CurrentUser);
                    string password = Encoding.UTF8.GetString(passwordBytes);
                    model.Password = password;
                }
                // Also reached without a selection, or for an account stored with 19 entries, with no
                // password or one that is not Base64; entry 19 then stays null or as stored.
                catch (Exception ex) when (ex is CryptographicException || ex is ArgumentException || ex is IndexOutOfRangeException || ex is FormatException)
                {
                    Console.WriteLine("Es ist ein Fehler aufgetreten. Die Daten konnten nicht verschlüsselt werden.");
                    Console.WriteLine(ex.ToString());
                }
            }

            if (AccountsListView.SelectedIndex > -1)
            {
                // Accounts saved with 19 entries are widened to 20 and saved, so index 19 exists
                // before the password is written.
                if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[AccountsListView.SelectedIndex].Length == 19)
                {
                    var widenedAccount = new string[20];
                    for (int i = 0; i < 19; i++)
                    {
                        widenedAccount[i] = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[AccountsListView.SelectedIndex][i];
                    }
                    Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[AccountsListView.SelectedIndex] = widenedAccount;
                    Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Save();
                }
                // Only name, user name, signature and password are overwritten; the other entries
                // keep their stored values.
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[AccountsListView.SelectedIndex][0] = currentlyUsedAccountInformations[0];
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[AccountsListView.SelectedIndex][1] = currentlyUsedAccountInformations[1];
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[AccountsListView.SelectedIndex][2] = currentlyUsedAccountInformations[2];
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[AccountsListView.SelectedIndex][19] = currentlyUsedAccountInformations[19];
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount = AccountsListView.SelectedIndex;
            }
            else
            {
                // With nothing selected the fields are appended as a new account; isFirstAccount
                // is true, so no defaults are filled and entries 3 to 18 stay null.
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount = 0;
                const bool isFirstAccount = true;
                SetStandardParameterForNewCreatedPayPalAccount(currentlyUsedAccountInformations, isFirstAccount);
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Add(currentlyUsedAccountInformations);
            }

            Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Save();
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Hide();
        }


        private void window_Loaded(object sender, RoutedEventArgs e)
        {

            RememberStartupPositionAndDimensions();
            // Called directly with null arguments to load the initially selected account into the
            // fields.
            AccountsListView_SelectionChanged(sender, null);
        }
        private void RememberStartupPositionAndDimensions()
        {
            // Dereferences Owner, so an owner window must be set before this window loads.
            topAfterStart = Owner.Top + Owner.Height / 2 - this.Height / 2;
            leftAfterStart = Owner.Left + Owner.Width / 2 - this.Width / 2;
            widthAfterStart = this.Width;
            heightAfterStart = this.Height;
        }

        private void AccountsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty list means no account items remain: the list and delete button are disabled
            // and the placeholder label is put back.
            if (AccountsListView.Items.Count == 0)
            {
                AccountsListView.IsEnabled = false;
                DeleteAccountButton.IsEnabled = false;
                AccountsListView.Items.Add(KeineKontenGespeichertLabel);
                return;
            }

            if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Count == 0) return;

            if (AccountsListView.SelectedIndex == -1)
            {
                // Setting SelectedIndex raises SelectionChanged again for account 0; this outer
                // call then loads the same account.
                AccountsListView.SelectedIndex = 0;
            }
            var model = (CredentialsViewModel)DataContext;
            string[] currentAccount = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[AccountsListView.SelectedIndex];

            credentialsInput.bezeichnungControl.BezeichnungTextBox.Text = currentAccount[0];
            credentialsInput.usernameControl1.UsernameTextBox.Text = currentAccount[1];
            credentialsInput.signatureControl.SignatureTextBox.Text = currentAccount[2];
            if (currentAccount.Length > 19 && !string.IsNullOrEmpty(currentAccount[19]))
            {
                // A fixed filler stands in for the stored password so the box shows that one
                // exists; resetting UserChangedPasswort makes OK keep the stored ciphertext
                // instead of encrypting the filler.
                var fillerPassword = "zzzzzzzzzzzzzzzzzzzzz";
                credentialsInput.passwordControl1.pswBox.Password = fillerPassword;
                credentialsInput.passwordControl1.UserChangedPasswort = false;
            }
            else
            {
                credentialsInput.passwordControl1.pswBox.Password = string.Empty;
            }

            if (model == null) return;

            // Only user name and signature reach the view model here; the password is decrypted
            // only when OK is pressed.
            model.Username = currentAccount[1];
            model.Signature = currentAccount[2];
        }

        private void AccountsListView_Loaded(object sender, RoutedEventArgs e)
        {
            // With nothing selected the name box gets a default name and deletion is disabled.
            if (AccountsListView.SelectedItem == null)
            {
                DeleteAccountButton.IsEnabled = false;
                credentialsInput.bezeichnungControl.BezeichnungTextBox.Text =
                   "Standard-Konto";
                return;
            }
            credentialsInput.bezeichnungControl.BezeichnungTextBox.Text = AccountsListView.SelectedItem.ToString();
        }

        private void NewAccountButton_Click(object sender, RoutedEventArgs e)
        {
            // Compared by reference, so only the placeholder label itself is removed.
            if (AccountsListView.Items[0] == KeineKontenGespeichertLabel)
            {
                AccountsListView.Items.Remove(KeineKontenGespeichertLabel);
            }
            AccountsListView.IsEnabled = true;
            DeleteAccountButton.IsEnabled = true;
            credentialsInput.bezeichnungControl.BezeichnungTextBox.Text = "Neues Konto";
            credentialsInput.usernameControl1.UsernameTextBox.Text = string.Empty;
            credentialsInput.signatureControl.SignatureTextBox.Text = string.Empty;
            credentialsInput.passwordControl1.pswBox.Password = string.Empty;
            AccountsListView.Items.Add("Neues Konto");

            // Written to settings and saved at once, at the same position as its list item so
            // indexes stay aligned; defaults for entries 3 to 19 are filled only when other
            // accounts already exist.
            var newAccountInformation = new string[20];
            newAccountInformation[0] = "Neues Konto";
            for (int i = 1; i < 3; i++)
            {
                newAccountInformation[i] = string.Empty;
            }

            var isFirstAccount = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Count == 0;

            SetStandardParameterForNewCreatedPayPalAccount(newAccountInformation, isFirstAccount);
            Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Add(newAccountInformation);
            Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Save();
            // Selecting the new last item fires SelectionChanged, which reloads the fields from
            // the just-saved settings entry.
            AccountsListView.SelectedIndex = AccountsListView.Items.Count - 1;
        }

        private void DeleteAccountButton_Click(object sender, RoutedEventArgs e)
        {
            // At least one account must always remain.
            if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Count == 1)
            {
                MessageBox.Show("Das einzige verfügbare Konto kann nicht gelöscht werden.", "Konto löschen");
                return;
            }

            MessageBoxResult result = MessageBox.Show("Wollen Sie das Konto \"" + AccountsListView.SelectedItem + "\" wirklich Löschen?", "Konto löschen", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

            if (result == MessageBoxResult.No)
                return;

            // Keeps CurrentUsedAccount on the same account. Deleting the current account resets it
            // to 0; deleting an account before it moves it back by one.
            // Example: with accounts A, B and C and B current at 1, deleting A makes 1 become 0,
            // which is still B.
            if (AccountsListView.SelectedIndex == Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount)
            {
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount = 0;
            }

            Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.RemoveAt(AccountsListView.SelectedIndex);
            if (AccountsListView.SelectedIndex <
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount)
            {
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount -= 1;
            }

            Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Save();

            // The list item at the same position is removed after the settings entry, so both lists
            // shift the same way even when two accounts share a name.
            AccountsListView.Items.RemoveAt(AccountsListView.SelectedIndex);

            if (!AccountsListView.IsEnabled)
                return;

            // Selecting the first item reloads its data into the fields.
            AccountsListView.SelectedItem = AccountsListView.Items[0];
        }

        /// <summary>
        /// Fills entries 3 to 19 of a new account with fixed defaults and an empty password; for
        /// the first account it returns at once, so those entries stay null.
        /// </summary>
        private void SetStandardParameterForNewCreatedPayPalAccount(string[] account, bool isFirstAccount)
        {
            if (isFirstAccount) 
                return;
            account[3] = "0";
            account[4] = "0";
            account[5] = "2";
            account[6] = "0";
            account[7] = "0";
            account[8] = "0";
            account[9] = "PayPal";
            account[10] = "1000";
            account[11] = string.Empty;
            account[12] = string.Empty;
            account[13] = "0";
            account[14] = "0";
            account[15] = "0";
            account[16] = "0";
            account[17] = string.Empty;
            account[18] = string.Empty;
            account[19] = string.Empty;
        }
    }
}
