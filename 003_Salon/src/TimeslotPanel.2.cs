/*
 * Positions and draws appointment-like children on a grid of day columns and time rows. Each child
 * carries attached StartTime and EndTime values; MeasureOverride and ArrangeOverride check them
 * against DateRange and TimeRange, then ArrangeOverride places each passing child with
 * RectFromTime. Children that fail the check are collapsed to a zero-size rectangle at the origin.
 * OnRender draws dashed divider lines behind the children, with optional column headings. Changing
 * TimeRange, DateRange or ShowGridLines re-runs measure, arrange and render.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Salon
{
    public class TimeslotPanel : Panel
    {
        /// <summary>
        /// The default DateTime.Now is read once, when the property is registered, so every child
        /// without its own value shares that same moment.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
            DependencyProperty.RegisterAttached("StartTime", typeof(DateTime), typeof(TimeslotPanel),
                new PropertyMetadata(DateTime.Now)
                );

        /// <summary>
        /// The converter on the accessors lets XAML attribute text be turned into a DateTime for
        /// this attached property.
        /// </summary>
        [TypeConverter(typeof(DateTimeConverter))]
        public static DateTime GetStartTime(DependencyObject d)
        {
            return (DateTime)d.GetValue(StartTimeProperty);
        }

        [TypeConverter(typeof(DateTimeConverter))]
        public static void SetStartTime(DependencyObject d, DateTime value)
        {
            d.SetValue(StartTimeProperty, value);
        }

        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.RegisterAttached("EndTime", typeof(DateTime), typeof(TimeslotPanel),
                new PropertyMetadata(DateTime.Now)
                );

        [TypeConverter(typeof(DateTimeConverter))]
        public static DateTime GetEndTime(DependencyObject d)
        {
            return (DateTime)d.GetValue(EndTimeProperty);
        }

        [TypeConverter(typeof(DateTimeConverter))]
        public static void SetEndTime(DependencyObject d, DateTime value)
        {
            d.SetValue(EndTimeProperty, value);
        }

        /// <summary>
        /// The AffectsMeasure, AffectsArrange and AffectsRender flags make assigning a new range
        /// re-lay-out the children and redraw the grid.
        /// </summary>
        public static readonly DependencyProperty TimeRangeProperty =
            DependencyProperty.Register("TimeRange", typeof(TimeRange), typeof(TimeslotPanel),
            new FrameworkPropertyMetadata(new TimeRange(),
                FrameworkPropertyMetadataOptions.AffectsMeasure | 
                FrameworkPropertyMetadataOptions.AffectsArrange |
                FrameworkPropertyMetadataOptions.AffectsRender));

        public TimeRange TimeRange
        {
            get { return (TimeRange)GetValue(TimeRangeProperty); }
            set { SetValue(TimeRangeProperty, value); }
        }

        public static readonly DependencyProperty DateRangeProperty =
            DependencyProperty.Register("DateRange", typeof(DateRange), typeof(TimeslotPanel),
            new FrameworkPropertyMetadata(new DateRange(),
                FrameworkPropertyMetadataOptions.AffectsMeasure |
                FrameworkPropertyMetadataOptions.AffectsArrange |
                FrameworkPropertyMetadataOptions.AffectsRender));

        public DateRange DateRange
        {
            get { return (DateRange)GetValue(DateRangeProperty); }
            set { SetValue(DateRangeProperty, value); }
        }

        /// <summary>
        /// When true, OnRender draws day columns with headings; when false, it draws only the hour
        /// rows and a right edge line.
        /// </summary>
        public static readonly DependencyProperty ShowGridLinesProperty =
            DependencyProperty.Register("ShowGridLines", typeof(bool), typeof(TimeslotPanel),
            new FrameworkPropertyMetadata(true,
                FrameworkPropertyMetadataOptions.AffectsMeasure |
                FrameworkPropertyMetadataOptions.AffectsArrange |
                FrameworkPropertyMetadataOptions.AffectsRender
                )
                );

        public bool ShowGridLines
        {
            get { return (bool)GetValue(ShowGridLinesProperty); }
            set { SetValue(ShowGridLinesProperty, value); }
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            if (ShowGridLines)
            {
                Pen normalPen;

                // Alpha 102 gives a translucent black; WPF scales dash lengths by pen thickness,
                // so the 7 and 4 pattern becomes 3.5 units drawn and 2 units skipped.
                normalPen = new Pen(new SolidColorBrush(Color.FromArgb(102, 0, 0, 0)), 0.5);
                normalPen.DashCap = PenLineCap.Flat;
                normalPen.DashStyle = new DashStyle(new double[] { 7, 4 }, 0);

                double oneWidth, oneHeight;

                // For example, 700 units wide over 7 days gives 100-unit columns, so the loop
                // draws dividers at x = 100 through 600.
                oneWidth = RenderSize.Width / DateRange.TotalDays;
                oneHeight = RenderSize.Height / TimeRange.TotalHours;

                for (int ix = 0; ix < DateRange.TotalDays; ++ix)
                {

                    // Index 0 is skipped so no line is drawn on the panel's left edge.
                    if (ix != 0)
                    {
                        dc.DrawLine(normalPen, new Point(oneWidth * ix, 0),
                        new Point(oneWidth * ix, RenderSize.Height));
                    }

                    // The heading sits 35 units into its column at y = -25, above the panel's own
                    // bounds.
                    dc.DrawText(new FormattedText(DateRange.FriendlyDateStringByDayOffset(ix),
                        System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface("Arial"), 12, Brushes.Black), new Point(oneWidth * ix + 35, -25));
                }

                for (int ix = 0; ix < TimeRange.TotalHours; ++ix)
                {
                    if (ix != 0)
                    {
                        dc.DrawLine(normalPen, new Point(0, ix * oneHeight),
                        new Point(RenderSize.Width, ix * oneHeight));
                    }
                }

                return;
            }

            // Without grid lines there are no column dividers or headings: only hour rows and a
            // closing line on the right edge.
            Pen pen;

            pen = new Pen(new SolidColorBrush(Color.FromArgb(102, 0, 0, 0)), 0.5);
            pen.DashCap = PenLineCap.Flat;
            pen.DashStyle = new DashStyle(new double[] { 7, 4 }, 0);

            double width = RenderSize.Width;
            double height = RenderSize.Height / TimeRange.TotalHours;

            dc.DrawLine(pen, new Point(width, 0), new Point(width, RenderSize.Height));

            for (int ix = 0; ix < TimeRange.TotalHours; ++ix)
            {
                if (ix != 0)
                {
                    dc.DrawLine(pen, new Point(0, ix * height),
                       new Point(RenderSize.Width, ix * height));
                }
            }
        }

        /// <summary>
        /// Children that pass both range checks are measured with infinite space so they report
        /// their natural size. The others are measured at zero.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size newSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

            foreach (UIElement e in Children)
            {
                // The attached values are always boxed DateTimes, so these nullables are never
                // null here; only IsValid decides placement.
                DateTime? startTime = e.GetValue(StartTimeProperty) as DateTime?;
                DateTime? endTime = e.GetValue(EndTimeProperty) as DateTime?;

                if (DateRange.IsValid(startTime, endTime)
                    && TimeRange.IsValid(startTime, endTime))
                {
                    e.Measure(newSize);
                }
                else
                {
                    e.Measure(new Size(0, 0));
                }
            }

            // An empty size means the panel asks for no space of its own; its extent comes from
            // what the parent arranges it into.
            return new Size();
        }

        /// <summary>
        /// This repeats the measure-pass check so that only children measured for display get a
        /// real slot.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {

            foreach (UIElement e in Children)
            {
                DateTime? startTime = e.GetValue(StartTimeProperty) as DateTime?;
                DateTime? endTime = e.GetValue(EndTimeProperty) as DateTime?;

                if (DateRange.IsValid(startTime, endTime)
                    && TimeRange.IsValid(startTime, endTime))
                {
                    e.Arrange(RectFromTime(finalSize, startTime.Value, endTime.Value));
                }
                else
                {
                    // A zero rectangle at the origin keeps the child in the tree but gives it no
                    // visible area.
                    e.Arrange(new Rect(0, 0, 0, 0));
                }
            }

            // The panel always claims the whole final size, which RectFromTime then divides into
            // columns and minutes.
            return finalSize;
        }

        /// <summary>
        /// Column width is the width divided by the day count, and row scale is height per minute.
        /// For example, 700×600 with 7 days and 600 total minutes gives 100-unit columns and 1 unit
        /// per minute. A 90-minute slot is then 90 units tall, and it lands at x = 200 when
        /// NormalizeDay returns 2.
        /// </summary>
        private Rect RectFromTime(Size availableSize, DateTime startTime, DateTime endTime)
        {
            double width = availableSize.Width / DateRange.TotalDays;
            double height = availableSize.Height / TimeRange.TotalMinutes;
            double minutes = (endTime - startTime).TotalMinutes;

            // Every slot fills its whole day column. Its top comes from the minute offset that
            // NormalizeMinutes returns for the start time.
            return new Rect(width * DateRange.NormalizeDay(startTime),
                height * TimeRange.NormalizeMinutes(startTime), width, height * minutes);
        }
    }
}
