/*
 * Holds a SignInResult whose setter is internal, so only this assembly fills it.
 */
using System;
using Adventure.Client.Entity.GameActive;

namespace Adventure.Client.Logic.Controller.GameActive
{
    public class SignInResultEventArgs : EventArgs
    {
        public SignInResult Result { get; internal set; }
    }
}
