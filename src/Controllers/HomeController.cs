/*
 * Serves the home page: builds a DiagramBuilderModel, passes a new symbol palette model to its
 * Palette method, then hands the builder's diagram model and that palette model to the view
 * through ViewData.
 */
using Microsoft.AspNetCore.Mvc;
using Syncfusion.JavaScript.DataVisualization.Models;

namespace MvcApplication69.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            DiagramBuilderModel builder = new DiagramBuilderModel();
            SymbolPaletteProperties symbolpalettes = new SymbolPaletteProperties();
            builder.Palette(symbolpalettes);
            ViewData["DiagramModel"] = builder.Model;
            ViewData["PaletteModel"] = symbolpalettes;
            return View();
        }
    }
}
