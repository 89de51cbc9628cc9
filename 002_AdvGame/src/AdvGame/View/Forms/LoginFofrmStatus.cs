using Adventure.Client.Entity.Common;
using AdvGame.FScene.Audio;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.TextureAtlas;
using AdvGame.FScene.TransitionEffect;
using AdvGame.FScene.Utils;
using AdvGame.View.Components;
using AdvGame.View.Forms.Login;
using AdvGame.View.Forms.Notice;
using Assets.Script.LoginProxy;
using DogSE.Library.Json;
using UnityEngine;

namespace AdvGame.View.Forms
{
	/// <summary>
	/// Three states numbered 0 to 2; Loading is the value of an unassigned field of this type.
	/// </summary>
	internal enum LoginFofrmStatus
	{
		Loading,
		WaitPlatformLogin,
		WaitEnterGame,
	}
}
