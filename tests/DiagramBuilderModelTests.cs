using MvcApplication69.Controllers;
using Syncfusion.JavaScript.DataVisualization.DiagramEnums;
using Syncfusion.JavaScript.DataVisualization.Models;
using Syncfusion.JavaScript.DataVisualization.Models.Diagram;
using Xunit;

namespace MvcApplication69.Tests
{
    public class DiagramBuilderModelTests
    {
        readonly DiagramProperties _model = new DiagramBuilderModel().Model;

        // CreateConnector's arguments, in call order: first node, second node, label, fourth and fifth port.
        static readonly string[][] Calls =
        {
            new[] { "manufacturing", "simProjection", "", "dport", "bport" },
            new[] { "simProjection", "manufacturingProcess", "Yes", "dport", "bport" },
            new[] { "simProjection", "dualSim", "No", "cport", "aport" },
            new[] { "dualSim", "manufacturingProcess", "", "dport", "cport" },
            new[] { "manufacturingProcess", "touch", "", "dport", "bport" },
            new[] { "touch", "capacitiveTouch", "Yes", "aport", "cport" },
            new[] { "touch", "resistiveTouch", "No", "cport", "aport" },
            new[] { "capacitiveTouch", "standards", "", "dport", "aport" },
            new[] { "resistiveTouch", "standards", "", "dport", "cport" },
            new[] { "standards", "price", "", "dport", "bport" },
            new[] { "price", "selling", "", "dport", "bport" },
        };

        [Fact]
        public void ConnectorsRunFromTheFirstNodesPortIntoTheSecondNodesPortWithLabelsOnlyOnYesAndNo()
        {
            Assert.Equal(Calls.Length, _model.Connectors.Count);
            foreach (var (connector, call) in _model.Connectors.Cast<Connector>().Zip(Calls))
            {
                Assert.Equal((call[0], call[3]), (connector.TargetNode, connector.TargetPort));
                Assert.Equal((call[1], call[4]), (connector.SourceNode, connector.SourcePort));
                Assert.Equal(DecoratorShapes.Arrow, connector.SourceDecorator.Shape);
                Assert.Equal(DecoratorShapes.None, connector.TargetDecorator.Shape);
                Assert.Equal(call[2] == "" ? new string[0] : new[] { call[2] }, connector.Labels.Cast<Label>().Select(l => l.Text));
            }
        }

        [Fact]
        public void NodeNamesAreDistinct()
        {
            IEnumerable<string> names = _model.Nodes.Cast<Node>().Select(n => n.Name);

            Assert.Equal(names.Distinct(), names);
        }

        [Fact]
        public void EachFlowchartNodeHasAPortAtTheMiddleOfEachSide()
        {
            var sides = new[] { ("aport", 0f, .5f), ("bport", .5f, 0f), ("cport", 1f, .5f), ("dport", .5f, 1f) };
            List<BasicShape> flowchart = _model.Nodes.OfType<BasicShape>().ToList();

            Assert.Equal(10, flowchart.Count);
            Assert.All(flowchart, node => Assert.Equal(sides, node.Ports.Cast<Port>().Select(p => (p.Name, p.Offset.X, p.Offset.Y))));
        }

        [Fact]
        public void GroupedNodesNameTheGroupAsParentAndAreItsChildren()
        {
            Group group = _model.Nodes.OfType<Group>().Single();

            IEnumerable<string> members = _model.Nodes.Cast<Node>().Where(n => n.Parent != null).Select(n => n.Name);
            Assert.Equal(group.Children.Cast<string>(), members);
            Assert.All(_model.Nodes.Cast<Node>().Where(n => n.Parent != null), n => Assert.Equal(group.Name, n.Parent));
        }
    }
}
