/*
 * Carries one queued key and message from an event to FileRecordTask.
 */
namespace CalraNor.FileInterface
{
    public class FileRecordInfo
    {

        public string  Key
        {
            set;
            get;
        }

        public string Msg
        {
            set;
            get;
        }
    }
}
