/*
 * Property holder for one textured quad: textures, UV corners, the Conrners positions, two tint
 * colors and layer depth.
 */
using UnityEngine;

namespace AdvGame.FScene.Graphics
{
	public class FGraphicsStep
	{
		public FTexture Texture {get;set;}
		public FTexture AlphaTexture {get;set;}
		public Vector2 TopLeftUV {get;set;}
		public Vector2 BottomRightUV {get;set;}
		public Vector3[] Conrners {get;set;}
		public Color Tint {get;set;}
		public Color Tint2 {get;set;}
		public int LayerDepth {get;set;}
	}
}
