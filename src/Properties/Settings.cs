namespace ElreTec.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Under Mono, Save writes every setting that still holds its default as an empty value,
        /// which comes back as "" (a string setting) on the next start; each setting is therefore
        /// set to its own value before it is saved, so that it is written as it is.
        /// </summary>
        public Settings()
        {
            SettingsSaving += (sender, e) =>
            {
                foreach (System.Configuration.SettingsProperty property in Properties)
                    this[property.Name] = this[property.Name];
            };
        }
    }
}
