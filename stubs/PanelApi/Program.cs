// Stand-in for the panel's web API, which can't be had here. Start it with
// `dotnet run --project stubs/PanelApi -- --urls http://127.0.0.1:5080` and point the program at it
// with PANEL_API_URL=http://127.0.0.1:5080/api/. One POST endpoint takes what ApiService sends:
// istek "giris" signs in a user of users.json, istek "recete_aktar" keeps a prescription for a
// token that a sign-in issued and answers with a link to it.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var users = JsonSerializer.Deserialize<Dictionary<string, string>>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json")))!;
var tokens = new ConcurrentDictionary<string, string>();
var receteler = new ConcurrentDictionary<int, string>();
var receteSayisi = 0;

IResult Fail(string message) => Results.Json(new { status = "false", message });

app.MapPost("/api/", (JsonObject body, HttpRequest request) =>
{
    switch ((string?)body["istek"])
    {
        case "giris":
            var kullaniciAdi = (string?)body["kullanici_adi"];
            var sifre = (string?)body["sifre"];
            if (string.IsNullOrEmpty(kullaniciAdi) || string.IsNullOrEmpty(sifre)
                || !users.TryGetValue(kullaniciAdi, out var kayitli) || kayitli != sifre)
                return Fail("Kullanıcı adı veya şifre hatalı.");
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = kullaniciAdi;
            return Results.Json(new
            {
                status = "true",
                data = new { token, uts = Guid.NewGuid().ToString("N"), islem_token = Guid.NewGuid().ToString("N") }
            });
        case "recete_aktar":
            if (!tokens.ContainsKey((string?)body["token"] ?? ""))
                return Fail("Oturum geçersiz.");
            if (body["data"] is not JsonObject data)
                return Fail("Reçete verisi yok.");
            var n = Interlocked.Increment(ref receteSayisi);
            receteler[n] = data.ToJsonString();
            return Results.Json(new { status = "true", link = $"{request.Scheme}://{request.Host}/recete/{n}" });
        default:
            return Fail("Bilinmeyen istek.");
    }
});

app.MapGet("/recete/{n:int}", (int n) =>
    receteler.TryGetValue(n, out var recete) ? Results.Content(recete, "application/json") : Results.NotFound());

app.Run();
