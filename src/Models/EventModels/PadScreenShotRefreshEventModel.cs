/*
 * Event pairing a Kid with a screenshot already held as a byte array.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels
{
    public class PadScreenShotRefreshEventModel
    {
       

        public PadScreenShotRefreshEventModel(string kid, byte[] image)
        {
            this.Kid = kid;
            this.Image = image;
        }

        public string Kid { get; set; }

        public byte[] Image { get; set; }
    }
}
