/*
 * Builds a Syncfusion diagram model for a tablet-PC production flowchart, plus a small group
 * holding an image node and a text node, and separately fills in a symbol palette for dropping new
 * shapes onto that diagram. The constructor runs InitializeDiagram once. That method creates nodes
 * through CreateNode, gives each one four side ports through AddPort, sets page, snap and event
 * options on the shared _model, and then links the nodes with CreateConnector, which appends
 * straight into _model.Connectors. Palette is independent of the diagram build: it works on a
 * properties object passed in by the caller and reuses the same node and port helpers.
 */
using System;
using System.Collections.Generic;
using Syncfusion.JavaScript.DataVisualization.Models.Diagram;
using Syncfusion.JavaScript.DataVisualization.Models;
using Syncfusion.JavaScript.DataVisualization.Models.Collections;

/// <summary>
/// This is used to generate the flow chart model.
/// initializeDiagram method is used to initialize all nodes, connectors and diagram properties.
/// Palette method is used to generate symbolpalette model and defines its properties.
/// </summary>
namespace MvcApplication69.Controllers
{
    /// <summary>
    /// Holds one fully built DiagramProperties instance. All construction happens in the
    /// constructor, so callers only read the finished model.
    /// </summary>
    public class DiagramBuilderModel
    {
        #region Constructor
        /// <summary>
        /// Read-only access to the model. The instance itself is never replaced after construction,
        /// only mutated during InitializeDiagram.
        /// </summary>
        public DiagramProperties Model
        {
            get { return _model; }
        }


        DiagramProperties _model = new DiagramProperties();

        /// <summary>
        /// Building in the constructor means every new instance carries the complete flowchart.
        /// There is no separate initialization step for callers to remember.
        /// </summary>
        public DiagramBuilderModel()
        {
            InitializeDiagram();
        }

        #endregion

        #region Private Functions
        private void InitializeDiagram()
        {

            #region Aggregation Demo

            // The image and text nodes are tied to the group from both sides. Each child's Parent
            // is set to the group's Name, and the group lists each child by Name. The strings
            // "group", "imgnode" and "textnode" must therefore match exactly.
            var imgnode = new ImageNode() { Name = "imgnode", OffsetX = 200, OffsetY = 60, Width = 100, Height = 100, Type = Syncfusion.JavaScript.DataVisualization.DiagramEnums.Shapes.Image, Source = "../../Content/images/scripticon.png" };

            imgnode.Parent = "group";
            Label lbl = new Label();
            lbl.Text = "image";
            imgnode.Labels.Add(lbl);
            var textnode = new TextNode() { Name ="textnode", BorderColor="transparent", OffsetX  = 300, OffsetY  = 60, Width = 100, Height = 100, TextBlock  = new TextBlock() { Text = "textnode" } };

            textnode.Parent = "group";

            // The group refers to its children only by name, so it is added to Nodes after both of
            // them.
            var grp = new Group() { Name = "group"};
            grp.Children.Add("imgnode");
            grp.Children.Add("textnode");
           

            Model.Nodes.Add(imgnode);
            Model.Nodes.Add(textnode);
            Model.Nodes.Add(grp);

            #endregion Aggregation Demo

            #region Flowchart

            // The manufacturing and selling nodes use the same PathData string, so they share an
            // outline, and the diamond path on simProjection is reused for the palette's Decision
            // shape. CreateNode sets OffsetX/OffsetY as passed; the main column sits at OffsetX
            // 400, with branches at 200 and 600.
            BasicShape manufacturingNode = CreateNode("manufacturing", 175, 60, 400, 60, "Manufacturing Tablet PC", "#05ADA4");
            manufacturingNode.Shape = Syncfusion.JavaScript.DataVisualization.DiagramEnums.BasicShapes.Path;
            manufacturingNode.PathData = @"M 269.711,29.3333C 269.711,44.061 257.772,56 243.044,56L 158.058,56C 143.33,56 131.391,44.061 131.391,29.3333L 131.391,29.3333C 131.391,14.6057 143.33,2.66669 158.058,2.66669L 243.044,2.66669C 257.772,2.66669 269.711,14.6057 269.711,29.3333 Z";
            // Port names created here ("aport" to "dport") are the ones CreateConnector later
            // refers to, so every node used in a connector must go through AddPort.
            AddPort(manufacturingNode);

            #region Label processing
            // The cast to Label works because CreateNode adds exactly one Label to each node,
            // which is why index 0 is always that label.
            LabelMargin labelMargin = new LabelMargin(0, 0, 0, 0);
            (manufacturingNode.Labels[0] as Label).Margin = labelMargin;
            #endregion

            BasicShape simProNode = CreateNode("simProjection", 100, 80, 400, 175, "Dual Sim \n Projection?", "#83A93F");
            simProNode.Shape = Syncfusion.JavaScript.DataVisualization.DiagramEnums.BasicShapes.Path;
            simProNode.PathData = "M 253.005,115.687L 200.567,146.071L 148.097,115.687L 200.534,85.304L 253.005,115.687 Z";
            AddPort(simProNode);

            #region Label processing
            labelMargin = new LabelMargin(0, 0, 0, 0);
            (simProNode.Labels[0] as Label).Margin = labelMargin;
            #endregion

            BasicShape manProNode = CreateNode("manufacturingProcess", 100, 80, 400, 300, "Processor \n Installation", "#33AACA");
            AddPort(manProNode);

            #region Label processing
            labelMargin = new LabelMargin(0, 0, 0, 0);
            (manProNode.Labels[0] as Label).Margin = labelMargin;
            #endregion

            BasicShape dualNode = CreateNode("dualSim", 120, 60, 600, 175, "Single Sim \n Projection \n Added", "#F1605A");
            AddPort(dualNode);

            #region Label processing
            labelMargin = new LabelMargin(0, 0, 0, 0);
            (dualNode.Labels[0] as Label).Margin = labelMargin;
            #endregion

            BasicShape touchNode = CreateNode("touch", 130, 120, 400, 445, "Capacitive\n Touch?", "#83A93F");
            touchNode.Shape = Syncfusion.JavaScript.DataVisualization.DiagramEnums.BasicShapes.Path;
            touchNode.PathData = "M 253.473,337.392L 200.551,390.313L 147.629,337.392L 200.551,284.47L 253.473,337.392 Z";
            AddPort(touchNode);

            #region Label processing
            // The decision diamond is the only flowchart node given a nonzero label margin; every
            // other adjusted label uses all zeros.
            labelMargin = new LabelMargin(0, 30, 30, 0);
            (touchNode.Labels[0] as Label).Margin = labelMargin;

            #endregion

            // The captouch and standards nodes keep the label exactly as CreateNode built it, with
            // no margin assigned.
            BasicShape captouchNode = CreateNode("capacitiveTouch", 120, 60, 200, 445, "Capacitive Touch \n Functionalities", "#33AACA");
            AddPort(captouchNode);

            BasicShape restouchNode = CreateNode("resistiveTouch", 120, 60, 600, 445, "Resistive Touch \n Functionalities", "#F1605A");
            AddPort(restouchNode);

            #region Label processing
            labelMargin = new LabelMargin(0, 0, 0, 0);
            (restouchNode.Labels[0] as Label).Margin = labelMargin;
            #endregion

            BasicShape standardsNode = CreateNode("standards", 100, 80, 400, 575, "Maintaining \n Standards", "#33AACA");
            AddPort(standardsNode);

            BasicShape priceNode = CreateNode("price", 100, 80, 400, 720, "Fixing Price", "#33AACA");
            AddPort(priceNode);

            BasicShape sellingNode = CreateNode("selling", 135, 60, 400, 850, "Selling Process", "#05ADA4");
            sellingNode.Shape = Syncfusion.JavaScript.DataVisualization.DiagramEnums.BasicShapes.Path;
            sellingNode.PathData = "M 269.711,29.3333C 269.711,44.061 257.772,56 243.044,56L 158.058,56C 143.33,56 131.391,44.061 131.391,29.3333L 131.391,29.3333C 131.391,14.6057 143.33,2.66669 158.058,2.66669L 243.044,2.66669C 257.772,2.66669 269.711,14.6057 269.711,29.3333 Z";
            AddPort(sellingNode);


            #region Label processing
            labelMargin = new LabelMargin(0, 0, 0, 0);
            (sellingNode.Labels[0] as Label).Margin = labelMargin;
            #endregion

            #region Diagram properties
            // MultiplePage is enabled while page breaks are hidden. The 1100 by 1200 page is large
            // enough to hold the lowest node at OffsetY 850.
            _model.PageSettings.PageWidth = 1100;
            _model.PageSettings.PageHeight = 1200;
            _model.PageSettings.ShowPageBreak = false;
            _model.PageSettings.MultiplePage = true;

            // Both gridline sets are created fresh and given a single 10-unit snap interval.
            // SnapToLines, set after the event block, makes dragged items align to these lines.
            _model.SnapSettings.HorizontalGridlines = new Syncfusion.JavaScript.DataVisualization.Models.Diagram.GridLines();
            _model.SnapSettings.HorizontalGridlines.SnapInterval.Add(10);
            _model.SnapSettings.VerticalGridlines = new Syncfusion.JavaScript.DataVisualization.Models.Diagram.GridLines();
            _model.SnapSettings.VerticalGridlines.SnapInterval.Add(10);
            _model.ShowTooltip = true;
            #endregion

            #region Nodes
            // These flowchart nodes are appended after the three aggregation-demo nodes, so the
            // group and its children come first in Nodes.
            _model.Nodes.Add(manufacturingNode);
            _model.Nodes.Add(simProNode);
            _model.Nodes.Add(manProNode);
            _model.Nodes.Add(dualNode);
            _model.Nodes.Add(touchNode);
            _model.Nodes.Add(captouchNode);
            _model.Nodes.Add(restouchNode);
            _model.Nodes.Add(standardsNode);
            _model.Nodes.Add(priceNode);
            _model.Nodes.Add(sellingNode);
            #endregion

            #region Event
            // Each value is the name of a client-side script function that the rendered diagram
            // invokes for that event. The page must define functions with exactly these names.
            _model.Click = "nodeclick";
            _model.SelectionChange = "selectionchanged";
            _model.Drop = "nodeondrop";
            _model.DragEnter = "dragEnter";
            _model.NodeCollectionChange = "nodecollectionchanged";

            _model.SizeChange = "nodeSizeChanging";
            _model.ConnectorCollectionChange = "connectorcollectionChanged";

            _model.TextChange = "textChanged";
            _model.Drag = "nodeDragging";
            #endregion

            _model.SnapSettings.SnapConstraints = Syncfusion.JavaScript.DataVisualization.DiagramEnums.SnapConstraints.SnapToLines;

            #region connectors

            // The first node argument becomes the connector's TargetNode and the second its
            // SourceNode. Because the arrowhead is drawn on the source decorator, the arrow
            // appears at the second node. For example, this line yields TargetNode "manufacturing"
            // on port dport and SourceNode "simProjection" on port bport, with the arrowhead at
            // simProjection. The Yes/No labels are added only on the branches leaving the two
            // decision nodes.
            CreateConnector(manufacturingNode, simProNode, "", "dport", "bport");
            CreateConnector(simProNode, manProNode, "Yes", "dport", "bport");
            CreateConnector(simProNode, dualNode, "No", "cport", "aport");
            CreateConnector(dualNode, manProNode, "", "dport", "cport");
            CreateConnector(manProNode, touchNode, "", "dport", "bport");
            CreateConnector(touchNode, captouchNode, "Yes", "aport", "cport");
            CreateConnector(touchNode, restouchNode, "No", "cport", "aport");
            CreateConnector(captouchNode, standardsNode, "", "dport", "aport");
            CreateConnector(restouchNode, standardsNode, "", "dport", "cport");
            CreateConnector(standardsNode, priceNode, "", "dport", "bport");
            CreateConnector(priceNode, sellingNode, "", "dport", "bport");

            #endregion

            #endregion Flowchart


        }

        /// <summary>
        /// Configures the caller's palette object in place. SelectedPaletteName must equal the Name
        /// of the Palette added below, and DiagramId names the client element the palette drops
        /// shapes into.
        /// </summary>
        public void Palette(SymbolPaletteProperties symbolpalettes)
        {
           
            symbolpalettes.Height = "100%";
            symbolpalettes.Width = "250px";
            symbolpalettes.PaletteItemHeight = 45;
            symbolpalettes.PaletteItemWidth = 45;
            symbolpalettes.PreviewHeight = 100;
            symbolpalettes.PreviewWidth = 100;
            symbolpalettes.SelectedPaletteName = "Basic Shapes";
            symbolpalettes.ShowPaletteItemText = false;
            symbolpalettes.DiagramId = "DiagramContent";

            // The palette that SelectedPaletteName opens; its shapes are dropped as new nodes.
            Palette basicShapes = new Palette() { Name = "Basic Shapes" };
            // Palette items are positioned at offset 0,0 because their placement comes from where
            // the user drops them. They get the same four ports as flowchart nodes, so dropped
            // shapes can be connected the same way.
            BasicShape rectangle = CreateNode("Rectangle", 100, 60, 0, 0, "", "#33AACA");
            AddPort(rectangle);
            basicShapes.Items.Add(rectangle);
            BasicShape decision = CreateNode("Decision", 100, 80, 0, 0, "", "#83A93F");
            decision.Shape = Syncfusion.JavaScript.DataVisualization.DiagramEnums.BasicShapes.Path;
            decision.PathData = "M 253.005,115.687L 200.567,146.071L 148.097,115.687L 200.534,85.304L 253.005,115.687 Z";
            AddPort(decision);
            basicShapes.Items.Add(decision);
            symbolpalettes.Palettes.Add(basicShapes);
        }

        #region Shared Functions

        /// <summary>
        /// Returns a BasicShape with one white-text Label named name + "_label" and an AddInfo
        /// dictionary holding a "filePath" key. It is not added to any collection here, so callers
        /// decide whether it goes to _model.Nodes or to a palette.
        /// </summary>
        private BasicShape CreateNode(string name, double width, double height, double offsetx, double offsety, string labelText, string fillColor)
        {
            BasicShape node = new BasicShape();
            node.Name = name;
            Dictionary<string, object> addInfo = new Dictionary<string, object>();
            addInfo.Add("filePath", "");
            node.AddInfo = addInfo;
            node.Width = width;
            node.Height = height;
            node.OffsetX = offsetx;
            node.OffsetY = offsety;
            node.FillColor = fillColor;
            node.BorderColor = "#000000";
            Label label = new Label();
            label.Text = labelText;
            label.FontColor = "white";
            label.Name = name + "_label";
            node.Labels.Add(label);

            return node;
        }

        /// <summary>
        /// Builds a single orthogonal connector, two pixels wide, and adds it to _model.Connectors.
        /// Nodes and ports are referenced by name only, so those names must exist in the model when
        /// it renders.
        /// </summary>
        private void CreateConnector(Node targetNode, Node sourceNode, string labelText, string targetPort, string sourcePort)
        {
            Connector connector = new Connector();
            // This is string concatenation evaluated left to right, so the count is appended as
            // text and then "1" is appended after it. With 0 existing connectors the name is
            // "line01"; with 10 it is "line101".
            connector.Name = "line" + _model.Connectors.Count + 1;
            connector.Segments = new Collection();
            Segment segment = new Segment(Syncfusion.JavaScript.DataVisualization.DiagramEnums.Segments.Orthogonal);
            connector.Segments.Add(segment);
            connector.SourcePoint = new DiagramPoint(0f, 0f);
            connector.TargetPoint = new DiagramPoint(10f, 10f);
            connector.TargetNode = targetNode.Name;
            connector.SourceNode = sourceNode.Name;
            connector.SourcePort = sourcePort;
            connector.TargetPort = targetPort;
            connector.LineWidth = 2;
            // An empty labelText adds no label at all, which keeps unlabeled links free of an
            // empty white label box.
            if (labelText != "")
            {
                Label label = new Label();
                label.FontColor = "black";
                label.FillColor = "white";
                label.Text = labelText;
                connector.Labels.Add(label);
            }
            // Only the source end gets a 10 by 10 arrow, and the target end explicitly has no
            // decorator.
            connector.SourceDecorator.Shape = Syncfusion.JavaScript.DataVisualization.DiagramEnums.DecoratorShapes.Arrow;
            connector.SourceDecorator.Width = 10;
            connector.SourceDecorator.Height = 10;
            connector.TargetDecorator.Shape = Syncfusion.JavaScript.DataVisualization.DiagramEnums.DecoratorShapes.None;
            _model.Connectors.Add(connector);

        }

        /// <summary>
        /// Offsets are fractions of the node's width and height rather than absolute coordinates,
        /// so ports stay on the node's edges whatever size it has.
        /// </summary>
        public void AddPort(Node node, String name, float x, float y)
        {
            Port port = new Port();
            port.Name = name;
            port.Offset = new DiagramPoint(x, y);
            node.Ports.Add(port);
        }

        /// <summary>
        /// Adds ports at the middle of each edge: aport on the left (0, 0.5), bport on the top
        /// (0.5, 0), cport on the right (1, 0.5) and dport on the bottom (0.5, 1). For example, the
        /// main flow runs from dport (bottom) of one node to bport (top) of the next.
        /// </summary>
        public void AddPort(Node node)
        {
            AddPort(node, "aport", 0, .5f);
            AddPort(node, "bport", .5f, 0);
            AddPort(node, "cport", 1, .5f);
            AddPort(node, "dport", .5f, 1);
        }

        #endregion
        #endregion
    }
}
