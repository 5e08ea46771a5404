// Stand-in of the outside web services that the museum's scripts call, on loopback: a replacement
// of the Europeana API (search and record) over a small data set of its own, the usage-data service
// (client IP, visitor registration, logs, stored in files), and the static files of the exhibition's
// sites (audio, asset bundles). Not the real services.
//
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--site FOLDER] [--data FOLDER]
//
// --site: the static files (default: site/ beside the program); --data: where visitors and logs
// are stored (default: a folder in the temporary directory).
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class WebStandIn
{
    static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly object StoreLock = new object();

    public static void Main(string[] args) => Build(args).Run();

    /// <summary>Starts the stand-in on a free loopback port; its address is in Urls.</summary>
    public static WebApplication Start(string dataFolder)
    {
        WebApplication app = Build(new[] { "--urls", "http://127.0.0.1:0", "--data", dataFolder });
        app.Start();
        return app;
    }

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        string site = Path.GetFullPath(app.Configuration["site"] ?? Path.Combine(AppContext.BaseDirectory, "site"));
        string data = app.Configuration["data"] ?? Path.Combine(Path.GetTempPath(), "museum-web-stand-in");
        Directory.CreateDirectory(data);
        var records = JsonSerializer.Deserialize<List<Record>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "europeana", "records.json")),
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

        app.MapGet("/api/v2/search.json", (HttpRequest request) => Search(request, records));
        app.MapGet("/api/v2/record/{set}/{local}.json", (HttpRequest request, string set, string local) =>
        {
            Record r = records.FirstOrDefault(x => x.Id == "/" + set + "/" + local);
            if (r == null) return Results.NotFound();
            var json = new JsonObject
            {
                ["success"] = true,
                ["object"] = new JsonObject
                {
                    ["about"] = r.Id,
                    ["aggregations"] = new JsonArray(new JsonObject
                    {
                        ["edmIsShownBy"] = ImageUrl(request, r),
                        ["edmRights"] = new JsonObject { ["def"] = Strings(r.Rights) },
                    }),
                    ["title"] = Strings(r.Titles),
                },
            };
            return Results.Text(json.ToJsonString(Compact), "application/json");
        });
        app.MapGet("/europeana/images/{file}", (string file) =>
            Results.File(Path.Combine(AppContext.BaseDirectory, "europeana", "images", Path.GetFileName(file)), "image/png"));

        app.MapGet("/apps/services/get-client-ip.php", (HttpContext context) => Results.Text(context.Connection.RemoteIpAddress?.ToString() ?? ""));
        app.MapPost("/apps/services/register-user.php", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            if (new[] { "IP", "AGENT", "LANGUAGE", "URL" }.Any(f => !form.ContainsKey(f))) return Results.BadRequest("Missing field");
            int number = Store(Path.Combine(data, "visitors.jsonl"), new JsonObject
            {
                ["IP"] = form["IP"].ToString(), ["AGENT"] = form["AGENT"].ToString(),
                ["LANGUAGE"] = form["LANGUAGE"].ToString(), ["URL"] = form["URL"].ToString(),
            });
            return Results.Text("VR" + number.ToString("D6"));
        });
        app.MapPost("/apps/services/insert-logs.php", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            if (new[] { "ID", "IP", "LOGS" }.Any(f => !form.ContainsKey(f))) return Results.BadRequest("Missing field");
            Store(Path.Combine(data, "logs.jsonl"), new JsonObject
            {
                ["ID"] = form["ID"].ToString(), ["IP"] = form["IP"].ToString(), ["LOGS"] = form["LOGS"].ToString(),
            });
            return Results.Text("Logs stored");
        });

        var files = new Microsoft.Extensions.FileProviders.PhysicalFileProvider(site);
        var types = new Microsoft.AspNetCore.StaticFiles.FileExtensionContentTypeProvider();
        types.Mappings[".a"] = "application/octet-stream";
        app.UseStaticFiles(new StaticFileOptions { FileProvider = files, ContentTypeProvider = types });
        return app;
    }

    /// <summary>Every query word must be a whole word of a title or subject; then the filters, then the page.
    /// An item's index is the record's subject words; its title and rights are always lists.</summary>
    static IResult Search(HttpRequest request, List<Record> records)
    {
        var q = request.Query;
        string key = q["wskey"];
        if (string.IsNullOrEmpty(key)) return Results.Text("{\"success\":false,\"error\":\"No API key\"}", "application/json", statusCode: 401);
        string[] words = q["query"].ToString().Split(new[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries);
        var found = records.Where(r => words.All(w => r.Titles.Concat(r.Subjects)
                .SelectMany(t => t.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Any(t => string.Equals(t, w, StringComparison.OrdinalIgnoreCase))))
            .Where(r => string.IsNullOrEmpty(q["edmType"]) || string.Equals(r.Type, q["edmType"], StringComparison.OrdinalIgnoreCase))
            .Where(r => q["reusability"] != "open" || r.Rights.All(OpenRights.Contains))
            .Where(r => q["media"] != "true" || !string.IsNullOrEmpty(r.Image))
            .ToList();
        int start = int.TryParse(q["start"], out int s) && s > 0 ? s : 1;
        int rows = int.TryParse(q["rows"], out int n) && n >= 0 ? n : 12;
        var items = new JsonArray();
        foreach (Record r in found.Skip(start - 1).Take(rows))
        {
            var item = new JsonObject { ["id"] = r.Id, ["index"] = Values(r.Subjects) };
            if (r.Languages.Count > 0) item["language"] = Values(r.Languages);
            item["link"] = Origin(request) + "/api/v2/record" + r.Id + ".json?wskey=" + key;
            item["provider"] = r.Provider;
            item["rights"] = Strings(r.Rights);
            item["title"] = Strings(r.Titles);
            item["type"] = r.Type;
            item["edmIsShownBy"] = ImageUrl(request, r);
            items.Add(item);
        }
        var json = new JsonObject
        {
            ["apikey"] = key, ["success"] = true, ["itemsCount"] = items.Count, ["totalResults"] = found.Count, ["items"] = items,
        };
        return Results.Text(json.ToJsonString(Compact), "application/json");
    }

    static string Origin(HttpRequest request) => request.Scheme + "://" + request.Host;
    static string ImageUrl(HttpRequest request, Record r) => Origin(request) + "/europeana/images/" + r.Image;
    static JsonArray Strings(List<string> values) => new JsonArray(values.Select(v => (JsonNode)v).ToArray());

    /// <summary>An array where the record has several values, else the one value as a string.</summary>
    static JsonNode Values(List<string> values) => values.Count == 1 ? values[0] : Strings(values);

    static readonly HashSet<string> OpenRights = new HashSet<string> { "http://creativecommons.org/publicdomain/mark/1.0/", "http://creativecommons.org/publicdomain/zero/1.0/" };

    /// <summary>Appends a line to a store and answers its number, from 1.</summary>
    static int Store(string file, JsonObject line)
    {
        lock (StoreLock)
        {
            int number = File.Exists(file) ? File.ReadLines(file).Count() + 1 : 1;
            File.AppendAllText(file, line.ToJsonString(Compact) + "\n");
            return number;
        }
    }

    public class Record
    {
        public string Id { get; set; }
        public List<string> Titles { get; set; } = new List<string>();
        public List<string> Subjects { get; set; } = new List<string>();
        public string Type { get; set; }
        public List<string> Rights { get; set; } = new List<string>();
        public string Provider { get; set; }
        public List<string> Languages { get; set; } = new List<string>();
        public string Image { get; set; }
    }
}
