/*
 * Lays out child elements on a calendar grid. Each child carries attached start and end times, and
 * the panel places it in a day column, at a height set by its time of day. MeasureOverride and
 * ArrangeOverride both read those attached values and place only the children that DateRange and
 * TimeRange accept; the rest get an empty rectangle. RectFromTime turns an accepted start and end
 * into a rectangle. OnRender draws dashed hour lines, plus day columns with date headers when grid
 * lines are shown. Changing TimeRange, DateRange or ShowGridLines re-runs measure, arrange and
 * render.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Salon
{
    public class TimeslotPanel : Panel
    {
        /// <summary>
        /// Set on each child to give its start. The default value is computed once, when the
        /// property is registered, so a child without a StartTime reads that fixed moment rather
        /// than the current time.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.RegisterAttached("StartTime", typeof(DateTime), typeof(TimeslotPanel), new PropertyMetadata(DateTime.Now));

        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.RegisterAttached("EndTime", typeof(DateTime), typeof(TimeslotPanel), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// TimeRange and DateRange set the grid's scale: their totals divide the panel's height
        /// into hour rows and its width into day columns.
        /// </summary>
        public static readonly DependencyProperty TimeRangeProperty = DependencyProperty.Register("TimeRange", typeof(TimeRange), typeof(TimeslotPanel), new FrameworkPropertyMetadata(new TimeRange(), FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty DateRangeProperty = DependencyProperty.Register("DateRange", typeof(DateRange), typeof(TimeslotPanel), new FrameworkPropertyMetadata(new DateRange(), FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ShowGridLinesProperty = DependencyProperty.Register("ShowGridLines", typeof(bool), typeof(TimeslotPanel), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));

        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.DateTimeConverter))]
        public static DateTime GetStartTime(DependencyObject d)
        {
            return (DateTime)d.GetValue(StartTimeProperty);
        }

        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.DateTimeConverter))]
        public static void SetStartTime(DependencyObject d, DateTime value)
        {
            d.SetValue(StartTimeProperty, value);
        }

        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.DateTimeConverter))]
        public static DateTime GetEndTime(DependencyObject d)
        {
            return (DateTime)d.GetValue(EndTimeProperty);
        }

        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.DateTimeConverter))]
        public static void SetEndTime(DependencyObject d, DateTime value)
        {
            d.SetValue(EndTimeProperty, value);
        }

        public TimeRange TimeRange
        {
            get { return (TimeRange)GetValue(TimeRangeProperty); }
            set { SetValue(TimeRangeProperty, value); }
        }

        public DateRange DateRange
        {
            get { return (DateRange)GetValue(DateRangeProperty); }
            set { SetValue(DateRangeProperty, value); }
        }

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
                // Semi-transparent black (alpha 102 of 255), half a unit wide, dashed 7 units on
                // and 4 off.
                Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(102, 0, 0, 0)), 0.5);
                pen.DashCap = PenLineCap.Flat;
                pen.DashStyle = new DashStyle(new double[] { 7, 4 }, 0);

                // With a width of 700 and 7 days, each column is 100 wide and vertical lines fall
                // at 100 through 600.
                double columnWidth = RenderSize.Width / DateRange.TotalDays;
                double hourHeight = RenderSize.Height / TimeRange.TotalHours;

                //Vertical lines
                for (int i = 0; i < DateRange.TotalDays; i++)
                {
                    // Column 0 gets no line because it would lie on the left edge. Every column,
                    // including 0, still gets a date header drawn 35 units in from its left side
                    // and 25 units above the panel's top.
                    if (i != 0)
                    {
                        dc.DrawLine(pen, new Point(columnWidth * i, 0), new Point(columnWidth * i, RenderSize.Height));
                    }

                    // Column Header
                    dc.DrawText(
                        new FormattedText(
                            DateRange.FriendlyDateStringByDayOffset(i),
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Arial"),
                            12.0,
                            System.Windows.Media.Brushes.Black
                            ),
                        new Point(
                            columnWidth * i + 35,
                            -25
                            )
                        );
                }

                //Horizontal lines
                for (int i = 0; i < TimeRange.TotalHours; i++)
                {
                    // Row 0 is skipped because it lies on the top edge. With a height of 600 and
                    // 10 hours, lines fall at 60, 120 and so on up to 540.
                    if (i != 0)
                    {
                        dc.DrawLine(pen, new Point(0, i * hourHeight), new Point(RenderSize.Width, i * hourHeight));
                    }
                }
            }
            else
            {
                // Without the grid there are no day columns and no headers. A single dashed line
                // marks the right edge, and hour lines are drawn as in the grid case.
                Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(102, 0, 0, 0)), 0.5);
                pen.DashCap = PenLineCap.Flat;
                pen.DashStyle = new DashStyle(new double[] { 7, 4 }, 0);

                double parentWidth = RenderSize.Width;
                double hourHeight = RenderSize.Height / TimeRange.TotalHours;

                dc.DrawLine(pen, new Point(parentWidth, 0), new Point(parentWidth, RenderSize.Height));


                //Horizontal lines
                for (int i = 0; i < TimeRange.TotalHours; i++)
                {
                    if (i != 0)
                    {
                        dc.DrawLine(pen, new Point(0, i * hourHeight), new Point(RenderSize.Width, i * hourHeight));
                    }
                }
            }

        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // An infinite size lets each accepted child measure to its content. Its final size is
            // set later by RectFromTime during arrange.
            Size measureSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

            foreach (UIElement child in this.Children)
            {
                DateTime? start = child.GetValue(StartTimeProperty) as DateTime?;
                DateTime? end = child.GetValue(EndTimeProperty) as DateTime?;

                if (DateRange.IsValid(start, end) && TimeRange.IsValid(start, end))
                {
                    child.Measure(measureSize);
                }
                else
                {
                    // Rejected children are still measured, but at zero size, so they take part in
                    // layout without asking for space.
                    child.Measure(new Size(0, 0));
                }
            }

            // The panel asks for no size of its own, so its size is whatever its container gives
            // it in arrange.
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in this.Children)
            {
                DateTime? start = child.GetValue(StartTimeProperty) as DateTime?;
                DateTime? end = child.GetValue(EndTimeProperty) as DateTime?;

                // Uses the same test as measure, so a child is placed exactly when it was measured
                // with unlimited space.
                if (DateRange.IsValid(start, end) && TimeRange.IsValid(start, end))
                {
                    child.Arrange(RectFromTime(finalSize, start.Value, end.Value));
                }
                else
                {
                    // A zero rectangle at the origin gives a rejected child no visible area.
                    child.Arrange(new Rect(0, 0, 0, 0));
                }
            }
            return finalSize;
        }

        private Rect RectFromTime(Size availableSize, DateTime startTime, DateTime endTime)
        {
            // Example: a size of 700 by 600, 7 days and 600 minutes give a column width of 100 and
            // a minute height of 1. A start with NormalizeDay 2 and NormalizeMinutes 90, lasting
            // 45 minutes, becomes Rect(200, 90, 100, 45).
            double columnWidth = availableSize.Width / DateRange.TotalDays;
            double minuteHeight = availableSize.Height / TimeRange.TotalMinutes;
            double durationMinutes = (endTime - startTime).TotalMinutes;
            // Reversed times still give a positive height, and the box still begins at startTime.
            // A start of 10:30 with an end of 10:00 gives a 30-minute box running down from 10:30.
            if (durationMinutes < 0)
            {
                durationMinutes *= -1;
            }

            return new Rect(
                columnWidth * DateRange.NormalizeDay(startTime),
                minuteHeight * TimeRange.NormalizeMinutes(startTime),
                columnWidth,
                minuteHeight * durationMinutes);
        }
    }
}
