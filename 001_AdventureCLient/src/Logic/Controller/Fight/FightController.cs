/*
 * Turns server fight results into a FightResult event and sends requests to fight the machine.
 * Packet 1600 is read as a fight type byte followed by a nested structure: the left team, the
 * right team, a counted list of rounds, the win flag and two id strings. Each part is decoded by
 * its own read proxy in wire order. Before raising the event, OnFightResult replaces each team's
 * spell id list with Spell templates found in Templates.Spells. DoFightWithMachine writes packet
 * 1601 with one Int32 player id. As with the barrage controller, the chained constructor registers
 * the handler before the GameController is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Fight;
using DogSE.Library.Log;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Entity.Template.Fight;

namespace Adventure.Client.Logic.Controller.Fight
{
    public class FightController : BaseFightController
    {
        /// <summary>
        /// Only the two-argument constructor assigns this, after the chained constructor has
        /// already registered the packet handler.
        /// </summary>
        private readonly GameController controller;
        public FightController(GameController gc, NetController nc)
            : this(nc)
        {
            controller = gc;
        }

        private EntityModel Model { get { return controller.Model; } }

        #region 事件

        /// <summary>
        /// 战斗结果
        /// </summary>
        public event EventHandler<FightResultEventArgs> FightResult;

        internal override void OnFightResult(FightType type, FightResult result)
        {
            EventHandler<FightResultEventArgs> handler = FightResult;
            if (handler != null)
            {
                // Skills are filled only when a subscriber exists. With no subscriber the result
                // is dropped and the template lookups are skipped.
                result.LeftTeam.Skills = GetSpells(result.LeftTeam.SpellIds);

                result.RightTeam.Skills = GetSpells(result.RightTeam.SpellIds);

                handler(this, new FightResultEventArgs { Type = type, Result = result });
            }
        }

        /// <summary>
        /// Looks up each id with a linear FirstOrDefault scan over Templates.Spells and keeps the
        /// input order. An unknown id is logged and dropped, so the result can be shorter than the
        /// input and its positions no longer line up with SpellIds. For example, ids [3, 99, 5]
        /// with no spell 99 give [spell 3, spell 5]. A repeated id yields the same Spell twice, and
        /// an empty array gives an empty result.
        /// </summary>
        private Spell[] GetSpells(int[] spellIds)
        {
            List<Spell> spells = new List<Spell>();
            foreach (int id in spellIds)
            {
                Spell spell = Templates.Spells.FirstOrDefault(o => o.Id == id);
                if (spell != null)
                    spells.Add(spell);
                else
                    Logs.Error("not find spell id={0}", id);
            }
            return spells.ToArray();
        }

        #endregion

        #region 代码生成
        /// <summary>
        /// 处理来自服务器的封包
        /// </summary>
        private class ControllerPacketHandler
        {
            /// <summary>
            /// 处理来自服务器的封包
            /// </summary>
            /// <param name="net">网络控制器</param>
            /// <param name="logic">逻辑控制器</param>
            public ControllerPacketHandler(NetController net, BaseFightController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;
                PacketHandlerManager.Register(1600, OnFightResult);
            }

            /// <summary>
            /// 封包管理
            /// </summary>
            public PacketHandlersBase PacketHandlerManager { get; set; }
            private BaseFightController module;
            private void OnFightResult(NetState netstate, PacketReader reader)
            {
                // The type byte comes before the result on the wire, so it must be read first.
                FightType type = (FightType)reader.ReadByte();
                Adventure.Client.Entity.Fight.FightResult result = FightResultReadProxy.Read(reader);
                module.OnFightResult(type,result);
            }
            private class FightTeamReadProxy
            {
                public static Adventure.Client.Entity.Fight.FightTeam Read(PacketReader reader)
                {
                    Adventure.Client.Entity.Fight.FightTeam v = new Adventure.Client.Entity.Fight.FightTeam();
                    v.XianGong = reader.ReadInt32();
                    v.FangYu = reader.ReadInt32();
                    v.ShanBi = reader.ReadInt32();
                    v.WangZhe = reader.ReadInt32();
                    v.DefaultHp = reader.ReadInt32();
                    // Models and spell ids are each an Int32 count followed by that many Int32
                    // values; a count of 0 gives an empty array.
                    int n1 = reader.ReadInt32();
                    int[] i = new int[n1];
                    for (int i1 = 0; i1 < n1; i1++)
                    {
                        i[i1] = reader.ReadInt32();
                    }
                    v.Models = i;
                    int n2 = reader.ReadInt32();
                    int[] i2 = new int[n2];
                    for (int i3 = 0; i3 < n2; i3++)
                    {
                        i2[i3] = reader.ReadInt32();
                    }
                    v.SpellIds = i2;
                    // The team name comes last, after both arrays.
                    v.Name = reader.ReadUTF8String();
                    return v;
                }
            }
            private class FightRoundReadProxy
            {
                public static Adventure.Client.Entity.Fight.FightRound Read(PacketReader reader)
                {
                    Adventure.Client.Entity.Fight.FightRound v = new Adventure.Client.Entity.Fight.FightRound();
                    // Each round is exactly three Int32 values: skill, then left hp, then right
                    // hp.
                    v.SkillId = reader.ReadInt32();
                    v.LeftHp = reader.ReadInt32();
                    v.RightHp = reader.ReadInt32();
                    return v;
                }
            }
            private class FightResultReadProxy
            {
                public static Adventure.Client.Entity.Fight.FightResult Read(PacketReader reader)
                {
                    Adventure.Client.Entity.Fight.FightResult v = new Adventure.Client.Entity.Fight.FightResult();
                    // The left team is read before the right team. Swapping these would put every
                    // field on the wrong side.
                    v.LeftTeam = FightTeamReadProxy.Read(reader);
                    v.RightTeam = FightTeamReadProxy.Read(reader);
                    // Rounds are length-prefixed like the team arrays. The win flag and the two id
                    // strings follow them.
                    int n = reader.ReadInt32();
                    Adventure.Client.Entity.Fight.FightRound[] _Rounds = new Adventure.Client.Entity.Fight.FightRound[n];
                    for (int i = 0; i < n; i++)
                    {
                        _Rounds[i] = FightRoundReadProxy.Read(reader);
                    }
                    v.Rounds = _Rounds;
                    v.IsLeftWin = reader.ReadBoolean();
                    v.BackgroundId = reader.ReadUTF8String();
                    v.ForegroundId = reader.ReadUTF8String();
                    return v;
                }
            }
        }
        #endregion

        #region 封包发送

        /// <summary>
        /// 网络控制器
        /// </summary>
        private NetController nc;

        /// <summary>
        /// 获取会话对象
        /// </summary>
        private NetState NetState { get { return nc.NetState; } }

        public FightController(NetController net)
        {
            nc = net;
            // Registers the handler for packet 1600 on the shared handler table; the handler
            // object itself is not stored.
            new ControllerPacketHandler(net, this);
        }

        public void DoFightWithMachine(int playerId)
        {
            // Packet 1601 carries only the player id as a 32-bit integer. The writer goes back to
            // its pool after Send.
            PacketWriter pw = PacketWriter.AcquireContent(1601);
            pw.Write((Int32)playerId);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        #endregion
    }
}
