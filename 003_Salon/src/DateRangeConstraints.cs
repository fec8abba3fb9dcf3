/*
 * Names the two spans, day or week, that a date range can be limited to.
 */
namespace Salon
{
    public enum DateRangeConstraints
    {
        Day,
        Week
    }
}
