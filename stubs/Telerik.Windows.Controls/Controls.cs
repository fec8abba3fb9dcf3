// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls), which no registry serves: only the
// controls and members the salon program uses, each built on the WPF control it resembles.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Calendar")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Input")]

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
    }

    public class RadComboBoxItem : ComboBoxItem
    {
    }

    public class RadButton : Button
    {
    }

    /// <summary>A calendar whose SelectionChanged is the WPF calendar's SelectedDatesChanged.</summary>
    public class RadCalendar : System.Windows.Controls.Calendar
    {
        public event SelectionChangedEventHandler SelectionChanged;

        public RadCalendar()
        {
            SelectedDatesChanged += (sender, e) => SelectionChanged?.Invoke(this, e);
        }

        /// <summary>Single is the WPF calendar's own single-date selection, its default.</summary>
        public static readonly new DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            "SelectionMode", typeof(Calendar.DateSelectionMode), typeof(RadCalendar),
            new PropertyMetadata(Calendar.DateSelectionMode.Single));

        public new Calendar.DateSelectionMode SelectionMode
        {
            get { return (Calendar.DateSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }
    }

    /// <summary>A date picker whose DateTimeText is the text typed in its box.</summary>
    public class RadDateTimePicker : DatePicker
    {
        public string DateTimeText
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    public enum ColorPreset
    {
        Apex, Aspect, Civic, Concourse, Default, Equity, Flow, Foundry, Grayscale, Median, Metro,
        Module, Office, Opulent, Oriel, Origin, Paper, Solstice, Technique, Trek, Urban, Verve
    }

    /// <summary>
    /// A list of colour swatches, one per WPF named colour, whatever the palette; picking one sets
    /// SelectedColor and raises SelectedColorChanged.
    /// </summary>
    public class RadColorSelector : ListBox
    {
        public event EventHandler SelectedColorChanged;

        public ColorPreset MainPalette { get; set; }

        public Color SelectedColor
        {
            get { return SelectedItem is Color color ? color : Colors.Transparent; }
            set { SelectedItem = value; }
        }

        public RadColorSelector()
        {
            ItemsSource = typeof(Colors).GetProperties().Select(p => (Color)p.GetValue(null)).Distinct().ToList();
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
            var swatch = new FrameworkElementFactory(typeof(Border));
            swatch.SetValue(WidthProperty, 24.0);
            swatch.SetValue(HeightProperty, 24.0);
            swatch.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding { Converter = new ColorBrushConverter() });
            ItemTemplate = new DataTemplate { VisualTree = swatch };
            SelectionChanged += (sender, e) => SelectedColorChanged?.Invoke(this, EventArgs.Empty);
        }

        private class ColorBrushConverter : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return new SolidColorBrush((Color)value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>The full colour choice: the same swatches as the selector.</summary>
    public class RadColorEditor : RadColorSelector
    {
    }
}

namespace Telerik.Windows.Controls.Calendar
{
    public enum DateSelectionMode
    {
        Single
    }
}

namespace Telerik.Windows.Controls.Input
{
    /// <summary>A text box that shows WatermarkContent as its tooltip hint.</summary>
    public class RadWatermarkTextBox : TextBox
    {
        public object WatermarkContent
        {
            get { return ToolTip; }
            set { ToolTip = value; }
        }
    }
}
