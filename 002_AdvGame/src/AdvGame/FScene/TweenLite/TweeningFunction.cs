/*
 * Tweening function signature that takes elapsed time, start, change and duration and returns a
 * float.
 */
namespace AdvGame.FScene.TweenLite
{
    public delegate float TweeningFunction(float timeElapsed, float start, float change, float duration);
}
