/*
 * Runs the content-list packer as its command line would, on a temporary StreamingAssets folder.
 * The tests check the list it writes, the zipped tables and moved folders, the files it skips, and
 * its two path helpers. Each test instance works in its own folder under a GUID-named parent,
 * which Dispose deletes with everything in it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Xunit;

namespace Adventure.Tests.Packer
{
    public class ContentListPackerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a fresh instance per test, so each test gets its own GUID folder.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "packer" + Guid.NewGuid().ToString("N"), "StreamingAssets");

        public void Dispose()
        {
            // The parent of StreamingAssets is deleted, so the GUID folder goes too.
            if (Directory.Exists(Path.GetDirectoryName(root))) Directory.Delete(Path.GetDirectoryName(root), true);
        }

        /// <summary>Runs the packer on a folder as its command line does.</summary>
        internal static void Pack(string folder)
        {
            // Main is non-public, so it is found by reflection and given a string array holding
            // the folder as its only argument.
            typeof(ContentListPacker.Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new[] { folder } });
        }

        static string Hash(byte[] bytes)
        {
            // Joins the MD5 bytes as decimal numbers with no separator; for example, the bytes 1
            // and 171 would give "1171". The list lines are compared against this form.
            return string.Join("", MD5.HashData(bytes));
        }

        [Fact]
        public void PacksFolderIntoContentListWithZippedTablesAndCodedFolders()
        {
            Directory.CreateDirectory(Path.Combine(root, "ab", "c"));
            var csv = "Id,Name\n1,one\n2,two\n1,one\n2,two\n";
            File.WriteAllText(Path.Combine(root, "ab", "c", "t.csv"), csv);
            File.WriteAllBytes(Path.Combine(root, "ab", "img.bin"), new byte[] { 1, 171 });
            // A .dll file is written to show that such files are left out of the list.
            File.WriteAllBytes(Path.Combine(root, "ab", "x.dll"), new byte[] { 0 });

            Pack(root);

            var lines = File.ReadAllLines(Path.Combine(root, "contentlist.txt"));
            var zip = File.ReadAllBytes(Path.Combine(root, "9798", "99", "t.zip"));
            // Lines are sorted before comparing, so the list's own order is not checked. The table
            // is listed under its old path with a .zip name, hashed from the moved zip's bytes.
            Assert.Equal(new[] { "ab/c/t.zip=" + Hash(zip), "ab/img.bin=" + Hash(new byte[] { 1, 171 }) }, lines.OrderBy(l => l));
            // The zip starts with the byte 0x11, then the csv's length, which is 32 characters
            // here, then two zero bytes.
            Assert.Equal(new byte[] { 0x11, (byte)csv.Length, 0, 0 }, zip.Take(4));
            // The csv stays beside its zip under the new folder names, and the original ab folder
            // is gone.
            Assert.True(File.Exists(Path.Combine(root, "9798", "99", "t.csv")));
            Assert.False(Directory.Exists(Path.Combine(root, "ab")));
        }

        [Fact]
        public void SkipsProgramFolderExecutablesAndOldListButNotUpperCaseExtensions()
        {
            Directory.CreateDirectory(Path.Combine(root, "program"));
            File.WriteAllText(Path.Combine(root, "program", "p.txt"), "p");
            File.WriteAllText(Path.Combine(root, "a.exe"), "e");
            File.WriteAllText(Path.Combine(root, "contentlist.txt"), "old");
            File.WriteAllText(Path.Combine(root, "B.DLL"), "d");

            Pack(root);

            var lines = File.ReadAllLines(Path.Combine(root, "contentlist.txt"));
            // Only B.DLL is listed: the program folder, the .exe and the old contentlist.txt are
            // skipped, while an upper-case .DLL is listed like any other file.
            Assert.Equal(new[] { "B.DLL" }, lines.Select(l => l.Split('=')[0]));
        }

        [Theory]
        [InlineData("x/./y/..", "x")]
        [InlineData("a//b/", "a/b")]
        [InlineData("http://h/a/../b", "http://h/b")]
        [InlineData("a/..", "a")]
        public void NormalizePathFoldsDotsAndSeparators(string path, string expected)
        {
            // The cases show "." and empty segments dropped, ".." folding into its parent, a URL
            // keeping its scheme's "//", and "a/.." returned as "a".
            Assert.Equal(expected, ContentListPacker.Program.NormalizePath(path));
        }

        [Theory]
        [InlineData("/archives", "/archives/asf/logo.gif", "asf/logo.gif")]
        [InlineData("/data/x", "/Data/y.txt", "../y.txt")]
        [InlineData("/data", "http://h/a", "http://h/a")]
        public void GetRelativePathWalksFromTheBase(string start, string path, string expected)
        {
            // The /data against /Data case shows the base is matched ignoring case; a URL path
            // comes back unchanged.
            Assert.Equal(expected, ContentListPacker.Program.GetRelativePath(start, path));
        }
    }
}
