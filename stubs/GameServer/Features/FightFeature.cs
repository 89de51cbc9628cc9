// Stand-in for the game's server: fights (1601 -> 1600) and the fight simulation other features use.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Template;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// Fights between two teams. Each team strikes with a quarter of its starting HP per round,
    /// lowered by the defender's defence (percent) and missed by its dodge (percent); the side with
    /// more first-strike goes first; king points are the chance (percent) of a double strike. The
    /// fight ends when a side falls or after 20 rounds, when the side with more HP left wins.
    /// </summary>
    public static class Fights
    {
        public static FightTeam TeamOf(Account a)
        {
            var working = a.Heroes.Where(o => o.IsOutFight).ToArray();
            var team = new FightTeam { DefaultHp = working.Sum(o => o.HP), Name = a.PlayerName ?? "" };
            var models = new List<int>();
            var spells = new List<int>();
            foreach (var h in working)
            {
                var t = Templates.GetHeroTemplate(h.HeroTemplateId);
                if (t == null)
                    continue;
                models.Add(t.IconId);
                var spell = Templates.GetSpellTemplate(t.SpellId);
                if (spell == null || h.IsPlayer)
                    continue;
                spells.Add(spell.Id);
                team.XianGong += spell.FirstProp;
                team.FangYu += spell.DefenceProp;
                team.ShanBi += spell.DodgeProp;
                team.WangZhe += spell.KingProp;
            }
            team.Models = models.ToArray();
            team.SpellIds = spells.ToArray();
            return team;
        }

        public static FightResult Run(Server server, FightTeam left, FightTeam right)
        {
            var rounds = new List<FightRound>();
            int lhp = left.DefaultHp, rhp = right.DefaultHp;
            bool leftTurn = left.XianGong >= right.XianGong;
            for (int i = 0; i < 20 && lhp > 0 && rhp > 0; i++, leftTurn = !leftTurn)
            {
                var att = leftTurn ? left : right;
                var def = leftTurn ? right : left;
                int damage = 0;
                if (server.Random.Next(100) >= def.ShanBi)
                {
                    damage = Math.Max(1, att.DefaultHp / 4 * Math.Max(0, 100 - def.FangYu) / 100);
                    if (server.Random.Next(100) < att.WangZhe)
                        damage *= 2;
                }
                if (leftTurn)
                    rhp = Math.Max(0, rhp - damage);
                else
                    lhp = Math.Max(0, lhp - damage);
                int skill = att.SpellIds.Length > 0 ? att.SpellIds[server.Random.Next(att.SpellIds.Length)] : 0;
                rounds.Add(new FightRound { SkillId = skill, LeftHp = lhp, RightHp = rhp });
            }
            // One of the game's five fight scenes (ui/战斗界面-1280point/1..5): its background and foreground.
            string scene = (server.Random.Next(5) + 1).ToString();
            return new FightResult
            {
                LeftTeam = left,
                RightTeam = right,
                Rounds = rounds.ToArray(),
                IsLeftWin = rhp <= 0 || lhp > 0 && (long)lhp * Math.Max(1, right.DefaultHp) > (long)rhp * Math.Max(1, left.DefaultHp),
                BackgroundId = scene,
                ForegroundId = scene,
            };
        }

        static void Write(PacketWriter w, FightTeam t)
        {
            w.Write(t.XianGong);
            w.Write(t.FangYu);
            w.Write(t.ShanBi);
            w.Write(t.WangZhe);
            w.Write(t.DefaultHp);
            w.Write(t.Models.Length);
            foreach (var m in t.Models)
                w.Write(m);
            w.Write(t.SpellIds.Length);
            foreach (var s in t.SpellIds)
                w.Write(s);
            w.WriteUTF8Null(t.Name);
        }

        /// <summary>The FightResult body of 1600 (after the FightType byte).</summary>
        public static void Write(PacketWriter w, FightResult f)
        {
            Write(w, f.LeftTeam);
            Write(w, f.RightTeam);
            w.Write(f.Rounds.Length);
            foreach (var r in f.Rounds)
            {
                w.Write(r.SkillId);
                w.Write(r.LeftHp);
                w.Write(r.RightHp);
            }
            w.Write(f.IsLeftWin);
            w.WriteUTF8Null(f.BackgroundId);
            w.WriteUTF8Null(f.ForegroundId);
        }

        public static void Send(Session s, FightType type, FightResult f)
        {
            s.Send(1600, w =>
            {
                w.Write((byte)type);
                Write(w, f);
            });
        }
    }

    class FightFeature : IFeature
    {
        /// <summary>
        /// Test fight with another player's working team, or with a machine team as strong as the
        /// player's own when no such player exists.
        /// </summary>
        public void Register(Server server)
        {
            server.Register(1601, (s, a, r) =>
            {
                var other = server.Accounts.FindByPlayer(r.ReadInt32());
                var left = Fights.TeamOf(a);
                FightTeam right;
                if (other != null && other.HasCharacter && other != a)
                    right = Fights.TeamOf(other);
                else
                    right = new FightTeam { DefaultHp = left.DefaultHp, Models = left.Models, SpellIds = new int[0], Name = "Machine" };
                Fights.Send(s, FightType.TestFight, Fights.Run(server, left, right));
            });
        }
    }
}
