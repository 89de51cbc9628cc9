/*
 * Three internal login form states: Loading, WaitPlatformLogin and WaitEnterGame. Loading is zero,
 * so it is the default.
 */
using Adventure.Client.Entity.Common;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View.Components;
using AdvGame.View.Forms.Login;
using Assets.Script.LoginProxy;
using UnityEngine;

namespace AdvGame.View.Forms
{
	internal enum LoginFofrmStatus
	{
		Loading,
		WaitPlatformLogin,
		WaitEnterGame,
	}
}
