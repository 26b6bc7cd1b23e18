/*
 * Turns any exception into a numbered error category, a message and a German hint, then shows them
 * in an error dialog over the application's main window. HandleError first unwraps to the
 * innermost exception and classifies only that one. Connection failures come first, then payment
 * service exceptions, which are split by their first error entry, then everything else.
 * GetDescription supplies the hint text for service errors whose code and message mark rejected
 * API credentials.
 */
using System;
using Torderel.Unternehmen.PaymentProvider.Common;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    public class ErrorPolicy
    {
        public static void HandleError(string errorContext, Exception ex)
        {
            int type = -1;
            string message = string.Empty;
            string solution = string.Empty;

            // ex must not be null, since the loop reads it at once. Wrapper messages are dropped:
            // a WebException wrapped twice is still reported as type 1.
            while(ex.InnerException != null)
            {
                ex = ex.InnerException;
            }

            // Each `as` cast yields null on a type mismatch, so at most one branch below matches,
            // and the connection check wins.
            System.Net.WebException webEx = ex as System.Net.WebException;
            PaymentProviderServiceException paymentEx = ex as PaymentProviderServiceException;

            if (webEx != null)
            {
                type = 1;
                message = webEx.Message;
                solution = "Es konnte keine Internetverbindung zu PayPal aufgebaut werden. Es wurde kein Konto geöffnet. Prüfen Sie, ob generell Internetseiten geöffnet werden können.";
            }
            else if (paymentEx != null)
            {
                // A null first error means the exception carries no usable error entry, which
                // becomes type 3.
                PaymentProviderError error = paymentEx.FirstError();
                if (error != null)
                {
                    // This test must stay identical to the first test in GetDescription. The
                    // credential hint added below relies on that branch being taken. All
                    // comparisons ignore case.
                    if ("10008".Equals(error.ErrorCode, StringComparison.InvariantCultureIgnoreCase) ||
                        ("10002".Equals(error.ErrorCode, StringComparison.InvariantCultureIgnoreCase) && 
                        "Security header is not valid".Equals(error.LongMessage, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        type = 2;
                        message = string.Format("{0} - {1} - {2}", error.ErrorCode, error.ShortMessage, error.LongMessage);
                        // Because the condition above matched, GetDescription returns its
                        // credential text here, and the general prefix is placed in front of it.
                        solution = GetDescription(error);
                        solution = "Die Prüfung der API-Zugangsdaten hat einen Fehler zurückgegeben. " + solution;
                    }
                    else
                    {
                        // Type 5 covers every other service error code, with a generic retry hint
                        // instead of GetDescription.
                        type = 5;
                        message = string.Format("{0} - {1} - {2}", error.ErrorCode, error.ShortMessage, error.LongMessage);
                        solution = "Wiederholen Sie gegebenenfalls den Vorgang. Falls das Problem weiterbesteht, finden Sie weitere Informationen auf der Website von PayPal im Bereich Kundenservice.";
                    }
                }
                else
                {
                    type = 3;
                    message = "Unbekannter Payment Provider Fehler.";
                    solution = "Wiederholen Sie gegebenenfalls den Vorgang.";
                }
            }
            else
            {
                // Type 4 is the fallback for any other exception. The stack trace is shown in the
                // hint slot.
                type = 4;
                message = ex.Message;
                solution = ex.StackTrace;
            }

            // The category numbers 1 to 5 set above are passed to the dialog together with the
            // caller's context text.
            Torderel.Unternehmen.PaymentProvider.Common.Wpf.MessageDialog.ShowError(System.Windows.Application.Current.MainWindow, errorContext, type, message, solution);
        
        }

        /// <summary>
        /// Picks the hint text by error code plus short or long message, ignoring case. Any
        /// unmatched combination falls through to the generic retry advice.
        /// </summary>
        private static string GetDescription(PaymentProviderError error)
        {
            if ("10008".Equals(error.ErrorCode, StringComparison.InvariantCultureIgnoreCase) ||
                        ("10002".Equals(error.ErrorCode, StringComparison.InvariantCultureIgnoreCase) && 
                        "Security header is not valid".Equals(error.LongMessage, StringComparison.InvariantCultureIgnoreCase)))
            {
                return "Der Anmeldevorgang bei PayPal ist gescheitert. Es wurde kein Konto geöffnet. Prüfen Sie die PayPal-API Zugangsdaten (Unterschrift, API-User, API-Passwort)";
            }
            else if ("10002".Equals(error.ErrorCode, StringComparison.InvariantCultureIgnoreCase) &&
                     "Restricted account".Equals(error.ShortMessage, StringComparison.InvariantCultureIgnoreCase))
            {
                return "Das PayPal-Konto wurde noch nicht freigegeben oder es wurde gesperrt. Es wurde kein Konto geöffnet. Wenden Sie sich an den PayPal Kundenservice.";
            }

            return "Wiederholen Sie gegebenenfalls den Vorgang. Falls das Problem weiterbesteht, finden Sie weitere Informationen auf der Website von PayPal im Bereich Kundenservice.";
        }
    }
}
