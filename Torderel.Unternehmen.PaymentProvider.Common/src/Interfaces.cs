/*
 * Contracts shared by the payment providers, their accounts, credentials and cash ledger entries,
 * and the enumerations of ledger entry kinds and of the ways a cash ledger is identified.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Torderel.Unternehmen.PaymentProvider.Common
{
/// <summary>
/// An account as the program sees it: it reports refreshes and converted transaction changes.
/// </summary>
public interface IAccount
{
    event NotifyCollectionChangedEventHandler TransactionsChanged;
    event EventHandler TransactionRefreshStarted;
    event EventHandler TransactionRefreshFinished;

    IEnumerable<ICashLedgerItem> ConvertTransactions();
}


/// <summary>
/// Login data of a payment service account.
/// </summary>
public interface ICredentials
{
    bool IsAppropriate();
}


/// <summary>
/// A payment service: creates credentials, opens accounts and turns transactions into ledger entries.
/// </summary>
public interface IPaymentProvider
{
    ICredentials CreateCredentials();

    IAccount OpenAccount(ICredentials credentials);

    IEnumerable<ICashLedgerItem> ConvertTransactions(IEnumerable<INotifyPropertyChanged> transactions);
}


/// <summary>
/// Reports progress messages; LastMessage keeps the text of the latest one.
/// </summary>
public interface INotifyProgressChanged
{
    event ProgressChangedEventHandler ProgressChanged;

    string LastMessage { get; }
}


public interface ITextCreatorStrategy
{
    string CreateText(object source);
}


/// <summary>
/// Creates a text from a source object, e.g. a booking text from a transaction.
/// </summary>
public delegate string TextCreatorStrategy(object source);


/// <summary>
/// One entry of the cash ledger.
/// </summary>
public interface ICashLedgerItem
{
    CashLedgerItemType Type { get; }
    DateTime Date { get; }
    double Amount { get; }
    string CurrencyCode { get; }
    int AccountNo { get; set; }
    int BuCode { get; }
    string CostCategoryId { get; set; }
    string CostCategoryId2 { get; set; }
    double DiscountAmount { get; }
    double Tax { get; }
    string InvoiceId { get; }
    string BookingText { get; }
    string Information { get; }

    bool FunctionalEquals(Object obj);
}


public enum CashLedgerItemType
{
    Gross,
    Fee
}


/// <summary>
/// How the target cash ledger is found: by its name or by its number.
/// </summary>
public enum AccountIdentType
{
    Name,
    Number
}
}
