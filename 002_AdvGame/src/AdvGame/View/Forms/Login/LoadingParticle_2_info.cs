/*
 * Per-particle state held in public mutable fields: frame, x, y, angle, scale, o and isFilpx.
 * Copies are independent.
 */
using Adventure.Client.Entity.Common;
using Assets.Script.LoginProxy;
using UnityEngine;
using AdvGame.View.Forms;
using AdvGame.FScene.Content;

namespace AdvGame.View.Forms.Login
{
	internal struct LoadingParticle_2_info {
		public int frame;
		public float x;
		public float y;
		public float angle;
		public float scale;
		public float o;
		public bool isFilpx;
	}
}
