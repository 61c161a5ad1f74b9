/*
 * GZip in memory. CompressString encodes text as UTF-8 and compresses it, DecompressBytes inflates
 * a whole GZip buffer, and DecompressString decodes that result as UTF-8, so the two string
 * methods round-trip.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Common
{
    /// <summary>
    /// GZip of text (UTF-8) and of raw bytes, for the wire and stored blobs.
    /// </summary>
    public static class CompressHelper
    {
        public static byte[] CompressString(string str)
        {
            MemoryStream output = new MemoryStream();
            // The using must close before ToArray: disposing the GZipStream writes the last block
            // and the GZip footer. ToArray still works on the MemoryStream after the GZipStream
            // has closed it.
            using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(str);
                zip.Write(bytes, 0, bytes.Length);
            }
            return output.ToArray();
        }

        public static string DecompressString(byte[] bytes)
        {
            return Encoding.UTF8.GetString(DecompressBytes(bytes));
        }

        public static byte[] DecompressBytes(byte[] bytes)
        {
            MemoryStream output = new MemoryStream();
            // Data that is not valid GZip throws InvalidDataException from CopyTo, and nothing is
            // caught here.
            using (GZipStream zip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
            {
                zip.CopyTo(output);
            }
            return output.ToArray();
        }
    }
}
