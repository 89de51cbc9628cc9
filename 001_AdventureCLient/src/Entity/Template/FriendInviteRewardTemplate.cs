/*
 * One row of the invite-friend reward table, holding the number of invited friends needed, a
 * description and the reward ids granted.
 */
using System.Collections.Generic;
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    //visible=false 邀请好友邀请码奖励
    public class FriendInviteRewardTemplate
    {
        [CSVColumn("邀请好友数量")]
        public int PlayerNum { get; set; }

        [CSVColumn("邀请好友奖励描述")]
        public string Context { get; set; }

        [CSVColumn("邀请好友奖励ID列表")]
        public List<int> RewardIds { get; set; }
    }

    
}
