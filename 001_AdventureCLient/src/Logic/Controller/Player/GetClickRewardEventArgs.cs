/*
 * Event data for a click reward: a resource id, its ResouceTemplate, and the amount gained.
 */
using System;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Character;
using DogSE.Client.Core;

namespace Adventure.Client.Logic.Controller.Player
{
	/// <summary>
	/// 获取点击获得的物品
	/// </summary>
	public class GetClickRewardEventArgs : EventArgs
	{
		public int ResId { get; set; }

		public ResouceTemplate Template { get; set; }

		//获得的数量
		public int Num { get; set; }
	}
}
