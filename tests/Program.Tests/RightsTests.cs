using System;
using System.ComponentModel;
using System.Reflection;
using Torderel.Unternehmen.PaymentProvider;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Checks the rights of a CashLedgerModel as its rights worker would: Mono refuses the worker's
    /// SetApartmentState, so CheckRightsInternal is called directly, then the finished event raised.
    /// Each check runs in its own AppDomain: under Mono the SOAP client takes over the app settings.
    /// </summary>
    public class RightsRun : MarshalByRefObject
    {
        public string Check(int consultant, int client)
        {
            var ledger = Ledger.Model(consultant, client);
            var rights = ledger.DuoRightsManager;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(RightsModel).GetField("consultant", flags).SetValue(rights, consultant);
            typeof(RightsModel).GetField("client", flags).SetValue(rights, client);
            var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            var currentRightsNotified = false;
            ledger.PropertyChanged += (sender, e) => currentRightsNotified |= e.PropertyName == "CurrentRights";

            var result = typeof(RightsModel).GetMethod("CheckRightsInternal", flags).Invoke(rights, new object[] { worker });
            var finished = (EventHandler<RunWorkerCompletedEventArgs>)typeof(RightsModel).GetField("CheckRightsAsyncFinished", flags).GetValue(rights);
            finished(worker, new RunWorkerCompletedEventArgs(result, null, false));

            return string.Join(" ", result, rights.IsChecked, ledger.AccessGrantedEPaymentTransfer, ledger.AccessGrantedCashLedger,
                ledger.AccessGrantedDocumentManagement, ledger.AccessGranted, currentRightsNotified);
        }
    }

    /// <summary>The rights of a consultant and client from the web-service stand-in's data.</summary>
    public class RightsTests
    {
        [Theory]
        [InlineData(1001, 1, "True True True True True True True")]
        [InlineData(1001, 2, "False True True False False False False")]
        [InlineData(2002, 7, "False True False True True False False")]
        [InlineData(3003, 9, "False False False False False False False")]
        [InlineData(0, 1, "False False False False False False False")]
        public void Rights_AreAllThreeAtomRights_UncheckedOnAFaultOrWithoutNumbers(int consultant, int client, string expected)
        {
            Assert.NotNull(StandIn.Server);
            var domain = AppDomain.CreateDomain("rights-" + Guid.NewGuid(), null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var run = (RightsRun)domain.CreateInstanceAndUnwrap(typeof(RightsRun).Assembly.FullName, typeof(RightsRun).FullName);
                Assert.Equal(expected, run.Check(consultant, client));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
