/*
 * Declares how a protocol that sends CommandFrames and can be reset works with registered sockets,
 * each with an Id, that parse incoming frames; also enumerates get/set commands and operation
 * states.
 */
namespace ElreTec.Controller.UsbProtocol
{
    public interface IProtocolInterface
    {
        bool SendFrame(CommandFrame cmdFrame);
        void RegisterSocket(ISocketInterface socket);
        void Reset();
        object SyncTxLock { get; set; }
    }

    public interface ISocketInterface
    {
        int Id { get; set; }
        void ParseMessage(CommandFrame cmdFrame);
    }

    internal enum Commands
    {
        get = 0,
        set = 1
    }

    internal enum LastOperation
    {
        fail = 0,
        pending = 1,
        success = 2
    }
}
