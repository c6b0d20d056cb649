/*
 * Event holding one received exhibition frame as raw bytes, together with its port. Both values
 * are fixed at construction.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels
{
    public class ExhibitionFrameReceiveEventModel
    {
        public ExhibitionFrameReceiveEventModel(int port,byte[] buffer)
        {
            this.Image = buffer;
            this.Port = port;
        }
        public int Port { get; private set; }
        public byte[] Image { get; private set; }
    }
}
