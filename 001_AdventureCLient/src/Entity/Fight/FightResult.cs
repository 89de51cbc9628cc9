/*
 * Plain data carriers for one fight's outcome: two teams with their stats, models and skills, the
 * rounds as an array, which side won, and the background and foreground ids. No member computes or
 * checks anything, and all arrays start null until assigned.
 */
using Adventure.Client.Logic.Entity.Template.Fight;

namespace Adventure.Client.Entity.Fight
{
    public class FightResult
    {
        public FightTeam LeftTeam { get; set; }

        public FightTeam RightTeam { get; set; }

        public FightRound[] Rounds { get; set; }

        public bool IsLeftWin { get; set; }

        public string BackgroundId { get; set; }
        public string ForegroundId { get; set; }
    }

    public class FightRound
    {
        public int SkillId { get; set; }
        /// <summary>
        /// Each round pairs a skill id with an HP value for each side.
        /// </summary>
        public int LeftHp { get; set; }
        public int RightHp { get; set; }
    }

    public class FightTeam
    {
        public int XianGong { get; set; }
        public int FangYu { get; set; }
        public int ShanBi { get; set; }
        public int WangZhe { get; set; }
        public int DefaultHp { get; set; }
        public int[] Models { get; set; }
        public Spell[] Skills { get; set; }
        public int[] SpellIds { get; set; }

        public string Name { get; set; }
    }
}
