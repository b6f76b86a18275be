using System.Net;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json;
using MudBlazor;
using MudBlazor.Services;
using Shared = ZalreNix.Shared;

namespace ZalreNix.Tests;

/// <summary>
/// Renders the client's pages with the real MatBlazor stand-in and MudBlazor; the HTTP answers
/// (by path) and the navigation are the test's.
/// </summary>
public abstract class PageTest : BunitContext, IDisposable, IAsyncLifetime
{
    protected readonly Dictionary<string, string> Answers = new();
    protected readonly List<(HttpRequestMessage Request, string Body)> Sent = new();
    protected readonly BunitAuthorizationContext Auth;

    /// <summary>Paths whose answer waits until the test completes the task.</summary>
    protected readonly Dictionary<string, TaskCompletionSource> Held = new();

    protected PageTest()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddMudServices();
        var handler = new Handler(this);
        Services.AddSingleton(new HttpClient(handler) { BaseAddress = new Uri("http://localhost/") });
        Services.AddHttpClient("ZalreNix.PublicServerAPI", c => c.BaseAddress = new Uri("http://localhost/")).ConfigurePrimaryHttpMessageHandler(() => handler);
        Auth = AddAuthorization();
    }

    // MudBlazor's services only dispose asynchronously
    void IDisposable.Dispose()
    {
    }

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

    protected BunitNavigationManager Nav => Services.GetRequiredService<BunitNavigationManager>();

    protected void Answer(string path, object value) => Answers[path] = JsonSerializer.Serialize(value);

    protected IEnumerable<string> Snackbars => Services.GetRequiredService<ISnackbar>().ShownSnackbars.Select(s => s.Message);

    protected (HttpRequestMessage Request, string Body) Posted(string path) =>
        Sent.Single(s => s.Request.Method == HttpMethod.Post && s.Request.RequestUri.AbsolutePath == "/" + path);

    protected static Shared.Document Doc(string created, string type, string description, string file) => new()
    {
        created = DateTime.Parse(created), type = type, description = description, filename = file, link = "filedownload/x/" + file
    };

    private class Handler(PageTest test) : HttpMessageHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            test.Sent.Add((request, request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken)));
            var path = request.RequestUri.AbsolutePath.TrimStart('/');
            if (test.Held.TryGetValue(path, out var held))
                await held.Task;
            return test.Answers.TryGetValue(path, out var answer)
                ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(answer) }
                : new HttpResponseMessage(HttpStatusCode.NotFound);
        }
    }
}
