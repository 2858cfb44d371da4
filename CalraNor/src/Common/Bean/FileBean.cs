namespace CalraNor.Common.Bean
{
    /// <summary>
    /// One entry of an FTP listing; Type is "dir" or "file".
    /// </summary>
    public class FileBean
    {
        public FileBean(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Type { get; set; }
    }
}
