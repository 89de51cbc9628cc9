/*
 * Defines the abstract element for RichTextBlock, whose hooks do nothing unless a subclass
 * overrides them, together with RichTextElementCall, which pairs an element with one of its hook
 * methods to replay later. A call that has a MinusCall refers back to another call, the way Leave
 * calls are tied to an Enter call elsewhere. DrawOffsetX and DrawOffsetY are settable per call and
 * are not used in this file.
 */
using System;
using UnityEngine;

namespace AdvGame.RichText
{
    public abstract class RichTextElement
    {
        public RichTextBlock Block
        {
            get;
            private set;
        }

        public RichTextElement(RichTextBlock block)
        {
            this.Block = block;
        }

        public virtual void ProcessAttribute(string attributeName, string value)
        {

        }

        /// <summary>
        /// The base element reports a size of zero, so a subclass that does not override this takes
        /// up no layout space.
        /// </summary>
        public virtual Vector2 GetSize(RichtTextElementGraphicsOpations opations)
        {
            return Vector2.zero;
        }

        public virtual void Enter(RichtTextElementGraphicsOpations opations)
        {

        }


        public virtual void Leave(RichtTextElementGraphicsOpations opations)
        {

        }
    }


    public class RichTextElementCall
    {
        public RichTextElement Element
        {
            get;
            private set;
        }

        public Action<RichtTextElementGraphicsOpations> Method
        {
            get;
            private set;
        }

        public RichTextElementCall MinusCall
        {
            get;
            private set;
        }

        public float DrawOffsetX
        {
            get;
            set;
        }

        public float DrawOffsetY
        {
            get;
            set;
        }

        public RichTextElementCall(RichTextElement element, Action<RichtTextElementGraphicsOpations> method, RichTextElementCall minusCall)
        {
            this.Element = element;
            this.Method = method;
            this.MinusCall = minusCall;
        }
    }
}
