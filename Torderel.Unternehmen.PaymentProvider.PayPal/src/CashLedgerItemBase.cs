/*
 * Base for one cash ledger entry derived from a payment transaction: it relays the source's
 * property changes and produces the invoice number, booking text, information text and two cost
 * category ids. Each of these texts returns a stored value when one was set and is non-empty.
 * Otherwise it is computed on every read by a creator built in the constructor from a default
 * method and a strategy name taken from the settings. The default methods read the source's
 * invoice data when present, fall back to transaction id, name, email or type, and then strip or
 * replace characters outside fixed allowed sets.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal
{
    using Torderel.Unternehmen.PaymentProvider.Common;
    using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    public abstract partial class CashLedgerItemBase : NotifyPropertyChangedBase, ICashLedgerItem
    {
        /// <summary>
        /// Built once in the constructor and called with the Source whenever the matching property
        /// has no stored value.
        /// </summary>
        protected TextCreatorStrategy InformationTextCreator;
        protected TextCreatorStrategy InvoiceIdCreator;
        protected TextCreatorStrategy BookingTextCreator;
        protected TextCreatorStrategy CostIdCreator;
        protected TextCreatorStrategy CostId2Creator;

        private int accountNo;
        private int buCode;
        private double costAmount;
        private string costCategoryId;
        private string costCategoryId2;
        private string invoiceId;
        private double discountAmount;
        private double tax;
        private string bookingText;
        private string information;

        public abstract CashLedgerItemType Type { get; }

        protected abstract string CashLedgerItemTypeName();

        public abstract double Amount { get; set; }

        public abstract string CurrencyCode { get; set; }

        #region getrequest
        /// <summary>
        /// The strategy getters are virtual and are called here, so overrides in derived classes
        /// run before the derived constructor body and must not rely on state it sets; the default
        /// methods are only called later, when a text is read.
        /// </summary>
        public CashLedgerItemBase(ITransaction source)
        {
            this.Source = source;

            // Only the listed source properties are relayed; other changes on the source raise
            // nothing on this item.
            this.Source.PropertyChanged +=
                (sender, e) =>
                    {
                        switch (e.PropertyName)
                        {
                            // Invoice data feeds the derived texts, so all three are announced
                            // again and bindings reread them.
                            case "InvoiceInformation":
                                {
                                    this.NotifyPropertyChangedEvent("BookingText");
                                    this.NotifyPropertyChangedEvent("Information");
                                    this.NotifyPropertyChangedEvent("InvoiceId");
                                    break;
                                }

                            case "Amount":
                            case "CurrencyCode":
                            case "Date":
                                {
                                    this.NotifyPropertyChangedEvent(e.PropertyName);
                                    break;
                                }
                        }
                    };

            InformationTextCreator = BuildTextCreator(_ => this.DefaultInformation(), GetInformationStrategy());
            InvoiceIdCreator = BuildTextCreator(_ => this.DefaultInvoiceId(), GetInvoiceIdStrategy());
            BookingTextCreator = BuildTextCreator(_ => this.DefaultText(), GetBookingTextStrategy());
            // The cost ids have an empty default, unlike the other texts.
            CostIdCreator = BuildTextCreator(_ => string.Empty, this.GetCost1Strategy());
            CostId2Creator = BuildTextCreator(_ => string.Empty, this.GetCost2Strategy());
        }

        #endregion
        protected ITransaction Source
        {
            get;
            private set;
        }

        #region getrequest
        public DateTime Date
        {
            get
            {
                return Source.Timestamp;
            }

            set
            {
                NotifyPropertyChangedEvent("Date");
            }
        }

        public int AccountNo
        {
            get
            {
                return this.accountNo;
            }
            set
            {
                this.accountNo = value;
                NotifyPropertyChangedEvent("AccountNo");
            }
        }

        public int BuCode
        {
            get
            {
                return this.buCode;
            }
            set
            {
                this.buCode = value;
                NotifyPropertyChangedEvent("BuCode");
            }
        }

        public virtual double CostAmount
        {
            get
            {
                return this.costAmount;
            }
            set
            {
                this.costAmount = value;
                NotifyPropertyChangedEvent("CostAmount");
            }
        }

        public string CostCategoryId
        {
            get
            {
                // A null or empty stored value, including one set on purpose, falls back to the
                // creator; the same rule holds for the other text properties below.
                if (String.IsNullOrEmpty(this.costCategoryId))
                {
                    return CostIdCreator(this.Source);
                }

                return this.costCategoryId;
            }
            set
            {
                this.costCategoryId = value;
                NotifyPropertyChangedEvent("CostCategoryId");
            }
        }

        protected virtual string GetCost1Strategy()
        {
            return Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Cost1Strategy;
        }

        public string CostCategoryId2
        {
            get
            {
                if (String.IsNullOrEmpty(this.costCategoryId2))
                {
                    return CostId2Creator(Source);
                }

                return this.costCategoryId2;
            }

            set
            {
                this.costCategoryId2 = value;
                NotifyPropertyChangedEvent("CostCategoryId2");
            }
        }

        protected virtual string GetCost2Strategy()
        {
            return Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Cost2Strategy;
        }

        public string InvoiceId
        {
            get
            {
                if (String.IsNullOrEmpty(this.invoiceId))
                {
                    return InvoiceIdCreator(Source);
                }

                return this.invoiceId;
            }

            set
            {
                this.invoiceId = value;
                NotifyPropertyChangedEvent("InvoiceId");
            }
        }

        protected virtual string DefaultInvoiceId()
        {
            var result = string.Empty;

            // Missing invoice data and an empty receipt id both lead to the transaction id.
            if (Source.InvoiceInformation != null && !String.IsNullOrEmpty(Source.InvoiceInformation.ReceiptID))
            {
                result = Source.InvoiceInformation.ReceiptID;
            }
            else
            {
                result = Source.TransactionId;
            }

            // The value is cut to its first 12 characters before cleaning, so the cleaned result
            // can be shorter than 12: a 17-character id such as 1AB23456CD789012X becomes
            // 1AB23456CD78.
            if (result.Length > 12)
            {
                result = string.Format("{0}", result.Substring(0, 12));
            }

            // The general replacement runs first and turns disallowed characters into '?', which
            // the invoice filter then removes; for example 'R-12/3 ä' ends as 'R-12/3'.
            return ReplaceInvalidInvoiceIdCharacters(ReplaceInvalidCharacters(result));
        }

        protected virtual string GetInvoiceIdStrategy()
        {
            return Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.InvoiceIdStrategy;
        }

        public double DiscountAmount
        {
            get
            {
                return this.discountAmount;
            }
            set
            {
                this.discountAmount = value;
                NotifyPropertyChangedEvent("DiscountAmount");
            }
        }

        public double Tax
        {
            get
            {
                return this.tax;
            }
            set
            {
                this.tax = value;
                NotifyPropertyChangedEvent("Tax");
            }
        }

        public string BookingText
        {
            get
            {
                if (String.IsNullOrEmpty(this.bookingText))
                {
                    return BookingTextCreator(Source);
                }

                return this.bookingText;
            }
            set
            {
                this.bookingText = value;
                NotifyPropertyChangedEvent("BookingText");
            }
        }

        /// <summary>
        /// Uses the source email, or the transaction type when the email is empty; the result only
        /// has disallowed characters replaced with '?' and is not shortened.
        /// </summary>
        protected virtual string DefaultText()
        {
            var result = string.Empty;

            if (!String.IsNullOrEmpty(Source.Email))
            {
                result = Source.Email;
            }
            else
            {
                result = Source.Type;
            }

            return ReplaceInvalidCharacters(result);
        }

        protected virtual string GetBookingTextStrategy()
        {
            return Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.BookingTextStrategy;
        }

        public string Information
        {
            get
            {
                if (String.IsNullOrEmpty(this.information))
                {
                    return InformationTextCreator(Source);
                }

                return this.information;
            }
            set
            {
                this.information = value;
                NotifyPropertyChangedEvent("Information");
            }
        }

        /// <summary>
        /// Without invoice data the text is the InfoTemplate setting filled with six values in
        /// order: item type name, name or '-', email or '-', state, timestamp and transaction id.
        /// With invoice data it is built piece by piece. For example, name Shop, street Main 1,
        /// postal code 10115, city Berlin, country Germany, type name X, state Completed and
        /// transaction id T1 at 14:03:09 give 'Shop, Main 1, 10115 Berlin | XCompleted'T1' um
        /// 14:03:09'.
        /// </summary>
        protected virtual string DefaultInformation()
        {
            var result = new StringBuilder();

            if (Source.InvoiceInformation == null)
            {
                result.Append(string.Format(Settings.Default.InfoTemplate,
                                  this.CashLedgerItemTypeName(),
                                  string.IsNullOrEmpty(Source.Name) ? "-" : Source.Name,
                                  string.IsNullOrEmpty(Source.Email) ? "-" : Source.Email,
                                  Source.State,
                                  Source.Timestamp,
                                  Source.TransactionId));
            }
            else
            {
                // The name falls back from the invoice name to the source name and then to the
                // email, which is appended even when it is empty.
                if (!String.IsNullOrEmpty(Source.InvoiceInformation.Name))
                {
                    result.Append(Source.InvoiceInformation.Name);
                }
                else
                {
                    if (!String.IsNullOrEmpty(Source.Name))
                    {
                        result.Append(Source.Name);
                    }
                    else
                    {
                        result.Append(Source.Email);
                    }
                }

                if (!String.IsNullOrEmpty(Source.InvoiceInformation.Street))
                {
                    result.Append(string.Format(", {0}", Source.InvoiceInformation.Street));
                }

                if (!String.IsNullOrEmpty(Source.InvoiceInformation.AdditionalStreetInfo))
                {
                    result.Append(string.Format(", {0}", Source.InvoiceInformation.AdditionalStreetInfo));
                }

                // Postal code, country and city are written only when a city is present. A country
                // is shown in parentheses unless it equals germany in any letter case, so Austria
                // with 1010 Wien gives ', (Austria) 1010 Wien'.
                if (!String.IsNullOrEmpty(Source.InvoiceInformation.CityName))
                {
                    result.Append(",");
                    if (!String.IsNullOrEmpty(Source.InvoiceInformation.CountryName) && !Source.InvoiceInformation.CountryName.Equals("germany", StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.Append(string.Format(" ({0})", Source.InvoiceInformation.CountryName));
                    }

                    if (!String.IsNullOrEmpty(Source.InvoiceInformation.PostalCode))
                    {
                        result.Append(string.Format(" {0}", Source.InvoiceInformation.PostalCode));
                    }

                    result.Append(string.Format(" {0}", Source.InvoiceInformation.CityName));
                }

                // Type name and state are joined without a separator, followed by the receipt id
                // in single quotes or, if that is empty, the transaction id.
                result.Append(string.Format(" | {0}{1}", this.CashLedgerItemTypeName(), Source.State));
                
                if (!String.IsNullOrEmpty(Source.InvoiceInformation.ReceiptID))
                {
                    result.Append(string.Format("'{0}'", Source.InvoiceInformation.ReceiptID));
                }
                else
                {
                    result.Append(string.Format("'{0}'", Source.TransactionId));
                }

                // Only the time of day is written here, not the date.
                result.Append(string.Format(" um {0:HH:mm:ss}", Source.Timestamp));
            }

            return ReplaceInvalidCharacters(result.ToString());
        }

        protected virtual string GetInformationStrategy()
        {
            return Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.InformationStrategy;
        }

        private static IDictionary<string, ITextCreatorStrategy> strategies = new Dictionary<string, ITextCreatorStrategy>();

        /// <summary>
        /// Two items count as the same entry when their sources share a transaction id, whatever
        /// their item type; any object that is not a CashLedgerItemBase gives false.
        /// </summary>
        public bool FunctionalEquals(Object obj)
        {
            var other = obj as CashLedgerItemBase;

            return other != null && this.Source.TransactionId == other.Source.TransactionId;
        }

        /// <summary>
        /// Every character outside the allowed set becomes '?'. The set holds ASCII letters and
        /// digits, the listed punctuation, space, tab and line breaks, and the Latin-1 Supplement
        /// and CJK Unified Ideographs blocks. Null or empty input is returned as is.
        /// </summary>
        private string ReplaceInvalidCharacters(string stringToCheck)
        {
            // http://www.freeformatter.com/java-regex-tester.html#ad-output
            const string RegEx = @"[^a-zA-Z0-9§@€\t\r\n\#\|\`\´\'\^\°\%\&\""\*\~\:\;\.\-\/+=_ \?\$\!\{\}\[\]\,\(\)\<\>\p{IsLatin-1Supplement}\p{IsCJKUnifiedIdeographs}\\]";

            if (String.IsNullOrEmpty(stringToCheck))
            {
                return stringToCheck;
            }

            return Regex.Replace(stringToCheck, RegEx, "?");
        }

        /// <summary>
        /// Stricter than the general filter: only ASCII letters, digits and $ % &amp; - + * /
        /// survive, and everything else is removed without replacement, so the result can be empty.
        /// </summary>
        private string ReplaceInvalidInvoiceIdCharacters(string stringToCheck)
        {
            // http://www.freeformatter.com/java-regex-tester.html#ad-output
            const string RegEx = @"[^a-zA-Z0-9\$\%\&\-+\*\/]";

            if (String.IsNullOrEmpty(stringToCheck))
            {
                return stringToCheck;
            }

            return Regex.Replace(stringToCheck, RegEx, string.Empty);
        }
        #endregion
    }
}
