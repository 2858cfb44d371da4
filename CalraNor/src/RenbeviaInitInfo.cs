/*
 * Holds an initialization message and a success flag as plain read-write properties, with no
 * validation or defaults beyond the field defaults.
 */
using System;

namespace CalraNor
{
    public class RenbeviaInitInfo
    {
        private String initMsg;

        private bool initStatus;

        public String InitMsg
        {
            get { return initMsg; }
            set { initMsg = value; }
        }

        public bool InitStatus
        {
            get { return initStatus; }
            set { initStatus = value; }
        }
    }
}
