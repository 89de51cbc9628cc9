/*
 * Sign-in calendar state: SignIn holds the month, the last signed day, the next reward time and an
 * array of SignInDay entries, each with its reward icon, amount, name, type, VIP requirement and
 * claim flags.
 */
using System;
using Adventure.Client.Entity.Template;

namespace Adventure.Client.Entity.GameActive
{
    public class SignIn
    {
        public DateTime NextRewardTime { get; set; }

        public int Month { get; set; }

        public int LastSigninDay { get; set; }

        public SignInDay[] SignStatus { get; set; }
    }

    public class SignInDay
    {
        public int Day { get; set; }

        public int IconId { get; set; }

        public int Num { get; set; }

        /// <summary>
        /// 奖励名称
        /// </summary>
        public string Name { get; set; }

        public bool IsSignIn { get; set; }
        /// <summary>
        /// 需要的VIP等级
        /// </summary>
        public int VipLevel { get; set; }

        public bool IsGetVipReward { get; set; }

        public RewardEventType Type { get; set; }
    }
}
