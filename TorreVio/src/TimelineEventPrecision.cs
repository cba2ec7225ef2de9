/*
 * Timeline precisions in powers of ten, from a tenth of a second to a million seconds; Max is an
 * alias for MillionSeconds, value 7.
 */
namespace TorreVio {
    public enum TimelineEventPrecision {
        TenthSecond,
        OneSecond,
        TenSeconds,
        HundredSeconds,
        ThousandSeconds,
        TenThousandSeconds,
        HundredThousandSeconds,
        MillionSeconds,
        Max = MillionSeconds
    }
}
