/*
 * Holds process-wide static state shared by the windows; LoginWindow sets the user name and the
 * three result values after a successful login.
 */
using System.Windows;

namespace Selveria
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static string KullaniciAdi { get; set; }
        public static string Token { get; set; }
        public static string Key { get; set; } = "YOUR_KEY_HERE";
        public static string Uts { get; set; }
        public static string IslemToken { get; set; }
    }

}
