/*
 * Tests standalone pieces of the game core. Content tables are copied and packed into a temp
 * folder, then read back both through the L11 decompressor and through Templates. Rich-text inner
 * text and the login server-list XML are parsed directly. Synthetic host mouse frames are fed
 * through FInput, and tweens are stepped by hand. Several tests write game statics such as Screen,
 * Game.LOGIC_HEIGHT, FContent.LOCAL_RESOURCE_PATH, Templates, FInput and TweenLite, which is why
 * GameCoreCollection turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Adventure.Client.Entity.Template;
using AdvGame;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.TweenLite;
using AdvGame.Utils;
using UnityEngine;
using Xunit;

namespace Adventure.Tests.Game
{
    /// <summary>
    /// The game's statics (input, tweens, templates, content) are shared: these tests run alone.
    /// </summary>
    [CollectionDefinition("GameCore", DisableParallelization = true)]
    public class GameCoreCollection
    {
    }

    [Collection("GameCore")]
    public class GameCoreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder under the
        /// temp path, which Dispose deletes along with its contents.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "advgame-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        [Fact]
        public void PackedTablesReadBackThroughL11AndTemplates()
        {
            // The CSV tables are found by climbing five folders from the test's output folder into
            // the game's content. They are copied to the temp root so that packing never writes
            // into the source tree.
            string content = Path.Combine(AppContext.BaseDirectory, "../../../../../002_AdvGame/Content/resources/data/configData");
            string tables = Path.Combine(root, "resources/data/configData");
            Directory.CreateDirectory(tables);
            foreach (string csv in Directory.GetFiles(content, "*.csv"))
                File.Copy(csv, Path.Combine(tables, Path.GetFileName(csv)));
            // Packs the copied tables; the asserts below expect a spell.zip written beside
            // spell.csv in that same folder.
            Packer.ContentListPackerTests.Pack(root);

            byte[] zip = File.ReadAllBytes(Path.Combine(tables, "spell.zip"));
            var output = new MemoryStream();
            // Decompress must return the size stored little-endian in bytes 1 to 3 of the packed
            // file, and the unpacked bytes must match the source CSV exactly.
            Assert.Equal(zip[1] | zip[2] << 8 | zip[3] << 16, new L11().Decompress(new MemoryStream(zip), zip.Length, output));
            Assert.Equal(File.ReadAllBytes(Path.Combine(content, "spell.csv")), output.ToArray());

            // Points the content loader at the temp root, so InitTemplate reads the tables packed
            // above.
            FContent.LOCAL_RESOURCE_PATH = root + "/";
            Templates.InitTemplate(new TemplateResourceReader());
            // Skip(1) drops the header row and empty lines are filtered out, leaving one line per
            // spell. The first row's column 0 is looked up as the id, and its column 1 is compared
            // with the template's Name.
            string[] rows = File.ReadAllLines(Path.Combine(content, "spell.csv"), Encoding.UTF8).Skip(1).Where(l => l.Length > 0).ToArray();
            Assert.Equal(rows.Length, Templates.Spells.Count);
            Assert.Equal(rows[0].Split(',')[1], Templates.GetSpellTemplate(int.Parse(rows[0].Split(',')[0])).Name);
        }

        [Fact]
        public void L11RejectsTruncatedData()
        {
            var packed = new MemoryStream();
            byte[] data = Encoding.UTF8.GetBytes("abcabcabcabcabcabc");
            // Packs with CMDPacker's L11 and unpacks with the game's own L11. Telling Decompress
            // that the input is one byte shorter than it really is must throw
            // NotEnoughDataException.
            new CMDPacker.L11().Compress(new MemoryStream(data), data.Length, packed);
            byte[] zip = packed.ToArray();
            Assert.Throws<NotEnoughDataException>(() => new L11().Decompress(new MemoryStream(zip), zip.Length - 1, new MemoryStream()));
        }

        /// <summary>Text after a tag without attributes keeps its spaces and equals signs.</summary>
        [Fact]
        public void RichTextAfterABareTagIsKeptWhole()
        {
            Assert.Equal("Gold x 2 = 3", AdvGame.RichText.RTFParser.GetInnerText(null, "<b>Gold x 2 = 3</b>"));
            // This case has no closing tag at all, and the text after the tag must still come back
            // whole.
            Assert.Equal("a b", AdvGame.RichText.RTFParser.GetInnerText(null, "<n>a b"));
        }

        [Fact]
        public void ServerListAndErrorAnswersAreRead()
        {
            var status = GameServerStatus.FromXmlString(
                "<GameServerStatus Error=\"\" LoginTakon=\"t1\" Notice=\"n\" NickName=\"nick\" Version=\"1.0.54.48\" PlatformAccountId=\"uid\">" +
                "<GameServer Name=\"Local\" Host=\"127.0.0.1\" Port=\"4531\" GameZoneId=\"1\" Status=\"New\" Recommend=\"true\" CharacterName=\"\" />" +
                "<GameServer Name=\"Two\" Host=\"127.0.0.2\" Port=\"4532\" GameZoneId=\"2\" Status=\"Busy\" Recommend=\"false\" CharacterName=\"Hero\" />" +
                "</GameServerStatus>");
            // An empty Error attribute is accepted whether it reads back as empty or as null.
            Assert.True(string.IsNullOrEmpty(status.Error));
            Assert.Equal("t1", status.LoginTakon);
            // Each server is flattened to host:port:zone:status:recommend. Recommend prints as
            // True or False, the bool's own ToString, so the attribute must come back as a bool.
            Assert.Equal(new[] { "127.0.0.1:4531:1:New:True", "127.0.0.2:4532:2:Busy:False" },
                status.GameServers.Select(s => s.Host + ":" + s.Port + ":" + s.GameZoneId + ":" + s.Status + ":" + s.Recommend));

            var error = GameServerStatus.FromXmlString("<GameServerStatus Error=\"account locked\" />");
            Assert.Equal("account locked", error.Error);
            // An answer with no GameServer elements must still give an empty list, not null,
            // because Assert.Empty fails on null.
            Assert.Empty(error.GameServers);
        }

        [Fact]
        public void HostInputBecomesPressHoldAndClickFramesInLogicCoordinates()
        {
            // A half-size screen: a pixel is two logic units; the host's y counts from the bottom.
            Screen.width = 360;
            Screen.height = 640;
            FGraphics.DPI_FIXED = 1;
            AdvGame.Game.LOGIC_HEIGHT = 1280;
            var frames = new List<string>();
            Action<int, int, bool> frame = (x, y, held) =>
            {
                // The lambda's y counts from the top and is flipped into the host's bottom-up y.
                // For example, (100, 50) becomes mousePosition (100, 590), which FInput must read
                // back as logic (200, 100).
                UnityEngine.Input.mousePosition = new Vector3(x, 640 - y, 0);
                UnityEngine.Input.SetMouseButton(0, held);
                // FInput.Update must clear handleObject on every frame, so a handler claimed in
                // one frame never carries into the next.
                FInput.handleObject = this;
                FInput.Update();
                Assert.Null(FInput.handleObject);
                // Each record holds the mouse state, the logic position, MoveX, and the DownX kept
                // in the previous frame's state; the asserts below pick these fields out by
                // position.
                frames.Add(FInput.MouseType + " " + FInput.MouseX + "," + FInput.MouseY + " " + FInput.MoveX + " " + FInput.OldState.MouseState.DownX);
            };

            // The frames go up, down, drag 10 pixels while held, release, then two idle frames,
            // which should give Normal, Down, Pressed, Clicked, Released and Normal.
            frame(100, 50, false);
            frame(100, 50, true);
            frame(110, 50, true);
            frame(110, 50, false);
            frame(110, 50, false);
            frame(110, 50, false);
            // Leaves the shared mouse button up for the tests that follow.
            UnityEngine.Input.SetMouseButton(0, false);

            Assert.Equal(new[] { "Normal 200,100", "Down 200,100", "Pressed 220,100", "Clicked 220,100", "Released 220,100", "Normal 220,100" },
                frames.Select(f => string.Join(" ", f.Split(' ').Take(2))));
            // While the button is held, the 10-pixel drag shows as MoveX 20 logic units, and the
            // press point 200 is kept as DownX.
            Assert.Equal("20 200", string.Join(" ", frames[2].Split(' ').Skip(2)));
            // On the release frame, the old state still holds the press point 200.
            Assert.Equal("200", frames[3].Split(' ')[3]);
        }

        [Fact]
        public void TweenRunsToItsEndThenStops()
        {
            var values = new List<float>();
            int done = 0;
            // Tweens from 0 to 10 over 100 time units. Steps of 40 reach 40/100 and 80/100 of the
            // way, giving 4 and 8; at 120 the tween is clamped to its end value of 10. The fourth
            // step adds nothing, and the completion callback runs only once.
            TweenLite.To(0, 10, 100, Linear.EaseIn, v => values.Add(v), () => done++);
            var stopped = TweenLite.To(0, 10, 100, Back.EaseOut, v => values.Add(-1), () => done += 10);
            // The stopped tween must never report a value (a -1 would appear in values) and never
            // finish (done would grow by 10).
            stopped.Stop();

            for (int i = 0; i < 4; i++)
                TweenLite.Update(40);

            Assert.Equal(new[] { 4f, 8f, 10f }, values);
            Assert.Equal(1, done);
        }
    }
}
