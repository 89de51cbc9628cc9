/*
 * Defines the argument types for events raised by the bag controller, each a plain holder for
 * values the controller fills in when it raises the event.
 */
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Item;
using System;

namespace Adventure.Client.Logic.Controller.Bag
{
    public class MoneyChangeEventArgs : EventArgs
    {
        public int Money
        {
            get;
            set;
        }
    }

    public class FoodChangeEventArgs : EventArgs
    {
        /// <summary>
        /// These two properties have public setters. The other argument types use internal setters,
        /// so only code in this assembly can fill them.
        /// </summary>
        public int ResId{get;set;}
        public int Num { get; set; }
    }

    public class ItemChangeEvnetArgs : EventArgs
    {
        public SyncType Type
        {
            get;
            internal set;
        }
        /// <summary>
        /// Holds whichever array the controller passed: local instances for removals, and the
        /// server's copies for updates.
        /// </summary>
        public GameItem[] Items
        {
            get;
            internal set;
        }
    }

    public class UseItemEventArgs : EventArgs
    {
        public UseItemResult Result
        {
            get;
            internal set;
        }
    }
    public class SyncResouceEventArgs : EventArgs
    {
        public int ResId
        {
            get;
            internal set;
        }
        public int Num
        {
            get;
            internal set;
        }
    }

    public class UnlockBagResultEventArgs : EventArgs
    {
        public OpenBagGridResult Result
        {
            get;
            internal set;
        }
        public int MaxCount
        {
            get;
            internal set;
        }
        public int UnlockLevel
        {
            get;
            internal set;
        }
    }

}
