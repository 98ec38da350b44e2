/*
 * Checks the home page and the diagram built by DiagramBuilderModel. The HTTP tests fetch "/"
 * through a client from the shared WebApplicationFactory, pull the JSON assigned to the page's
 * diagramModel and paletteModel script variables, and compare it with a model the test class
 * builds itself. The other tests inspect that model directly: connector ends, ports, node names
 * and grouping. xUnit makes a new instance for each test, so each test gets its own _model and
 * client.
 */
using System.Net;
using System.Text.Json;
using Regex = System.Text.RegularExpressions.Regex;
using Microsoft.AspNetCore.Mvc.Testing;
using MvcApplication69.Controllers;
using Syncfusion.JavaScript.DataVisualization.DiagramEnums;
using Syncfusion.JavaScript.DataVisualization.Models;
using Syncfusion.JavaScript.DataVisualization.Models.Diagram;
using Xunit;

namespace MvcApplication69.Tests
{
    public class DiagramBuilderTests : IClassFixture<WebApplicationFactory<Program>>
    {
        readonly HttpClient _client;
        /// <summary>
        /// This model is built apart from the controller's, so comparing the page against it relies
        /// on DiagramBuilderModel producing the same nodes and connectors each time.
        /// </summary>
        readonly DiagramProperties _model = new DiagramBuilderModel().Model;

        public DiagramBuilderTests(WebApplicationFactory<Program> factory)
        {
            _client = factory.CreateClient();
        }

        // The JSON that the page assigns to a script variable.
        static JsonElement PageVariable(string page, string variable)
        {
            // The greedy group stops at the last semicolon on the line, so the JSON must sit on
            // one line with nothing after it. With no match the group is empty and Parse throws a
            // JsonException.
            return JsonDocument.Parse(Regex.Match(page, "var " + variable + " = (.*);").Groups[1].Value).RootElement;
        }

        static IEnumerable<string> Names(JsonElement array)
        {
            // Expects a lowercase "name" key on every element; GetProperty throws if one lacks it.
            return array.EnumerateArray().Select(e => e.GetProperty("name").GetString());
        }

        [Fact]
        public async Task PageHoldsTheDiagramModelAndThePaletteThatDropsOntoIt()
        {
            string page = await _client.GetStringAsync("/");

            JsonElement diagram = PageVariable(page, "diagramModel");
            // Sequence equality is ordered, so the page must keep the model's node and connector
            // order.
            Assert.Equal(_model.Nodes.Cast<Node>().Select(n => n.Name), Names(diagram.GetProperty("nodes")));
            Assert.Equal(_model.Connectors.Cast<Connector>().Select(c => c.Name), Names(diagram.GetProperty("connectors")));
            // GetString throws on a JSON number, so this also checks that the enum is written by
            // name.
            Assert.Equal("SnapToLines", diagram.GetProperty("snapSettings").GetProperty("snapConstraints").GetString());
            // The palette's diagramId must equal the id of a div written exactly as this literal
            // markup.
            Assert.Contains("<div id=\"" + PageVariable(page, "paletteModel").GetProperty("diagramId").GetString() + "\">", page);
        }

        [Fact]
        public async Task PageHoldsThePaletteOfTheSelectedNameWithItsShapes()
        {
            JsonElement palette = PageVariable(await _client.GetStringAsync("/"), "paletteModel");

            // Single throws unless exactly one palette carries the selected name.
            JsonElement selected = palette.GetProperty("palettes").EnumerateArray()
                .Single(p => p.GetProperty("name").GetString() == palette.GetProperty("selectedPaletteName").GetString());
            Assert.Equal(new[] { "Rectangle", "Decision" }, Names(selected.GetProperty("items")));
        }

        [Fact]
        public async Task PageDefinesEachEventFunctionThatTheModelNamesAndLoadsTheWidgetScript()
        {
            string page = await _client.GetStringAsync("/");

            // Reflects over every public string property of DiagramProperties, which are the
            // event-name properties; the count check below fails if another string property is
            // added.
            var events = typeof(DiagramProperties).GetProperties().Where(p => p.PropertyType == typeof(string)).Select(p => p.GetValue(_model));
            Assert.Equal(9, events.Count());
            // The name goes into the pattern unescaped and must be followed by "(".
            Assert.All(events, name => Assert.Matches(@"function " + name + @"\(", page));
            // Takes the first script tag's src; Program.cs serves /scripts from stubs/scripts.
            HttpResponseMessage script = await _client.GetAsync(Regex.Match(page, "<script src=\"([^\"]+)\"").Groups[1].Value);
            Assert.Equal("text/javascript", script.Content.Headers.ContentType.MediaType);
        }

        [Fact]
        public async Task ImageNodeSourceIsServedFromThePage()
        {
            ImageNode image = _model.Nodes.OfType<ImageNode>().Single();

            // Uri(Uri, string) resolves a relative Source against the base address; an absolute
            // Source ignores it.
            HttpResponseMessage response = await _client.GetAsync(new Uri(_client.BaseAddress, image.Source));

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
        }

        // CreateConnector's arguments, in call order: first node, second node, label ("-" for none), fourth and fifth port.
        static readonly string[] Calls =
        {
            "manufacturing simProjection - dport bport",
            "simProjection manufacturingProcess Yes dport bport",
            "simProjection dualSim No cport aport",
            "dualSim manufacturingProcess - dport cport",
            "manufacturingProcess touch - dport bport",
            "touch capacitiveTouch Yes aport cport",
            "touch resistiveTouch No cport aport",
            "capacitiveTouch standards - dport aport",
            "resistiveTouch standards - dport cport",
            "standards price - dport bport",
            "price selling - dport bport",
        };

        [Fact]
        public void ConnectorsRunFromTheFirstNodesPortIntoTheSecondNodesPortWithLabelsOnlyOnYesAndNo()
        {
            // Zip stops at the shorter sequence, so without this count check extra connectors
            // would go unchecked.
            Assert.Equal(Calls.Length, _model.Connectors.Count);
            foreach (var (connector, call) in _model.Connectors.Cast<Connector>().Zip(Calls.Select(c => c.Split(' '))))
            {
                // The ends are reversed: for "manufacturing simProjection - dport bport" the
                // target is manufacturing at dport and the source is simProjection at bport.
                Assert.Equal((call[0], call[3]), (connector.TargetNode, connector.TargetPort));
                Assert.Equal((call[1], call[4]), (connector.SourceNode, connector.SourcePort));
                // The arrow sits on the source end and the target end has none.
                Assert.Equal((DecoratorShapes.Arrow, DecoratorShapes.None), (connector.SourceDecorator.Shape, connector.TargetDecorator.Shape));
                // "-" means no labels. Otherwise there is exactly one label, so "simProjection
                // dualSim No cport aport" expects just "No".
                Assert.Equal(call[2] == "-" ? new string[0] : new[] { call[2] }, connector.Labels.Cast<Label>().Select(l => l.Text));
            }
        }

        [Fact]
        public void NodeNamesAreDistinct()
        {
            IEnumerable<string> names = _model.Nodes.Cast<Node>().Select(n => n.Name);

            // Distinct keeps first occurrences in order, so any repeated name makes the sequences
            // differ.
            Assert.Equal(names.Distinct(), names);
        }

        [Fact]
        public void EachFlowchartNodeHasAPortAtTheMiddleOfEachSide()
        {
            // Each tuple is (name, x, y): aport on the x = 0 side, bport on y = 0, cport on x = 1,
            // dport on y = 1, each at .5 on the other axis. Ports must appear in this order, and
            // floats compare exactly.
            var sides = new[] { ("aport", 0f, .5f), ("bport", .5f, 0f), ("cport", 1f, .5f), ("dport", .5f, 1f) };
            List<BasicShape> flowchart = _model.Nodes.OfType<BasicShape>().ToList();

            Assert.Equal(10, flowchart.Count);
            Assert.All(flowchart, node => Assert.Equal(sides, node.Ports.Cast<Port>().Select(p => (p.Name, p.Offset.X, p.Offset.Y))));
        }

        [Fact]
        public void GroupedNodesNameTheGroupAsParentAndAreItsChildren()
        {
            Group group = _model.Nodes.OfType<Group>().Single();

            // Children holds names, and Cast throws if it holds anything else. The nodes naming
            // the group as Parent must match Children in count and in node-list order.
            Assert.Equal(group.Children.Cast<string>(), _model.Nodes.Cast<Node>().Where(n => n.Parent == group.Name).Select(n => n.Name));
        }
    }
}
