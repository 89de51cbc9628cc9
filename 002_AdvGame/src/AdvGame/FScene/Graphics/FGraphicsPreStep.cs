/*
 * Plain mutable fields for one draw request: textures, position, tint, origin, rotation, scale,
 * depth, source rectangle, mode and optional clip area.
 */
using UnityEngine;

namespace AdvGame.FScene.Graphics
{
	class FGraphicsPreStep
	{
		public FTexture Texture;
		public FTexture AlphaTexture;
		public float X;
		public float Y;
		public Color Color;
		public Vector2 Origin;
		public double Rotation;
		public Vector2 Scale;
		public int LayerDepth;
		public Rect SourceRectangle;
		public float Mode;
		public bool EnableClip;
		public Rect ClipArea;
	}
}
