/*
 * Compresses a stream into the LZ-0x11 layout with a greedy search. Compress buffers the whole
 * input and writes the 4-byte header. At each position it asks LongestMatch for the longest
 * earlier match within 0x1000 bytes. A match shorter than 3 becomes a one-byte literal; a longer
 * one becomes a back-reference of 2, 3 or 4 bytes. Blocks are collected eight to a group behind
 * their flag byte, and each group is written when full, with a final partial group at the end.
 */
using System;
using System.IO;

namespace CMDPacker
{
    /// <summary>
    /// LZ-0x11 compression: the header is 0x11 and the 24-bit little-endian decompressed size;
    /// then groups of a flag byte (highest bit first, 1 = back-reference) and eight blocks.
    /// </summary>
    public class L11
    {
        /// <summary>
        /// The distance is stored as disp - 1 in 12 bits, so it ranges from 1 to 0x1000.
        /// </summary>
        const int MaxDisplacement = 0x1000;
        /// <summary>
        /// 0x111 + 0xFFFF: this is the longest length that the 4-byte form's 16 length bits can
        /// hold.
        /// </summary>
        const int MaxLength = 0x10110;

        /// <summary>
        /// Compresses inLength bytes of instream into outstream and returns the compressed size.
        /// </summary>
        public long Compress(Stream instream, long inLength, Stream outstream)
        {
            if (inLength > 0xFFFFFF)
                throw new ArgumentException("The input is too large for a 24-bit size header.", "inLength");

            // The read loop repeats because Read may return fewer bytes than asked; a zero return
            // means the stream ended before inLength bytes.
            byte[] data = new byte[inLength];
            int read = 0;
            while (read < inLength)
            {
                int n = instream.Read(data, read, (int)(inLength - read));
                if (n <= 0) throw new EndOfStreamException();
                read += n;
            }

            outstream.WriteByte(0x11);
            outstream.WriteByte((byte)(inLength & 0xFF));
            outstream.WriteByte((byte)((inLength >> 8) & 0xFF));
            outstream.WriteByte((byte)((inLength >> 16) & 0xFF));
            long written = 4;

            // One flag byte plus eight blocks of at most 4 bytes each: 33 bytes.
            byte[] group = new byte[1 + 8 * 4];
            int groupLength = 1, blocks = 0, pos = 0;
            while (pos < data.Length)
            {
                int disp, length = LongestMatch(data, pos, out disp);
                // A reference costs at least 2 bytes, so a match of 1 or 2 bytes is written as
                // literals.
                if (length < 3)
                {
                    group[groupLength++] = data[pos++];
                }
                else
                {
                    // Block k sets bit 0x80 >> k, so the first block of a group uses the highest
                    // bit.
                    group[0] |= (byte)(0x80 >> blocks);
                    int d = disp - 1;
                    // The top nibble of the first byte tells the forms apart: 2 to F here, 0 in
                    // the 3-byte form and 1 in the 4-byte form. Example: length 5, disp 0x234
                    // gives d = 0x233 and the bytes 0x42, 0x33.
                    if (length <= 0x10)
                    {
                        group[groupLength++] = (byte)(((length - 1) << 4) | (d >> 8));
                    }
                    else if (length <= 0x110)
                    {
                        // Example: length 0x20 gives l = 0xF, so the bytes are 0x00, then 0xF0 |
                        // (d >> 8), then d & 0xFF.
                        int l = length - 0x11;
                        group[groupLength++] = (byte)(l >> 4);
                        group[groupLength++] = (byte)(((l & 0xF) << 4) | (d >> 8));
                    }
                    else
                    {
                        int l = length - 0x111;
                        group[groupLength++] = (byte)(0x10 | (l >> 12));
                        group[groupLength++] = (byte)(l >> 4);
                        group[groupLength++] = (byte)(((l & 0xF) << 4) | (d >> 8));
                    }
                    group[groupLength++] = (byte)(d & 0xFF);
                    pos += length;
                }
                // Literals and references each count as one block.
                if (++blocks == 8)
                {
                    outstream.Write(group, 0, groupLength);
                    written += groupLength;
                    // The whole buffer is cleared, because the next group ORs its flag bits into
                    // byte 0.
                    Array.Clear(group, 0, group.Length);
                    groupLength = 1;
                    blocks = 0;
                }
            }
            // In the last group, the flag bits of unused block slots stay 0.
            if (blocks > 0)
            {
                outstream.Write(group, 0, groupLength);
                written += groupLength;
            }
            // Four header bytes plus every group byte written.
            return written;
        }

        static int LongestMatch(byte[] data, int pos, out int disp)
        {
            int best = 0;
            disp = 0;
            // The cap stops the comparison from reading past the end of data.
            int maxLength = Math.Min(MaxLength, data.Length - pos);
            // Every start in the window is tried. A match may run into the bytes being encoded: in
            // "aaaa", position 1 matches start 0 with disp 1 and length 3.
            for (int start = Math.Max(0, pos - MaxDisplacement); start < pos; start++)
            {
                int length = 0;
                while (length < maxLength && data[start + length] == data[pos + length])
                    length++;
                // The comparison is strict, so among equal lengths the earliest start, which has
                // the largest displacement, is kept.
                if (length > best)
                {
                    best = length;
                    disp = pos - start;
                    // No later start can do better than maxLength, so the search stops.
                    if (best == maxLength) break;
                }
            }
            return best;
        }
    }
}
