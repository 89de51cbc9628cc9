/*
 * Turns a tag-marked string into the ordered list of element calls that a RichTextBlock2 replays
 * when it lays out and draws. Text outside tags becomes string elements. A single letter after '<'
 * picks the element type from elementTypes. Attributes written as key=value, separated by spaces,
 * are passed to the element that is currently open. A '/' after '<' closes the most recently
 * opened element by adding its Leave call. Generate clears the block's calls before it parses, and
 * any failure is logged with the source text and then rethrown.
 */
using System;
using System.Collections.Generic;
using AdvGame.FScene.Content;
using AdvGame.View;

namespace AdvGame.RichText
{
    public static class RTFParser
    {
        #region consts
        public const char LEFT_BR = '<';
        public const char RIGHT_BR = '>';
        public const char ASS = '=';
        public const char PASS = ' ';
        public const char END = '/';
        #endregion
        #region static property
        /// <summary>
        /// Only the first character after '&lt;' is looked up here; the letters that follow the tag
        /// name are gathered and thrown away at the closing '&gt;'. Each type needs a constructor
        /// that takes a RichTextBlock2, because Activator passes the block as its only argument.
        /// </summary>
        static Dictionary<char, Type> elementTypes = new Dictionary<char, Type>
        {
            { 'c', typeof(RichTextElementColor2) },
            { 's', typeof(RichTextElementScale2) },
            { 'i', typeof(RichTextElementImage2) },
            { 'b', typeof(RichTextElementStringStrong2) },
             { 'n', typeof(RichTextElementNewLine2) },
             { 'o', typeof(RichTextElementDrawOffset) },
             { 'a', typeof(RichTextElementALocation) }
        };
        #endregion
        #region static public method
        public static RichTextBlock2 Parse(FrmBase parent, string source)
        {
            var block = new RichTextBlock2(parent);
            Generate(block, source);
            return block;
        }
        /// <summary>
        /// Parses into a new block and returns only the concatenated content of its string
        /// elements, so markup is removed.
        /// </summary>
        public static string GetInnerText(FrmBase parent, string source)
        {
            var block = Parse(parent, source);
            return block.InnerText;
        }
        public static void Generate(RichTextBlock2 block, string source)
        {
            try
            {
                block.Calls.Clear();
                var chars = source.ToCharArray();
                var elController = new Queue<RichTextElement2>();
                var tempStr = string.Empty;
                // State 0 is plain text, 1 is inside an opening tag waiting for a key, 2 is
                // reading an attribute value, 3 is inside a closing tag until its '>'.
                var state = 0;
                bool isLabelReady = false;
                RichTextElement2 curElement = null;
                RichTextElementCall2 call = null;
                Stack<RichTextElement2> stackElment = new Stack<RichTextElement2>();
                string key = string.Empty;
                string value = string.Empty;
                for (int i = 0; i < chars.Length; i++)
                {
                    var now = chars[i];
                    // Only the character right after '<' is checked here. A character that is
                    // neither '/' nor a known tag letter is dropped and leaves the state
                    // unchanged.
                    if (isLabelReady)
                    {
                        if (now == END && !(curElement is RichTextElementString2))
                        {
                            // Popping an empty stack, for example with a closing tag before any
                            // opening one, throws; the catch below logs and rethrows that
                            // exception.
                            curElement = stackElment.Pop();
                            var callElementEnd = new RichTextElementCall2(curElement, curElement.Leave, call);
                            block.Calls.Add(callElementEnd);
                            state = 3;
                        }
                        if (elementTypes.ContainsKey(now))
                        {
                            curElement = Activator.CreateInstance(elementTypes[now], block) as RichTextElement2;
                            stackElment.Push(curElement);
                            call = new RichTextElementCall2(curElement, curElement.Enter, null);
                            block.Calls.Add(call);
                            state = 1;
                        }
                        isLabelReady = false;
                        continue;
                    }
                    else if (now == LEFT_BR)
                    {
                        // Text gathered so far is turned into a string element before the tag
                        // starts, so the order of calls matches the order in the source.
                        if (!string.IsNullOrEmpty(tempStr))
                        {
                            var es = new RichTextElementString2(block);
                            es.Content = tempStr;
                            block.Calls.Add(new RichTextElementCall2(es, es.Enter, null));
                            tempStr = string.Empty;
                        }
                        isLabelReady = true;
                        continue;
                    }
                    else if (state == 2 && now == PASS)
                    {
                        value = tempStr;
                        tempStr = string.Empty;
                        state = 1;
                        curElement.ProcessAttribute(key, value);
                        continue;
                    }
                    else if (now == RIGHT_BR)
                    {
                        // In state 1 or 3 the gathered characters, such as leftover tag-name
                        // letters, are discarded; only state 2 turns them into an attribute.
                        if (state == 1 || state == 2 || state == 3)
                        {
                            value = tempStr;
                            tempStr = string.Empty;
                            if (state == 2)
                            {
                                curElement.ProcessAttribute(key, value);
                            }
                            state = 0;
                        }
                        continue;
                    }
                    else if (state == 1 && now == ASS)
                    {
                        key = tempStr;
                        tempStr = string.Empty;
                        state = 2;
                        continue;
                    }
                    else if (state == 1 && now == PASS)
                    {
                        continue;
                    }

                    // Trailing plain text is flushed only when the final character is read in
                    // state 0, since no further '<' will come to flush it.
                    tempStr += new string(now, 1);
                    if (state == 0 && i == chars.Length - 1)
                    {
                        var es = new RichTextElementString2(block);
                        es.Content = tempStr;
                        block.Calls.Add(new RichTextElementCall2(es, es.Enter, null));
                        tempStr = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // A null source fails at ToCharArray and ends up here as well.
                DogSE.Library.Log.Logs.Error(source, ex.ToString());
                throw;
            }
        }
        #endregion
    }
}
