using Microsoft.Extensions.FileProviders;
using velmeTia.Example.Components;
using velmeTia.Modal;

var builder = WebApplication.CreateBuilder(args);
// Serves the library's static files (_content/velmeTia/) and the framework's script when run from
// the build output, in any environment.
builder.WebHost.UseStaticWebAssets();

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddDalrorixModal();

var app = builder.Build();

// Bootstrap and Font Awesome, installed by npm into node_modules, are served under /lib.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(builder.Environment.ContentRootPath, "node_modules")),
    RequestPath = "/lib",
});
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();
