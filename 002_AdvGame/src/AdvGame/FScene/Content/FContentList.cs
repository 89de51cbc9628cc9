/*
 * Holds a manifest of content entries keyed by their Inculde string, each with a checksum, kept as
 * text with one Inculde=Checksum line per entry. Create or CreateEmpty builds an instance, and
 * Save writes it back in the same format. Two instances are compared to find which entries to
 * fetch or drop.
 */
using System.Collections.Generic;
using System.IO;

namespace AdvGame.FScene.Content
{
    public class FContentLink
    {
        public string Inculde { get; private set; }

        public string Checksum { get; private set; }

        public FContentLink(string inculde, string checksum)
        {
            Inculde = inculde;
            Checksum = checksum;
        }
    }

    public class FContentList
    {

        public Dictionary<string, FContentLink> Links { get; private set; }

        private FContentList()
        {
        }

        /// <summary>
        /// Walks this list's entries. A key missing from comporeList yields this list's entry, and
        /// a key present with a different checksum yields comporeList's entry. Keys found only in
        /// comporeList are ignored. Example: this {a=1, b=2} against {a=3, c=4} gives a=3 and b=2.
        /// </summary>
        public FContentLink[] GetNeedDownloadLinks(FContentList comporeList)
        {
            var result = new List<FContentLink>();

            foreach (var pair in Links)
            {
                FContentLink fc;
                if (comporeList.Links.TryGetValue(pair.Key, out fc))
                {
                    if (fc.Checksum != pair.Value.Checksum)
                    {
                        result.Add(fc);
                    }
                }
                else
                {
                    result.Add(pair.Value);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns this list's entries whose key comporeList lacks, without comparing checksums.
        /// </summary>
        public FContentLink[] GetNeedRemoveLinks(FContentList comporeList)
        {
            List<FContentLink> result = new List<FContentLink>();
            foreach (var pair in Links)
            {
                if (!comporeList.Links.ContainsKey(pair.Key))
                {
                    result.Add(pair.Value);
                }
            }
            return result.ToArray();
        }

        public void Save(string path)
        {
            using (var fs = File.Create(path))
            {
                using (var sw = new StreamWriter(fs))
                {
                    foreach (var v in Links.Values)
                    {
                        sw.WriteLine(string.Format("{0}={1}", v.Inculde, v.Checksum));
                    }
                }
            }
        }


        /// <summary>
        /// Reading stops at the first empty line, so entries after a blank line are dropped. A line
        /// without '=' throws IndexOutOfRangeException, text after a second '=' is lost, and a
        /// repeated key keeps its last line.
        /// </summary>
        public static FContentList Create(string content)
        {
            var list = new FContentList();

            using (var sr = new StringReader(content))
            {
                var links = new Dictionary<string, FContentLink>();

                string line;
                while (!string.IsNullOrEmpty((line = sr.ReadLine())))
                {
                    var sp = line.Split('=');
                    var inculde = sp[0];
                    var checksum = sp[1];

                    links[inculde] = new FContentLink(inculde, checksum);
                }
                list.Links = links;
            }

            return list;
        }

        public static FContentList CreateEmpty()
        {
            var list = new FContentList();
            list.Links = new Dictionary<string, FContentLink>();
            return list;
        }
    }
}
