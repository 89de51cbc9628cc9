/*
 * Decompresses LZ-0x11 data from one stream into another. It reads the header and then the flag
 * groups. Literal bytes are copied straight to the output, and back-references are copied out of a
 * ring window of recent output. ReadByte enforces the input length limit on every read. Decompress
 * also throws if any declared input is left unread.
 */
using System.IO;

namespace AdvGame.Utils
{
    /// <summary>
    /// LZ-0x11 decompression: the header is 0x11 and the 24-bit little-endian decompressed size;
    /// then groups of a flag byte (highest bit first, 1 = back-reference) and eight blocks.
    /// </summary>
    public class L11 : CompressionFormat
    {
        public override bool Supports(Stream stream, long inLength)
        {
            if (inLength < 4)
                return false;
            // Supports only peeks at the first byte and restores the position, so Decompress can
            // read the stream from the same start.
            long start = stream.Position;
            int type = stream.ReadByte();
            stream.Position = start;
            return type == 0x11;
        }

        public override long Decompress(Stream instream, long inLength, Stream outstream)
        {
            long readBytes = 0;
            // readBytes counts every input byte, including the header, against inLength.
            if (ReadByte(instream, ref readBytes, inLength, 0, -1) != 0x11)
                throw new InvalidDataException("The data is not LZ-0x11 compressed.");
            int size = 0;
            // The size is 24-bit little-endian: the bytes 00 10 00 give 0x1000.
            for (int i = 0; i < 3; i++)
                size |= ReadByte(instream, ref readBytes, inLength, 0, -1) << (8 * i);

            // The window keeps the last 0x1000 bytes written, the longest displacement.
            byte[] window = new byte[0x1000];
            int written = 0;
            // mask walks 0x80, 0x40 and so on down to 0. When it reaches 0, the next block needs a
            // new flag byte. No flag byte is read once size is reached.
            int flags = 0, mask = 0;
            while (written < size)
            {
                if (mask == 0)
                {
                    flags = ReadByte(instream, ref readBytes, inLength, written, size);
                    mask = 0x80;
                }
                bool isReference = (flags & mask) != 0;
                mask >>= 1;
                if (!isReference)
                {
                    byte b = (byte)ReadByte(instream, ref readBytes, inLength, written, size);
                    outstream.WriteByte(b);
                    // Output is only written, so back-references copy from this window and never
                    // read outstream.
                    window[written++ % window.Length] = b;
                    continue;
                }

                int b1 = ReadByte(instream, ref readBytes, inLength, written, size);
                int b2 = ReadByte(instream, ref readBytes, inLength, written, size);
                int length, disp;
                // The top nibble of b1 picks the encoding. For 2 to 15: b1=0x35, b2=0x02 gives
                // length 4 and disp 0x503. For 0: 01 23 45 gives length 0x12+0x11 = 35 and disp
                // 0x346. For 1: 10 00 00 00 gives length 0x111 and disp 1.
                switch (b1 >> 4)
                {
                    case 0:
                        {
                            int b3 = ReadByte(instream, ref readBytes, inLength, written, size);
                            length = (((b1 & 0xF) << 4) | (b2 >> 4)) + 0x11;
                            disp = (((b2 & 0xF) << 8) | b3) + 1;
                        }
                        break;
                    case 1:
                        {
                            int b3 = ReadByte(instream, ref readBytes, inLength, written, size);
                            int b4 = ReadByte(instream, ref readBytes, inLength, written, size);
                            length = (((b1 & 0xF) << 12) | (b2 << 4) | (b3 >> 4)) + 0x111;
                            disp = (((b3 & 0xF) << 8) | b4) + 1;
                        }
                        break;
                    default:
                        length = (b1 >> 4) + 1;
                        disp = (((b1 & 0xF) << 8) | b2) + 1;
                        break;
                }
                // Since disp is at most 0x1000, every valid reference falls within the window.
                if (disp > written)
                    throw new InvalidDataException("Back-reference before the start of the data at 0x" + written.ToString("X") + ".");
                // The copy reads bytes it has just written, so disp 1 with length 5 repeats the
                // last byte five times. The copy also stops at size, even in the middle of a
                // reference.
                for (int i = 0; i < length && written < size; i++)
                {
                    byte b = window[(written - disp) % window.Length];
                    outstream.WriteByte(b);
                    window[written++ % window.Length] = b;
                }
            }
            // Input left over after size bytes of output counts as an error as well.
            if (readBytes < inLength)
                throw new TooMuchInputException(readBytes, inLength);
            return size;
        }

        private static int ReadByte(Stream instream, ref long readBytes, long inLength, long written, long size)
        {
            // Reads past inLength report how much output had been produced, along with the
            // expected size.
            if (readBytes >= inLength)
                throw new NotEnoughDataException(written, size);
            int b = instream.ReadByte();
            if (b < 0)
                throw new StreamTooShortException();
            readBytes++;
            return b;
        }
    }
}
