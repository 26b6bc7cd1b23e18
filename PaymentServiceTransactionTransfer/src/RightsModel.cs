/*
 * Determines, for one consultant and client number pair, whether three remote services may be
 * used, and exposes each answer as a boolean property that raises change notifications. Setting
 * Consultant or Client to a new value starts CheckRightsAsync. That method swaps in a fresh
 * background worker, which cancels the previous one, and runs CheckRightsInternal off the UI
 * thread. CheckRightsInternal resets every flag to false and queries the web service client once
 * per service, stopping as soon as its worker reports a pending cancellation. It finally derives
 * CurrentRights as the AND of the three. Subscribers hear CheckRightsAsyncFinished only for runs
 * that were not cancelled.
 */
namespace Torderel.Unternehmen.PaymentProvider
{
    using TORDEREL.BEDI;
    using BEDI.BWS;
    using global::Torderel.Unternehmen.PaymentProvider.Common;
    using System;
    using System.ComponentModel;
    using System.Threading;

    /// <summary>
    /// The <see cref="RightsModel"/> manages the user rights for different TORDEREL services.
    /// For example if the logged in client allowed to upload the payment transactions.
    /// </summary>
    class RightsModel : NotifyPropertyChangedBase
    {
        // Cached user rights
        private bool? cashLedgerRight = null;
        /// <summary>
        /// Like the cash ledger cache above, these start as null rather than false, so the first
        /// assignment through a setter always raises a notification, even when the value assigned
        /// is false.
        /// </summary>
        private bool? documentManagementRight = null;
        private bool? ePaymentTransfersRight = null;
        /// <summary>
        /// Result of the last check: true only when all three rights were granted. It is a plain
        /// bool, so its setter notifies only on a real change of value.
        /// </summary>
        private bool currentRights = false;
        private bool isChecked = false;
        /// <summary>
        /// Created lazily by the BwWSClient getter and then reused for every check this instance
        /// runs, including overlapping ones.
        /// </summary>
        private IBwWSClient bwWSClient;

        // Background thread so that the UI doesn't hang
        // while checking the rights.
        private BackgroundWorker checkRightsBackgroundWorker;

        // Consultant number.
        private int consultant = 0;

        // Client number.
        private int client = 0;

        /// <summary>
        /// Raised when the asynchronous check of the rights has finished
        /// and was not cancelled.
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs> CheckRightsAsyncFinished;

        /// <summary>
        /// Returns whether the client currently logged in has
        /// the rights to access the cash ledger service of the
        /// TORDEREL duo.
        /// </summary>
        public bool CashLedgerRight
        {
            get
            {
                // A right that has not been answered yet, or was reset, reads as false here.
                return this.cashLedgerRight.GetValueOrDefault();
            }
            protected set
            {
                // Notifies on a changed value, or on any first assignment while the cache is still
                // null. For example, null to false notifies, false to false does not, and false to
                // true notifies.
                if (this.cashLedgerRight.GetValueOrDefault() != value || !this.cashLedgerRight.HasValue)
                {
                    this.cashLedgerRight = value;
                    this.NotifyPropertyChangedEvent("CashLedgerRight");
                }
            }
        }

        /// <summary>
        /// Returns whether the client currently logged in has
        /// the rights to access the document management service of the
        /// TORDEREL duo.
        /// </summary>
        public bool DocumentManagementRight
        {
            get
            {
                return this.documentManagementRight.GetValueOrDefault();
            }
            protected set
            {
                if (this.documentManagementRight.GetValueOrDefault() != value || !this.documentManagementRight.HasValue)
                {
                    this.documentManagementRight = value;
                    this.NotifyPropertyChangedEvent("DocumentManagementRight");
                }
            }
        }

        /// <summary>
        /// Returns whether the client currently logged in has
        /// the rights to access the ePaymentTransfers service of the
        /// TORDEREL duo.
        /// </summary>
        public bool EPaymentTransfersRight
        {
            get
            {
                return this.ePaymentTransfersRight.GetValueOrDefault();
            }
            protected set
            {
                if (this.ePaymentTransfersRight.GetValueOrDefault() != value || !this.ePaymentTransfersRight.HasValue)
                {
                    this.ePaymentTransfersRight = value;
                    this.NotifyPropertyChangedEvent("EPaymentTransfersRight");
                }
            }
        }

        /// <summary>
        /// Returns whether the client currently has access to the cash ledger service
        /// and the document management service and the ePaymentTransfers service, too.
        /// </summary>
        public bool CurrentRights
        {
            get
            {
                return this.currentRights;
            }
            protected set
            {
                // Compared against the plain field, so the repeated resets to false at the start
                // of each check raise no notification while the value is already false.
                if (this.currentRights != value)
                {
                    this.currentRights = value;
                    this.NotifyPropertyChangedEvent("CurrentRights");
                }
            }
        }

        /// <summary>
        /// Returns whether the permission was already checked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            protected set
            {
                // Unlike the rights setters, this notifies on every assignment, including the
                // reset to false at the start of each check.
                this.isChecked = value;
                this.NotifyPropertyChangedEvent("IsChecked");
            }
        }

        /// <summary>
        /// Gets or sets the web service client to check the permission.
        /// </summary>
        protected IBwWSClient BwWSClient
        {
            get
            {
                // Lazily creates the client on first access. A value assigned through the setter
                // is used instead until it is replaced or set back to null.
                if (this.bwWSClient == null)
                {
                    this.bwWSClient = new IBwWSClient();
                }
                return this.bwWSClient;
            }
            set
            {
                this.bwWSClient = value;
            }
        }

        /// <summary>
        /// Gets or sets a background worker to check the permissions asynchronous.
        /// </summary>
        protected BackgroundWorker CheckRightsBackgroundWorker
        {
            get
            {
                return this.checkRightsBackgroundWorker;
            }
            set
            {
                // Locks on this instance, the same monitor CheckRightsInternal holds while
                // resetting the flags and initialising the client.
                lock (this)
                {
                    // This only requests cancellation from the previous worker. That worker keeps
                    // running until it next tests CancellationPending between service queries, and
                    // its completion then raises no finished event.
                    if (this.checkRightsBackgroundWorker != null && this.checkRightsBackgroundWorker != value)
                    {
                        this.checkRightsBackgroundWorker.CancelAsync();
                    }
                    this.checkRightsBackgroundWorker = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the consultant number.
        /// </summary>
        public int Consultant
        {
            get
            {
                return this.consultant;
            }
            set
            {
                // Only a real change restarts the check. For example, setting Consultant to 42
                // twice starts a single check.
                if (this.consultant != value)
                {
                    this.consultant = value;
                    this.CheckRightsAsync();
                }
            }
        }

        /// <summary>
        /// Gets ot sets the client number.
        /// </summary>
        public int Client
        {
            get
            {
                return this.client;
            }
            set
            {
                // Same rule as Consultant. While the other number is still zero, the started check
                // returns false at once without contacting the service.
                if (this.client != value)
                {
                    this.client = value;
                    this.CheckRightsAsync();
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RightsModel"/> class.
        /// </summary>
        public RightsModel()
            : base()
        {
            this.isChecked = false;
            // With both numbers at zero, CheckRightsInternal returns false without contacting the
            // service until a setter supplies positive values.
            this.consultant = this.client = 0;
        }

        /// <summary>
        /// Checks the permission asynchronous.
        /// </summary>
        protected void CheckRightsAsync()
        {
            // A new worker for every check. Assigning it to the property below cancels the one
            // that was running before this one is started.
            var worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            this.CheckRightsBackgroundWorker = worker;

            // This is a sync call so it has to be in a STA Thread
            Thread.CurrentThread.SetApartmentState(ApartmentState.STA);

            // The closure captures this run's own worker, so CheckRightsInternal polls this run's
            // cancellation flag rather than whichever worker the property holds later. A run whose
            // cancellation is pending when it ends completes as cancelled.
            worker.DoWork += (doWorkSender, doWorkE) =>
            {
                this.CheckRightsInternal(worker);
                doWorkE.Cancel = worker.CancellationPending;
            };
            // The event is copied into a local before the null test, so a handler removed in
            // between cannot lead to a call on null. Cancelled runs are dropped without raising
            // it.
            worker.RunWorkerCompleted += (runWorkerCompletedSender, runWorkerCompletedE) =>
            {
                var bw = runWorkerCompletedSender as BackgroundWorker;
                EventHandler<RunWorkerCompletedEventArgs> checkRightsAsyncFinished = CheckRightsAsyncFinished;
                if (checkRightsAsyncFinished != null && !runWorkerCompletedE.Cancelled)
                {
                    checkRightsAsyncFinished(runWorkerCompletedSender, runWorkerCompletedE);
                }
                // Wakes every thread blocked in Monitor.Wait on this worker object, so such a
                // waiter need not run into its timeout.
                lock (bw)
                {
                    Monitor.PulseAll(bw);
                }
            };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Checks the permission synchronous.
        /// </summary>
        /// <param name="backgroundWorker">Background worker to check the permission (asynchronous).</param>
        /// <returns>True, if the permission could be checked, otherwise false.</returns>
        protected bool CheckRightsInternal(BackgroundWorker backgroundWorker)
        {
            // The numbers are copied into these locals once, so all three queries use the same
            // consultant and client even if the properties are changed while the worker runs.
            string berater;
            string mandant;
            lock (this)
            {
                // Every flag is reset before anything else. A run that fails, is cancelled or has
                // invalid numbers therefore never leaves rights granted for an earlier consultant
                // or client.
                this.CashLedgerRight = this.DocumentManagementRight = this.EPaymentTransfersRight = this.CurrentRights = this.IsChecked = false;

                // A zero or negative number leaves nothing to query. The result is false and
                // IsChecked stays false.
                if (this.consultant <= 0 || this.client <= 0)
                {
                    return this.CurrentRights;
                }

                berater = this.consultant.ToString();
                mandant = this.client.ToString();
            }

            // To check the permission we have to query the BediWSClient.
            // At first we initialize the client:
            try
            {
                // To check the payment data transfer permission
                // we have to query a special BEDI service id which refer
                // to the payment data transfer.
                lock (this)
                {
                    // Init runs under the lock, so two overlapping workers of this instance never
                    // initialise the shared client at the same time. The queries below run outside
                    // the lock.
                    this.BwWSClient.Init();
                }

                // Each query is skipped once cancellation is pending. Passing a null worker skips
                // every query and leaves all rights false. The order is payment transfers, then
                // cash ledger, then document management. An answer is stored under the lock only
                // while no cancellation is pending, so a run cancelled during its query never
                // writes over the flags a newer run has reset.
                if (backgroundWorker != null && !backgroundWorker.CancellationPending)
                {
                    bool right = this.GetRightInfo(berater, mandant, global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.AtomIdEZahlungsTransfer);
                    lock (this)
                    {
                        if (!backgroundWorker.CancellationPending)
                        {
                            this.EPaymentTransfersRight = right;
                        }
                    }
                }

                if (backgroundWorker != null && !backgroundWorker.CancellationPending)
                {
                    bool right = this.GetRightInfo(berater, mandant, global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.AtomIdKassenbuch);
                    lock (this)
                    {
                        if (!backgroundWorker.CancellationPending)
                        {
                            this.CashLedgerRight = right;
                        }
                    }
                }

                if (backgroundWorker != null && !backgroundWorker.CancellationPending)
                {
                    bool right = this.GetRightInfo(berater, mandant, global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.AtomIdBelegwesen);
                    lock (this)
                    {
                        if (!backgroundWorker.CancellationPending)
                        {
                            this.DocumentManagementRight = right;
                        }
                    }
                }

                // Set only when no cancellation was pending after the last query, so it means this
                // run answered all three rights.
                if (backgroundWorker != null && !backgroundWorker.CancellationPending)
                {
                    this.IsChecked = true;
                }
            }
            catch (Exception)
            {
                // An exception from Init or from any query keeps the rights already obtained in
                // this run, leaves the rest false, and marks the run unchecked.
                this.IsChecked = false;
            }
            finally
            {
                // Runs after success, cancellation or exception alike. For example, cash ledger
                // true, document management true and payment transfers unanswered give false,
                // because GetValueOrDefault reads an unanswered right as false.
                this.CurrentRights =
                    this.cashLedgerRight.GetValueOrDefault() &&
                    this.documentManagementRight.GetValueOrDefault() &&
                    this.ePaymentTransfersRight.GetValueOrDefault();
            }

            return this.CurrentRights;
        }

        /// <summary>
        /// Gets the permission for the specified consultant/client and TORDEREL Duo service from the BEDI WS client.
        /// </summary>
        /// <param name="berater">Consultant.</param>
        /// <param name="mandant">Client.</param>
        /// <param name="atomId">Id of the service to check the permission.</param>
        /// <returns>The permission for the specified consultant/client and TORDEREL Duo service</returns>
        private bool GetRightInfo(string berater, string mandant, Int32 atomId)
        {
            // Only an _atomRecht of exactly 1 counts as granted. Null, 0 or any other number
            // yields false.
            TORechteInfo rechteInfo = this.BwWSClient.rechteInfoAbfragen(berater, mandant, atomId);
            return rechteInfo._atomRecht.GetValueOrDefault() == 1;
        }

        /// <summary>
        /// Do a spinning lock on the checkRightsBackgroundWorker.
        /// If the worker is doing something spin until the worker
        /// is done.
        /// </summary>
        private void MonitorBackgroundWorker()
        {
            while (this.CheckRightsBackgroundWorker.IsBusy)
            {
                lock (this.CheckRightsBackgroundWorker)
                {
                    Monitor.Wait(this.CheckRightsBackgroundWorker, 100);
                }
            }
        }
    }
}
