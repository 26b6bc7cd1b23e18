/*
 * Exposes a cash-ledger model to WPF bindings. String properties convert the model's integer
 * numbers to and from text. Flag properties combine the model's state into visibility and hint
 * values. Commands start the upload, copy the gross or fee account onto matching items, and open
 * the rights management target. Every property change raised by the model is re-raised here under
 * the same name, then under the derived names that depend on it, and is followed by a fresh
 * CanUpload check. Progress texts go out through ProgressChanged and are kept in LastMessage; the
 * view model owns the model and disposes it.
 */
using Torderel.Unternehmen.PaymentProvider.Common;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.ComponentModel;

namespace Torderel.Unternehmen.PaymentProvider
{
    using Torderel.Unternehmen.PaymentProvider.Common.Wpf;

    using Torderel.Unternehmen.PaymentProvider.Properties;
    using System.Windows.Input;

    public class CashLedgerViewModel : NotifyPropertyChangedBase, IDisposable, INotifyProgressChanged
    {
        /// <summary>
        /// Holds all ledger data and settings; apart from the cached upload flag and the lazily
        /// built commands, every property reads or writes through this object.
        /// </summary>
        private CashLedgerModel model;

        /// <summary>
        /// Last result of model.CanUpload. It is refreshed on every model property change and on
        /// every CanExecute query of the upload command.
        /// </summary>
        private bool uploadable;
        private ICommand uploadCommand;
        private ICommand updateGrossAccount;
        private ICommand updateFeeAccount;

        private ICommand openRightsManagement;

        #region [INotifyProgressChanged Interface]
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Text of the most recent progress event. It is stored even when nobody is subscribed to
        /// ProgressChanged.
        /// </summary>
        public string LastMessage
        {
            get;
            protected set;
        }

        /// <summary>
        /// Passes -1 as the percentage for messages that carry no progress value.
        /// </summary>
        protected void ProgressChangedEvent(object userState)
        {
            this.ProgressChangedEvent(-1, userState);
        }

        protected void ProgressChangedEvent(int progressPercentage, object userState)
        {
            ProgressChangedEventHandler handler = this.ProgressChanged;
            // userState must not be null, because ToString is called before the handler check.
            this.LastMessage = userState.ToString();
            if (handler != null)
            {
                handler(this, new ProgressChangedEventArgs(progressPercentage, userState));
            }
        }

        #endregion

        #region Ctor and initialisation

        /// <summary>
        /// Creates and owns a fresh model, which Dispose later releases.
        /// </summary>
        public CashLedgerViewModel() : this(new CashLedgerModel())
        {
        }

        public CashLedgerViewModel(CashLedgerModel model)
        {
            this.model = model;
            // Forwards every model change under its own name, then raises the derived properties
            // whose getters read the changed value. It then recomputes Uploadable, whatever
            // property changed.
            model.PropertyChanged += (sender, e) =>
                                         {
                                             NotifyPropertyChangedEvent(e.PropertyName);
                                             if (e.PropertyName == "Dirty" 
                                                 || e.PropertyName == "IsConsultantClientCashLedgerSet"
                                                 || e.PropertyName == "AccessGranted")
                                             {
                                                 NotifyPropertyChangedEvent("ShowDirtyHint");
                                             }
                                             if (e.PropertyName == "IsConsultantClientCashLedgerSet"
                                                 || e.PropertyName == "AccessGranted"
                                                 || e.PropertyName == "Dirty"
                                                 || e.PropertyName == "DataRefreshing")
                                             {
                                                 NotifyPropertyChangedEvent("ShowAccessDenied");
                                             }
                                             Uploadable = model.CanUpload();
                                         };
            // Reports the outcome of the asynchronous rights check through the progress event.
            model.DuoRightsManager.CheckRightsAsyncFinished += (sender, e) =>
                                                                    {
                                                                        // Access denied is reported only when the check has
                                                                        // completed and the rights are false. An unfinished
                                                                        // check, where IsChecked is false, reports Ready.
                                                                        if (model.DuoRightsManager.IsChecked &&
                                                                            !model.DuoRightsManager.CurrentRights)
                                                                        {
                                                                            ProgressChangedEvent(Resources.AccessDenied);
                                                                        }
                                                                        else
                                                                        {
                                                                            ProgressChangedEvent(Resources.Ready);
                                                                        }
                                                                    };
        }
        #endregion

        public string Caption
        {
            get
            {
                return model.Caption;
            }

            set
            {
                model.Caption = value;
            }
        }

        /// <summary>
        /// Zero or negative model values show as an empty box. The setter ignores non-numeric, zero
        /// and negative text, so typing "0" or "abc" leaves the previous number in the model.
        /// </summary>
        public string Number
        {
            get
            {
                return model.Number > 0 ? model.Number.ToString() : string.Empty;
            }
            set
            {
                int number;
                if (int.TryParse(value, out number) && number > 0)
                {
                    model.Number = number;
                }
            }
        }

        public string Consultant
        {
            get
            {
                return model.Consultant > 0 ? model.Consultant.ToString() : string.Empty;
            }

            set
            {
                int number;
                if (int.TryParse(value, out number) && number > 0)
                {
                    model.Consultant = number;
                }
            }
        }

        public string Client
        {
            get
            {
                return model.Client > 0 ? model.Client.ToString() : string.Empty;
            }

            set
            {
                int number;
                if (int.TryParse(value, out number) && number > 0)
                {
                    model.Client = number;
                }
            }
        }

        /// <summary>
        /// Unlike Number, clearing the text resets the model to 0. Non-empty text that is not a
        /// positive integer is ignored. Example: "" sets 0, and the getter then returns "" again.
        /// </summary>
        public string GrossAccount
        {
            get
            {
                return model.GrossAccount > 0 ? model.GrossAccount.ToString() : string.Empty;
            }

            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    int number;
                    if(int.TryParse(value, out number) && number > 0)
                    {
                        model.GrossAccount = number;
                    }
                }
                else
                {
                    model.GrossAccount = 0;
                }
            }
        }

        /// <summary>
        /// Same rules as GrossAccount: empty text sets 0, and invalid non-empty text keeps the old
        /// value.
        /// </summary>
        public string FeeAccount
        {
            get
            {
                return model.FeeAccount > 0 ? model.FeeAccount.ToString() : string.Empty;
            }

            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    int number;
                    if (int.TryParse(value, out number) && number > 0)
                    {
                        model.FeeAccount = number;
                    }
                }
                else
                {
                    model.FeeAccount = 0;
                }
            }
        }

        /// <summary>
        /// True switches the model to Name mode, false to Number mode.
        /// </summary>
        public bool FindByName
        {
            get { return model.FindMode == AccountIdentType.Name; }

            set
            {
                model.FindMode = value ? AccountIdentType.Name : AccountIdentType.Number;
                FindModeChanged();
            }
        }

        /// <summary>
        /// True switches the model to Number mode, false to Name mode.
        /// </summary>
        public bool FindByNumber
        {
            get { return model.FindMode == AccountIdentType.Number; }

            set
            {
                model.FindMode = value ? AccountIdentType.Number : AccountIdentType.Name;
                FindModeChanged();
            }
        }

        /// <summary>
        /// Both names are raised because one mode change flips both flags.
        /// </summary>
        private void FindModeChanged()
        {
            NotifyPropertyChangedEvent("FindByName");
            NotifyPropertyChangedEvent("FindByNumber");
        }

        public ObservableCollection<INotifyPropertyChanged> Items
        {
            get
            {
                return model.Items;
            }
            
            set
            {
                model.Items = value;
            }
        }

        /// <summary>
        /// Raises Uploadable and NotUploadable only on a real change, so repeated CanUpload checks
        /// with the same result stay silent.
        /// </summary>
        public bool Uploadable
        {
            get
            {
                return uploadable;
            }

            set
            {
                if (uploadable != value)
                {
                    uploadable = value;
                    NotifyPropertyChangedEvent("Uploadable");
                    NotifyPropertyChangedEvent("NotUploadable");
                }
            }
        }

        public bool NotUploadable
        {
            get { return !uploadable; }
        }

        /// <summary>
        /// Collapsed only when all four hold: consultant, client and ledger set, access granted,
        /// Dirty true and no refresh running. Example: with Dirty false the notice stays Visible.
        /// </summary>
        public Visibility ShowAccessDenied
        {
            get
            {
                return model.IsConsultantClientCashLedgerSet && model.AccessGranted && model.Dirty && !model.DataRefreshing ?
                    Visibility.Collapsed : Visibility.Visible;
            }
        }

        #region Transfer Dependency Data
        public bool Dirty
        {
            get
            {
                return model.Dirty;
            }
        }

        /// <summary>
        /// True when the data is not dirty but the ledger is set and access is granted. The model
        /// handler re-raises it when Dirty, IsConsultantClientCashLedgerSet or AccessGranted
        /// change.
        /// </summary>
        public bool ShowDirtyHint
        {
            get
            {
                return !Dirty && IsConsultantClientCashLedgerSet && AccessGranted;
            }
        }

        public bool IsConsultantClientCashLedgerSet
        {
            get
            {
                return model.IsConsultantClientCashLedgerSet;
            }
        }

        public bool AccessGranted
        {
            get
            {
                return model.AccessGranted;
            }
        }

        public bool AccessGrantedEPaymentTransfer
        {
            get
            {
                return model.AccessGrantedEPaymentTransfer;
            }
        }

        public bool AccessGrantedCashLedger
        {
            get
            {
                return model.AccessGrantedCashLedger;
            }
        }

        public bool AccessGrantedDocumentManagement
        {
            get
            {
                return model.AccessGrantedDocumentManagement;
            }
        }

        /// <summary>
        /// Returns the negation of the model flag: true while no refresh is running.
        /// </summary>
        public bool DataRefreshing
        {
            get
            {
                return !model.DataRefreshing;
            }
        }
        #endregion

        #region Upload Command
        /// <summary>
        /// Built once on first read and cached. Assigning through the setter replaces the cached
        /// command.
        /// </summary>
        public ICommand UploadCommand
        {
            get
            {
                return uploadCommand = uploadCommand ?? CreateUploadCommand();
            }

            set
            {
                uploadCommand = value;
            }
        }

        /// <summary>
        /// Runs model.Upload synchronously and chooses the message from the returned count. More
        /// than one item uses the template, so 3 gives the template filled with 3. Exactly one uses
        /// the single-item text. Zero or less reports CantUpload.
        /// </summary>
        private ICommand CreateUploadCommand()
        {

            return 
                new GenericCommand(this)
                    {
                        ExecuteHandler = _=>
                                             {
                                                 int cashLedgerItemsCountTo = model.Upload();
                                                 if (cashLedgerItemsCountTo > 1)
                                                 {
                                                     string message =
                                                         string.Format(
                                                             Resources.SuccessfullUploadedTemplate,
                                                             cashLedgerItemsCountTo);

                                                     ProgressChangedEvent(message);
                                                     // Success dialogs open modeless and owned by the
                                                     // main window, and only while the ShowUploadDialog
                                                     // setting is on.
                                                     if (Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.ShowUploadDialog)
                                                     {
                                                         var dialog = new CustomUploadDialog(message);
                                                         dialog.Owner = Application.Current.MainWindow;
                                                         dialog.Show();
                                                     }
                                                 }
                                                 else if (cashLedgerItemsCountTo == 1)
                                                 {
                                                     ProgressChangedEvent(Resources.SuccessfullUploadedOne);
                                                     if (Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.ShowUploadDialog)
                                                     {
                                                         var dialog = new CustomUploadDialog(Resources.SuccessfullUploadedOne);
                                                         dialog.Owner = Application.Current.MainWindow;
                                                         dialog.Show();
                                                     }
                                                 }
                                                 else
                                                 {
                                                     ProgressChangedEvent(Resources.CantUpload);
                                                     // Only this failure path uses the message dialog
                                                     // with its option to stop showing the dialog.
                                                     ShowUploadDialog(Resources.CantUpload);
                                                 }
                                             },
                        CanExecuteHandler = _ =>
                                                    {
                                                        // Each CanExecute query refreshes Uploadable as a
                                                        // side effect, so bindings on Uploadable and
                                                        // NotUploadable follow the command state.
                                                        Uploadable = model.CanUpload();
                                                        return Uploadable;
                                                    }}
                ;
        }

        /// <summary>
        /// Does nothing once the setting is off. Otherwise the setting is switched off and saved
        /// only when OK is pressed and DoNotShowAgain is explicitly true.
        /// </summary>
        static private void ShowUploadDialog(string message)
        {
            if (Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.ShowUploadDialog)
            {
                MessageDialogResult result = MessageDialog.ShowInfo(Application.Current.MainWindow, "Upload", message, true);
                if (result.MessageBoxResult == MessageBoxResult.OK)
                {
                    if (result.DoNotShowAgain == true)
                    {
                        Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.ShowUploadDialog = false;
                        Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Save();
                    }
                }
            }
        }
        #endregion Upload Command

        #region Update GrossAccount Command
        public ICommand UpdateGrossAccount
        {
            get
            {
                return updateGrossAccount = updateGrossAccount ?? CreateUpdateGrossAccount();
            }

            set
            {
                updateGrossAccount = value;
            }
        }

        /// <summary>
        /// Enabled only while there are items. It writes model.GrossAccount into every item of type
        /// Gross, including 0 after the field has been cleared.
        /// </summary>
        private ICommand CreateUpdateGrossAccount()
        {
            return new GenericCommand(this)
                       {
                           CanExecuteHandler = _=> Items.Count > 0,
                           ExecuteHandler = _ =>
                                  {
                                      try
                                      {                                          
                                      // Cast requires every item to implement ICashLedgerItem, and
                                      // ToList is needed for ForEach. Any exception during the
                                      // pass is caught and dropped, so items already changed keep
                                      // the new number.
                                      Items.Cast<ICashLedgerItem>().Where(item => item.Type == CashLedgerItemType.Gross).ToList().ForEach(
                                          (ICashLedgerItem grossItem)  => grossItem.AccountNo = model.GrossAccount);
                                      }
                                      catch (Exception)
                                      {
                                      }
                                  },
                                  HostPropertyThatChangesCanExecute = "Items.Add"
                       };
        }

        #endregion Update GrossAccount Command

        #region Update FeeAccount Command
        public ICommand UpdateFeeAccount
        {
            get
            {
                return updateFeeAccount = updateFeeAccount ?? CreateUpdateFeeAccount();
            }

            set
            {
                updateFeeAccount = value;
            }
        }

        /// <summary>
        /// Same pattern as the gross command, but it targets items of type Fee and writes
        /// model.FeeAccount.
        /// </summary>
        private ICommand CreateUpdateFeeAccount()
        {
            return new GenericCommand(this)
                       {
                           CanExecuteHandler = _ => Items.Count > 0,
                           ExecuteHandler = _ =>
                                  {
                                      try
                                      {
                                      Items.Cast<ICashLedgerItem>().Where(item => item.Type == CashLedgerItemType.Fee).ToList().ForEach(
                                          (ICashLedgerItem feeItem) => feeItem.AccountNo = model.FeeAccount);
                                      }
                                      catch (Exception)
                                      {
                                      }
                                  },
                                  HostPropertyThatChangesCanExecute = "Items.Add"
                       };
        }
        #endregion Update FeeAccount Command

        #region OpenRightsManagement
        public ICommand OpenRightsManagement
        {
            get
            {
                // Hands the RightsManagement setting to Process.Start, so it opens whatever the
                // setting names, such as a program or a document.
                return openRightsManagement = openRightsManagement ?? new GenericCommand(this) { ExecuteHandler = _ =>
                                                                             {
                                                                                 System.Diagnostics.Process.Start(Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.RightsManagement);
                                                                             } };
            }


            set
            {
                openRightsManagement = value;
            }
        }

        #endregion OpenRightsManagement

        #region IDisposable Members

        /// <summary>
        /// Releases the model that this view model owns, including one handed to the constructor.
        /// </summary>
        public void Dispose()
        {
            if (model != null)
            {
                model.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Lets callers pass the view model where a CashLedgerModel is expected. A null view model
        /// throws NullReferenceException here.
        /// </summary>
        public static implicit operator CashLedgerModel(CashLedgerViewModel that)
        {
            return that.model;
        }
    }
}
