/*
 * An internal, disposable step type that exposes one argument-less Draw call.
 */
using System;

namespace AdvGame.FScene.Graphics
{
    interface IFlushStep : IDisposable
    {
        void Draw();
    }
}
