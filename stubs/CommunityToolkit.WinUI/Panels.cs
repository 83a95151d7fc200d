// Stands in for the CommunityToolkit.WinUI layout panels the program names (UniformGrid in the round timer's
// display, WrapPanel and its StretchChild in the main program's XAML type info); NuGet does not serve them here.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;

namespace CommunityToolkit.WinUI.Controls
{
    public enum StretchChild
    {
    }

    /// <summary>Lays its children out left to right, starting a new line where the next one does not fit.</summary>
    public class WrapPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            double lineWidth = 0, lineHeight = 0, width = 0, height = 0;
            foreach (var child in Children)
            {
                child.Measure(availableSize);
                var size = child.DesiredSize;
                if (lineWidth > 0 && lineWidth + size.Width > availableSize.Width)
                {
                    height += lineHeight;
                    lineWidth = 0;
                    lineHeight = 0;
                }
                lineWidth += size.Width;
                lineHeight = Math.Max(lineHeight, size.Height);
                width = Math.Max(width, lineWidth);
            }
            return new Size(width, height + lineHeight);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double x = 0, y = 0, lineHeight = 0;
            foreach (var child in Children)
            {
                var size = child.DesiredSize;
                if (x > 0 && x + size.Width > finalSize.Width)
                {
                    y += lineHeight;
                    x = 0;
                    lineHeight = 0;
                }
                child.Arrange(new Rect(x, y, size.Width, size.Height));
                x += size.Width;
                lineHeight = Math.Max(lineHeight, size.Height);
            }
            return finalSize;
        }
    }

    /// <summary>Lays its children out in equal cells, row by row, in the given numbers of rows and columns.</summary>
    public class UniformGrid : Panel
    {
        public static readonly DependencyProperty RowsProperty =
            DependencyProperty.Register(nameof(Rows), typeof(int), typeof(UniformGrid),
                new PropertyMetadata(0, (d, _) => ((UniformGrid)d).InvalidateMeasure()));

        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register(nameof(Columns), typeof(int), typeof(UniformGrid),
                new PropertyMetadata(0, (d, _) => ((UniformGrid)d).InvalidateMeasure()));

        public int Rows
        {
            get => (int)GetValue(RowsProperty);
            set => SetValue(RowsProperty, value);
        }

        public int Columns
        {
            get => (int)GetValue(ColumnsProperty);
            set => SetValue(ColumnsProperty, value);
        }

        // With Rows or Columns unset (0), the cells form a square as near as the child count allows.
        private (int Rows, int Columns) Cells()
        {
            int count = Math.Max(1, Children.Count);
            int columns = Columns > 0 ? Columns : Rows > 0 ? (count + Rows - 1) / Rows : (int)Math.Ceiling(Math.Sqrt(count));
            int rows = Rows > 0 ? Rows : (count + columns - 1) / columns;
            return (rows, columns);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var (rows, columns) = Cells();
            var cell = new Size(availableSize.Width / columns, availableSize.Height / rows);
            double width = 0, height = 0;
            foreach (var child in Children)
            {
                child.Measure(cell);
                width = Math.Max(width, child.DesiredSize.Width);
                height = Math.Max(height, child.DesiredSize.Height);
            }
            return new Size(width * columns, height * rows);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var (rows, columns) = Cells();
            double width = finalSize.Width / columns, height = finalSize.Height / rows;
            for (int i = 0; i < Children.Count; i++)
                Children[i].Arrange(new Rect(i % columns * width, i / columns * height, width, height));
            return finalSize;
        }
    }
}
