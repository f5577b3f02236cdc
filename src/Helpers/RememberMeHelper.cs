/*
 * Keeps a single username and password pair in the Windows Credential Manager under one fixed
 * target name. Saving again replaces the stored pair, loading reads it back, and Clear removes it.
 * The three static methods share nothing but that target.
 */
using System;
using CredentialManagement;

namespace Selveria.Helpers
{
    public class RememberMeHelper
    {
        private const string TargetName = "target";

        // Bilgileri Credential Manager’a kaydet
        public static void SaveCredentials(string username, string password)
        {
            var credential = new Credential
            {
                Target = TargetName,
                Username = username,
                Password = password,
                PersistanceType = PersistanceType.LocalComputer,
                Type = CredentialType.Generic
            };

            credential.Save();
        }

        // Kaydedilmiş bilgileri getir
        public static (string Username, string Password) LoadCredentials()
        {
            var credential = new Credential { Target = TargetName };

            // When no entry exists, Load returns false and the caller gets two empty strings
            // rather than nulls, so an empty username means there is no saved login.
            if (credential.Load())
            {
                return (credential.Username, credential.Password);
            }

            return (string.Empty, string.Empty);
        }

        // Kaydı sil
        public static void Clear()
        {
            var credential = new Credential { Target = TargetName };
            credential.Delete();
        }
    }
}
