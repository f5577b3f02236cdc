/*
 * Handles sign-in. On construction it prefills the form from remembered credentials. On login it
 * requests tokens from ApiService, then saves or clears the remembered credentials based on the
 * checkbox. It copies the results into App's static properties, then opens MainWindow and closes
 * itself.
 */
using CredentialManagement;
using Selveria.Helpers;
using Selveria.Models;
using Selveria.Services;
using System.Net.Http;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;

namespace Selveria
{
    public partial class LoginWindow : Window
    {
        private readonly ApiService _apiService = new ApiService();

        public LoginWindow()
        {
            InitializeComponent();

            // Only a non-empty stored user name restores the password and ticks the checkbox.
            var (username, password) = RememberMeHelper.LoadCredentials();
            if (!string.IsNullOrEmpty(username))
            {
                UserName.Text = username;
                Password.Password = password;
                RememberMe.IsChecked = true;
            }
        }

        private async void AppLogin(object sender, RoutedEventArgs e)
        {
            try
            {
                // If this throws, the credentials and App state stay unchanged and the window
                // stays open.
                var result = await _apiService.GetLoginTokenAsync(UserName.Text, Password.Password);
                if (RememberMe.IsChecked == true)
                {
                    RememberMeHelper.SaveCredentials(UserName.Text, Password.Password);
                }
                else
                {
                    RememberMeHelper.Clear();
                }

                App.KullaniciAdi = UserName.Text;
                App.Token = result.token;
                App.Uts = result.uts;
                App.IslemToken = result.islem_token;

                var main = new MainWindow();
                main.Show();
                Close();
            }
            catch (Exception)
            {
                MessageBox.Show("Giriş başarısız: Selveria kullanıcı adınızı veya şifenizi kontrol ediniz.", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
