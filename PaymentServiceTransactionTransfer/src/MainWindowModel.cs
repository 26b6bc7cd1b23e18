/*
 * Provides the main window's view model: it forwards changes from MainModel and turns progress
 * reports into State and ProgressPercentage. It also exposes commands that add provider accounts,
 * refresh cash ledger entries and open help, news, ledger and document web pages. Per-account
 * options are kept as string arrays in the provider-specific Settings.Accounts list. Before a
 * switch or restart, SaveSettingsToCurrentUsedAccount copies the global cash ledger settings into
 * the current entry. LoadCashLedgerSettingsForUsedPayPalAccount copies them back. Both methods
 * rely on the same slot layout, slots 3 to 18.
 */
namespace Torderel.Unternehmen.PaymentProvider
{
  using System;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Reflection;
  using System.Windows;
  using System.Windows.Input;
  using Torderel.Unternehmen.PaymentProvider.Common;
  using Torderel.Unternehmen.PaymentProvider.Common.Wpf;
  using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;

  /// <summary>
  /// Bound as the window's data context. Dispose releases the MainModel it creates, and
  /// PrepareCloseCommand calls Dispose.
  /// </summary>
  internal class MainWindowModel : NotifyPropertyChangedBase, IDisposable
  {
    #region Private Fields
    /// <summary>
    /// Starts negative so ProgessVisible reports Hidden until the first progress report arrives.
    /// int.MinValue also differs from any later value, including -1, so the first assignment always
    /// raises change notifications.
    /// </summary>
    private int progressPercentage = int.MinValue;
    private MainModel model;
    private CashLedgerViewModel cashLedger;
    private object selectedItem;
    private ObservableCollection<IWpfAccount> accountViews;
    private string state;
    #endregion

    #region Konstruktor
    public MainWindowModel()
    {
      this.model = new MainModel();
      // Every property name the model raises is raised again from this object. Bindings only react
      // where a property of the same name exists here.
      this.model.PropertyChanged += (sender, e) => this.NotifyPropertyChangedEvent(e.PropertyName);

      this.CashLedger = new CashLedgerViewModel(this.model.CashLedger);

      this.AccountViews = new ObservableCollection<IWpfAccount>();

      ProviderManager = new ProviderManagerViewModel();
      // On a first run with no stored account entries, an initial entry is created from the
      // current global settings.
      if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts == null || Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Count == 0)
      {
        SaveSettingsToCurrentUsedAccount();
      }
    }
    #endregion

    #region Properties

    public CashLedgerViewModel CashLedger
    {
      get
      {
        return this.cashLedger;
      }

      set
      {
        // Only the view model held here feeds OnProgressChangedEvent, which updates State and
        // ProgressPercentage; the one it replaces no longer does.
        if (this.cashLedger != null)
        {
          this.cashLedger.ProgressChanged -= this.OnProgressChangedEvent;
        }

        this.cashLedger = value;
        this.cashLedger.ProgressChanged += this.OnProgressChangedEvent;
        this.NotifyPropertyChangedEvent("CashLedger");
      }
    }

    public object SelectedItem
    {
      get { return this.selectedItem; }

      set
      {
        // Re-selecting the same item changes nothing, so the progress bar keeps its state.
        if (this.selectedItem != value)
        {
          this.selectedItem = value;
          // Any -1 hides the progress bar (see ProgessVisible) when the user selects a different
          // item.
          this.ProgressPercentage = -1;
        }
      }
    }

    public string Title { get; set; }

    public ObservableCollection<IWpfAccount> AccountViews
    {
      get { return this.accountViews; }
      set
      {
        this.accountViews = value;
        this.NotifyPropertyChangedEvent("AccountViews");
      }
    }

    protected ProviderManagerViewModel ProviderManager { get; set; }

    public string State
    {
      get { return this.state; }

      set
      {
        this.state = value;
        this.NotifyPropertyChangedEvent("State");
      }
    }

    /// <summary>
    /// Derived from ProgressPercentage and has no field of its own: -1 gives Hidden, while 0 or 37
    /// gives Visible.
    /// </summary>
    public Visibility ProgessVisible
    {
      get
      {
        if (this.ProgressPercentage < 0)
        {
          return Visibility.Hidden;
        }
        else
        {
          return Visibility.Visible;
        }
      }
    }

    public int ProgressPercentage
    {
      get
      {
        return this.progressPercentage;
      }

      set
      {
        if (this.progressPercentage != value)
        {
          this.progressPercentage = value;
          // ProgessVisible has no setter, so its change must be raised here. Without it the
          // visibility binding would never refresh.
          this.NotifyPropertyChangedEvent("ProgessVisible");
          this.NotifyPropertyChangedEvent("ProgressPercentage");
        }
      }
    }

    #endregion

    #region ICommand Properties

    public ICommand NewProviderCommand
    {
      get
      {
        if (this.newProviderCommand == null)
        {
          this.newProviderCommand = this.CreateNewProviderCommand();
        }

        return this.newProviderCommand;
      }

      set { this.newProviderCommand = value; }
    }

    private ICommand newProviderCommand;

    /// <summary>
    /// Runs in this order: let the user choose a provider, subscribe to its progress, open an
    /// account, reload the cash ledger settings of the current account entry, refresh the ledger,
    /// then add the account. The refresh runs even when OpenAccount returns null, in which case no
    /// account or view is added.
    /// </summary>
    private ICommand CreateNewProviderCommand()
    {
      return new GenericCommand(this)
      {
        ExecuteHandler = (param) =>
        {
          var provider = this.ProviderManager.ChooseProvider();
          provider.ProgressChanged += this.OnProgressChangedEvent;

          // The account in use keeps this session's ledger settings in its slots.
          SaveSettingsToCurrentUsedAccount();
          // Also update the CashLedger. 
          var newAccount = provider.OpenAccount();
          LoadCashLedgerSettingsForUsedPayPalAccount();
          // Executed before the new account is added to model.Accounts, so the refresh sees only
          // the accounts added earlier.
          this.RefreshCashLedgerCommand.Execute(null);
          if (newAccount != null)
          {
            this.model.Accounts.Add(newAccount);
            this.AccountViews.Add(provider.CreateAccountView(newAccount));
          }
        },

        CanExecuteHandler = (param) => this.AccountViews != null,
        HostPropertyThatChangesCanExecute = "PaymentProvider"
      };
    }


    /// <summary>
    /// Speichert die Einstellungen ins XML-File in AppData.
    /// </summary>
    private void SaveSettingsToCurrentUsedAccount()
    {
      // Slot layout: 0 is the label, 1 and 2 hold provider credentials, and 3 to 18 mirror the
      // global settings. LoadCashLedgerSettingsForUsedPayPalAccount reads the same indices, so
      // both methods must change together.
      var savedData = new string[20];
      // Without a stored list an empty one is created, so the first-use branch below adds entry 0.
      if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts == null)
        Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts = new System.Collections.Generic.List<string[]>();
      // With stored entries, the entry at CurrentUsedAccount is fetched and slots 3 to 18 are
      // overwritten. Slots 0 to 2 keep their stored values.
      if(Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Count != 0)
        savedData = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount];

      savedData[3] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Consutant.ToString();
      savedData[4] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Client.ToString();
      savedData[5] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerFindMode.ToString();
      savedData[6] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.GrossAccount.ToString();
      savedData[7] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.NetAccount.ToString();
      savedData[8] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.FeeAccount.ToString();
      savedData[9] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerName;
      savedData[10] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerNumber.ToString();
      savedData[11] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Cost1;
      savedData[12] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Cost2;
      savedData[13] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.BU.ToString();
      // Doubles are written with the invariant culture so that the loader's invariant double.Parse
      // reads them back. For example, 19.5 is stored as "19.5" and not as "19,5" under a German
      // culture.
      savedData[14] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Tax.ToString(System.Globalization.CultureInfo.InvariantCulture);
      savedData[15] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CostAmount.ToString(System.Globalization.CultureInfo.InvariantCulture);
      savedData[16] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.DiscountAmount.ToString(System.Globalization.CultureInfo.InvariantCulture);
      savedData[17] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.AccountingTextTemplate;
      savedData[18] = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.AccountingInfoTemplate;

      // Only on first use: the new array gets a fixed label and the provider name and signature,
      // is appended as entry 0 and becomes the current entry.
      if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Count == 0)
      {
        savedData[0] = "Standard-Konto";
        savedData[1] = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalName;
        savedData[2] = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalSignatur;

        Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Add(savedData);
        Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount = 0;
      }
        
      // Both settings stores are saved, because the account list and the global values live in
      // separate Settings classes.
      Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Save();
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Save();      
    }

    /// <summary>
    /// Behält für jeden PayPal Account die letzte Einstellungen und lädt diese wieder, sobald man zu einem Konto zurück wechselt.
    /// </summary>
    private void LoadCashLedgerSettingsForUsedPayPalAccount()
    {
      // With no entries, the global settings stay as they are.
      if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts == null || Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Count == 0)
      {
        return;
      }

      var currentAccountIndex = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount;
      // CurrentUsedAccount must be a valid index. Each numeric slot must parse, or int.Parse or
      // double.Parse throws, for example on a null or non-numeric string.
      var usedAccountOptions = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[currentAccountIndex];

      // Consultant, client, find mode, caption and number go through the ledger model, whose
      // setters restart the rights check and recompute the ledger target's readiness.
      this.model.CashLedger.Consultant = int.Parse(usedAccountOptions[3]);
      this.model.CashLedger.Client = int.Parse(usedAccountOptions[4]);
      this.model.CashLedger.FindMode = (AccountIdentType)int.Parse(usedAccountOptions[5]);
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.GrossAccount = int.Parse(usedAccountOptions[6]);
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.NetAccount = int.Parse(usedAccountOptions[7]);
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.FeeAccount = int.Parse(usedAccountOptions[8]);
      this.model.CashLedger.Caption = usedAccountOptions[9];
      this.model.CashLedger.Number = int.Parse(usedAccountOptions[10]);
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Cost1 = usedAccountOptions[11];
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Cost2 = usedAccountOptions[12];
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.BU = int.Parse(usedAccountOptions[13]);
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Tax = double.Parse(usedAccountOptions[14], System.Globalization.CultureInfo.InvariantCulture);
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CostAmount = double.Parse(usedAccountOptions[15], System.Globalization.CultureInfo.InvariantCulture);
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.DiscountAmount = double.Parse(usedAccountOptions[16], System.Globalization.CultureInfo.InvariantCulture);
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.AccountingTextTemplate = usedAccountOptions[17];
      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.AccountingInfoTemplate = usedAccountOptions[18];

      Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Save();
    }
    #endregion

    #region EventHandler
    private void OnProgressChangedEvent(object sender, System.ComponentModel.ProgressChangedEventArgs e)
    {
      // UserState must be non-null, because ToString is called on it unchecked.
      this.State = e.UserState.ToString();
      this.ProgressPercentage = e.ProgressPercentage;
    }
    #endregion

    #region ICommand Properties

    public ICommand RefreshCashLedgerCommand
    {
      get
      {
        if (this.refreshCashLedgerCommand == null)
        {
          this.refreshCashLedgerCommand = this.CreateRefreshCashLedgerCommand();
        }

        return this.refreshCashLedgerCommand;
      }

      set { this.refreshCashLedgerCommand = value; }
    }

    private ICommand refreshCashLedgerCommand;

    private ICommand CreateRefreshCashLedgerCommand()
    {
      return new GenericCommand(this)
      {
        ExecuteHandler = (param) => this.model.OnCollectCashLedgerItems(),
        CanExecuteHandler = (param) => this.model.Accounts != null && this.model.Accounts.Count > 0,
        HostPropertyThatChangesCanExecute = "AccountViews"
      };
    }

    public ICommand PrepareCloseCommand
    {
      get
      {
        if (this.prepareCloseCommand == null)
        {
          // Disposes the model before the window closes. Dispose has no guard, so calling it twice
          // calls model.Dispose twice.
          this.prepareCloseCommand = new GenericCommand { ExecuteHandler = (_) => this.Dispose() };
        }

        return this.prepareCloseCommand;
      }

      set { this.prepareCloseCommand = value; }
    }

    private ICommand prepareCloseCommand;


    public ICommand ShowHelpCommand
    {
      get
      {
        if (this.showHelpCommand == null)
        {
          // Each execution opens a new, non-modal InfoWindow. It binds to an anonymous object
          // carrying Caption and Url from the settings.
          this.showHelpCommand = new GenericCommand { ExecuteHandler = (_) => { new InfoWindow
          {
            DataContext = new
            {
                Caption = Properties.Settings.Default.HelpWindowName,
                Url = Properties.Settings.Default.InfoDbHelp
            }
          }.Show(); } };
        }

        return this.showHelpCommand;
      }

      set { this.showHelpCommand = value; }
    }

    private ICommand showHelpCommand;

    public ICommand ShwoNewsCommand
    {
      get
      {
        if (this.showNewsCommand == null)
        {
          // Process.Start hands the configured link to the shell, which opens it with the default
          // handler.
          this.showNewsCommand = new GenericCommand { ExecuteHandler = (_) => { Process.Start(Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.InfoLink); } };
        }
        return this.showNewsCommand;
      }
      set { this.showNewsCommand = value; }
    }

    private ICommand showNewsCommand;

    public ICommand ShowCashLegerCommand
    {
      get
      {
        if (this.showCashLegerCommand == null)
        {
          this.showCashLegerCommand = new GenericCommand
          {
            ExecuteHandler = (_) =>
            {
              var link = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerUrl;
              // Parameters are added only when both numbers are positive. With Consutant 1234 and
              // Client 56, the link gets
              // "&startBNR=1234&startMNR=56&GET_PARAMETER=ERECHNUNG=PROTOKOLL" appended. Otherwise
              // the bare URL is opened.
              if (Properties.Settings.Default.Consutant > 0 && Properties.Settings.Default.Client > 0)
              {
                link = link + "&startBNR=" + Properties.Settings.Default.Consutant + "&startMNR=" + Properties.Settings.Default.Client + "&GET_PARAMETER=ERECHNUNG=PROTOKOLL";
              }
              Process.Start(link);
            }
          };
        }
        return this.showCashLegerCommand;
      }
      set { this.showCashLegerCommand = value; }
    }

    private ICommand showCashLegerCommand;

    public ICommand ShowProtocolCommand
    {
      get
      {
        if (this.showProtocolCommand == null)
        {
          this.showProtocolCommand = new GenericCommand
          {
            ExecuteHandler = (_) =>
              {
                var link = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.DocumentManagementUrl;
                // Same rule as ShowCashLegerCommand, applied to the document management URL and
                // with the same suffix.
                if (Properties.Settings.Default.Consutant > 0 && Properties.Settings.Default.Client > 0)
                {
                  link = link + "&startBNR=" + Properties.Settings.Default.Consutant + "&startMNR=" + Properties.Settings.Default.Client + "&GET_PARAMETER=ERECHNUNG=PROTOKOLL";
                }
                Process.Start(link);
              }
          };
        }
        return this.showProtocolCommand;
      }
      set { this.showProtocolCommand = value; }
    }

    private ICommand showProtocolCommand;

    public ICommand ShowLoginScreenCommand
    {
      get
      {
        if (this.showLoginScreenCommand == null)
        {
          this.showLoginScreenCommand = new GenericCommand
          {
            ExecuteHandler = (_) =>
              {
                // Settings must be saved first. Kill ends this process at once, so Dispose and any
                // normal shutdown code do not run.
                SaveSettingsToCurrentUsedAccount();
                string locationExeFile = Assembly.GetExecutingAssembly().Location;
                // Starts a fresh instance of the same executable, and the current process is then
                // killed. This restarts the application.
                Process.Start(locationExeFile);

                Process.GetCurrentProcess().Kill();
              }
          };
        }
        return this.showLoginScreenCommand;
      }
      set { this.showLoginScreenCommand = value; }
    }

    private ICommand showLoginScreenCommand;


    #endregion

    /// <summary>
    /// Only the model is released. Command handlers and the event subscriptions made in the
    /// constructor are left in place.
    /// </summary>
    public void Dispose()
    {
      if (this.model != null)
      {
        this.model.Dispose();
      }
    }
  }
}
