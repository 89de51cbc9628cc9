// Example host: console entry point; runs the game's frames and feeds it the player's input typed on standard input.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using AdvGame;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// `GameHost STREAMINGASSETS [PERSISTENTDATA] [SERVER host:port]`: runs the game until it quits or the input ends.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Printed at startup and again after any command that fails to parse.
        /// </summary>
        private const string Help =
            "commands (logic screen 720 wide, origin top-left):\n" +
            "  tap X Y      touch the screen at X Y\n" +
            "  text WORDS   type WORDS on the open on-screen keyboard and press Done\n" +
            "  drag X1 Y1 X2 Y2 [N]  press at X1 Y1, move to X2 Y2 over N frames (default 10), release\n" +
            "  esc          the back key\n" +
            "  pause | resume  send the game to the background and bring it back\n" +
            "  sdk METHOD MESSAGE  a platform SDK's answer: the game object's METHOD called with MESSAGE\n" +
            "  wait N | N   run N frames (30 a second) before the next command\n" +
            "  help | quit";

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: GameHost STREAMINGASSETS [PERSISTENTDATA] [SERVER host:port]");
                return 1;
            }
            string streamingAssets = Path.GetFullPath(args[0]);
            // The default folder sits beside the assets: /game/StreamingAssets gives
            // /game/persistent. With a trailing separator, GetDirectoryName returns the assets
            // folder itself, so the default folder lands inside it.
            string persistent = args.Length > 1 ? args[1] : Path.Combine(Path.GetDirectoryName(streamingAssets), "persistent");
            string server = args.Length > 2 ? args[2] : "127.0.0.1:8080";

            // Console.ReadLine blocks, so a background thread reads stdin while the frame loop
            // keeps running. CompleteAdding at end of input lets IsCompleted turn true once the
            // queue is drained. IsBackground lets the process exit while this thread still waits
            // on ReadLine.
            BlockingCollection<string> lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            // The engine writes the scripts' log to Player.log, not to the screen.
            TextWriter screen = Console.Out;
            // The folder must exist before Player.log is opened in it.
            Directory.CreateDirectory(persistent);
            StreamWriter log = new StreamWriter(Path.Combine(persistent, "Player.log")) { AutoFlush = true };
            // From here on, Console output goes to the log, so the host writes to the terminal
            // only through screen.
            Console.SetOut(log);
            Console.SetError(log);
            screen.WriteLine(Help);
            // The host is created after the redirect, so anything it writes to Console goes to
            // Player.log.
            Host host = new Host(streamingAssets, persistent, server);
            string shown = null;
            bool keyboard = false;
            Exception error = null;
            int wait = 0;
            // Each pass does one thing: a waiting frame, one command, the end of input, or an idle
            // frame. A command pass runs no frame, so queued commands are applied back to back
            // before the next frame.
            while (!Application.quitRequested)
            {
                string line;
                if (wait > 0)
                {
                    wait--;
                    host.Frame();
                }
                else if (lines.TryTake(out line))
                {
                    if (!Execute(host, line.Trim(), screen, ref wait))
                    {
                        break;
                    }
                }
                else if (lines.IsCompleted)
                {
                    // Reached only once every queued line has been taken and no wait is pending.
                    break;
                }
                else
                {
                    host.Frame();
                }

                // String != compares by value, so a line is printed only when the text of Forms
                // changes.
                if (host.Forms != shown)
                {
                    shown = host.Forms;
                    screen.WriteLine("[frame {0}] forms: {1} (logic 720 x {2})", Time.frameCount, shown, (int)Game.LOGIC_HEIGHT);
                }
                if (TouchScreenKeyboard.visible != keyboard)
                {
                    keyboard = TouchScreenKeyboard.visible;
                    screen.WriteLine(keyboard ? "[keyboard open: type 'text ...']" : "[keyboard closed]");
                }
                // This compares references: each new exception object is reported once.
                if (host.LastError != error)
                {
                    error = host.LastError;
                    screen.WriteLine("[script error: {0} (see Player.log)]", error.Message);
                }
            }
            // Runs after a quit command, the end of input, or the game's own quit request.
            host.Quit();
            return 0;
        }

        /// <summary>
        /// Runs one typed command; false for quit.
        /// </summary>
        private static bool Execute(Host host, string line, TextWriter screen, ref int wait)
        {
            // Only spaces separate words, and RemoveEmptyEntries makes runs of spaces harmless.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            float x, y;
            if (words.Length == 0)
            {
                return true;
            }
            switch (words[0].ToLowerInvariant())
            {
                case "tap":
                    if (words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
                    {
                        host.Tap(x, y);
                        return true;
                    }
                    break;
                case "text":
                    // The raw line after "text" is used, so inner spacing is kept: "text a  b"
                    // types "a  b". A bare "text" types an empty string.
                    if (!host.Type(line.Substring(4).Trim()))
                    {
                        screen.WriteLine("no keyboard is open: tap an input box first");
                    }
                    return true;
                case "drag":
                    float x2, y2;
                    int frames = 10;
                    // && binds tighter than ||, so this accepts 5 words with frames left at 10, or
                    // 6 words whose last one parses as the frame count.
                    if ((words.Length == 5 || words.Length == 6 && int.TryParse(words[5], out frames)) && float.TryParse(words[1], out x)
                        && float.TryParse(words[2], out y) && float.TryParse(words[3], out x2) && float.TryParse(words[4], out y2))
                    {
                        host.Drag(x, y, x2, y2, frames);
                        return true;
                    }
                    break;
                case "pause":
                case "resume":
                    host.Pause(words[0].ToLowerInvariant() == "pause");
                    return true;
                case "sdk":
                    if (words.Length >= 3)
                    {
                        // The search starts at index 3 to skip "sdk", and everything after the
                        // method word becomes the message. "sdk OnPay a b" calls OnPay with "a b".
                        host.SdkMessage(words[1], line.Substring(line.IndexOf(words[1], 3) + words[1].Length).Trim());
                        return true;
                    }
                    break;
                case "esc":
                    host.Escape();
                    return true;
                case "wait":
                    // TryParse writes straight into the caller's wait. On failure it sets wait to
                    // 0, so no frames run and the help is shown.
                    if (words.Length == 2 && int.TryParse(words[1], out wait))
                    {
                        return true;
                    }
                    break;
                case "quit":
                    return false;
                default:
                    // A bare number means wait. A negative number leaves wait negative, which the
                    // loop treats as no wait.
                    if (words.Length == 1 && int.TryParse(words[0], out wait))
                    {
                        return true;
                    }
                    break;
            }
            screen.WriteLine(Help);
            return true;
        }
    }
}
