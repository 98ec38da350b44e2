using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using MvcApplication69.Controllers;
using Syncfusion.JavaScript.DataVisualization.Models;
using Syncfusion.JavaScript.DataVisualization.Models.Diagram;
using Xunit;

namespace MvcApplication69.Tests
{
    public class PageTests : IClassFixture<WebApplicationFactory<Program>>
    {
        readonly HttpClient _client;
        readonly DiagramProperties _model = new DiagramBuilderModel().Model;

        public PageTests(WebApplicationFactory<Program> factory)
        {
            _client = factory.CreateClient();
        }

        // The JSON that the page assigns to a script variable.
        static JsonElement PageVariable(string page, string variable)
        {
            return JsonDocument.Parse(Regex.Match(page, "var " + variable + " = (.*);").Groups[1].Value).RootElement;
        }

        static IEnumerable<string> Names(JsonElement array)
        {
            return array.EnumerateArray().Select(e => e.GetProperty("name").GetString());
        }

        [Fact]
        public async Task PageHoldsTheDiagramModelAndThePalette()
        {
            string page = await _client.GetStringAsync("/");

            Assert.Contains("id=\"DiagramContent\"", page);
            JsonElement diagram = PageVariable(page, "diagramModel");
            Assert.Equal(_model.Nodes.Cast<Node>().Select(n => n.Name), Names(diagram.GetProperty("nodes")));
            Assert.Equal(_model.Connectors.Cast<Connector>().Select(c => c.Name), Names(diagram.GetProperty("connectors")));
            Assert.Equal("SnapToLines", diagram.GetProperty("snapSettings").GetProperty("snapConstraints").GetString());
            JsonElement palette = PageVariable(page, "paletteModel");
            Assert.Equal("DiagramContent", palette.GetProperty("diagramId").GetString());
            Assert.Equal("Basic Shapes", palette.GetProperty("selectedPaletteName").GetString());
            Assert.Equal(45, palette.GetProperty("paletteItemWidth").GetDouble());
            Assert.False(palette.GetProperty("showPaletteItemText").GetBoolean());
        }

        [Fact]
        public async Task PageHoldsThePaletteOfTheSelectedNameWithItsShapes()
        {
            JsonElement palette = PageVariable(await _client.GetStringAsync("/"), "paletteModel");

            JsonElement selected = palette.GetProperty("palettes").EnumerateArray()
                .Single(p => p.GetProperty("name").GetString() == palette.GetProperty("selectedPaletteName").GetString());
            Assert.Equal(new[] { "Rectangle", "Decision" }, Names(selected.GetProperty("items")));
        }

        [Fact]
        public async Task ImageNodeSourceIsServedFromThePage()
        {
            ImageNode image = _model.Nodes.OfType<ImageNode>().First();

            HttpResponseMessage response = await _client.GetAsync(new Uri(_client.BaseAddress, image.Source));

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
        }
    }
}
