// Stand-in for the commercial Telerik.Windows.Controls.Gauge assembly, which no package registry
// serves. It holds only what WPFPerfDisp's Window1 uses: a RadGauge holding a LinearGauge holding a
// LinearScale, which draws its ranges as bands, its major ticks and its markers as lines, from Min
// at the bottom to Max at the top.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadGauge : ContentControl
    {
    }
}

namespace Telerik.Windows.Controls.Gauges
{
    public class LinearGauge : ContentControl
    {
    }

    public class LinearScale : FrameworkElement
    {
        private const FrameworkPropertyMetadataOptions Redraw =
            FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender;

        public static readonly DependencyProperty MinProperty = DependencyProperty.Register(
            "Min", typeof(double), typeof(LinearScale), new FrameworkPropertyMetadata(0.0, Redraw));

        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(
            "Max", typeof(double), typeof(LinearScale), new FrameworkPropertyMetadata(100.0, Redraw));

        public static readonly DependencyProperty MajorTickStepProperty = DependencyProperty.Register(
            "MajorTickStep", typeof(double), typeof(LinearScale), new FrameworkPropertyMetadata(0.0, Redraw));

        private readonly ObservableCollection<LinearRange> m_ranges = new ObservableCollection<LinearRange>();
        private readonly ObservableCollection<Marker> m_indicators = new ObservableCollection<Marker>();

        public LinearScale()
        {
            m_ranges.CollectionChanged += OnItemsChanged;
            m_indicators.CollectionChanged += OnItemsChanged;
        }

        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public double MajorTickStep
        {
            get { return (double)GetValue(MajorTickStepProperty); }
            set { SetValue(MajorTickStepProperty, value); }
        }

        public ObservableCollection<LinearRange> Ranges
        {
            get { return m_ranges; }
        }

        public ObservableCollection<Marker> Indicators
        {
            get { return m_indicators; }
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (Visual item in e.OldItems)
                    RemoveVisualChild(item);
            if (e.NewItems != null)
                foreach (Visual item in e.NewItems)
                    AddVisualChild(item);
            InvalidateMeasure();
        }

        // Ranges come first so that the markers are drawn over the bands.
        protected override int VisualChildrenCount
        {
            get { return m_ranges.Count + m_indicators.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < m_ranges.Count)
                return m_ranges[index];
            return m_indicators[index - m_ranges.Count];
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement item in m_ranges)
                item.Measure(availableSize);
            foreach (UIElement item in m_indicators)
                item.Measure(availableSize);
            return new Size(40, 100);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Bands fill the left half of the scale; markers cross it whole.
            foreach (LinearRange range in m_ranges)
            {
                double top = Position(range.Max, finalSize.Height);
                double bottom = Position(range.Min, finalSize.Height);
                range.Arrange(new Rect(0, Math.Min(top, bottom), finalSize.Width / 2, Math.Abs(bottom - top)));
            }
            foreach (Marker marker in m_indicators)
                marker.Arrange(new Rect(0, Position(marker.Value, finalSize.Height) - 1.5, finalSize.Width, 3));
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Pen pen = new Pen(Brushes.Gray, 1);
            double x = ActualWidth / 2;
            drawingContext.DrawLine(pen, new Point(x, 0), new Point(x, ActualHeight));
            if (MajorTickStep > 0)
            {
                for (double value = Min; value <= Max; value += MajorTickStep)
                {
                    double y = Position(value, ActualHeight);
                    drawingContext.DrawLine(pen, new Point(x, y), new Point(ActualWidth, y));
                }
            }
        }

        /// <summary>
        /// The distance from the top for a value, Max at 0 and Min at the full height; values
        /// outside the scale stay at its ends.
        /// </summary>
        private double Position(double value, double height)
        {
            double span = Max - Min;
            double part = span > 0 ? (value - Min) / span : 0;
            return height * (1 - Math.Max(0, Math.Min(1, part)));
        }
    }

    public class LinearRange : FrameworkElement
    {
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register(
            "Min", typeof(double), typeof(LinearRange),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(
            "Max", typeof(double), typeof(LinearRange),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(
            "Background", typeof(Brush), typeof(LinearRange),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));
        }
    }

    public class Marker : FrameworkElement
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(Marker),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentArrange, OnTooltipChanged));

        public static readonly DependencyProperty TooltipFormatProperty = DependencyProperty.Register(
            "TooltipFormat", typeof(string), typeof(Marker),
            new FrameworkPropertyMetadata("{0}", OnTooltipChanged));

        public Marker()
        {
            ToolTip = string.Format(TooltipFormat, Value);
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string TooltipFormat
        {
            get { return (string)GetValue(TooltipFormatProperty); }
            set { SetValue(TooltipFormatProperty, value); }
        }

        private static void OnTooltipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Marker marker = (Marker)d;
            marker.ToolTip = string.Format(marker.TooltipFormat, marker.Value);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Black, null, new Rect(RenderSize));
        }
    }
}
