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
    public static Exception ToException(this ErrorType[] that)
    {
      PaymentProviderServiceException result = new PaymentProviderServiceException();

      foreach (ErrorType activErrorType in that)
      {
        result.AddError(new PaymentProviderError { ErrorCode = activErrorType.ErrorCode, ShortMessage = activErrorType.ShortMessage, LongMessage = activErrorType.LongMessage });
      }

      return result;
    }
  }
}
