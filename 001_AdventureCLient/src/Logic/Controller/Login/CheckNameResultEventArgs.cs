/*
 * Carries the name sent for a duplicate check together with the name the server replied with.
 */
using System;

namespace Adventure.Client.Logic.Controller.Login
{
    public class CheckNameResultEventArgs : EventArgs
    {
        public string SourceName { get; set; }
        public string NotRepeatName { get; set; }
    }
}
