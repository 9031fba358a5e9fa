using System.Configuration;

namespace Star_Wars_Destiny
{
    /// <summary>
    /// Réglages de l'utilisateur, enregistrés par le framework dans son dossier de profil.
    /// </summary>
    public class UserSettings : ApplicationSettingsBase
    {
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool CheckForUpdate
        {
            get { return (bool)this["CheckForUpdate"]; }
            set { this["CheckForUpdate"] = value; }
        }
    }
}
