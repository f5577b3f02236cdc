/*
 * Sends JSON POST requests to the panel API through one HttpClient held by each instance. There
 * are two calls: a login that returns the session tokens, and a prescription transfer that returns
 * status, message and link. Both serialize with default System.Text.Json options, post to the base
 * address, reject non-success HTTP codes and read the reply case-insensitively. Failures surface
 * as plain System.Exception carrying a text message.
 */
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Selveria.Models;

namespace Selveria.Services
{
    public class ApiService
    {
        private readonly HttpClient _httpClient;
        private const string BaseUrl = "https://panel.example/api/";
        private const string ApiKey = "YOUR_API_KEY";

        public ApiService()
        {
            // One HttpClient per ApiService instance is reused for all calls. The empty relative
            // URI in PostAsync resolves to PANEL_API_URL when it is set, else to BaseUrl.
            _httpClient = new HttpClient { BaseAddress = new System.Uri(System.Environment.GetEnvironmentVariable("PANEL_API_URL") ?? BaseUrl) };
        }
        /// <summary>
        /// Checks run in order: a non-success HTTP code, then a null body, then a status that is
        /// not the exact string "true", then a missing data object. The server's message becomes
        /// the exception text when present.
        /// </summary>
        public async Task<LoginResponseData> GetLoginTokenAsync(string email, string password)
        {
            var requestBody = new LoginRequest
            {
                key = ApiKey,
                istek = "giris",
                kullanici_adi = email,
                sifre = password
            };

            string json = JsonSerializer.Serialize(requestBody);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync("", content);
            if (!response.IsSuccessStatusCode)
                throw new System.Exception($"API isteği başarısız: {(int)response.StatusCode}");

            string responseJson = await response.Content.ReadAsStringAsync();
            var result = JsonSerializer.Deserialize<LoginResponse>(responseJson,
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

            if (result == null)
                throw new System.Exception("API beklenmeyen cevap döndürdü.");
            // The comparison is ordinal and case-sensitive, so a status of "True" is treated as a
            // failure.
            if (result.status != "true")
                throw new System.Exception(result.message ?? "API hatası");
            if (result.data == null)
                throw new System.Exception("API 'data' alanı boş döndü.");

            return result.data;
        }
        /// <summary>
        /// Unlike login, this call does not check status, so a reply reporting failure is returned
        /// and the caller must inspect it. Null is never returned, because a null body throws.
        /// </summary>
        public async Task<ReceteAktarResponse?> ReceteAktarAsync(ReceteAktarRequest request)
        {
            try
            {
                // JSON’a çevir
                string json = JsonSerializer.Serialize(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // POST isteği gönder
                var response = await _httpClient.PostAsync("", content); // "" => BaseUrl’in kendisine POST gönderiyorsun
                if (!response.IsSuccessStatusCode)
                {
                    throw new System.Exception($"API isteği başarısız: {(int)response.StatusCode}");
                }

                // Cevabı oku
                string responseJson = await response.Content.ReadAsStringAsync();

                // Deserialize et
                var result = JsonSerializer.Deserialize<ReceteAktarResponse>(responseJson,
                    new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

                if (result == null)
                    throw new System.Exception("API beklenmeyen cevap döndürdü.");

                return result;
            }
            catch (System.Exception ex)
            {
                // Every failure, including HTTP, network and JSON errors, is rethrown as a new
                // Exception that keeps only the original message, without the inner exception.
                throw new System.Exception("API isteği sırasında hata oluştu: " + ex.Message);
            }
        }
    }
}
