/*
 * Chooses the PayPal provider model by the PayPalProvider app setting: File replays recorded
 * traffic, Sandbox talks to the test service, anything else to the live service.
 */
using System.Configuration;
using Torderel.Unternehmen.PaymentProvider.Common;
using Torderel.Unternehmen.PaymentProvider.PayPal.File;
using Torderel.Unternehmen.PaymentProvider.PayPal.Live;
using Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox;

namespace Torderel.Unternehmen.PaymentProvider.PayPal
{
  public static class ProviderModelFactory
  {
    public static ProviderBase CreateInstance()
    {
      switch (ConfigurationManager.AppSettings["PayPalProvider"])
      {
        case "File":
          return new FileBasedProviderModel();
        case "Sandbox":
          return new SandboxProviderModel();
        default:
          return new LiveProviderModel();
      }
    }
  }
}
