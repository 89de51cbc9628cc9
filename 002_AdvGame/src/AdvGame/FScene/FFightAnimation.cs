/*
 * Builds and plays a timed fight animation out of steps that move, recolour or overlay the two
 * sprite groups of a FFightScene. Public builders such as BeginMove, Shake or Effect each call a
 * private Make method. That method wraps per-frame logic in closures on a FFightAnimationStep. The
 * builder then stamps the step with StartTime and EndTime, appends it to m_steps, usually raises
 * MaxTime and returns this so calls can be chained. Update advances one shared clock, gives every
 * started step its elapsed time and drops steps that report completion, while Draw renders only
 * steps whose window holds the clock. Most steps read sprite positions, random amounts and
 * Modifiter only on their first update, so they act on wherever the sprites stand when the step
 * begins.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene;

using UnityEngine;

#endregion

namespace AdvGame.FScene {
    /// <summary>
    /// 战斗预制动画
    /// </summary>
    public class FFightAnimation {

        #region 常量 ( CONSTANTS )

        /// <summary>
        /// Rise range for MakeJump: each sprite draws a random peak between these two values,
        /// multiplied by the step's Modifiter when the step first updates.
        /// </summary>
        public const float JUMP_MIN_HEIGHT = 30;
        public const float JUMP_MAX_HEIGHT = 38;

        public const float JUMP_MIN_SPEED = 2;
        public const float JUMP_MAX_SPEED = 6;

        /// <summary>
        /// Fixed length of MakeJump's rise in step time; the window passed to Jump decides when the
        /// step starts but does not change this span.
        /// </summary>
        public const float JUMP_TOTAL_TIMER = 1000;

        public const int EXPAND_TOTAL_TIMER = 150;
        /// <summary>
        /// Random outward push range for MakeExpand, scaled by Modifiter; each sprite's push grows
        /// linearly from 0 to its drawn amount over the step.
        /// </summary>
        public const float EXPAND_MIN_VALUE = 10;
        public const float EXPAND_MAX_VALUE = 20;

        public const int JUMP_EXPAND_TOTAL_TIMER = 600;
        /// <summary>
        /// Outward drift range for MakeJumpExpand, multiplied by the builder's modifiterX rather
        /// than by the step's Modifiter.
        /// </summary>
        public const float JUMP_EXPAND_MIN_VALUE = 10;
        public const float JUMP_EXPAND_MAX_VALUE = 20;
        /// <summary>
        /// Total lift range for MakeJumpExpand, multiplied by modifiterY and then divided into
        /// sevenths that shape the successive hops.
        /// </summary>
        public const float JUMP_EXPAND_MIN_HEIGHT = 80;
        public const float JUMP_EXPAND_MAX_HEIGHT = 120;
        /// <summary>
        /// Hop count for MakeJumpExpand, which turns it into 1 + 2·1 + 2·2 = 7 equal slices of the
        /// step's progress when the value is 3.
        /// </summary>
        public const int JUMP_COUNT = 3;

        /// <summary>
        /// Default duration of MakeClose; the Close builder always passes its own window length
        /// instead.
        /// </summary>
        public const float CLOSE_TOTAL_TIMER = 1000;
        /// <summary>
        /// Fixed length of MakeTurn: once a step's Timer passes this, every sprite of the side gets
        /// Walk(200) and the step ends.
        /// </summary>
        public const float TURN_TOTAL_TIMER = 500;
        /// <summary>
        /// Range for the random Trun argument in MakeTurn; TURN_MIN_SPEED is also the exclusive
        /// upper bound of the Trun range in MakeWin.
        /// </summary>
        public const int TURN_MIN_SPEED = 120;
        public const int TURN_MAX_SPEED = 170;

        public  const int SHAKE_TOTAL_TIMER = 800;
        /// <summary>
        /// Threshold per sprite in MakeShake: each update adds 33 to a sprite's own counter, and
        /// the offset flips once the counter reaches this value. MakeLost also uses it as its rise
        /// distance.
        /// </summary>
        public const float SHAKE_SINGLE_TIMER = 100;
        /// <summary>
        /// Random diagonal offset range for MakeShake, scaled by the step's Modifiter; the offset
        /// is always measured from the captured start position.
        /// </summary>
        public const float SHAKE_MIN_VALUE = 0.2F;
        public const float SHAKE_MAX_VALUE = 1.5F;

        private const float MOVE_START_TOTAL_TIMER = 300;
        /// <summary>
        /// Fixed duration of MakeEndMove, whatever window EndMove is given.
        /// </summary>
        private const float MOVE_END_TOTAL_TIMER = 300;
        /// <summary>
        /// Random extra forward offset for MakeBeginMove, scaled by Modifiter and applied from the
        /// very first frame of the move.
        /// </summary>
        private const float MOVE_MIN_VALUE = 0;
        private const float MOVE_MAX_VALUE = 12;

        // 刷新效果次数
        public const int BACKGOUND_FLUSH_COUNT = 1;
        public const int CHARACTER_COLOR_TOTAL_TIMER = 500;

        // 浮动文字效果
        public const int FLOAT_TEXT_TOTAL_TIMER = 1000;
        /// <summary>
        /// Float text rises this many units over FLOAT_TEXT_TOTAL_TIMER from FLOAT_TEXT_START_Y,
        /// both measured from the scene parent's Y.
        /// </summary>
        public const int FLOAT_TEXT_UP_VALUE = 100;
        public const int FLOAT_TEXT_START_Y = 350;
        /// <summary>
        /// Margin from the scene edge: left-side text starts here, and right-side text ends this
        /// far from Scene.Width.
        /// </summary>
        public const int FLOAT_TEXT_START_X = 136;

        // 技能名
        public const int SKILLNAME_TEXT_TOTAL_TIMER = 2600;
        /// <summary>
        /// Zero, so the skill name plate keeps SKILLNAME_TEXT_START_Y for the step's whole life.
        /// </summary>
        public const int SKILLNAME_TEXT_UP_VALUE = 0;
        public const int SKILLNAME_TEXT_START_Y = 305;
        /// <summary>
        /// Edge margin for the skill plate; MakeSkillName also multiplies it by the name length to
        /// shift the text inside the plate.
        /// </summary>
        public const int SKILLNAME_TEXT_START_X = 26;

        // 胜利
        public const float WIN_JUMP_MIN_HEIGHT = 180;
        /// <summary>
        /// Win hop height range, scaled by MakeWin's modifiterY (2.6 by default) and split evenly
        /// across WIN_JUMP_COUNT hops.
        /// </summary>
        public const float WIN_JUMP_MAX_HEIGHT = 260;

        public const float WIN_JUMP_MIN_SPEED = 13;
        /// <summary>
        /// Outward drift range for MakeWin, scaled by modifiterX; that defaults to 0 and Win does
        /// not pass it, so through Win no drift happens.
        /// </summary>
        public const float WIN_JUMP_MAX_SPEED = 18;
        public const int WIN_JUMP_COUNT = 3;
        /// <summary>
        /// Win always hands this duration to MakeWin, whatever endTime it gets.
        /// </summary>
        private const int WIN_ANIMATION_TOTAL_TIMER = 2160;

        // 失败
        private const int LOST_ANIMATION_TOTAL_TIMER = 3000;
        private const int LOST_MAX_UPVALUE = 100;

        // HP
        public const int HP_ANIMATION_TOTAL_TIMER = 500;

        /// <summary>
        /// Fixed lengths of the miss dodge-out step and the miss return step.
        /// </summary>
        private const int TOTAL_MISS_START_TIMER = 150;
        private const int TOTAL_MISS_END_TIMER = 150;
        /// <summary>
        /// Random extra sideways offset for MakeStartMiss, added in the same direction as its
        /// 50-unit step.
        /// </summary>
        private const float MISS_MIN_VALUE = 0;
        private const float MISS_MAX_VALUE = 12;

        /// <summary>
        /// Instance fields rather than constants; they are the fixed spans of MakeBeginAttack and
        /// MakeEndAttack and ignore the builders' windows.
        /// </summary>
        private float ATTACK_START_TOTAL_TIMER = 120;
        private float ATTACK_END_TOTAL_TIMER = 120;
        // 背景效果
        private const int BC_FLUSH_COUNT = 1;

        /// <summary>
        /// Returns a uniform float in [minValue, maxValue], both ends inclusive, from Unity's
        /// global random generator; every step builder draws its per-sprite amounts through it.
        /// </summary>
        private static float Random(float minValue, float maxValue) {
            return UnityEngine.Random.Range(minValue, maxValue);
        }
        #endregion

        #region 动画步骤 ( ANIMATION STEPS )

        /// <summary>
        /// Per-sprite snapshot for MakeJump, built on the step's first update, holding the start Y
        /// and the drawn rise.
        /// </summary>
        private class JumpSprite {
            public FSprite Sprite {
                get;
                set;
            }
            public float Speed {
                get;
                set;
            }
            public float BaseHeight {
                get;
                set;
            }
            public float MaxHeight {
                get;
                set;
            }
        }
        /// <summary>
        /// Per-sprite polar snapshot for MakeExpand: Distance and Rotation place the sprite around
        /// the group centre, and Value is its extra outward push.
        /// </summary>
        private class ExpandSprite {
            public FSprite Sprite {
                get;
                set;
            }

            public Vector2 BasePostion {
                get;
                set;
            }

            public float Distance {
                get;
                set;
            }
            public double Rotation {
                get;
                set;
            }
            public float Value {
                get;
                set;
            }
        }

        /// <summary>
        /// ExpandSprite plus MaxHeight, the total lift that MakeJumpExpand and MakeWin spread over
        /// their hops.
        /// </summary>
        private class JumpExpandSprite {
            public FSprite Sprite {
                get;
                set;
            }
            public Vector2 BasePostion {
                get;
                set;
            }
            public float Distance {
                get;
                set;
            }
            public double Rotation {
                get;
                set;
            }
            public float Value {
                get;
                set;
            }
            public float MaxHeight {
                get;
                set;
            }
        }
        /// <summary>
        /// Per-sprite state for MakeClose; Distance and Rotation describe the start position as
        /// seen from the slot in TargetPosition and are filled in at initialization, not by the
        /// query.
        /// </summary>
        private class CloseSprite {
            public FSprite Sprite {
                get;
                set;
            }
            public Vector2 BasePosition {
                get;
                set;
            }
            public Vector2 TargetPosition {
                get;
                set;
            }
            public float Distance {
                get;
                set;
            }
            public double Rotation {
                get;
                set;
            }
        }

        /// <summary>
        /// Shake state for one sprite: IsLeft picks the sign of the offset and flips on every swap,
        /// while Timer counts calls toward SHAKE_SINGLE_TIMER.
        /// </summary>
        private class ShakeSprite {
            public FSprite Sprite {
                get;
                set;
            }
            public float Value {
                get;
                set;
            }
            public bool IsLeft {
                get;
                set;
            }
            public Vector2 BasePosition {
                get;
                set;
            }
            public int Timer {
                get;
                set;
            }
        }

        /// <summary>
        /// Start, destination and random extra offset for the horizontal slides in MakeBeginMove
        /// and MakeStartMiss.
        /// </summary>
        private class MoveStartSprite {
            public FSprite Sprite {
                get;
                set;
            }
            public Vector2 BasePosition {
                get;
                set;
            }
            public Vector2 TargetPosition {
                get;
                set;
            }
            public float Value {
                get;
                set;
            }
        }
        /// <summary>
        /// Start and formation-slot destination for the return slides in MakeEndMove and
        /// MakeEndMiss.
        /// </summary>
        private class MoveEndSprite {
            public FSprite Sprite {
                get;
                set;
            }
            public Vector2 BasePosition {
                get;
                set;
            }
            public Vector2 TargetPosition {
                get;
                set;
            }
        }
        /// <summary>
        /// Start and destination for MakeBeginAttack; MakeEndAttack reuses this type as well.
        /// </summary>
        private class AttackStartSprite {
            public FSprite Sprite {
                get;
                set;
            }
            public Vector2 BasePosition {
                get;
                set;
            }
            public Vector2 TargetPosition {
                get;
                set;
            }
        }
        private class AttackEndSprite {
            public FSprite Sprite {
                get;
                set;
            }
            public Vector2 BasePosition {
                get;
                set;
            }
            public Vector2 TargetPosition {
                get;
                set;
            }
        }

        /// <summary>
        /// Original Y of a sprite, so MakeLost can raise it relative to where it stood when the
        /// step began.
        /// </summary>
        private class LostSprite {
            public FSprite Sprite {
                get;
                set;
            }
            public float Y {
                get;
                set;
            }
        }

        #endregion

        #region 成员 ( MENBERS )

        /// <summary>
        /// Largest endTime seen by the builders that raise it; IsDone reports true once the clock
        /// passes it.
        /// </summary>
        public int MaxTime = 0;
        /// <summary>
        /// Animation clock, in the same units as step StartTime and EndTime, advanced only by
        /// Update and never reset in this class.
        /// </summary>
        private int m_timer = 0;

        /// <summary>
        /// References to the caller's lists, not copies; steps read and write the sprites in them,
        /// and each builder picks a side through isLeft.
        /// </summary>
        private List<FSprite> m_leftSprites;
        private List<FSprite> m_rightSprites;

        public FFightScene Scene {
            get;
            private set;
        }

        /// <summary>
        /// Steps in insertion order, which is also their update and draw order; Update removes each
        /// one when its UpdateFunc reports it is finished.
        /// </summary>
        private List<FFightAnimationStep> m_steps;
        private FFightAnimationStep m_lastCreateStep;

        public int EndTime {
            get;
            set;
        }

        /// <summary>
        /// Strictly greater than: with MaxTime 1000 the animation counts as done only after the
        /// clock passes 1000, so a step ending at 1000 still gets that update.
        /// </summary>
        public bool IsDone {
            get {
                return m_timer > MaxTime;
            }
        }

        #endregion

        #region 类型 ( TYPES )

        /// <summary>
        /// Starts the clock at zero with an empty step list; the two sprite lists are stored as
        /// given.
        /// </summary>
        public FFightAnimation(FFightScene scene, List<FSprite> sprites, List<FSprite> targets)
            : base() {
            m_timer = 0;
            Scene = scene;
            m_leftSprites = sprites;
            m_rightSprites = targets;
            m_steps = new List<FFightAnimationStep>();
        }

        /// <summary>
        /// Adds m to the clock, then for each started step passes its elapsed time (clock minus
        /// StartTime) to the step's Update. A step that returns true is removed, and i is stepped
        /// back so the step that shifts into slot i is not skipped. Steps run in the order they
        /// were added, so when two active steps set the same sprite's position, the later step's
        /// value stands for that frame.
        /// </summary>
        public void Update(int m) {
            m_timer += m;
            for(int i = 0; i < m_steps.Count; i++) {
                var r = m_steps[i];
                if(m_timer >= r.StartTime) {
                    if(r.Update(m_timer - r.StartTime)) {
                        m_steps.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Draws only steps whose StartTime..EndTime window, both ends inclusive, holds the clock;
        /// a step that keeps updating after its EndTime is no longer drawn.
        /// </summary>
        public void Draw(FGraphics g) {
            for(int i = 0; i < m_steps.Count; i++) {
                var r = m_steps[i];
                if(m_timer >= r.StartTime && m_timer <= r.EndTime) {
                    r.Draw(g);
                }
            }
        }

        /// <summary>
        /// Restarts every step currently inside its window: with IsInited cleared, each one
        /// rebuilds its snapshot on its next update. It takes fresh start positions and new random
        /// values from where the sprites stand at that moment.
        /// </summary>
        public void Rest() {
            for(int i = 0; i < m_steps.Count; i++) {
                var r = m_steps[i];
                if(m_timer >= r.StartTime && m_timer <= r.EndTime) {
                    r.IsInited = false;
                    r.Timer = 0;
                }
            }
        }
        #endregion

        #region 动画 ( ANIMATIONS )

        /// <summary>
        /// 制作人物跳动步骤
        /// </summary>
        private FFightAnimationStep MakeJump(bool isLeft) {
            FFightAnimationStep step = new FFightAnimationStep();
            List<FSprite> sprites = isLeft ? m_leftSprites : m_rightSprites;
            // Deferred query: nothing here runs until ToArray, so positions, random values and
            // step.Modifiter are read on the first update, after the Jump builder has set
            // Modifiter.
            var flySprites = from X in sprites
                             select new JumpSprite() {
                                 Sprite = X,
                                 BaseHeight = X.Y,
                                 Speed = Random(JUMP_MIN_SPEED, JUMP_MAX_SPEED),
                                 MaxHeight = Random(JUMP_MIN_HEIGHT, JUMP_MAX_HEIGHT) * step.Modifiter
                             };
            JumpSprite[] jumpSprites = null;

            step.UpdateFunc = delegate {
                if(!step.IsInited) {
                    // Snapshot taken once per initialization; Rest clears IsInited to force a new
                    // one.
                    jumpSprites = flySprites.ToArray();
                    step.IsInited = true;
                }
                if(step.Timer <= JUMP_TOTAL_TIMER) {
                    // Linear ramp. With Modifiter 1 and MaxHeight 34, Timer 500 gives v = 0.5 and
                    // Y = BaseHeight - 17; at Timer 1000 the sprite sits at BaseHeight - 34.
                    float v = step.Timer / JUMP_TOTAL_TIMER;
                    if(v > 1F) {
                        v = 1F;
                    }
                    foreach(var i in jumpSprites) {
                        float height = i.BaseHeight - i.MaxHeight * v;
                        i.Sprite.Y = height;
                    }
                    return false;
                }
                else {
                    // Finishes on the first update after JUMP_TOTAL_TIMER and leaves every sprite
                    // at its last raised Y.
                    return true;
                }
            };
            return step;
        }

        /// <summary>
        /// 制作盔甲扩散步骤
        /// </summary>
        private FFightAnimationStep MakeExpand(bool isLeft,int timer) {
            FFightAnimationStep step = new FFightAnimationStep();
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;

            // Zero only until the first update: the query captures this variable, and the update
            // assigns the real group centre before ToArray runs, so Distance and Rotation are
            // measured from that centre.
            Vector2 center = Vector2.zero;

            var expandSprites = from X in selfSprites
                                select new ExpandSprite() {
                                    Sprite = X,
                                    BasePostion = new Vector2(X.X, X.Y),
                                    Distance = (float)FMathHepler.GetDistance(center, new Vector2(X.X, X.Y)),
                                    Rotation = FMathHepler.CalculateRotateAngle(center, new Vector2(X.X, X.Y)),
                                    Value = Random(EXPAND_MIN_VALUE, EXPAND_MAX_VALUE) * step.Modifiter
                                };
            ExpandSprite[] sprites = null;

            step.UpdateFunc = delegate {
                if(!step.IsInited) {
                    // Order matters: the centre must be assigned before ToArray evaluates the
                    // query that reads it.
                    center = FFightScene.FindCenterPoint(selfSprites);
                    sprites = expandSprites.ToArray();
                    step.IsInited = true;
                    // Shadows are set to follow the characters here, and the step does not change
                    // the flag again when it ends.
                    Scene.ShadowFollowCharacter = true;
                }
                if(step.Timer <= timer) {
                    float v = step.Timer / timer;
                    if(v > 1F) {
                        v = 1F;
                    }
                   
                    foreach(var i in sprites) {
                        // Places each sprite at radius Distance + Value·v from the centre along
                        // its recorded angle, so it slides straight outward by up to Value.
                        Vector2 v2 = FMathHepler.PointRotate(center, new Vector2(center.x, center.y + i.Distance + i.Value * v), i.Rotation);
                        i.Sprite.X = v2.x;
                        i.Sprite.Y = v2.y;
                    }
                    return false;
                }
                else {                    
                    // Sprites stay at their expanded positions after the step ends; a later Close
                    // step can pull them back to their slots.
                    return true;
                }
            };
            return step;

        }

        /// 制作跳动扩散步骤
        private FFightAnimationStep MakeJumpExpand(bool isLeft, int timer, float modifiterX, float modifiterY) {
            FFightAnimationStep step = new FFightAnimationStep();
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;

            Vector2 center = Vector2.zero;

            var expandSprites = from X in selfSprites
                                select new JumpExpandSprite() {
                                    Sprite = X,
                                    BasePostion = new Vector2(X.X, X.Y),
                                    Distance = (float)FMathHepler.GetDistance(center, new Vector2(X.X, X.Y)),
                                    Rotation = FMathHepler.CalculateRotateAngle(center, new Vector2(X.X, X.Y)),
                                    Value = Random(JUMP_EXPAND_MIN_VALUE, JUMP_EXPAND_MAX_VALUE) * modifiterX,
                                    MaxHeight = Random(JUMP_EXPAND_MIN_HEIGHT, JUMP_EXPAND_MAX_HEIGHT) * modifiterY
                                };

            // With JUMP_COUNT 3, totalCount = 1 + 2 + 4 = 7, the number of equal slices of the
            // progress v that shape the hops.
            int totalCount = 1;
            for(int i = 1; i < JUMP_COUNT; i++) {
                totalCount += 2 * i;
            }
        
            JumpExpandSprite[] sprites = null;

            step.UpdateFunc = delegate {
                if(!step.IsInited) {
                    center = FFightScene.FindCenterPoint(selfSprites);
                    sprites = expandSprites.ToArray();
                    step.IsInited = true;
                    // Shadows stop following while the group hops and are switched back on in the
                    // completion branch.
                    Scene.ShadowFollowCharacter = false;
                }
                if(step.Timer <= timer) {
                    float v = step.Timer / timer;
                    if(v > 1F) {
                        v = 1F;
                    }

                    foreach(var i in sprites) {

                        float height = 0;
                        // perAScend is one seventh of MaxHeight and totalSpace one seventh of the
                        // 0..1 progress; heights inside a band are counted in these units.
                        float perAScend = i.MaxHeight / totalCount;
                        float totalSpace = 1F / totalCount;

                        float startSpace = 0;
                        float endSpace = 0;

                        float startTotalSpace = 0;
                        float endTotalSpace = 0;
                        // Finds the band holding v, checking j = 0 first and stopping at the first
                        // match. With 7 slices the bands are j = 0: [6/7, 1], j = 1: [3/7, 6/7]
                        // and j = 2: [-1/7, 4/7]. In time order v passes through j = 2 first, then
                        // j = 1 from 3/7, then j = 0 from 6/7.
                        for(int j = 0; j < totalCount; j++) {
                            if(j == 0) {
                                startTotalSpace = 0;
                            }
                            else {
                                startTotalSpace = (j - 1) * 2 * totalSpace + totalSpace;
                            }
                            endTotalSpace = j * 2 * totalSpace + totalSpace;
                            float line = startTotalSpace + endTotalSpace;

                            startSpace = 1 - line;
                            endSpace = 1 - startTotalSpace;
                            if(v >= startSpace && v <= endSpace) {
                                float space = v - startSpace;
                                // Each band is a tent: height climbs by perAScend per slice up to
                                // endTotalSpace/2, then falls at the same rate. The peaks are 2.5,
                                // 1.5 and 0.5 times perAScend for j = 2, 1 and 0, so the hops
                                // shrink. The j = 1 and j = 0 hops land at 0, while j = 2 already
                                // starts at perAScend because its band begins before v = 0.
                                if(space > endTotalSpace / 2F) {
                                    height = endTotalSpace / 2F / totalSpace * perAScend - (space - endTotalSpace / 2F) / totalSpace * perAScend;   
                                }
                                else {
                                    height = space / totalSpace * perAScend;
                                }
                                break;
                            }
                        }

                        // Outward drift as in MakeExpand, then height is subtracted from Y to lift
                        // the sprite above that point.
                        Vector2 v2 = FMathHepler.PointRotate(center, new Vector2(center.x, center.y + i.Distance + i.Value * v), i.Rotation);
                        v2 = v2 + new Vector2(0, -height);
                        i.Sprite.X = v2.x;
                        i.Sprite.Y = v2.y;
                    }
                    return false;
                }
                else {
                    Scene.ShadowFollowCharacter = true;
                    return true;
                }
            };
            return step;

        }

        /// <summary>
        /// 制作盔甲靠拢步骤
        /// </summary>
        private FFightAnimationStep MakeClose(bool isLeft, float timer = CLOSE_TOTAL_TIMER) {
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;

            // TargetPosition is the sprite's formation slot from Scene.ComputeSpriteLocation,
            // using its list index; a sprite listed twice gets its first index.
            var closeSprites = from X in selfSprites
                               select new CloseSprite() {
                                   Sprite = X,
                                   BasePosition = new Vector2(X.X, X.Y),
                                   TargetPosition = Scene.ComputeSpriteLocation(selfSprites.IndexOf(X), selfSprites.Count, isLeft, 0)
                               };
            CloseSprite[] sprites = null;

            FFightAnimationStep step = new FFightAnimationStep();
            step.UpdateFunc = delegate {
                // Initialization sits inside the time check, so if the first update already
                // arrives after timer, no snapshot is made and the completion branch skips its
                // snap.
                if(step.Timer <= timer) {
                    if(!step.IsInited) {
                        sprites = closeSprites.ToArray();

                        foreach(var i in sprites) {
                            // Distance and Rotation describe the start position relative to the
                            // slot, captured once when the step begins.
                            i.Distance = (float)FMathHepler.GetDistance(i.TargetPosition, i.BasePosition);
                            i.Rotation = FMathHepler.CalculateRotateAngle(i.TargetPosition, i.BasePosition);
                        }
                        step.IsInited = true;
                    }

                    float v = step.Timer / timer;
                    if(v > 1F) {
                        v = 1F;
                    }
                    foreach(var i in sprites) {
                        // Keeps the recorded angle while shrinking the radius from Distance to 0,
                        // so each sprite travels in a straight line onto its slot and is halfway
                        // there at v = 0.5.
                        Vector2 v2 = FMathHepler.PointRotate(i.TargetPosition, new Vector2(i.TargetPosition.x, i.TargetPosition.y + (i.Distance - (i.Distance * v))), i.Rotation);
                        i.Sprite.X = v2.x;
                        i.Sprite.Y = v2.y;
                    }
                    return false;
                }
                else {
                    // Guarded because sprites stays null when the step was never initialized; the
                    // loop index matches the index used for TargetPosition, so the snap lands on
                    // the same slots.
                    if(sprites != null) {
                        //强制将坐标移回原位
                        for(int i = 0; i < sprites.Length; i++) {
                            var p = sprites[i];
                            Vector2 v = Scene.ComputeSpriteLocation(i, sprites.Length, isLeft, 0);
                            p.Sprite.X = v.x;
                            p.Sprite.Y = v.y;
                        }
                    }
                    return true;
                }
            };
            return step;
        }

        /// <summary>
        /// 制作扭头步骤
        /// </summary>
        private FFightAnimationStep MakeTurn(bool isLeft) {
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            FFightAnimationStep step = new FFightAnimationStep();
            step.UpdateFunc = delegate {
                // Fixed 500-unit span, independent of the window given to Turn.
                if(step.Timer <= TURN_TOTAL_TIMER) {
                    if(!step.IsInited) {
                        foreach(var i in selfSprites) {
                            // Random float from 120 to 170, truncated to int, passed once to each
                            // sprite's Trun when the step initializes.
                            i.Trun((int)Random(TURN_MIN_SPEED, TURN_MAX_SPEED));
                        }
                        step.IsInited = true;
                    }
                    return false;
                }
                else {
                    // Runs on the first update after the span and then reports completion, so the
                    // Walk(200) reset happens once.
                    foreach(var i in selfSprites) {
                        i.Walk(200);
                    }
                    return true;
                }
            };
            return step;
        }

        /// <summary>
        /// 制作震动步骤
        /// </summary>
        private FFightAnimationStep MakeShake(bool isLeft, int timer2) {
            FFightAnimationStep step = new FFightAnimationStep();
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            // IndexOf(X) % 3 == 0 gives IsLeft true to sprites at indexes 0, 3, 6 and so on and
            // false to the rest, so neighbouring sprites swing out of step.
            var shakeSprites = from X in selfSprites
                               select new ShakeSprite() {
                                   Sprite = X,
                                   BasePosition = new Vector2(X.X, X.Y),
                                   IsLeft = selfSprites.IndexOf(X) % 3 == 0,
                                   Value = Random(SHAKE_MIN_VALUE, SHAKE_MAX_VALUE) * step.Modifiter
                               };
            ShakeSprite[] sprites = null;
            step.UpdateFunc = delegate {
                #region 初始化
                if(step.Timer <= timer2) {
                    if(!step.IsInited) {
                        sprites = shakeSprites.ToArray();
                        step.IsInited = true;
                        Scene.ShadowFollowCharacter = true;
                    }

                    foreach(var i in sprites) {
                        // Counts calls, not elapsed time: adding 33 per update means the fourth
                        // update (132) passes SHAKE_SINGLE_TIMER. Each sprite therefore swaps
                        // sides every fourth call, however long the frames are.
                        i.Timer += 33;
                        if(i.Timer >= SHAKE_SINGLE_TIMER) {
                            // Diagonal offset from the base: IsLeft moves by (-Value, +Value) and
                            // the other side by (+Value, -Value). Offsets always start from
                            // BasePosition, so they never build up.
                            float x = i.BasePosition.x + (i.IsLeft ? -i.Value : i.Value);
                            float y = i.BasePosition.y + (i.IsLeft ? i.Value : -i.Value);
                            i.Sprite.X = x;
                            i.Sprite.Y = y;
                            i.IsLeft = !i.IsLeft;
                            i.Timer = 0;
                        }
                    }

                    return false;
                }
                else {
                    // Puts every sprite back at the position captured at the start, unless the
                    // step was never initialized.
                    if(sprites != null) {
                        foreach(var i in sprites) {
                            i.Sprite.X = i.BasePosition.x;
                            i.Sprite.Y = i.BasePosition.y;
                        }
                    }
                    return true;
                }
                #endregion
            };
            return step;
        }

        /// <summary>
        /// 开始移动
        /// </summary>
        private FFightAnimationStep MakeBeginMove(bool isLeft, int timer) {
            FFightAnimationStep moveStart = new FFightAnimationStep();
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            List<FSprite> targetSprites = isLeft ? m_rightSprites : m_leftSprites;

            MoveStartSprite[] startSprites = null;
            // The destination shifts the whole group by the gap between the two leaders' X, so the
            // left group's leader ends at the opposing leader's X - 50 and the right group's at X
            // + 50. Both lists need a sprite at index 0. The destination Y is not used, since Y
            // stays at the start value.
            var moveStartSprites = from X in selfSprites
                                   select new MoveStartSprite() {
                                       Sprite = X,
                                       BasePosition = new Vector2(X.X, X.Y),
                                       TargetPosition = new Vector2(X.X + targetSprites[0].X - selfSprites[0].X + (isLeft ? -50 : 50), 0),
                                       Value = Random(MOVE_MIN_VALUE, MOVE_MAX_VALUE) * moveStart.Modifiter
                                   };
            moveStart.UpdateFunc = delegate {
                if(moveStart.Timer <= timer) {
                    if(!moveStart.IsInited) {
                        startSprites = moveStartSprites.ToArray();
                        foreach(var i in selfSprites) {
                            // Faces the group toward the other side: Right for the left group,
                            // Left for the right group.
                            i.Direction = isLeft ? SpriteDirection.Right : SpriteDirection.Left;
                        }
                        var startSprite = startSprites[0];
                        moveStart.IsInited = true;
                    }

                    float v = (float)moveStart.Timer / timer;
                    if(v > 1F) {
                        v = 1F;
                    }
                    foreach(var i in startSprites) {
                        // Linear slide in X plus the random Value pushed forward from the first
                        // frame. Example on the left side: base 100, destination 400, Value 6 and
                        // v = 0.5 give 100 + 150 + 6 = 256.
                        float x = (i.TargetPosition.x - i.BasePosition.x) * v + i.BasePosition.x + (isLeft ? i.Value : -i.Value);
                        float y = i.BasePosition.y;
                        i.Sprite.X = x;
                        i.Sprite.Y = y;
                    }
                    return false;
                }
                else {
                    return true;
                }
            };
            return moveStart;
        }

        /// <summary>
        /// 结束移动
        /// </summary>
        private FFightAnimationStep MakeEndMove(bool isLeft) {
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            FFightAnimationStep moveEnd = new FFightAnimationStep();

            MoveEndSprite[] endSprites = null;
            // Destination is each sprite's formation slot, read when the step begins.
            var moveEndSprites = from X in selfSprites
                                 select new MoveEndSprite() {
                                     Sprite = X,
                                     BasePosition = new Vector2(X.X, X.Y),
                                     TargetPosition = Scene.ComputeSpriteLocation(selfSprites.IndexOf(X), selfSprites.Count, isLeft, 0)
                                 };
            moveEnd.UpdateFunc = delegate {

                if(moveEnd.Timer <= MOVE_END_TOTAL_TIMER) {
                    if(!moveEnd.IsInited) {
                        endSprites = moveEndSprites.ToArray();
                        foreach(var i in selfSprites) {
                            // Turns the group back toward its own side for the return trip.
                            i.Direction = isLeft ? SpriteDirection.Left : SpriteDirection.Right;
                        }
                        moveEnd.IsInited = true;
                    }

                    // Fixed 300-unit span with a float divisor; for example Timer 150 gives v =
                    // 0.5.
                    float v = moveEnd.Timer / MOVE_END_TOTAL_TIMER;
                    if(v > 1F) {
                        v = 1F;
                    }
                    foreach(var i in endSprites) {
                        float x = (i.TargetPosition.x - i.BasePosition.x) * v + i.BasePosition.x;
                        // Y jumps to the slot's Y on the first frame while X slides.
                        float y = i.TargetPosition.y;
                        i.Sprite.X = x;
                        i.Sprite.Y = y;
                    }
                    return false;
                }
                else {
                    #region  强制将方向移回原位
                    // The final snap sets the exact slot position and faces every sprite Down,
                    // whatever position the last interpolated frame reached.
                    for(int i = 0; i < selfSprites.Count; i++) {
                        FSprite item = selfSprites[i];
                        item.Direction = SpriteDirection.Down;
                        Vector2 v = Scene.ComputeSpriteLocation(i, selfSprites.Count, isLeft, 0);
                        item.X = v.x;
                        item.Y = v.y;
                    }
                    #endregion
                    return true;
                }
            };
            return moveEnd;
        }

        /// <summary>
        /// 开始攻击
        /// </summary>
        private FFightAnimationStep MakeBeginAttack(bool isLeft) {
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            List<FSprite> targetSprites = isLeft ? m_rightSprites : m_leftSprites;

            // The destination puts the left group's leader 50 beyond the opposing leader's X (+50)
            // and the right group's leader at -50, with the others keeping their offsets. Only X
            // is interpolated below; Y stays where the sprite started.
            var attackStartSprites = from X in selfSprites
                                     select new AttackStartSprite() {
                                         Sprite = X,
                                         BasePosition = new Vector2(X.X, X.Y),
                                         TargetPosition = new Vector2(X.X + targetSprites[0].X - selfSprites[0].X + (isLeft ? 50 : -50), X.Y + targetSprites[0].Y - selfSprites[0].Y)
                                     };
            AttackStartSprite[] startSprites = null;

            FFightAnimationStep attackStart = new FFightAnimationStep();
            attackStart.UpdateFunc = delegate {
                if(attackStart.Timer <= ATTACK_START_TOTAL_TIMER) {
                    if(!attackStart.IsInited) {
                        startSprites = attackStartSprites.ToArray();
                        attackStart.IsInited = true;
                    }
                    // ATTACK_START_TOTAL_TIMER is a float, so v is fractional; Timer 60 gives v =
                    // 0.5.
                    float v = attackStart.Timer / ATTACK_START_TOTAL_TIMER;
                    if(v > 1F) {
                        v = 1F;
                    }
                    foreach(var i in startSprites) {
                        float x = (i.TargetPosition.x - i.BasePosition.x) * v + i.BasePosition.x;
                        float y = i.BasePosition.y;
                        i.Sprite.X = x;
                        i.Sprite.Y = y;
                    }
                    return false;
                }
                else {
                    return true;
                }
            };
            return attackStart;
        }

        /// <summary>
        /// 结束攻击
        /// </summary>
        private FFightAnimationStep MakeEndAttack(bool isLeft) {
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            List<FSprite> targetSprites = isLeft ? m_rightSprites : m_leftSprites;

            // Reuses AttackStartSprite. The destination puts the leader at the opposing leader's X
            // - 50 for the left group or + 50 for the right, and at that leader's Y, with
            // followers keeping their offsets from their own leader.
            var attackEndSprites = from X in selfSprites
                                   select new AttackStartSprite() {
                                       Sprite = X,
                                       BasePosition = new Vector2(X.X, X.Y),
                                       TargetPosition = new Vector2(X.X + targetSprites[0].X - selfSprites[0].X + (isLeft ? -50 : 50), X.Y + targetSprites[0].Y - selfSprites[0].Y)
                                   };
            AttackStartSprite[] endSprites = null;

            FFightAnimationStep attackEnd = new FFightAnimationStep();
            attackEnd.UpdateFunc = delegate {
                if(attackEnd.Timer <= ATTACK_END_TOTAL_TIMER) {
                    if(!attackEnd.IsInited) {
                        endSprites = attackEndSprites.ToArray();
                        attackEnd.IsInited = true;
                    }
                    float v = attackEnd.Timer / ATTACK_END_TOTAL_TIMER;
                    if(v > 1F) {
                        v = 1F;
                    }
                    foreach(var i in endSprites) {
                        float x = (i.TargetPosition.x - i.BasePosition.x) * v + i.BasePosition.x;
                        // Y jumps to the destination Y on the first frame while X slides over
                        // ATTACK_END_TOTAL_TIMER.
                        float y = i.TargetPosition.y;
                        i.Sprite.X = x;
                        i.Sprite.Y = y;
                    }
                    return false;
                }
                else {
                    return true;
                }
            };
            return attackEnd;
        }

        /// <summary>
        /// 制作特效步骤
        /// </summary>
        private FFightAnimationStep MakeEffect(int effectId, int timer, bool isLeft) {
            // An offset of -96 on both axes is added to the group centre; with the +32 in the draw
            // call, the effect is drawn 64 less than the centre on each axis, plus the parent
            // origin.
            int i = -96;
            Vector2 v2 = new Vector2(i,i);
            // Takes the first effect with a matching ID; when none is found this returns null, and
            // the Effect builder then adds no step.
            FEffect effect = FAllEffects.GetEffects().FirstOrDefault(X => X.ID == effectId);
            if(effect == null) {
                return null;
            }
            // Set when the step is built, so the effect's own total time equals the window length.
            effect.SetTotalTime(timer);
            FFightAnimationStep step = new FFightAnimationStep();
            Vector2 center = Vector2.zero;
            step.UpdateFunc = delegate {
                if(!step.IsInited) {
                    // The centre is chosen once, on the first update, from the group's positions
                    // at that moment.
                    center = isLeft ? FFightScene.FindCenterPoint(m_leftSprites) + v2 : FFightScene.FindCenterPoint(m_rightSprites) + v2;
                    effect.Rest();
                    step.IsInited = true;
                    // PlayFightEffectSound is set by the Effect builder after this method returns;
                    // that works because the flag is read only here, on the first update.
                    if(step.PlayFightEffectSound) {
                        AudioManager.PlayEffect(string.Format("resources/audios/{0}", effectId));
                    }
                }

                bool isDone = effect.IsDone();
                if(!isDone) {
                    // The frame follows the step's progress: with FrameCount 10, a Timer at half
                    // of timer gives frame 5, and Math.Min holds the last index at the very end.
                    // Completion comes from effect.IsDone(), not from Timer.
                    effect.CurrentFrame = Math.Min(effect.FrameCount - 1, (int)(((float)step.Timer / (float)timer) * effect.FrameCount));
                }
                return isDone;
            };
            step.DrawFunc = delegate(FGraphics g) {
                if(!effect.IsDone()) {
                    // Drawn relative to Scene.Parent, so the effect moves with the parent's
                    // position.
                    effect.Draw(g, Scene.Parent.X + center.x + 32F, Scene.Parent.Y + center.y + 32F);
                }
            };
            return step;
        }

        /// <summary>
        /// 制作背景效果
        /// </summary>
        public FFightAnimationStep MakeBackground(Color color, int timer) {
            FFightAnimationStep step = new FFightAnimationStep();
            step.UpdateFunc = delegate {
                if(step.Timer <= timer) {
                    float v = (float)step.Timer / (float)timer;
                    // Splits v into three equal thirds: rise, hold, fall. In [0, 1/3) s climbs
                    // from 0 to 1, in [1/3, 2/3) s stays 1, and in [2/3, 1) it drops back toward
                    // 0. Example: v = 1/6 gives r = 0 and s = 0.5; at v = 1 the index wraps to r =
                    // 0 and s is close to 0.
                    double size = 1 / 3D;
                    double s = 0;
                    int r = (int)(v / size) % 3;
                    if(r == 0) {
                        s = (v % size) / size;
                    }
                    else if(r == 1) {
                        s = 1;
                    }
                    else {
                        double x1 = v % size;
                        s = (size - x1) / size;
                    }
                    // All four channels, alpha included, are scaled by s, so the tint fades in and
                    // out together with its opacity.
                    Color c = new Color((float)(color.r * s), (float)(color.g * s), (float)(color.b * s), (float)(color.a * s));
                    Scene.BackColor = c;
                    return false;
                }
                else {
                    // On completion the scene's BackColor goes back to white.
                    Scene.BackColor = Color.white;
                    return true;
                }              
            };
            return step;
        }

        public FFightAnimationStep MakeBackground(int imageId, int timer) {
            FFightAnimationStep step = new FFightAnimationStep();
            step.UpdateFunc = delegate {
                if(step.Timer <= timer) {
                    if(!step.IsInited) {
                        // The image path is built from imageId under ebackground and loaded once
                        // per initialization.
                        Scene.BackImage = FContent.LoadImage("ebackground/" + imageId + ".png");
                        step.IsInited = true;
                    }
                    float v = (float)step.Timer / (float)timer;
                    double size = 1 / 3D;
                    double s = 0;
                    int r = (int)(v / size) % 3;
                    if(r == 0) {
                        s = (v % size) / size;
                    }
                    else if(r == 1) {
                        s = 1;
                    }
                    else {
                        double x1 = v % size;
                        s = (size - x1) / size;
                    }
                    // Same rise-hold-fall envelope as the colour overload, applied here only to
                    // the image's alpha.
                    Color c = new Color(1, 1, 1, (float)s);
                    Scene.BackImageColor = c;
                    return false;
                }
                else {
                    // Removes the image and resets its tint to white on completion.
                    Scene.BackImage = null;
                    Scene.BackImageColor = Color.white;
                    return true;
                }
            };
            return step;
        }

        /// <summary>
        /// 制作角色颜色效果
        /// </summary>
        public FFightAnimationStep MakeCharacterColor(Color color, bool isLeft, int timer) {
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            FFightAnimationStep step = new FFightAnimationStep();
            step.UpdateFunc = delegate {
                if(step.Timer <= timer) {
                    if(!step.IsInited) {
                        foreach(var i in selfSprites) {
                            // The mask is set once when the step starts; sprites keep it until the
                            // step passes timer, then all return to white.
                            i.MaskColor = color;
                        }
                        step.IsInited = true;
                    }
                    return false;
                }
                else {
                    foreach(var i in selfSprites) {
                        i.MaskColor = Color.white;
                    }
                    return true;
                }
            };
            return step;
        }

        #endregion

        #region 效果 ( EFFECTS )

        private FFightAnimationStep MakeMiss(bool isLeft, int timer) {
            // Loaded when the step is built, not when it starts playing.
            FImage skillImage = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/miss.png");
            Vector2 txtWidth = new Vector2(skillImage.Width, skillImage.Height);
            float drawY = FLOAT_TEXT_START_Y;
            FFightAnimationStep step = new FFightAnimationStep();
            // The duration is stored in Tag and cast back on each update; Miss passes twice its
            // window length.
            step.Tag = timer;
            step.UpdateFunc = delegate {
                int t = (int)step.Tag;
                if(step.Timer <= t) {
                    float v = step.Timer / t;
                    // The image rises 40 units over the span, less than the 100 used for float
                    // text.
                    float upValue = 40F * v;
                    drawY = FLOAT_TEXT_START_Y - upValue;
                    return false;
                }
                return true;
            };
            step.DrawFunc = delegate(FGraphics g) {
                // The left side draws FLOAT_TEXT_START_X from the left edge; the right side
                // mirrors it using the image width, so the image's right edge sits that far from
                // Scene.Width.
                float drawX = Scene.Parent.X + (isLeft ? FLOAT_TEXT_START_X : Scene.Width - txtWidth.x - FLOAT_TEXT_START_X);
                float drawY2 = Scene.Parent.Y + drawY;
                g.Draw(skillImage, drawX, drawY2, 121);
            };
            return step;
        }

        /// <summary>
        /// 制作浮动文字
        /// </summary>
        private FFightAnimationStep MakeFloatText(bool isLeft, string text, Color color, Dictionary<char, FImage> imgDict) {
            Dictionary<char, FImage> imgs = imgDict;
            int txtWidth = 0;
            // With an image font, the width is the sum of each glyph's width minus 5, matching the
            // -5 spacing given to ImageText below. Every character of text must then be a key in
            // the dictionary, because the indexer throws for a missing key. Without an image font,
            // FGraphics.MeasureString supplies the width.
            if(imgs != null ) {
                foreach(char i in text) {
                    txtWidth += imgs[i].Width - 5;
                }
            }
            else {
                txtWidth = (int)FGraphics.MeasureString(text).x;
            }
            float drawY = FLOAT_TEXT_START_Y;
            FFightAnimationStep step = new FFightAnimationStep();
            step.UpdateFunc = delegate {
                // Fixed 1000-unit rise of FLOAT_TEXT_UP_VALUE, independent of the FloatText
                // window: Timer 250 moves the text up 25.
                int t = FLOAT_TEXT_TOTAL_TIMER;
                if(step.Timer <= t) {
                    float v = (float)step.Timer / t;
                    float upValue = FLOAT_TEXT_UP_VALUE * v;
                    drawY = FLOAT_TEXT_START_Y - upValue;
                    return false;
                }
                return true;
            };
            step.DrawFunc = delegate(FGraphics g) {
                if(imgs != null) {
                    // Right-side example: with Scene.Width 1280 and a width of 60, the text starts
                    // at 1280 - 60 - 136 = 1084 from the parent's X.
                    g.ImageText(text, Scene.Parent.X + (isLeft ? FLOAT_TEXT_START_X : Scene.Width - txtWidth - FLOAT_TEXT_START_X), Scene.Parent.Y + drawY, imgs, 121, color, null, -5, null);
                }
                else {
                    g.Text(text, Scene.Parent.X + (isLeft ? FLOAT_TEXT_START_X : Scene.Width - txtWidth - FLOAT_TEXT_START_X), Scene.Parent.Y + drawY, color, null, 0, null, 110);
                }
            };
        
            return step;
        }

        /// <summary>
        /// 制作技能名称
        /// </summary>
        private FFightAnimationStep MakeSkillName(bool isLeft, string skillname, Color color, int timer) {
            FImage skillImage = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/战斗技能底.png");
            Vector2 txtWidth = new Vector2(skillImage.Width,skillImage.Height);
            float drawY = SKILLNAME_TEXT_START_Y;
            FFightAnimationStep step = new FFightAnimationStep();
            step.Tag = timer;
            step.UpdateFunc = delegate {
                int t = (int)step.Tag;
                if(step.Timer <= t) {
                    float v = step.Timer / t;
                    // SKILLNAME_TEXT_UP_VALUE is 0, so drawY stays at SKILLNAME_TEXT_START_Y
                    // whatever the progress.
                    float upValue = SKILLNAME_TEXT_UP_VALUE * v;
                    drawY = SKILLNAME_TEXT_START_Y - upValue;
                    return false;
                }
                return true;
            };
            // Fixed pale yellow for the name, built from 0..255 components divided by 255.
            Color skillcolor = new Color(255 / 255F, 248 / 255F, 140 / 255F);
            Vector2 fontScale = new Vector2(1.7F, 1.7F); 
            step.DrawFunc = delegate(FGraphics g) {
                float drawX = Scene.Parent.X + (isLeft ? SKILLNAME_TEXT_START_X : Scene.Width - txtWidth.x - SKILLNAME_TEXT_START_X);
                float drawY2 = Scene.Parent.Y + drawY;
                g.Draw(skillImage, drawX, drawY2, 121);
                // Text X starts 167 into the plate and moves left by 26 per character, so a
                // 4-character name starts 167 - 104 = 63 units in; its Y is the plate's Y plus 10,
                // drawn at 1.7 scale.
                g.Text(skillname, drawX + 167 - skillname.Length * SKILLNAME_TEXT_START_X, drawY2 + 10, skillcolor, null, 0, fontScale, 121);
            };
            return step;
        }

        /// <summary>
        /// 制作胜利效果
        /// </summary>
        public FFightAnimationStep MakeWin(bool isLeft, int timer = WIN_ANIMATION_TOTAL_TIMER,float modifiterX = 0f,float modifiterY = 2.6f) {
            FFightAnimationStep step = new FFightAnimationStep();
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            Vector2 center = Vector2.zero;
            var expandSprites = from X in selfSprites
                                select new JumpExpandSprite() {
                                    // Distance and Rotation are measured from the centre variable,
                                    // which the first update assigns before ToArray runs, as in
                                    // MakeExpand.
                                    Sprite = X,
                                    BasePostion = new Vector2(X.X, X.Y),
                                    Distance = (float)FMathHepler.GetDistance(center, new Vector2(X.X, X.Y)),
                                    Rotation = FMathHepler.CalculateRotateAngle(center, new Vector2(X.X, X.Y)),
                                    Value = Random(WIN_JUMP_MIN_SPEED, WIN_JUMP_MAX_SPEED) * modifiterX,
                                    MaxHeight = Random(WIN_JUMP_MIN_HEIGHT, WIN_JUMP_MAX_HEIGHT) * modifiterY
                                };
            // Three equal bands, each one third of v wide, produce three identical hops.
            int totalCount = WIN_JUMP_COUNT;
            JumpExpandSprite[] sprites = null;

            step.UpdateFunc = delegate {
                // Initialization comes before the time check, so sprites is always set by the time
                // the completion branch reads it.
                if(!step.IsInited) {
                    center = FFightScene.FindCenterPoint(selfSprites);
                    sprites = expandSprites.ToArray();
                    step.IsInited = true;
                    Scene.ShadowFollowCharacter = false;
                }
                if(step.Timer <= timer) {
                    float v = step.Timer / timer;
                    if(v > 1F) {
                        v = 1F;
                    }

                    foreach(var i in sprites) {

                        float height = 0;
                        float perAScend = i.MaxHeight / totalCount;
                        float totalSpace = 1F / totalCount;

                        float startSpace = 0;
                        float endSpace = 0;

                        float startTotalSpace = 0;
                        float endTotalSpace = 0;
                        // Band j covers v from 1 - (j + 1)/3 to 1 - j/3 and is checked from j = 0
                        // (the last third) onward. For each sprite, every band checked before the
                        // match calls Walk(200) on the whole group. The matching band calls Trun
                        // with a random int from 80 to 119 (Range with int arguments excludes the
                        // top) on the whole group. These group calls therefore repeat once per
                        // sprite on every update.
                        for(int j = 0; j < totalCount; j++) {
                            startTotalSpace = j * totalSpace;
                            endTotalSpace = totalSpace;
                            float line = startTotalSpace + endTotalSpace;
                            startSpace = 1 - line;
                            endSpace = 1 - startTotalSpace;
                            if(v >= startSpace && v <= endSpace) {
                                foreach(var i1 in sprites) {
                                    i1.Sprite.Trun(UnityEngine.Random.Range(80,TURN_MIN_SPEED));
                                }
                                float space = v - startSpace;
                                // A tent that peaks mid-band at half of perAScend: with modifiterY
                                // 2.6 and a drawn height of 200, MaxHeight is 520, perAScend about
                                // 173, and each hop peaks near 87.
                                if(space > endTotalSpace / 2F) {
                                    height = endTotalSpace / 2F / totalSpace * perAScend - (space - endTotalSpace / 2F) / totalSpace * perAScend;
                                }
                                else {
                                    height = space / totalSpace * perAScend;
                                }
                                break;
                            }
                            foreach(var i1 in sprites) {
                                i1.Sprite.Walk(200);
                            }
                        }
                        // Value is 0 when modifiterX is 0, as it is through Win, so each sprite
                        // hops in place at radius Distance from the centre.
                        Vector2 v2 = FMathHepler.PointRotate(center, new Vector2(center.x, center.y + i.Distance + i.Value * v), i.Rotation);
                        v2 = v2 + new Vector2(0, -height);
                        i.Sprite.X = v2.x;
                        i.Sprite.Y = v2.y;
                    }
                    return false;
                }
                else {
                    // Snaps every sprite onto its formation slot, calls Walk(200) on each and lets
                    // shadows follow again.
                    for(int i = 0; i < sprites.Length; i++) {
                        var p = sprites[i];
                        Vector2 v = Scene.ComputeSpriteLocation(i, sprites.Length, isLeft, 0);
                        p.Sprite.X = v.x;
                        p.Sprite.Y = v.y;
                        p.Sprite.Walk(200);
                    }
                    Scene.ShadowFollowCharacter = true;
                    return true;
                }
            };
            return step;
        }

        /// <summary>
        /// 制作失败掉血效果
        /// </summary>
        public FFightAnimationStep MakeLost(bool isLeft) {
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            FFightAnimationStep step = new FFightAnimationStep();
            var lostSpriteIE = from X in selfSprites
                               select new LostSprite() {
                                   Sprite = X,
                                   Y = X.Y
                               };
            LostSprite[] lostSprites = null;
            step.UpdateFunc += delegate {
                if(step.Timer <= LOST_ANIMATION_TOTAL_TIMER) {
                    if(!step.IsInited) {
                        lostSprites = lostSpriteIE.ToArray();
                        step.IsInited = true;
                    }

                    // alphaV is Timer divided by LOST_ANIMATION_TOTAL_TIMER. Each sprite's alpha
                    // becomes 1 - alphaV, and its Y moves from the captured Y by alphaV times
                    // SHAKE_SINGLE_TIMER (100).
                    float alphaV = step.Timer / LOST_ANIMATION_TOTAL_TIMER;
                    //底色&掉血
                    foreach(LostSprite i in lostSprites) {
                        i.Sprite.Color = new Color(1, 1, 1, 1 - alphaV);
                        i.Sprite.Y = i.Y - alphaV * SHAKE_SINGLE_TIMER;
                    }

                    return false;
                }
                else {
                    // Sprites are left faded and raised after the step ends; nothing here restores
                    // them.
                    return true;
                }
            };
            return step;
        }

        /// <summary>
        /// 制作生命变化效果
        /// </summary>
        private FFightAnimationStep MakeSetHp(bool isLeft,int hp,int timer) {
            FFightAnimationStep step = new FFightAnimationStep();

            step.UpdateFunc = delegate {
                // Reads the shown HP again on every update, so the gap to hp shrinks as earlier
                // frames change it. Each frame removes the elapsed fraction of the remaining gap
                // rather than a fixed share of the starting gap. If hp is above the shown value
                // the gap is negative and the shown value rises.
                int maxShowHp = isLeft ? Scene.current_leftHp : Scene.current_rightHp;
                int animationHp = maxShowHp - hp;
                if(step.Timer <= timer) {
                    //显示Hp值动画
                    int showHPUp = (int)(animationHp * (step.Timer / timer));
                    if(isLeft) {
                        Scene.current_leftHp = maxShowHp - showHPUp;
                        // The shown HP is never set below 0.
                        if(Scene.current_leftHp < 0) {
                            Scene.current_leftHp = 0;
                        }
                    }
                    else {
                        Scene.current_rightHp = maxShowHp - showHPUp;
                        if(Scene.current_rightHp < 0) {
                            Scene.current_rightHp = 0;
                        }
                    }

                    return false;
                }
                else {

                    //显示API结果
                    if(isLeft) {
                        // On completion the shown value lands exactly on hp, again held at 0 or
                        // above.
                        Scene.current_leftHp = hp;
                        if(Scene.current_leftHp < 0) {
                            Scene.current_leftHp = 0;
                        }
                    }
                    else {
                        Scene.current_rightHp = hp;
                        if(Scene.current_rightHp < 0) {
                            Scene.current_rightHp = 0;
                        }
                    }
                    return true;
                }
            };

            return step;
        }

        /// <summary>
        /// 制作轮数变化效果
        /// </summary>
        private FFightAnimationStep MakeSetRound(int round) {
            FFightAnimationStep step = new FFightAnimationStep();

            // Applies the round on the first update and finishes at once, so StartTime alone
            // decides when the counter changes.
            step.UpdateFunc += delegate {
                Scene.current_round = round;
                return true;
            };

            return step;
        }
        /// <summary>
        /// 开始miss位移
        /// </summary>
        private FFightAnimationStep MakeStartMiss(bool isLeft) {
            FFightAnimationStep moveStart = new FFightAnimationStep();
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;
            
            MoveStartSprite[] startSprites = null;
            // The destination is 50 units sideways, minus for the left group and plus for the
            // right, with Y unchanged.
            var moveStartSprites = from X in selfSprites
                                   select new MoveStartSprite() {
                                       Sprite = X,
                                       BasePosition = new Vector2(X.X, X.Y),
                                       TargetPosition = new Vector2(X.X + (isLeft ? -50 : 50), X.Y),
                                       Value = Random(MISS_MIN_VALUE, MISS_MAX_VALUE) * moveStart.Modifiter
                                   };
            moveStart.UpdateFunc = delegate {
                if(moveStart.Timer <= TOTAL_MISS_START_TIMER) {
                    if(!moveStart.IsInited) {
                        startSprites = moveStartSprites.ToArray();
                        foreach(var i in selfSprites) {
                            // Faces Right for the left group and Left for the right group during
                            // the dodge.
                            i.Direction = isLeft ? SpriteDirection.Right : SpriteDirection.Left;
                        }
                        moveStart.IsInited = true;
                    }
                    float v = (float)moveStart.Timer / TOTAL_MISS_START_TIMER;
                    if(v > 1F) {
                        v = 1F;
                    }
                    foreach(var i in startSprites) {
                        // The random Value is added in the same direction as the 50-unit step;
                        // with Modifiter 1 from StartMiss, the left group ends up to 62 units left
                        // of its start.
                        float x = (i.TargetPosition.x - i.BasePosition.x) * v + i.BasePosition.x + (isLeft ? -i.Value : i.Value);
                        float y = i.BasePosition.y;
                        i.Sprite.X = x;
                        i.Sprite.Y = y;
                    }
                    return false;
                }
                else {
                    return true;
                }
            };
            return moveStart;
        }

        /// <summary>
        /// 结束miss位移
        /// </summary>
        private FFightAnimationStep MakeEndMiss(bool isLeft) {
            FFightAnimationStep moveEnd = new FFightAnimationStep();
            List<FSprite> selfSprites = isLeft ? m_leftSprites : m_rightSprites;

            MoveEndSprite[] endSprites = null;
            // Destination is the formation slot, read when the return step begins.
            var moveEndSprites = from X in selfSprites
                                 select new MoveEndSprite() {
                                     Sprite = X,
                                     BasePosition = new Vector2(X.X, X.Y),
                                     TargetPosition = Scene.ComputeSpriteLocation(selfSprites.IndexOf(X), selfSprites.Count, isLeft, 0)
                                 };
            moveEnd.UpdateFunc = delegate {

                if(moveEnd.Timer <= TOTAL_MISS_END_TIMER) {
                    if(!moveEnd.IsInited) {
                        endSprites = moveEndSprites.ToArray();
                        foreach(var i in selfSprites) {
                            i.Direction = isLeft ? SpriteDirection.Right : SpriteDirection.Left;
                        }
                        moveEnd.IsInited = true;
                    }
                    float v = (float)moveEnd.Timer / TOTAL_MISS_END_TIMER;
                    if(v > 1F) {
                        v = 1F;
                    }
                    foreach(var i in endSprites) {
                        float x = (i.TargetPosition.x - i.BasePosition.x) * v + i.BasePosition.x;
                        float y = i.TargetPosition.y;
                        i.Sprite.X = x;
                        i.Sprite.Y = y;
                    }
                    return false;
                }
                else {
                    #region  强制将方向移回原位
                    // Only turns the group to face Down; unlike MakeEndMove it does not snap
                    // positions, so sprites keep the last interpolated frame's position.
                    foreach(var i in selfSprites) {
                        i.Direction = SpriteDirection.Down;
                    } 
                    #endregion
                    return true;
                }
            };
            return moveEnd;
        }

        /// <summary>
        /// 制作反击背景效果
        /// </summary>
        private FFightAnimationStep MakeBc(bool isLeft, Color color, int backgroundId, int timer) {
            // 慢慢渐渐的变暗和变亮，然后回复
            FFightAnimationStep step = new FFightAnimationStep();
            step.UpdateFunc = delegate {
                if(step.Timer <= timer) {
                    if(!step.IsInited) {
                        // Loaded from the background folder, not from ebackground as in
                        // MakeBackground(int).
                        Scene.BackImage = FContent.LoadImage("background/" + backgroundId + ".png");
                        step.IsInited = true;
                    }
                    float v = (float)step.Timer / (float)timer;
                    double size = 1 / 3D;
                    double s = 0;
                    int r = (int)(v / size) % 3;
                    if(r == 0) {
                        s = (v % size) / size;
                    }
                    else if(r == 1) {
                        s = 1;
                    }
                    else {
                        double x1 = v % size;
                        s = (size - x1) / size;
                    }
                    // One envelope drives both the scaled back colour and the image alpha, so the
                    // two rise, hold and fall together.
                    Color c = new Color((float)(color.r * s), (float)(color.g * s), (float)(color.b * s), (float)(color.a * s));
                    Scene.BackColor = c;
                    Scene.BackImageColor = new Color(1, 1, 1, (float)s);
                    return false;
                }
                else {
                    // On completion, clears the colour to white and removes the image and its
                    // tint.
                    Scene.BackColor = Color.white;
                    Scene.BackImage = null;
                    Scene.BackImageColor = null;
                    return true;
                }
            };
            return step;
        }


        #endregion

        /// <summary>
        /// 开始移动
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 移动时的速度系数
        /// </summary>
        public FFightAnimation BeginMove(int startTime, int endTime, bool isLeft, float modifiter = 1F) {
            // The window length becomes the slide duration. Unlike the other builders, this one
            // does not raise MaxTime, so IsDone depends on the end times of other steps.
            FFightAnimationStep step = MakeBeginMove(isLeft, endTime - startTime);
            step.Modifiter = modifiter;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            return this;
        }

        public FFightAnimation EndMove(int startTime, int endTime, bool isLeft) {
            // MakeEndMove runs its own 300-unit span; endTime here only bounds drawing and Rest
            // and raises MaxTime.
            FFightAnimationStep step = MakeEndMove(isLeft);
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 开始攻击
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// </summary>
        public FFightAnimation BeginAttack(int startTime, int endTime, bool isLeft) {
            // The attack slide lasts ATTACK_START_TOTAL_TIMER; endTime only bounds drawing and
            // raises MaxTime.
            FFightAnimationStep step = MakeBeginAttack(isLeft);
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        public FFightAnimation EndAttack(int startTime, int endTime, bool isLeft) {
            FFightAnimationStep step = MakeEndAttack(isLeft);
            if(step != null) {
                step.StartTime = startTime;
                step.EndTime = endTime;
                m_lastCreateStep = step;
                m_steps.Add(step);
            }
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放特效
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 特效编号
        /// 是否播放声音
        /// </summary>
        public FFightAnimation Effect(int startTime, int endTime, bool isLeft, int effectId, bool playSound) {
            FFightAnimationStep step = MakeEffect(effectId, endTime - startTime, isLeft);
            // When no effect matches, no step is added, but MaxTime is still raised to endTime
            // below.
            if(step != null) {
                step.PlayFightEffectSound = playSound;
                step.StartTime = startTime;
                step.EndTime = endTime;
                m_lastCreateStep = step;
                m_steps.Add(step);
            }
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放背景效果
        /// 动画参数
        /// 时间
        /// 颜色
        /// </summary>
        public FFightAnimation Background(int startTime, int endTime, Color color) {
            // Colour overload: the rise-hold-fall envelope spans the whole window.
            FFightAnimationStep step = MakeBackground(color, endTime - startTime);
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        public FFightAnimation Background(int startTime, int endTime, int backgroundId) {
            // Image overload: backgroundId selects the ebackground image, and the envelope spans
            // the whole window.
            FFightAnimationStep step = MakeBackground(backgroundId, endTime - startTime);
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放角色颜色效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 颜色
        /// </summary>
        public FFightAnimation CharacterColor(int startTime, int endTime, bool isLeft, Color color) {
            // The mask colour holds for the whole window and then reverts to white.
            FFightAnimationStep step = MakeCharacterColor(color, isLeft, endTime - startTime);
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放震动效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 震动时的幅度系数
        /// </summary>
        public FFightAnimation Shake(int startTime, int endTime, bool isLeft, float modifiter = 1F) {
            // Modifiter is set after MakeShake returns but still scales the shake, because the
            // amounts are computed on the first update.
            FFightAnimationStep step = MakeShake(isLeft, endTime - startTime);
            step.Modifiter = modifiter;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放跳动效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 跳动时的幅度系数
        /// </summary>
        public FFightAnimation Jump(int startTime, int endTime, bool isLeft, float modifiter = 1F) {
            // The rise lasts JUMP_TOTAL_TIMER whatever the window; modifiter scales its height.
            FFightAnimationStep step = MakeJump(isLeft);
            step.Modifiter = modifiter;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放跳动扩散效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 跳动时的速度系数
        /// 跳动时的幅度系数
        /// </summary>
        public FFightAnimation JumpExpand(int startTime, int endTime, bool isLeft, float modifiterX = 1F, float modifiterY = 1F) {
            // modifiterX scales the outward drift and modifiterY the total hop height, and the
            // three-hop pattern is stretched over exactly the window.
            FFightAnimationStep step = MakeJumpExpand(isLeft, endTime - startTime, modifiterX, modifiterY);
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放盔甲扩散效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 移动时的幅度系数
        /// </summary>
        public FFightAnimation Expand(int startTime, int endTime, bool isLeft, float modifiter = 1F) {
            // The window length is the expansion duration; modifiter scales each sprite's push.
            FFightAnimationStep step = MakeExpand(isLeft,endTime - startTime);
            step.Modifiter = modifiter;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放盔甲靠拢效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 移动时的幅度系数
        /// </summary>
        public FFightAnimation Close(int startTime, int endTime, bool isLeft, float modifiter = 1F) {
            // The window length becomes MakeClose's duration and replaces CLOSE_TOTAL_TIMER.
            FFightAnimationStep step = MakeClose(isLeft,endTime - startTime);
            step.Modifiter = modifiter;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放扭头效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// </summary>
        public FFightAnimation Turn(int startTime, int endTime, bool isLeft, float modifiter = 1F) {
            // The window only limits drawing and Rest; the turn itself lasts TURN_TOTAL_TIMER.
            FFightAnimationStep step = MakeTurn(isLeft);
            step.Modifiter = modifiter;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放浮动文字
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 内容
        /// 颜色
        /// 浮动速度的系数
        /// </summary>
        public FFightAnimation FloatText(int startTime, int endTime, bool isLeft, string text, Color color, float modifiter = 1F, Dictionary<char, FImage> imgDict = null) {
            // The text floats for a fixed FLOAT_TEXT_TOTAL_TIMER; the window decides when it
            // starts and when it stops being drawn.
            FFightAnimationStep step = MakeFloatText(isLeft, text, color, imgDict);
            step.Modifiter = modifiter;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放胜利效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// </summary>
        public FFightAnimation Win(int startTime, int endTime, bool isLeft) {
            // The duration is fixed at WIN_ANIMATION_TOTAL_TIMER with MakeWin's default modifiers,
            // so the win hops never spread outward.
            FFightAnimationStep step = MakeWin(isLeft, timer: WIN_ANIMATION_TOTAL_TIMER);
            step.Modifiter = 1F;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放失败效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// </summary>
        public FFightAnimation Lost(int startTime, int endTime, bool isLeft) {
            // The fade lasts LOST_ANIMATION_TOTAL_TIMER regardless of the window given here.
            FFightAnimationStep step = MakeLost(isLeft);
            step.Modifiter = 1F;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放miss效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// </summary>
        public FFightAnimation Miss(int startTime, int endTime, bool isLeft) {
            // The miss image lasts twice the window. For 1000..1400 it runs from 1000 to 1800, the
            // dodge-out starts at 1000, and the return starts halfway through, at 1200.
            int timer = (endTime - startTime) * 2;
            FFightAnimationStep step = MakeMiss(isLeft, timer);
            step.Modifiter = 1F;
            step.StartTime = startTime;
            step.EndTime = startTime + timer;
            m_lastCreateStep = step;
            m_steps.Add(step);

            // Added after the image step, so on each update the image is processed before the two
            // moves.
            StartMiss(startTime, endTime, isLeft);
            EndMiss(startTime + (endTime - startTime) / 2, (endTime - startTime) / 2,isLeft);

            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放miss开始位移效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// </summary>
        public FFightAnimation StartMiss(int startTime, int endTime, bool isLeft) {
            // The dodge lasts TOTAL_MISS_START_TIMER; Modifiter 1 keeps the random offset at 0 to
            // 12.
            FFightAnimationStep step = MakeStartMiss(isLeft);
            step.Modifiter = 1F;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 播放miss结束位移效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// </summary>
        public FFightAnimation EndMiss(int startTime, int endTime, bool isLeft) {
            // The return lasts TOTAL_MISS_END_TIMER, whatever window is given.
            FFightAnimationStep step = MakeEndMiss(isLeft);
            step.Modifiter = 1F;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 生命变化效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 生命变量值
        /// </summary>
        public FFightAnimation SetHp(int startTime, int endTime, bool isLeft, int hp) {
            // The window length is the duration over which the shown HP approaches hp.
            FFightAnimationStep step = MakeSetHp(isLeft, hp, endTime - startTime);
            step.Modifiter = 1F;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 轮数变化效果
        /// 动画参数
        /// 时间
        /// 轮数变量值
        /// </summary>
        public FFightAnimation SetRound(int startTime, int endTime, int round) {
            // Only StartTime affects when the value changes; endTime still counts toward MaxTime.
            FFightAnimationStep step = MakeSetRound(round);
            step.Modifiter = 1F;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 技能名显示效果
        /// 动画参数
        /// 时间
        /// 是否是左方
        /// 技能名字
        /// </summary>
        public FFightAnimation SkillName(int startTime, int endTime, bool isLeft, string skillname) {
            // The plate and name stay in place for the whole window; the colour passed here is
            // white.
            FFightAnimationStep step = MakeSkillName(isLeft,skillname,Color.white,endTime - startTime);
            step.Modifiter = 1F;
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }

        /// <summary>
        /// 反击背景效果
        /// 动画参数
        /// 时间
        /// </summary>
        public FFightAnimation Bc(int startTime, int endTime, bool isLeft, Color color,int effectId) {
            // effectId is used as the number of the background image that MakeBc loads.
            FFightAnimationStep step = MakeBc(isLeft, color,effectId, endTime - startTime);
            step.StartTime = startTime;
            step.EndTime = endTime;
            m_lastCreateStep = step;
            m_steps.Add(step);
            if(MaxTime < endTime) {
                MaxTime = endTime;
            }
            return this;
        }
    }
}
