/*
 * Converts a sandbox service error array into one PaymentProviderServiceException, as the live
 * variant does for the live service.
 */
using Torderel.Unternehmen.PaymentProvider.Common;
using System;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox
{
  public static class ErrorTypeExtensions
  {
    public static Exception ToException(this ErrorType[] errors)
    {
      PaymentProviderServiceException result = new PaymentProviderServiceException();

      foreach (ErrorType error in errors)
      {
        result.AddError(new PaymentProviderError { ErrorCode = error.ErrorCode, ShortMessage = error.ShortMessage, LongMessage = error.LongMessage });
      }

      return result;
    }
  }
}
