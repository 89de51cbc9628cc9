/*
 * Width, height and texture format of one texture, as settable properties.
 */
using UnityEngine;

namespace AdvGame.FScene.Graphics
{
	public struct TextureWarpInfo
	{
        public int Width { get; set;}
        public int Height { get; set;}
        public TextureFormat Format { get; set;}
	}
}
