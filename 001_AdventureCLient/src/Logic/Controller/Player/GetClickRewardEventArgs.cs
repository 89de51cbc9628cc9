using System;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Character;
using Adventure.Client.Logic.Module.Player;
using Adventure.Client.Logic.Logic.PlayerLogic.Event;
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
