/*
 * Preset time range choices, numbered from zero, where none means no selection.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    internal enum TimeRangeType
    {
        none = 0,
        today = 1,
        thisWeek = 2,
        lastWeek = 3,
        thisMonth = 4,
        lastMonth = 5,
        last3Months = 6,
    }
}
