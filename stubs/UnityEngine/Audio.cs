// Stand-in for the Unity engine's audio device (AudioClip, AudioSource): clips keep their data and length,
// sources keep their settings; nothing is heard.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Kinds of audio file.
    /// </summary>
    public enum AudioType
    {
        UNKNOWN = 0,
        MPEG = 13,
        WAV = 20,
    }

    /// <summary>
    /// Sound data; its length in seconds is read from the file (WAV header, or the first MP3 frame's bit rate).
    /// </summary>
    public class AudioClip : Object
    {
        private readonly byte[] m_data;

        internal AudioClip(string name, byte[] data)
        {
            this.name = name;
            m_data = data ?? new byte[0];
            length = ReadLength(m_data);
        }

        public float length { get; private set; }

        private static readonly int[] s_mp3Kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };

        private static float ReadLength(byte[] d)
        {
            if (d.Length >= 44 && d[0] == 'R' && d[1] == 'I' && d[2] == 'F' && d[3] == 'F')
            {
                int byteRate = BitConverter.ToInt32(d, 28);
                return byteRate > 0 ? (d.Length - 44) / (float)byteRate : 0;
            }
            int start = 0;
            if (d.Length >= 10 && d[0] == 'I' && d[1] == 'D' && d[2] == '3')
            {
                start = 10 + ((d[6] & 0x7f) << 21 | (d[7] & 0x7f) << 14 | (d[8] & 0x7f) << 7 | (d[9] & 0x7f));
            }
            for (int i = start; i + 3 < d.Length; i++)
            {
                // MPEG-1 layer III frame header: sync bits, then the bit rate index.
                if (d[i] == 0xff && (d[i + 1] & 0xfe) == 0xfa)
                {
                    int index = d[i + 2] >> 4;
                    if (index > 0 && index < s_mp3Kbps.Length)
                    {
                        return (d.Length - i) * 8f / (s_mp3Kbps[index] * 1000);
                    }
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Plays a clip: keeps its settings; nothing is heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
