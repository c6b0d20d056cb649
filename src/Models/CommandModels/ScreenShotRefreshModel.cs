/*
 * Screenshot payload keyed by Kid, whose image travels as Base64 text in ImageString and is
 * decoded through Image.
 */
using System;

namespace ZaldeTix.GroupTeaching.Models.CommandModels
{
    public class ScreenShotRefreshModel
    {
        public ScreenShotRefreshModel()
        {
           
        }

        public string Kid { get; set; }

        public string ImageString { get; set; }
        public byte[] Image
        {
            get
            {
                // Blank text or invalid Base64 yields null instead of an exception, and every read
                // decodes the string anew.
                if (string.IsNullOrWhiteSpace(this.ImageString)) return null;
                try
                {
                    return Convert.FromBase64String(this.ImageString);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
