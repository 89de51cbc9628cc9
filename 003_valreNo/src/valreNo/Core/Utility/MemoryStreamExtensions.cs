using System.IO;

namespace valreNo.Core.Utility
{
    /// <summary>
    /// Extensions for memory streams.
    /// </summary>
    public static class MemoryStreamExtensions
    {
        /// <summary>
        /// Returns the whole content of the stream, whatever its position.
        /// </summary>
        public static byte[] ToBytes(this MemoryStream stream)
        {
            return stream.ToArray();
        }
    }
}
