/*
 * Runs the panel API inside the test process once for the whole class and drives ApiService
 * against it over real HTTP. The tests cover sign-in tokens, the server's rejection message, a
 * prescription that comes back through the returned link, an unknown token, and a port where
 * nothing listens. The fixture sets PANEL_API_URL before any test builds an ApiService.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using Selveria.Helpers;
using Selveria.Models;
using Selveria.Services;
using Xunit;

namespace Selveria.Tests
{
    /// <summary>
    /// Starts the panel API stand-in (stubs/PanelApi) in this process on a free loopback port and
    /// points ApiService at it through PANEL_API_URL.
    /// </summary>
    public sealed class PanelApi
    {
        public PanelApi()
        {
            var port = FreePort();
            // The entry point of the PanelApi assembly runs on its own thread because app.Run()
            // blocks until the server stops. IsBackground lets the test process exit without
            // stopping it, and the string[] arguments are wrapped in object[] for Invoke.
            var main = Assembly.Load("PanelApi").EntryPoint!;
            new Thread(() => main.Invoke(null, new object[] { new[] { "--urls", $"http://127.0.0.1:{port}" } })) { IsBackground = true }.Start();
            // Polls until the server accepts a connection. Attempts 0 to 199 that fail sleep 50 ms
            // each, about 10 s in all. At attempt 200 the when filter no longer matches, so the
            // SocketException escapes and fixture construction fails.
            for (var deneme = 0; ; deneme++)
            {
                try { using var _ = new TcpClient("127.0.0.1", port); break; }
                catch (SocketException) when (deneme < 200) { Thread.Sleep(50); }
            }
            // The trailing /api/ matches the server's MapPost route.
            Environment.SetEnvironmentVariable("PANEL_API_URL", $"http://127.0.0.1:{port}/api/");
        }

        public static int FreePort()
        {
            // Binding port 0 makes the OS choose an unused loopback port. The listener is then
            // stopped so the port is left free for the server or, in the last test, left with
            // nothing listening.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    public class ApiServiceTests : IClassFixture<PanelApi>
    {
        /// <summary>
        /// Read from the test output folder, which is the same AppContext.BaseDirectory the
        /// in-process server loads users.json from, so this user exists on the server.
        /// </summary>
        private static readonly KeyValuePair<string, string> Kullanici = JsonSerializer
            .Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json")))!
            .First();

        [Fact]
        public async Task SignIn_GivesTokens_AndAWrongPasswordThrowsTheServerMessage()
        {
            var api = new ApiService();

            var giris = await api.GetLoginTokenAsync(Kullanici.Key, Kullanici.Value);
            Assert.False(string.IsNullOrEmpty(giris.token));
            Assert.False(string.IsNullOrEmpty(giris.uts));
            Assert.False(string.IsNullOrEmpty(giris.islem_token));

            // Appending x makes the password wrong. ThrowsAsync needs exactly Exception, and its
            // message must be the server's text unchanged.
            var hata = await Assert.ThrowsAsync<Exception>(() => api.GetLoginTokenAsync(Kullanici.Key, Kullanici.Value + "x"));
            Assert.Equal("Kullanıcı adı veya şifre hatalı.", hata.Message);
        }

        [Fact]
        public async Task Transfer_KeepsThePrescriptionAtTheLink()
        {
            var api = new ApiService();
            var giris = await api.GetLoginTokenAsync(Kullanici.Key, Kullanici.Value);
            // Only these two fields are set. The server stores the data object as JSON, and GET on
            // the link returns it, so the mapped TCKimlikNo and Toplam can be read back.
            var recete = new ReceteBilgileri { TcKimlik = "12345678901", Toplam = 1250.75 };

            var sonuc = await api.ReceteAktarAsync(ReceteMapper.ToReceteAktarRequest(recete, new GozlukBilgileri(), giris.token, "key"));

            Assert.Equal("true", sonuc!.status);
            using var http = new HttpClient();
            using var kayit = JsonDocument.Parse(await http.GetStringAsync(sonuc.link));
            Assert.Equal("12345678901", kayit.RootElement.GetProperty("TCKimlikNo").GetString());
            Assert.Equal(1250.75m, kayit.RootElement.GetProperty("Toplam").GetDecimal());
        }

        [Fact]
        public async Task Transfer_WithAnUnknownToken_GivesTheServerMessage()
        {
            // The server answers an unknown token with status false and a message. The test
            // expects ApiService to return that response here rather than throw.
            var sonuc = await new ApiService().ReceteAktarAsync(
                ReceteMapper.ToReceteAktarRequest(new ReceteBilgileri(), new GozlukBilgileri(), "bilinmeyen", "key"));

            Assert.NotEqual("true", sonuc!.status);
            Assert.False(string.IsNullOrEmpty(sonuc.message));
        }

        [Fact]
        public async Task Transfer_WhereNothingListens_Throws()
        {
            var panel = Environment.GetEnvironmentVariable("PANEL_API_URL");
            // The variable is swapped only around the constructor and restored at once, so later
            // tests in the process still get the fixture's address.
            Environment.SetEnvironmentVariable("PANEL_API_URL", $"http://127.0.0.1:{PanelApi.FreePort()}/api/");
            var api = new ApiService();
            Environment.SetEnvironmentVariable("PANEL_API_URL", panel);

            var hata = await Assert.ThrowsAsync<Exception>(() => api.ReceteAktarAsync(
                ReceteMapper.ToReceteAktarRequest(new ReceteBilgileri(), new GozlukBilgileri(), "t", "key")));
            // Only the start of the message is fixed.
            Assert.StartsWith("API isteği sırasında hata oluştu", hata.Message);
        }
    }
}
