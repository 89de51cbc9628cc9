/*
 * Wraps a Unity Texture2D together with its size and reciprocal size, and builds one from raw
 * bytes. LoadByBytes chooses the decoder from the file extension. PNG data goes through
 * Texture2D.LoadImage, while .pvr and .apvr data go through LoadPvrTexture, which may first
 * decompress the bytes and then loads them as raw data of the given size and format. PVR results
 * also record the path of a companion alpha texture unless the name contains a /font2/ folder.
 */
using UnityEngine;
using System.IO;
using AdvGame.Utils;
using System;

namespace AdvGame.FScene.Graphics
{
    public class FTexture
    {
        public bool IsFont;

        /// <summary>
        /// Reciprocals let pixel values be multiplied instead of divided, so a 256-wide texture
        /// stores 0.00390625. A zero size gives infinity, because this is float division.
        /// </summary>
        public float OneOverWidth { get; private set; }
		public float OneOverHeight { get; private set; }

        public int Width
        { get; private set; }

        public int Height
        { get; private set; }

        public Texture2D Texture
        { get; private set; }

        public bool IsCompress
        {
            get;
            private set;
        }

        public bool IsDone
        {
            get;
            internal set;
        }
		public string AlphaTexture{get;set;}

		public string debug_name{get;set;}

        public FTexture(Texture2D texture, bool isCompress = true)
        {
            IsCompress = isCompress;
            SwapTexture(texture);
        }

        /// <summary>
        /// Replaces the texture and recomputes every size field; IsCompress, IsDone and
        /// AlphaTexture keep their values.
        /// </summary>
        public void SwapTexture(Texture2D texture)
        {
            Width = texture.width;
            Height = texture.height;
            OneOverWidth = 1.0f / texture.width;
            OneOverHeight = 1.0f / texture.height;
            Texture = texture;
        }

        public static FTexture LoadByBytes(string name, int width, int height, TextureFormat format, byte[] bytes)
        {
            var extendName = Path.GetExtension(name);
            // The comparison is case-sensitive, so ".PNG" falls through to the exception.
            if (extendName == ".png")
            {
                // LoadImage sizes the texture from the image data, so the width, height and format
                // arguments are unused on this path.
                var texture = new Texture2D(0, 0);
                texture.LoadImage(bytes);
                if(name.Contains("point")) //像素点为
                {
                    texture.filterMode = FilterMode.Point;
                }
                else
                {
                    texture.filterMode = FilterMode.Bilinear;
                }
                
                return new FTexture(texture, false)
                {
                    debug_name = name,
                    IsDone = true
                };
            }
            else if (extendName == ".pvr" || extendName == ".apvr")
            {
                var texture = LoadPvrTexture(width, height, format, bytes);
                // Overrides the Point filter that LoadPvrTexture sets.
                texture.filterMode = FilterMode.Bilinear;
                var ftex =  new FTexture(texture, false);

				// The match must start after the first character, so a name beginning with
				// "/font2/" takes the else branch.
				if(name.IndexOf("/font2/") > 0) //字体图片不需要设置alpha通道
				{
                    ftex.IsFont = true;
					ftex.AlphaTexture = null;
				}
				else
				{
					// Drops the last three characters and appends apvr, so "ui/a.pvr" becomes
					// "ui/a.apvr".
					ftex.AlphaTexture = name.Substring(0, name.Length-3) + "apvr";
				}
				
                ftex.Texture.name = name;
                ftex.IsDone = true;
                return ftex;
            }
            throw new Exception();
        }

        /// <summary>
        /// 加载外部pvr
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="format"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static Texture2D LoadPvrTexture(int width, int height, TextureFormat format, byte[] bytes)
        {
            //PVRV3解压缩
            if (bytes[0] == 17)
            {
                // When the first byte is 17, the whole buffer, that byte included, goes to
                // L11.Decompress and bytes is replaced by its output.
                var ms = new System.IO.MemoryStream(bytes);
                using (System.IO.Stream outData = new MemoryStream())
                {
                    var lzma = new L11();
                    lzma.Decompress(ms, ms.Length, outData);

                    // Writing left the stream position at the end, so it is rewound before
                    // reading.
                    outData.Seek(0, SeekOrigin.Begin);

                    bytes = new byte[outData.Length];
                    outData.Read(bytes, 0, bytes.Length);
                }
            }

            // No mipmaps and linear color space; LoadRawTextureData needs a buffer that matches
            // this width, height and format.
            var texture = new Texture2D(width, height, format, false, true);
            texture.LoadRawTextureData(bytes);

            texture.wrapMode = TextureWrapMode.Clamp;
            texture.filterMode = FilterMode.Point;

            // Apply uploads the loaded data to the GPU.
            texture.Apply();
            return texture;
        }
    }
}
