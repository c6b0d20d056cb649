/*
 * Compresses and decompresses whole byte arrays in GZip format through in-memory streams, using
 * SharpZipLib's GZip stream classes. Both methods catch every exception and return null, so
 * callers must treat null as failure.
 */
using System;
using System.Linq;
using ICSharpCode.SharpZipLib.GZip;
using System.IO;

namespace ZaldeTix.GroupTeaching.Utilities
{
    /// <summary>
    /// zip压缩；
    /// </summary>
    public class GZipHelper
    {
        /// <summary>
        /// zip压缩
        /// </summary>
        /// <param name="inBytes"></param>
        /// <returns></returns>
        public static byte[] CompressByte(byte[] inBytes)
        {
            try
            {
                var ms = new MemoryStream();
                // The GZip stream must be closed before ToArray, because closing flushes the last
                // deflate data and writes the GZip trailer; ToArray still works on the closed
                // MemoryStream.
                Stream s = new GZipOutputStream(ms);
                s.Write(inBytes, 0, inBytes.Length);
                s.Close();
                var result = ms.ToArray();
                ms.Close();
                return result;
            }
            catch (Exception)
            {
                // A null input also ends here, because inBytes.Length throws before anything is
                // written.
                return null;
            }
        }

        /// <summary>
        /// gzip解压缩
        /// </summary>
        /// <param name="inBytes"></param>
        /// <returns></returns>
        public static byte[] DecompressByte(byte[] inBytes)
        {
            try
            {
                if (inBytes == null)
                    return null;
                // Data is read in 2048-byte chunks until Read returns 0; for example, 5000 bytes
                // might arrive as 2048, 2048 and 904.
                var BUFFER = new byte[2048];
                var inputStream = new MemoryStream(inBytes);
                Stream s = new GZipInputStream(inputStream);
                var outStream = new MemoryStream();         
                while (true)
                {
                    var size = s.Read(BUFFER, 0, BUFFER.Length);
                    if (size > 0)
                        outStream.Write(BUFFER, 0, size);
                    else
                        break;
                }
                var result = outStream.ToArray();
                s.Close();
                inputStream.Close();
                outStream.Close();
                return result;
            }
            catch
            {
                return null;
            }
        }
        
    }
}
