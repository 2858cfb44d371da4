/*
 * Reads a list of frame client entries from configuration, each with an Id, IP, Port and
 * ParserName held as strings; ConfigSectionFrameClient exposes them through its default
 * collection.
 */
using System.Configuration;

namespace CalraNor.Common.Config
{
    public class ConfigElementFrameClient : ConfigurationElement
    {
        /// <summary>
        /// Id is marked as the element key; unlike the other attributes it is not required, and its
        /// getter casts instead of calling ToString.
        /// </summary>
        [ConfigurationProperty("Id", IsKey = true)]
        public string Id
        {
            get
            {
                return (string)this["Id"];
            }
            set
            {
                this["Id"] = value;
            }
        }
        [ConfigurationProperty("IP", IsRequired = true)]
        public string IP
        {
            get
            {
                return this["IP"].ToString();
            }
            set
            {
                this["IP"] = value;
            }
        }

        /// <summary>
        /// Port is kept as a string, so callers must parse and range-check it themselves.
        /// </summary>
        [ConfigurationProperty("Port", IsRequired = true)]
        public string Port
        {
            get
            {
                return this["Port"].ToString();
            }
            set
            {
                this["Port"] = value;
            }
        }


        [ConfigurationProperty("ParserName", IsRequired = true)]
        public string ParserName
        {
            get
            {
                return this["ParserName"].ToString();
            }
            set
            {
                this["ParserName"] = value;
            }
        }
    }


    public class ConfigSectionFrameClient : ConfigurationSection
    {
        /// <summary>
        /// The empty name with IsDefaultCollection lets entries sit directly inside the section
        /// element, with no wrapping collection element.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public ConfigCollectionFrameClient FrameClients
        {
            get
            {
                return (ConfigCollectionFrameClient)this[""];
          
            }
        }
    }
}
