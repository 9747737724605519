/*
 * Exception type the sockets throw when a device gives no answer in time or refuses a request.
 */
using System;
namespace ElreTec.Controller.UsbProtocol
{
    [Serializable()]
    public class ProtExceptions : System.ApplicationException
    {
        public ProtExceptions(string message, Exception innerException) : base(message, innerException)
        {

        }

        public ProtExceptions(string message) : base(message)
        {

        }
    }
}
