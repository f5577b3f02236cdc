/*
 * Wraps the prescription payload with the key, token and request name posted to the API.
 */
namespace Selveria.Models
{
    public class ReceteAktarRequest
    {
        public string key { get; set; }
        public string istek { get; set; } = "recete_aktar";
        public string token { get; set; }
        public ReceteAktarModel data { get; set; }
    }
}
