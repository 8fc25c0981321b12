/*
 * Compresses and decompresses whole byte arrays with SharpZipLib's BZip2, entirely in memory, and
 * hands the result back through an out parameter.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;

public static class GWZip
{
    public static void Compress(byte[] data, out byte[] ret)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            using (MemoryStream outstream = new MemoryStream())
            {
                // false leaves stream disposal to the using blocks; 3 is the BZip2 block size
                // level, which Decompress does not need to be told.
                BZip2.Compress(ms, outstream, false, 3);
                ret = outstream.ToArray();
            }
        }
    }

    public static void Decompress(byte[] data, out byte[] ret)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            using (MemoryStream outstream = new MemoryStream())
            {
                BZip2.Decompress(ms, outstream, false);
                ret = outstream.ToArray();
            }
        }
    }

}
