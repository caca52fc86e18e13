// Stand-in for what the dashboard talks to and can't be had here: the backend API that SFBasicApi
// calls, the sign-in service (a page listing the users of the data), the other modules' and the
// home page (one page saying who arrived and where to) and the BI server (its embed script). It
// also serves the built app. Its data is one JSON file, loaded at start; what the jobs write
// (submissions, user events, sign-in tokens) stays in memory while it runs.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using QRCoder;

namespace StandInServer;

public class Program
{
    public static void Main(string[] args) => Create(args).Run();

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseStaticWebAssets();
        var data = new StandInData(builder.Configuration["DataFile"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
        var signInPort = builder.Configuration.GetValue("SignInPort", 5081);
        builder.Services.AddSingleton(data);

        var app = builder.Build();
        app.UseBlazorFrameworkFiles();
        app.UseStaticFiles();
        app.UseRouting();
        app.MapStaticAssets(Path.Combine(AppContext.BaseDirectory, "StandInServer.staticwebassets.endpoints.json"));
        MapApi(app, data);
        MapSignIn(app.MapGroup("").RequireHost($"*:{signInPort}"), data);
        app.MapFallbackToFile("index.html");
        return app;
    }

    private static void MapApi(WebApplication app, StandInData data)
    {
        var api = app.MapGroup("/api");
        api.MapGet("/User/Info", (HttpRequest request) => data.UserOf(request) is { } user ? Results.Json(data.UserInfo(user)) : Results.Unauthorized());
        api.MapGet("/PlannedOutage/Active", () => data.Array("plannedOutages").Where(o => DateTime.Parse(o["ends"].GetValue<string>()) > DateTime.Now).ToList());
        api.MapMethods("/BoldBI/Authorize", ["GET", "POST"], (HttpRequest request) =>
            data.UserOf(request) is { } user ? Results.Json(new { access_token = Guid.NewGuid().ToString("N"), email = data.Text(user, "email") }) : Results.Unauthorized());

        // The QR code of a public sign-up link; the web form's dialog shows it through a plain img.
        api.MapGet("/QR/GenerateURL", (string url) => Results.File(PngByteQRCodeHelper.GetQRCode(url, QRCodeGenerator.ECCLevel.Q, 8), "image/png"));

        // Everything below asks for a signed-in user.
        var signedIn = api.MapGroup("").AddEndpointFilter(async (context, next) =>
            data.UserOf(context.HttpContext.Request) == null ? Results.Unauthorized() : await next(context));

        signedIn.MapGet("/Engagement/Entity/{id}/PushPortals", (string id) =>
            new { list = data.Array("pushPortals").Where(p => data.Text(p, "entityId") == id).ToList() });
        signedIn.MapGet("/Engagement/PushPortal/{childJourneyId}", (string childJourneyId) =>
            data.Root["forms"]?[childJourneyId] is { } form ? Results.Json(form) : Results.NotFound());
        signedIn.MapGet("/Subscriber/Validate", (string phoneNumber) => data.CanSendTo(phoneNumber));
        signedIn.MapPost("/Engagement/PushPortal", (JsonObject send) => data.Submit(send));
        signedIn.MapPost("/Clarity/UserEvent", (JsonObject record) => { lock (data.UserEvents) data.UserEvents.Add(record); return true; });
        signedIn.MapGet("/Engagement/Entity/{id}/ChildJourneys", (string id) => data.Array("childJourneys").Where(j => data.Text(j, "entityId") == id).ToList());
        signedIn.MapGet("/Engagement/Entity/{id}/HeaderLogo", (string id, HttpRequest request) =>
            data.Array("entities").FirstOrDefault(e => data.Text(e, "id") == id) is { } entity
                ? Results.Json($"{request.Scheme}://{request.Host}{data.Text(entity, "headerLogo") ?? "/media/logo.png"}")
                : Results.NotFound());
        signedIn.MapGet("/Engagement/Entity/{id}/ReportDataSet", (string id) => data.ReportRows(id));
        signedIn.MapGet("/Engagement/Entity/{id}/RecipientReport", (string id, int month, int year) =>
            new { items = data.Recipients().Where(r => data.Text(r, "businessEntityId") == id && data.Created(r).Month == month && data.Created(r).Year == year).Select(StandInData.Masked).ToList() });
        signedIn.MapGet("/Engagement/Recipient/{traceId}/PhoneNumber", (string traceId) =>
            data.Recipients().FirstOrDefault(r => data.Text(r, "traceId") == traceId) is { } r ? Results.Json(data.Text(r, "phoneNumber")) : Results.NotFound());
        signedIn.MapGet("/Engagement/Recipient/{traceId}/FirstName", (string traceId) =>
            data.Recipients().FirstOrDefault(r => data.Text(r, "traceId") == traceId) is { } r ? Results.Json(data.Text(r, "firstName")) : Results.NotFound());

        app.MapGet("/media/logo.png", () => Results.File(BlankPng, "image/png"));
        app.MapGet("/bi/{**path}", (string path) => path.EndsWith("embed.js")
            ? Results.File(Path.Combine(AppContext.BaseDirectory, "bi", "embed.js"), "text/javascript")
            : Results.NotFound());
    }

    private static void MapSignIn(RouteGroupBuilder site, StandInData data)
    {
        site.MapGet("/login", (string redirect) => Page("Sign in", string.Join("", data.Array("users").Select(u =>
            $"<li><a href=\"/login/{data.Text(u, "id")}?redirect={Uri.EscapeDataString(redirect)}\">{Encode($"{data.Text(u, "firstName")} {data.Text(u, "lastName")}")}</a> {Encode(data.Text(u, "email"))}</li>")), "ul"));
        site.MapGet("/login/{userId}", (string userId, string redirect) =>
            data.Array("users").FirstOrDefault(u => data.Text(u, "id") == userId) is { } user
                ? Results.Redirect($"{redirect}?token={data.IssueToken(user)}&redirect=/")
                : Results.NotFound());
        site.MapGet("/auth", (string redirect, string token) => Page("Welcome",
            data.UserOf(token) is { } user ? $"{Encode(data.Text(user, "email"))} arrived, going to {Encode(redirect)}" : $"An unknown user arrived, going to {Encode(redirect)}", "p"));
    }

    private static IResult Page(string title, string body, string tag) =>
        Results.Content($"<!DOCTYPE html><html><head><title>{title}</title></head><body><h1>{title}</h1><{tag}>{body}</{tag}></body></html>", "text/html");

    private static string Encode(string text) => System.Net.WebUtility.HtmlEncode(text);

    private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
}

/// <summary>
/// The data file, and what the jobs add to it while the server runs.
/// </summary>
public class StandInData
{
    public JsonNode Root { get; }
    public List<JsonObject> Submissions { get; } = new();
    public List<JsonObject> UserEvents { get; } = new();
    private readonly Dictionary<string, JsonNode> tokens = new();

    /// <summary>National number lengths of the country codes the forms use; others follow E.164 alone.</summary>
    private static readonly Dictionary<string, (int Min, int Max)> NationalLengths = new() { ["1"] = (10, 10), ["55"] = (10, 11), ["34"] = (9, 9), ["351"] = (9, 9) };

    public StandInData(string path) => Root = JsonNode.Parse(File.ReadAllText(path));

    public IEnumerable<JsonNode> Array(string name) => Root[name]?.AsArray() ?? new JsonArray();

    public string Text(JsonNode node, string key) => node?[key]?.GetValue<string>();

    public DateTime Created(JsonNode recipient) => DateTime.Parse(Text(recipient, "createdDate"));

    public string IssueToken(JsonNode user)
    {
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        lock (tokens) tokens[token] = user;
        return token;
    }

    public JsonNode UserOf(string token)
    {
        lock (tokens) return token != null && tokens.TryGetValue(token, out var user) ? user : null;
    }

    public JsonNode UserOf(HttpRequest request)
    {
        var header = request.Headers.Authorization.ToString();
        return header.StartsWith("Bearer ") ? UserOf(header["Bearer ".Length..]) : null;
    }

    public object UserInfo(JsonNode user)
    {
        var entities = Array("entities").ToList();
        var accessible = user["entities"].AsArray().Select(id => entities.First(e => Text(e, "id") == id.GetValue<string>())).ToList();
        return new
        {
            userView = new
            {
                user = new { id = Text(user, "id"), firstName = Text(user, "firstName"), lastName = Text(user, "lastName"), email = Text(user, "email") },
                accountEntity = entities.First(e => Text(e, "id") == Text(user, "account")),
                accessibleEntities = accessible
            },
            claims = user["claims"].AsArray().Select(c => c.GetValue<string>())
        };
    }

    /// <summary>
    /// A valid E.164 number, of the right length for its country code, that has not unsubscribed.
    /// </summary>
    public bool CanSendTo(string phoneNumber)
    {
        if (!Regex.IsMatch(phoneNumber ?? "", @"^\+[1-9]\d{6,14}$")) return false;
        var code = NationalLengths.Keys.FirstOrDefault(c => phoneNumber[1..].StartsWith(c));
        var national = code == null ? 0 : phoneNumber.Length - 1 - code.Length;
        if (code != null && (national < NationalLengths[code].Min || national > NationalLengths[code].Max)) return false;
        return !Array("unsubscribed").Any(n => n.GetValue<string>() == phoneNumber);
    }

    /// <summary>
    /// Keeps a portal send as a new recipient of its journey.
    /// </summary>
    public bool Submit(JsonObject send)
    {
        var journeyId = Text(send, "ChildJourneyId");
        var portal = Array("pushPortals").FirstOrDefault(p => Text(p, "childCampaignId") == journeyId);
        if (portal == null || !CanSendTo(Text(send, "PhoneNumber"))) return false;
        string Variable(string name) => send["Variables"]?.AsArray().FirstOrDefault(v => Text(v, "Name") == name) is { } v ? Text(v, "Value") : null;
        lock (Submissions) Submissions.Add(new JsonObject
        {
            ["traceId"] = Text(send, "TraceId"),
            ["phoneNumber"] = Text(send, "PhoneNumber"),
            ["firstName"] = Variable("FirstName"),
            ["language"] = Variable("Language") ?? Text(portal, "defaultLocalization"),
            ["entryMethod"] = Text(send, "EntryMethod"),
            ["createdDate"] = DateTime.Now.ToString("s"),
            ["businessEntityId"] = Text(portal, "entityId"),
            ["childJourneyId"] = journeyId,
            ["journeyName"] = Title(portal),
            ["numberOfEpisodes"] = 0,
            ["percentComplete"] = 0,
            ["variables"] = send["Variables"]?.DeepClone()
        });
        return true;
    }

    /// <summary>The recipients of the data, then the portal's, each with its subscriber's id.</summary>
    public List<JsonNode> Recipients()
    {
        lock (Submissions)
            return Array("recipients").Concat(Submissions).Select(r =>
            {
                var copy = r.DeepClone();
                copy["subscriberId"] = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(Text(r, "phoneNumber")))).ToString();
                return copy;
            }).ToList();
    }

    /// <summary>Only the last six digits of the phone number and no first name.</summary>
    public static JsonNode Masked(JsonNode recipient)
    {
        var phone = recipient["phoneNumber"].GetValue<string>();
        recipient["phoneNumber"] = phone[^Math.Min(6, phone.Length)..];
        recipient["firstName"] = "****";
        recipient.AsObject().Remove("variables");
        return recipient;
    }

    /// <summary>The report events of an entity: those of the data, and a portal entry for each send.</summary>
    public List<JsonNode> ReportRows(string entityId)
    {
        var entity = Array("entities").First(e => Text(e, "id") == entityId);
        var parent = Array("entities").FirstOrDefault(e => Text(e, "id") == Text(entity, "parent"));
        List<JsonNode> sent;
        lock (Submissions)
            sent = Submissions.Where(s => Text(s, "businessEntityId") == entityId).Select(s => (JsonNode)new JsonObject
            {
                ["eventDate"] = DateTime.Parse(Text(s, "createdDate")).ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture),
                ["eventType"] = "Entry Point:PushPortal",
                ["engageRecipientId"] = Text(s, "phoneNumber"),
                ["videoLengthSeconds"] = "0",
                ["videoTimeWatchedSeconds"] = "0",
                ["journeyId"] = Text(s, "childJourneyId"),
                ["compiledJourneyName"] = Text(s, "journeyName")
            }).ToList();
        return Array("reportEvents").Where(r => Text(r, "businessEntityId") == entityId).Select(r => r.DeepClone()).Concat(sent).Select(r =>
        {
            r["businessEntityId"] = entityId;
            r["businessEntityName"] = Text(entity, "title");
            r["businessEntityParentId"] = Text(parent, "id") ?? entityId;
            return r;
        }).ToList();
    }

    private string Title(JsonNode portal) => Text(portal["localizationData"]?.AsArray().FirstOrDefault(l => Text(l, "localization") == "ENG"), "label");
}
