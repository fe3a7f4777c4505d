/*
 * Loads the ProgressIndicator page through the generated InitializeComponent. It then checks that
 * the named fields point at the very elements of the loaded tree, and that attribute values in the
 * markup come through as typed properties: brushes, thicknesses, grid rows and columns, tooltips,
 * resources.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VALLEMEX.WebParts.ProgressIndicator;
using Xunit;

public class XamlStepTests
{
    /// <summary>
    /// The cast works only for solid brushes, and a null brush throws, so the null fill at 467 is
    /// checked directly.
    /// </summary>
    static string Color(Brush brush) { return ((SolidColorBrush)brush).Color.ToString(); }

    [Fact]
    public void InitializeComponent_loads_the_page_into_its_named_fields()
    {
        // 020's ProgressIndicator.xaml, built into this project by the XAML step.
        var page = new ProgressIndicator();
        // InitializeComponent is called explicitly here, and the assertions read only what that
        // call set up.
        page.InitializeComponent();

        Assert.Same(page.LayoutRoot, page.Content);
        Assert.Equal("#FFFFFFFF", Color(page.LayoutRoot.Background));
        Assert.Equal(4, page.LayoutRoot.RowDefinitions.Count);
        Assert.Equal(GridUnitType.Auto, page.LayoutRoot.ColumnDefinitions[1].Width.GridUnitType);
        // The order of children must match the order in the markup, not just their set.
        Assert.Equal(new FrameworkElement[] { page.txtTitle, page.txtTotalCost, page.LineTop, page.ContainerRect, page.MeterRect, page.txtPercentage, page.ActualCostBorder, page.LineBottom },
                     page.LayoutRoot.Children.Cast<FrameworkElement>());

        Assert.Equal(FontWeights.Bold, page.txtTitle.FontWeight);
        Assert.Equal(HorizontalAlignment.Center, page.txtTitle.HorizontalAlignment);
        Assert.Equal(new Thickness(0, 2, 0, 4), page.txtTitle.Margin);
        // Only the sum of column and row is checked.
        Assert.Equal(2, Grid.GetColumn(page.txtTotalCost) + Grid.GetRow(page.txtTotalCost));
        Assert.Same(page.TooltipTotalCost, ToolTipService.GetToolTip(page.txtTotalCost));

        Assert.Equal(60, page.ContainerRect.Width);
        Assert.Equal("#FFF0F0F0", Color(page.ContainerRect.Fill));
        Assert.Equal("#FF808080", Color(page.ContainerRect.Stroke));
        Assert.Equal(0, page.MeterRect.Height);
        Assert.Null(page.MeterRect.Fill);
        // The meter starts with height 0, aligned to the bottom, so any height it is given later
        // grows from the container's bottom edge.
        Assert.Equal(VerticalAlignment.Bottom, page.MeterRect.VerticalAlignment);

        Assert.Same(page.txtActualCost, page.ActualCostBorder.Child);
        Assert.Equal(3, page.ActualCostBorder.CornerRadius.TopLeft);
        Assert.Equal(new Thickness(1), page.ActualCostBorder.BorderThickness);

        // The named storyboard is a resource under its name, with its animation inside.
        Assert.Same(page.Storyboard1, page.Resources["Storyboard1"]);
        Assert.Same(page.animationMeter, page.Storyboard1.Children.Single());
    }
}
