/*
 * Holds one account's date-range choice for a transaction refresh and turns it into a concrete
 * start and end time. The user picks either a relative range from a fixed list or two calendar
 * dates. Switching mode, editing a date or changing the range marks the view model Dirty, and date
 * edits re-run ValidateDateRange, which publishes per-field validity flags for the view. The
 * refresh command comes from CreateTransactionsRefreshCommand; it is enabled only while Dirty and
 * a usable range exist, sends the range to the account model and then clears Dirty. An optional
 * Expire date disables refreshing once it has passed and caps DefaultDay.
 */
using System.Collections.Generic;
using System.Windows;
using System;
using Torderel.Unternehmen.PaymentProvider.Common.Wpf;
using Torderel.Unternehmen.PaymentProvider.PayPal.Wpf.Properties;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    internal class AccountViewModel : AccountViewModelBase
    {

        #region Fields

        /// <summary>
        /// True selects the two fixed dates and false a relative range; UseRelativeDate and
        /// UseDeterminedDate are two views of this one flag.
        /// </summary>
        private bool useDeterminedDate;
        /// <summary>
        /// The relative range chosen through TimeRange; TimeRangeType.none means nothing was picked
        /// yet and keeps the refresh command disabled.
        /// </summary>
        private TimeRangeType timeRange;
        private DateTime? dateFrom;
        private DateTime? dateTo;

        #endregion Fields


        #region ViewModel
        /// <summary>
        /// Same object the base class receives, kept with its concrete type so LoadDetails can
        /// reach its members.
        /// </summary>
        protected AccountModel PayPalAccountModel { get; set; }

        public AccountViewModel(AccountModel model)
            : base(model)
        {
            this.PayPalAccountModel = model;
        }

        #region datetor properties

        /// <summary>
        /// Both start true so a fresh view shows no error before any date is entered.
        /// </summary>
        private bool isDateFromValid = true;
        private bool isDateToValid = true;

        /// <summary>
        /// Re-validates the current dates because the mode decides whether they are checked at all,
        /// then notifies both mode properties since they mirror each other; any mode switch counts
        /// as an unsaved change.
        /// </summary>
        private void UsingOfDateChange()
        {
            ValidateDateRange(DateFrom, DateTo);
            NotifyPropertyChangedEvent("UseRelativeDate");
            NotifyPropertyChangedEvent("UseDeterminedDate");
            Dirty = true;
        }

        public bool UseRelativeDate
        {
            get
            {
                return !useDeterminedDate;
            }
            set
            {
                useDeterminedDate = !value;
                UsingOfDateChange();
            }
        }

        public bool UseDeterminedDate
        {
            get
            {
                return useDeterminedDate;
            }
            set
            {
                useDeterminedDate = value;
                UsingOfDateChange();
            }
        }

        /// <summary>
        /// Exposes the enum as an int for binding; setting it always switches to relative mode,
        /// which itself marks the view model Dirty.
        /// </summary>
        public int TimeRange
        {
            get
            {
                return (int)timeRange;
            }

            set
            {
                timeRange = (TimeRangeType)value;
                UseRelativeDate = true;
                if (UseRelativeDate)
                    Dirty = true;
                NotifyPropertyChangedEvent();
            }
        }

        /// <summary>
        /// Built anew on every read, with the prompt entry first.
        /// </summary>
        public IList<string> TimeRangeList
        {
            get
            {
                return new List<string>() { Resources.TimeRangeChoose, Resources.TimeRangeToday, Resources.TimeRangeThisWeek, Resources.TimeRangeLastWeek, Resources.TimeRangeThisMonth, Resources.TimeRangeLastMonth, Resources.TimeRangeLast3Months };
            }
        }

        /// <summary>
        /// The earlier of today and Expire; with the default Expire of DateTime.MaxValue it is
        /// simply today.
        /// </summary>
        public DateTime DefaultDay
        {
            get
            {
               if (DateTime.Today < expire)
                   return DateTime.Today;

               return expire;
                
            }
        }

        public bool IsDateFromValid
        {
            get
            {
                return isDateFromValid;
            }
            private set
            {
                isDateFromValid = value;
                NotifyPropertyChangedEvent("IsDateFromValid");
            }
        }

        public DateTime? DateFrom
        {
            get
            {

                return dateFrom;
            }
            set
            {
                dateFrom = value;
                // The value is stored before validating, so an invalid range still keeps the
                // entered date; the early return only skips the mode switch, the Dirty update and
                // the DateFrom notification.
                if (!ValidateDateRange(value, DateTo))
                    return;

                if (DateFrom != null && DateTo != null)
                {
                    //When both filled automaticly change to UseDeterminedDate
                    UseDeterminedDate = true;
                }
                if (dateFrom.HasValue && UseDeterminedDate)
                {
                    // Only a date that differs from the model's saved date counts as a change, and
                    // |= keeps Dirty set if it already was.
                    Dirty |= !AccountModel.DateFrom.Equals(dateFrom.Value);
                }
                NotifyPropertyChangedEvent("DateFrom");
            }
        }

        /// <summary>
        /// Returns whether the pair forms a usable fixed range and sets both flags to match. In
        /// relative mode nothing is checked. In fixed mode both dates must be present and the end
        /// may not be before the start; the same day is allowed because Compare then returns 0.
        /// Example: a start on the 10th and an end on the 9th gives Compare -1, so both flags turn
        /// false even though each date alone is set.
        /// </summary>
        private bool ValidateDateRange(DateTime? from, DateTime? to)
        {
            if (UseDeterminedDate == false)
            {
                //There is nothing to validate in the relative date mode => everything ok
                IsDateFromValid = true;
                IsDateToValid = true;
                return true;
            }
           var valid=true;

            if (from == null)
            {
                IsDateFromValid = false;
                valid = false;
            }
            else
            {
                IsDateFromValid = true;
            }

            if (to == null)
            {
                IsDateToValid = false;
                valid = false;
            }
            else
            {
                IsDateToValid = true;
            }

            //on both a value
            if (to != null && from != null && DateTime.Compare((DateTime)to, (DateTime)from) < 0)
            {
                IsDateFromValid = false;
                IsDateToValid = false;
                valid = false;
            }

            if (valid)
            {
                IsDateFromValid = true;
                IsDateToValid = true;
            }

            return valid;
        }

        public bool IsDateToValid
        {
            get
            {
                return isDateToValid;
            }
            private set
            {
                isDateToValid = value;
                NotifyPropertyChangedEvent("IsDateToValid");
            }
        }

        public DateTime? DateTo
        {
            get
            {
                return dateTo;
            }
            set
            {
                // Mirrors DateFrom: stored first, then checked together with the current start
                // date.
                dateTo = value;
                if (!ValidateDateRange(DateFrom, value))
                    return;

                if (DateFrom != null && DateTo != null)
                {
                    //When both filled automaticly change to UseDeterminedDate
                    UseDeterminedDate = true;
                }
                if (dateTo.HasValue && UseDeterminedDate)
                {
                    Dirty |= !AccountModel.DateTo.Equals(dateTo.Value);
                }
                NotifyPropertyChangedEvent("DateTo");
            }
        }


        /// <summary>
        /// Reads and writes the account model directly; only switching details on marks a change,
        /// switching them off leaves Dirty as it is.
        /// </summary>
        public bool LoadDetails
        {
            get
            {
                return PayPalAccountModel.LoadDetails;
            }
            set
            {
                if (PayPalAccountModel.LoadDetails != value)
                {
                    if (value)
                        Dirty = true;
                    PayPalAccountModel.LoadDetails = value;
                }
            }
        }


        /// <summary>
        /// DateTime.MaxValue means no expiry, since the check DateTime.Today &gt; expire can then
        /// never be true.
        /// </summary>
        private DateTime expire = DateTime.MaxValue;
        public DateTime Expire
        {
            get
            {
                return expire;
            }
            set
            {
                expire = value;
            }
        }
        #endregion

        #endregion
        #region Methods

        /// <summary>
        /// Execute turns the current choice into an inclusive start and end time; CanExecute gates
        /// it on Dirty, expiry and a complete choice.
        /// </summary>
        protected override GenericCommand CreateTransactionsRefreshCommand()
        {
            return new GenericCommand(this)
            {
                ExecuteHandler = _ =>
                {
                    DateTime fromDate;
                    DateTime toDate;
                    if (UseDeterminedDate)
                    {
                        fromDate = DateFrom.Value;
                        // Fixed dates count as whole days: the end moves to 23:59:59 of DateTo, so
                        // choosing one day for both covers that full day.
                        toDate = DateTo.Value.AddDays(1).AddSeconds(-1);
                    }
                    else
                    {
                        switch (timeRange)
                        {
                            case TimeRangeType.thisWeek:
                                {
                                    // Steps back one day at a time until Monday; on a Thursday
                                    // that is three steps, on a Monday none.
                                    fromDate = DateTime.Today;


                                    while (fromDate.DayOfWeek != DayOfWeek.Monday)
                                    {
                                        fromDate = fromDate.AddDays(-1);
                                    }


                                    toDate = DateTime.Today.AddDays(1).AddSeconds(-1);
                                    break;
                                }
                            case TimeRangeType.lastWeek:
                                {
                                    // Walks back from yesterday to the most recent Sunday
                                    // (DayOfWeek 0), ends at its 23:59:59 and starts six days
                                    // earlier on that week's Monday. On a Sunday that is the Sunday
                                    // before, so the week ending today is never used.
                                    toDate = DateTime.Today.AddDays(-1);
                                    while (toDate.DayOfWeek > DayOfWeek.Sunday)
                                    {
                                        toDate = toDate.AddDays(-1);
                                    }

                                    toDate = toDate.AddDays(1).AddSeconds(-1);

                                    fromDate = toDate.Date.AddDays(-6);
                                    break;
                                }
                            case TimeRangeType.thisMonth:
                                {
                                    fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                                    toDate = DateTime.Today.AddDays(1).AddSeconds(-1);
                                    break;
                                }
                            case TimeRangeType.lastMonth:
                                {
                                    // Both month ranges end one second before the first of the
                                    // current month, so the current month is never included; last
                                    // month starts one month earlier, last three months three
                                    // months earlier.
                                    var firstDayOfMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                                    fromDate = firstDayOfMonth.AddMonths(-1);
                                    toDate = firstDayOfMonth.AddSeconds(-1);
                                    break;
                                }
                            case TimeRangeType.last3Months:
                                {
                                    var firstDayOfMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

                                    fromDate = firstDayOfMonth.AddMonths(-3);

                                    toDate = firstDayOfMonth.AddSeconds(-1);
                                    break;
                                }
                            default:
                                {
                                    // Any other range value falls back to today, from midnight to
                                    // 23:59:59.
                                    fromDate = DateTime.Today;
                                    toDate = DateTime.Today.AddDays(1).AddSeconds(-1);
                                    break;
                                }

                        }

                    }

                    // Dirty is cleared right after the request is handed to the model, which
                    // disables the command until the next edit.
                    AccountModel.TransactionsRefreshRequestAsync(fromDate, toDate);
                    this.Dirty = false;
                },
                CanExecuteHandler = _ =>
                {
                    // In order, an unchanged setup, a passed expiry date, relative mode with no
                    // range picked, and fixed mode with a missing or invalid date each disable the
                    // command.
                    if (!Dirty) return false;
                    if (DateTime.Today > expire)
                        return false;
                    if ((UseRelativeDate) && (timeRange == TimeRangeType.none))
                        return false;

                    if (UseDeterminedDate)
                    {
                        if (DateFrom == null || DateTo == null || !IsDateFromValid || !IsDateToValid)
                            return false;
                    }
                    return true;
                }
            };
        }

        /// <summary>
        /// Each call creates a new AccountView bound to this view model.
        /// </summary>
        protected override UIElement CreateView()
        {
            return new AccountView()
            {
                DataContext = this
            };
        }

        #endregion

    }
}
