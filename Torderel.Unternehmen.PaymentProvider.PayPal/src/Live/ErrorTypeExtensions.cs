/*
 * Converts a service error array into one PaymentProviderServiceException that keeps each error's
 * code and messages.
 */
using Torderel.Unternehmen.PaymentProvider.Common;
using System;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Live
{
  public static class ErrorTypeExtensions
  {
    public static Exception ToException(this ErrorType[] errors)
    {
      PaymentProviderServiceException result = new PaymentProviderServiceException();

      // Errors are added in array order; an empty array produces an exception with no errors.
      foreach (ErrorType error in errors)
      {
        result.AddError(new PaymentProviderError { ErrorCode = error.ErrorCode, ShortMessage = error.ShortMessage, LongMessage = error.LongMessage });
      }

      return result;
    }
  }
}
