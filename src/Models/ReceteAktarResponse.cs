/*
 * Reply of the prescription transfer call: status, message and a link string.
 */
namespace Selveria.Models
{
    public class ReceteAktarResponse
    {
        public string status { get; set; }
        public string message { get; set; }
        public string link { get; set; }
    }
}
