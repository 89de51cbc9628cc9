// Stand-in for the game's server: scrolling announcements pushed to every online player.
using Adventure.Client.Logic.Controller;

namespace GameServer
{
    /// <summary>
    /// Server announcements (the client only receives them): plain text lines with colours ("r,g,b",
    /// as Workflow reads them), or one rich text. Features announce notable events, such as a gold hero hired.
    /// </summary>
    public static class Announce
    {
        public static void Broadcast(Server server, string text, string color = "255,215,0")
        {
            foreach (var s in server.Online)
                s.Send(Cmd.CMD_PUSH_ANNOUNCEMENT, w =>
                {
                    w.Write(1);
                    w.WriteUTF8Null(text);
                    w.Write(1);
                    w.WriteUTF8Null(color);
                    w.Write(1);
                    w.Write(true);
                });
        }

        public static void BroadcastRich(Server server, string text)
        {
            foreach (var s in server.Online)
                s.Send(Cmd.CMD_PUSH_ANNOUNCEMENT_RICH, w =>
                {
                    w.WriteUTF8Null(text);
                    w.Write(1);
                    w.Write(true);
                });
        }
    }
}
