using System.Configuration;

namespace CalraNor.Common.Config
{
    /// <summary>
    /// The Url element of the Http section.
    /// </summary>
    public sealed class ConfigElementHttpUrl : ConfigurationElement
    {
    }
}
