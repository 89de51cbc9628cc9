namespace AdvGame.View.Forms.Common
{
    /// <summary>
    /// Seven causes are numbered 0 to 6 in order, so inserting one in the middle renumbers every
    /// cause after it.
    /// </summary>
    internal enum UpdateHPType
    {
        /// <summary>
        /// 等级提升
        /// </summary>
        LevelUp,
        /// <summary>
        /// 做工
        /// </summary>
        Work,
        /// <summary>
        /// 武器提升
        /// </summary>
        WeaponUp,
        /// <summary>
        /// 职业觉醒
        /// </summary>
        Awake,
        /// <summary>
        /// 更换图标
        /// </summary>
        Icon,
        /// <summary>
        /// 事件结果
        /// </summary>
        Event,
        /// <summary>
        /// 战场战斗力上限
        /// </summary>
        Battlefield,
    }
}
