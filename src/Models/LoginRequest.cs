/*
 * Define the JSON shapes of the "giris" login call. ApiService serializes LoginRequest with these
 * property names as written and reads the reply into LoginResponse, whose status must be the
 * string "true".
 */
namespace Selveria.Models
{
    public class LoginRequest
    {
        public string key { get; set; }
        public string istek { get; set; }
        public string kullanici_adi { get; set; }
        public string sifre { get; set; }
    }

    public class LoginResponseData
    {
        public string token { get; set; }
        public string uts { get; set; }
        public string islem_token { get; set; }
    }

    public class LoginResponse
    {
        public string status { get; set; }
        public string message { get; set; }
        public LoginResponseData data { get; set; }
    }
}
