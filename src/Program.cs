using System.Text.Json.Serialization;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
// The page writes the models as JSON: camelCase names, enums as their names.
builder.Services.AddControllersWithViews()
    .AddJsonOptions(options => options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter()));

var app = builder.Build();
app.UseStaticFiles();
// The client-side stand-in for the widget scripts.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "../stubs/scripts")),
    RequestPath = "/scripts"
});
app.MapDefaultControllerRoute();
app.Run();
