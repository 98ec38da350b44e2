// Stand-in for the widget library's server-side diagram and symbol palette model types, whose
// packages its maker sells. It holds only the members that DiagramBuilderModel and HomeController
// use; the page writes these objects out as JSON for the client-side stand-in, scripts/diagram.js.
using System.Collections.Generic;
using Syncfusion.JavaScript.DataVisualization.DiagramEnums;
using Syncfusion.JavaScript.DataVisualization.Models.Collections;
using Syncfusion.JavaScript.DataVisualization.Models.Diagram;

namespace Syncfusion.JavaScript.DataVisualization.Models.Collections
{
    public class Collection : List<object> { }
}

namespace Syncfusion.JavaScript.DataVisualization.DiagramEnums
{
    public enum Shapes { Basic, Image }
    public enum BasicShapes { Rectangle, Path }
    public enum SnapConstraints { None, SnapToLines }
    public enum Segments { Orthogonal }
    public enum DecoratorShapes { None, Arrow }
}

namespace Syncfusion.JavaScript.DataVisualization.Models
{
    public class DiagramProperties
    {
        public Collection Nodes { get; set; } = new Collection();
        public Collection Connectors { get; set; } = new Collection();
        public PageSettings PageSettings { get; set; } = new PageSettings();
        public SnapSettings SnapSettings { get; set; } = new SnapSettings();
        public bool ShowTooltip { get; set; }

        public string Click { get; set; }
        public string SelectionChange { get; set; }
        public string Drop { get; set; }
        public string DragEnter { get; set; }
        public string NodeCollectionChange { get; set; }
        public string SizeChange { get; set; }
        public string ConnectorCollectionChange { get; set; }
        public string TextChange { get; set; }
        public string Drag { get; set; }
    }

    public class PageSettings
    {
        public double PageWidth { get; set; }
        public double PageHeight { get; set; }
        public bool ShowPageBreak { get; set; }
        public bool MultiplePage { get; set; }
    }

    public class SnapSettings
    {
        public GridLines HorizontalGridlines { get; set; } = new GridLines();
        public GridLines VerticalGridlines { get; set; } = new GridLines();
        public SnapConstraints SnapConstraints { get; set; }
    }

    public class SymbolPaletteProperties
    {
        public string Width { get; set; }
        public string Height { get; set; }
        public double PaletteItemWidth { get; set; }
        public double PaletteItemHeight { get; set; }
        public double PreviewWidth { get; set; }
        public double PreviewHeight { get; set; }
        public string SelectedPaletteName { get; set; }
        public bool ShowPaletteItemText { get; set; }
        public string DiagramId { get; set; }
        public Collection Palettes { get; set; } = new Collection();
    }

    public class Palette
    {
        public string Name { get; set; }
        public Collection Items { get; set; } = new Collection();
    }
}

namespace Syncfusion.JavaScript.DataVisualization.Models.Diagram
{
    public class GridLines
    {
        public Collection SnapInterval { get; set; } = new Collection();
    }

    public class Node
    {
        public string Name { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public string Parent { get; set; }
        public Shapes Type { get; set; }
        public string FillColor { get; set; }
        public string BorderColor { get; set; }
        public object AddInfo { get; set; }
        public Collection Labels { get; set; } = new Collection();
        public Collection Ports { get; set; } = new Collection();
    }

    public class BasicShape : Node
    {
        public BasicShapes Shape { get; set; }
        public string PathData { get; set; }
    }

    public class ImageNode : Node
    {
        public string Source { get; set; }
    }

    public class TextNode : Node
    {
        public TextBlock TextBlock { get; set; }
    }

    public class TextBlock
    {
        public string Text { get; set; }
    }

    public class Group : Node
    {
        public Collection Children { get; set; } = new Collection();
    }

    public class Label
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string FontColor { get; set; }
        public string FillColor { get; set; }
        public LabelMargin Margin { get; set; }
    }

    public record LabelMargin(double Left, double Top, double Right, double Bottom);

    public class Port
    {
        public string Name { get; set; }
        public DiagramPoint Offset { get; set; }
    }

    public record DiagramPoint(float X, float Y);

    public class Connector
    {
        public string Name { get; set; }
        public Collection Segments { get; set; }
        public DiagramPoint SourcePoint { get; set; }
        public DiagramPoint TargetPoint { get; set; }
        public string SourceNode { get; set; }
        public string TargetNode { get; set; }
        public string SourcePort { get; set; }
        public string TargetPort { get; set; }
        public double LineWidth { get; set; }
        public Collection Labels { get; set; } = new Collection();
        public Decorator SourceDecorator { get; set; } = new Decorator();
        public Decorator TargetDecorator { get; set; } = new Decorator();
    }

    public class Decorator
    {
        public DecoratorShapes Shape { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public record Segment(Segments Type);
}
