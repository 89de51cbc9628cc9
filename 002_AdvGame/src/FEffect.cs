/*
 * Plays a looping frame-by-frame sprite effect. OnUpdate accumulates elapsed milliseconds and
 * advances CurrentFrame once per equal slice of the total time. After the last frame it wraps and
 * marks the effect done. OnDraw loads the current frame's image and draws it scaled around its
 * centre.
 */
using System.Linq;
using System.Xml.Linq;

using UnityEngine;

using Adventure;


using AdvGame.FScene.Graphics;

public class FEffect : AdvGame.View.ComponentBase
{
    public int ID { get; private set; }
    public int FrameCount { get; private set; }

    public int CurrentFrame { get; set; }
    public Vector2 Scale { get; set; }
    public const int EFFECT_CHANGE_TIMER = 200;
    int m_timer = 0;
    int m_columnCount = 0;
    int m_totalCount = 0;
    int m_totalTimer;
    bool m_isDone = false;

    public string[] GetUseResources()
    {
        int index = 0;
        // index advances once per element, so 3 frames of ID 5 give effect/5_0.png through
        // effect/5_2.png.
        return new int[FrameCount].Select(X =>
        {
            return "effect/" + ID + "_" + (index++) + ".png";
        }).ToArray();
    }

    public FEffect(int id, int frameCount)
        : base(null)
    {
        ID = id;
        FrameCount = frameCount;
        Scale = new Vector2(2, 2);
        m_totalTimer = EFFECT_CHANGE_TIMER;
    }

    public void SetTotalTime(int timer)
    {
        m_totalTimer = timer;
    }


    AdvGame.FScene.Graphics.FImage m_image;

    public bool IsDone()
    {
        return m_isDone;
    }

    public void Rest()
    {
        CurrentFrame = 0;
        m_isDone = false;
    }

    protected override void OnUpdate(int milliseconds)
    {
        m_timer += milliseconds;
        // Integer division: the default 200 ms over 4 frames gives 50 ms per frame.
        int maxTimer = m_totalTimer / FrameCount;
        
        if (m_timer >= maxTimer)
        {
            CurrentFrame++;
            m_timer = 0;
        }
        if (CurrentFrame >= FrameCount)
        {
            // The effect keeps looping, and m_isDone stays true until Rest is called.
            CurrentFrame %= FrameCount;
            m_isDone = true;
        }
    }

    protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g)
    {
        m_image = AdvGame.FScene.Content.FContent.LoadImage("effect/" + ID + "_" +  CurrentFrame + ".png");
        // Shifting by half the growth keeps a 192-pixel image centred: at scale 2 it moves 96 left
        // and up.
        g.Draw(m_image, X - (192 * (Scale.x - 1) / 2), Y - (192 * (Scale.y - 1) / 2), Color.white, Vector2.zero, 0, Scale, 102);
    }


}
