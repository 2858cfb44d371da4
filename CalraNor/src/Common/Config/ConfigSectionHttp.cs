/*
 * Exposes one required Url child element, of type ConfigElementHttpUrl, from an HTTP configuration
 * section.
 */
using System.Configuration;


namespace CalraNor.Common.Config
{
    public sealed class ConfigSectionHttp : ConfigurationSection
    {

        [ConfigurationProperty("Url", IsRequired = true)]
        public ConfigElementHttpUrl Url
        {
            get
            {
                return (ConfigElementHttpUrl)this["Url"];
            }
        }
    }
}
