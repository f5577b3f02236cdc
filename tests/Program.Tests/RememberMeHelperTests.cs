/*
 * Saves a user name and password through RememberMeHelper, reads them back, then checks that Clear
 * makes LoadCredentials return two empty strings.
 */
using Selveria.Helpers;
using Xunit;

namespace Selveria.Tests
{
    public class RememberMeHelperTests
    {
        [Fact]
        public void SavedCredentialsComeBack_UntilCleared()
        {
            // The credential store lives under the local application-data folder: a temporary one here.
            var onceki = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // On Unix-like systems .NET resolves LocalApplicationData from XDG_DATA_HOME, so a
            // fresh temporary folder keeps the user's real saved entry untouched.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            try
            {
                RememberMeHelper.SaveCredentials("optik", "gizli");
                Assert.Equal(("optik", "gizli"), RememberMeHelper.LoadCredentials());

                RememberMeHelper.Clear();
                Assert.Equal((string.Empty, string.Empty), RememberMeHelper.LoadCredentials());
            }
            finally
            {
                // Runs even after a failed assert. A null previous value removes the variable.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", onceki);
            }
        }
    }
}
