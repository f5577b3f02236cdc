/*
 * Holds an email and password pair as two plain strings.
 */
namespace Selveria.Models
{
    public class LoginFormData
    {
        public string email { get; set; }
        public string sifre { get; set; }
    }
}
