// Stands in for the ZalreNix server, which this repository does not hold. It serves the built
// client and does the work behind each API call on one data folder (setting DataFolder):
//   employers.json                      the employers: ID, Name, Logo (a file in logos/)
//   documents/<receiver>/<sender>/<id>/ one document: the file and filedata.json (Filedata)
//   notes/<employer>/                   the secure notes sent to an employer
//   outbox/                             the mails; the mail service is not rebuilt
// Not rebuilt either: the sign-in service (SignIn.cs stands in for it).
using System.Text.Json;
using ZalreNix.Shared;

var builder = WebApplication.CreateBuilder(args);
// The client and its libraries are served from their build output, in every environment
builder.WebHost.UseStaticWebAssets();
builder.Services.AddCors();
var app = builder.Build();
var data = Path.Combine(app.Environment.ContentRootPath, app.Configuration["DataFolder"] ?? "data");
var json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

// A page load gets the client, also where a client page and an API call share a path (dashboard,
// owndocs, userinfo, SecureNote), and is not stored, so that the browser fetches the API's answer
// there; the sign-in pages are the server's own
app.Use((context, next) =>
{
    if (HttpMethods.IsGet(context.Request.Method) && context.Request.Headers.Accept.ToString().Contains("text/html")
        && !context.Request.Path.StartsWithSegments("/connect"))
    {
        context.Request.Path = "/index.html";
        context.Response.Headers.CacheControl = "no-store";
    }
    return next();
});
app.UseBlazorFrameworkFiles();
app.UseStaticFiles();
app.UseRouting();
app.UseCors();
SignIn.Map(app);

// Every API call below acts for the user of its access token, and refuses without one
var api = app.MapGroup("").AddEndpointFilter(async (context, next) =>
    SignIn.UserOf(context.HttpContext.Request) is null ? Results.Unauthorized() : await next(context));
SignedInUser User(HttpContext http) => SignIn.UserOf(http.Request);

Employer[] Employers() => JsonSerializer.Deserialize<Employer[]>(File.ReadAllText(Path.Combine(data, "employers.json")), json);

ZalreNix.Shared.UserInfo Info(SignedInUser user) => new()
{
    UserID = user.ID,
    Mail = user.Mail,
    Displayname = user.Name,
    MailLink = "mailto:?subject=" + Uri.EscapeDataString("Meine ZalreNix-ID")
        + "&body=" + Uri.EscapeDataString("Bitte senden Sie meine Dokumente über ZalreNix an meine ZalreNix-ID: " + user.ID)
};

string[] Folders(params string[] path)
{
    var folder = Path.Combine([data, "documents", .. path]);
    return Directory.Exists(folder) ? Directory.GetDirectories(folder) : [];
}

// A document's folder holds its file beside filedata.json
string FileOf(string folder) => Directory.GetFiles(folder).First(f => Path.GetFileName(f) != "filedata.json");

// The documents that sender sent to receiver, newest first
List<Document> Documents(string receiver, string sender) => Folders(receiver, sender)
    .Select(folder => (folder, filedata: JsonSerializer.Deserialize<Filedata>(File.ReadAllText(Path.Combine(folder, "filedata.json")), json)))
    .OrderByDescending(d => d.filedata.created)
    .Select(d => new Document
    {
        created = d.filedata.created,
        type = d.filedata.type,
        description = d.filedata.description,
        filename = Path.GetFileName(FileOf(d.folder)),
        link = $"filedownload/{sender}/{Path.GetFileName(d.folder)}"
    }).ToList();

ZalreNix.Shared.Dashboard Board(SignedInUser user, string employerId)
{
    var employer = Employers().FirstOrDefault(e => e.ID == employerId);
    return new() { EmployerID = employerId, Employername = employer?.Name ?? employerId, Companylogo = employer?.Logo, userinfo = Info(user) };
}

api.MapGet("/Dashboard", (HttpContext http) =>
{
    var user = User(http);
    var boards = Folders(user.ID).Select(Path.GetFileName).Where(sender => sender != user.ID)
        .Select(sender => { var board = Board(user, sender); board.ListDocuments = Documents(user.ID, sender); return board; })
        .Where(board => board.ListDocuments.Count > 0).ToArray();
    // No employer has sent anything yet: one entry without EmployerID, for the mail link
    return boards.Length > 0 ? boards : [new ZalreNix.Shared.Dashboard { userinfo = Info(user) }];
});

api.MapGet("/employerdata/{id}", (HttpContext http, string id) => Documents(User(http).ID, id));
api.MapGet("/employerdata/dummy/{id}", (HttpContext http, string id) => Board(User(http), id));
api.MapGet("/owndocs", (HttpContext http) => Documents(User(http).ID, User(http).ID));

// An upload: the file in part "uploadFile", its Filedata in header "filemodel"
api.MapPost("/owndocsuploader", async (HttpContext http) =>
{
    var form = await http.Request.ReadFormAsync();
    var file = form.Files["uploadFile"];
    var filedata = JsonSerializer.Deserialize<Filedata>(http.Request.Headers["filemodel"].ToString(), json);
    var folder = Path.Combine(data, "documents", filedata.receiverID, User(http).ID, Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(folder);
    await using (var stream = File.Create(Path.Combine(folder, Path.GetFileName(file.FileName))))
        await file.CopyToAsync(stream);
    File.WriteAllText(Path.Combine(folder, "filedata.json"), JsonSerializer.Serialize(filedata, json));
    return Results.Ok();
});

// The file as base64 text; the client saves its bytes
api.MapGet("/filedownload/{sender}/{id}", (HttpContext http, string sender, string id) =>
{
    var folder = Path.Combine(data, "documents", User(http).ID, sender, id);
    if (!Directory.Exists(folder))
        return Results.NotFound();
    return Results.Text(Convert.ToBase64String(File.ReadAllBytes(FileOf(folder))));
});

// Only a document that the user filed for himself can be deleted
api.MapGet("/filedelete/{sender}/{id}", (HttpContext http, string sender, string id) =>
{
    var folder = Path.Combine(data, "documents", User(http).ID, sender, id);
    if (sender != User(http).ID || !Directory.Exists(folder))
        return Results.NotFound();
    Directory.Delete(folder, true);
    return Results.Text("deleted");
});

api.MapGet("/UserInfo", (HttpContext http) => Info(User(http)));
api.MapGet("/SecureNote", (HttpContext http) => Info(User(http)));

api.MapPost("/SecureNote", (HttpContext http, Note note) =>
{
    var folder = Path.Combine(data, "notes", Path.GetFileName(note.EmployerID));
    Directory.CreateDirectory(folder);
    File.WriteAllText(Path.Combine(folder, $"{DateTime.Now:yyyyMMdd-HHmmss}-{User(http).ID}.json"),
        JsonSerializer.Serialize(new { from = User(http).ID, note.Subject, note.Message }, json));
    return Results.Ok();
});

// The registration mail: written to the outbox instead of sent
app.MapPost("/api/employerregistermail", async (HttpRequest request) =>
{
    var mail = JsonSerializer.Deserialize<MailRequest>((await request.ReadFormAsync())["request"].ToString(), json);
    var outbox = Path.Combine(data, "outbox");
    Directory.CreateDirectory(outbox);
    File.WriteAllText(Path.Combine(outbox, $"{DateTime.Now:yyyyMMdd-HHmmss}-{Guid.NewGuid():N}.txt"),
        $"To: {mail.ToEmail}\nSubject: {mail.Subject}\n\n{mail.Body}\n");
    return Results.Ok();
});

app.MapGet("/logo/{file}", (string file) => Results.File(Path.Combine(data, "logos", Path.GetFileName(file)), "image/png"));

app.MapFallbackToFile("index.html");
app.Run();

record Employer(string ID, string Name, string Logo);

record Note(string EmployerID, string Subject, string Message);
