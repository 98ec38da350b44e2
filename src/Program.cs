using System.Text.Json.Serialization;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
// The page writes the models with this serializer: camelCase names, enums as their names.
builder.Services.AddControllersWithViews()
    .AddJsonOptions(options => options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter()));

var app = builder.Build();
app.UseStaticFiles();
// The client-side stand-in for the widget scripts is served from stubs/, not copied into wwwroot.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.GetFullPath(Path.Combine(app.Environment.ContentRootPath, "..", "stubs", "scripts"))),
    RequestPath = "/scripts"
});
app.MapDefaultControllerRoute();
app.Run();
