using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;
using ZalreNix.Client;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

// API des Servers: sendet das Access-Token des angemeldeten Benutzers mit
// The server's API: sends the signed-in user's access token along
builder.Services.AddHttpClient("ZalreNix.ServerAPI", client => client.BaseAddress = new Uri(builder.HostEnvironment.BaseAddress))
    .AddHttpMessageHandler<BaseAddressAuthorizationMessageHandler>();
builder.Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("ZalreNix.ServerAPI"));

// Öffentliche API ohne Anmeldung (Arbeitgeber-Registrierung)
// Public API without sign-in (employer registration)
builder.Services.AddHttpClient("ZalreNix.PublicServerAPI", client => client.BaseAddress = new Uri(builder.HostEnvironment.BaseAddress));

builder.Services.AddMudServices();

// Anmeldung über OpenID Connect, Einstellungen in wwwroot/appsettings.json
// Sign-in through OpenID Connect, settings in wwwroot/appsettings.json
builder.Services.AddOidcAuthentication(options => builder.Configuration.Bind("Local", options.ProviderOptions));

await builder.Build().RunAsync();
