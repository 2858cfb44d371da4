/*
 * Lets the configuration system read a list of FrameClient entries, creating each as a
 * ConfigElementFrameClient keyed by its Id.
 */
using System.Configuration;

namespace CalraNor.Common.Config
{
    [ConfigurationCollection(typeof(ConfigElementFrameClient), AddItemName = "FrameClient")]
    public class ConfigCollectionFrameClient: ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ConfigElementFrameClient();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The cast relies on CreateNewElement being the only source of elements.
            ConfigElementFrameClient configInfo=element as ConfigElementFrameClient;
            return (object)configInfo.Id;
        }
    }
}
