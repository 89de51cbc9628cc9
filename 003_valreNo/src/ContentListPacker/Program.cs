/*
 * Builds a content list for a folder given as the first argument, or for the program's base
 * directory when no argument is given. It walks every non-hidden file and skips .dll and .exe
 * files, the config file, files directly in the program subfolder and the list itself. Each .csv
 * is packed into a sibling .zip through CMDPacker.L11, and each remaining file is recorded as a
 * "relative/path=hash" line built from the MD5 of the packed or raw bytes. When the folder path
 * contains "StreamingAssets", every subdirectory is then renamed to the decimal character codes of
 * its name, deepest first, and the list is written last.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Collections;
using valreNo.Core.Utility;

namespace ContentListPacker
{
    class Program
    {
        static void Main(string[] args)
        {
            string lzmaPath = args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory;

            // One hasher is shared by all files; each ComputeHash call hashes one whole stream on
            // its own.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            List<string> contentList = new List<string>();

            var prgDir = Path.Combine(lzmaPath, "program");
            var fontDir = Path.Combine(lzmaPath, "defaultFont");
            var parDir = Path.Combine(lzmaPath, "defaultControl");
            foreach (var path in SearchDirectory(lzmaPath, "*.*"))
            {
                var filename = Path.GetFileName(path);
                var ex = Path.GetExtension(path);
                var dirname = Path.GetDirectoryName(path);

                //特定拡張子やファイル名を除いてからリストに載せる
                if (dirname == prgDir || filename == "contentlist.txt") continue;
                if (ex == ".dll" || ex == ".exe" || filename == "ContentListPacker.exe.config") continue;
                using (var fs = File.Open(path, FileMode.Open))
                {
                    if (ex == ".csv")
                    {
                        // The packed file takes the csv's name with .zip and sits in the same
                        // folder. The list records this zip and never the csv.
                        var geneFile = Path.Combine(dirname, Path.GetFileNameWithoutExtension(path)) + ".zip";

                        using (var outMs = new MemoryStream())
                        {
                            fs.Position = 0;
                            new CMDPacker.L11().Compress(fs, fs.Length, outMs);

                            var dir = Path.GetDirectoryName(path);
                            if (!Directory.Exists(dir))
                            {
                                Directory.CreateDirectory(dir);
                            }
                            // The source stream is closed before the packed bytes are written. The
                            // using block's later Dispose on the already closed stream does
                            // nothing more.
                            fs.Dispose();

                            File.WriteAllBytes(geneFile, outMs.ToBytes());

                            // Compression leaves outMs positioned at its end, so without this
                            // rewind ComputeHash would read no bytes.
                            outMs.Position = 0;

                            // string.Join over the hash bytes writes each byte as a decimal number
                            // with no separator. For example, bytes {12, 0, 255} become "120255".
                            // Backslashes in the relative path are turned into '/'.
                            contentList.Add(string.Format("{0}={1}", GetRelativePath(lzmaPath, geneFile).Replace('\\', '/'), string.Join("", md5.ComputeHash(outMs))));
                        }
                    }
                    else
                    {
                        contentList.Add(string.Format("{0}={1}", GetRelativePath(lzmaPath, path).Replace('\\', '/'), string.Join("", md5.ComputeHash(fs))));
                    }
                }
            }
            var dirList = new List<string>();
            // Renaming only happens for folders whose path contains "StreamingAssets"; for other
            // folders dirList stays empty.
            if (lzmaPath.Contains("StreamingAssets"))
            {
                foreach (var d in GetDirectories(lzmaPath))
                {
                    d.Replace('\\', '/');
                    new Uri(d).AbsolutePath.Replace('\\', '/');
                    if (d != lzmaPath)
                    {
                        dirList.Add(d);
                    }
                }

            }
            // GetDirectories yields each parent before its descendants, so reversing puts every
            // child ahead of its parents. Each child is then moved while its parent's path is
            // still valid.
            dirList.Reverse();

            foreach (var d in dirList)
            {
                var fname = Path.GetFileName(d);
                var name = string.Empty;
                // Each character is replaced by its numeric code. For example, "ab" becomes
                // "9798", so the new names contain only digits.
                for (int i = 0; i < fname.Length; i++)
                {
                    name += (uint)fname[i];
                }
                var newName = Path.Combine(Path.GetDirectoryName(d), name);
                Console.WriteLine(d + " " + newName);
                RenameTo(new DirectoryInfo(d), newName);
            }

            // The list is written after the renaming, but its entries hold the paths as they were
            // scanned before the renaming. Any existing contentlist.txt is overwritten.
            File.WriteAllLines(lzmaPath + "/contentlist.txt", contentList.ToArray());
        }

        public static void RenameTo(DirectoryInfo di, string name)
        {
            if (di == null)
                throw new ArgumentNullException("di", "Directory info to rename cannot be null");

            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("New name cannot be null or blank", "name");

            // name must be a full target path, as Main passes the parent directory combined with
            // the new name.
            di.MoveTo(name);
        }

        public static IEnumerable<string> GetDirectories(string directory)
        {
            // Recursion is depth-first pre-order: a directory is yielded before all of its
            // subdirectories.
            foreach (var alData in Directory.GetDirectories(directory))
            {
                yield return alData;
                foreach (var alData2 in GetDirectories(alData))
                {
                    yield return alData2;
                }
            }
        }

        /// <summary>
        /// The volume separator is included, so a drive prefix such as "C:" splits into "C" and an
        /// empty segment in GetRelativePath.
        /// </summary>
        static readonly char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar };

        /// <summary>
        /// Returns whether the path denotes a Url rather than a regular path.
        /// </summary>
        /// <param name="path">path</param>
        /// <see cref="http://stackoverflow.com/a/6041825"/>
        public static bool IsUrl(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            // The scheme must have at least one character before "://"; a string starting with
            // "://" is not treated as a URL.
            return path.IndexOf("://", StringComparison.Ordinal) > 0;
        }

        public static string NormalizePath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return fileName;

            // handle the degenerate cases on both platforms: file:/// and file://

            int index = 0;
            bool isUrl = false;

            // A ':' found before any slash marks a URL scheme only at index 2 or later. A colon at
            // index 0 or 1, as in "C:", is read as a drive letter.
            for (; index < fileName.Length; index++)
            {
                if (fileName[index] == '/' || fileName[index] == '\\')
                {
                    break;
                }
                else if (fileName[index] == ':')
                {
                    if (index <= 1)
                        break;

                    isUrl = true;
                    break;
                }
            }

            // UriParser.GetComponentsHelper turns '\\' into '/', unless the path looks like file://foo
            char sep = isUrl ? '/' : Path.DirectorySeparatorChar;

            var newPath = new StringBuilder();

            // preserve double "\\" at the start (for unc/network paths)
            if (!isUrl && fileName.StartsWith("\\\\") || fileName.StartsWith("//"))
            {
                // For example, "\\server\share" gives "\" here, then "\\server" once the first
                // segment adds its separator, and finally "\\server\share".
                index = 2;
                newPath.Append(sep);
            }
            else
            {
                index = 0;
            }

            // process path sections
            int start = index;
            // Running to index == Length makes the final segment close like one followed by a
            // separator.
            for (; index <= fileName.Length; index++)
            {
                if (index == fileName.Length || fileName[index] == '/' || fileName[index] == '\\')
                {
                    var length = index - start;
                    bool handled = false;
                    switch (length)
                    {
                        case 2:
                            // .. (parent directory)
                            if (fileName[start] == '.' && fileName[start + 1] == '.')
                            {
                                // ".." removes the last appended segment by cutting at the last
                                // separator. For example, "x/y/../z" gives "x\y", then "x", then
                                // "x\z". A separator at position 0 is never cut, so a leading root
                                // survives.
                                int i = newPath.Length - 1;
                                for (; i >= 0 && newPath[i] != sep; i--) ;
                                if (i > 0)
                                {
                                    newPath.Length = i;
                                }
                                handled = true;
                            }
                            break;

                        case 0:
                            // root (absolute path)
                            if (isUrl || index == 0 && Environment.OSVersion.Platform == PlatformID.Unix)
                            {
                                newPath.Append(sep);
                            }
                            handled = true;
                            break;

                        case 1:
                            // . (current directory)
                            if (fileName[start] == '.')
                                handled = true;

                            break;
                    }

                    if (!handled)
                    {
                        if (newPath.Length > 0)
                        {
                            newPath.Append(sep);
                        }

                        newPath.Append(fileName, start, length);
                    }

                    start = index + 1;
                }
            }

            if (!isUrl)
            {
                // trim the "/" at the end, unless it is the root
                if (newPath.Length > 0 && newPath[newPath.Length - 1] == sep)
                    newPath.Length--;

                // x: = x:/
                if (newPath.Length == 2 && newPath[1] == ':')
                    newPath.Append(sep);
            }

            return newPath.ToString();
        }

        /// <summary>
        /// Returns a relative path from the start to absPath.
        /// 
        /// Given start = "/archives" and absPath = "/archives/asf/logo.gif", this function returns "asf/logo.gif".
        /// 
        /// </summary>
        /// <param name="baseDirectoryPath">the base directory from which to start the relative path</param>
        /// <param name="absPath">the absolute path to be converted to a relative path</param>
        /// <returns>absPath expressed relative to start</returns>
        public static string GetRelativePath(string baseDirectoryPath, string absPath)
        {
            if (string.IsNullOrEmpty(baseDirectoryPath))
                return absPath;

            // A URL in either argument returns absPath unchanged.
            if (IsUrl(absPath) || IsUrl(baseDirectoryPath)) // can't help it
                return absPath;

            baseDirectoryPath = NormalizePath(baseDirectoryPath);
            absPath = NormalizePath(absPath);

            string[] baseDirectories = baseDirectoryPath.Split(separators);
            string[] pathDirectories = absPath.Split(separators);

            int n = 0;
            // n counts the leading segments both paths share, compared case-insensitively. For
            // example, base "C:\data" splits to ["C","","data"] and "C:\data\img\a.png" splits to
            // ["C","","data","img","a.png"]. That gives n = 3 and the result "img\a.png".
            for (; n < Math.Min(baseDirectories.Length, pathDirectories.Length); n++)
            {
                if (!baseDirectories[n].Equals(pathDirectories[n], StringComparison.OrdinalIgnoreCase))
                    break;
            }

            // With no common first segment, such as paths on different drives, the normalized
            // absPath is returned as is.
            if (n == 0)
                return absPath;

            var path = new StringBuilder();

            if (n != baseDirectories.Length)
            {
                // Each base segment beyond the shared prefix adds one "..\" step.
                for (int i = n; i < baseDirectories.Length; i++)
                {
                    path.Append("..");
                    path.Append(Path.DirectorySeparatorChar);
                }
            }
            path.Append(string.Join(Path.DirectorySeparatorChar.ToString(), pathDirectories, n, pathDirectories.Length - n));

            return path.ToString();
        }

        /// <summary>
        /// Searches for a given file mask</summary>
        /// <param name="directory">directory to search files in</param>
        /// <param name="filemask">the filemask</param>
        /// <param name="searchSubdirectories">also search in subdirectories</param>
        /// <param name="ignoreHidden">ignore files that have the "hidden" attribute set</param>
        /// <returns>a collection with found file that match the filemask</returns>
        public static List<string> SearchDirectory(string directory, string filemask, bool searchSubdirectories, bool ignoreHidden)
        {
            List<string> foundedFiles = new List<string>();
            SearchDirectory(directory, filemask, foundedFiles, searchSubdirectories, ignoreHidden);

            return foundedFiles;
        }
        public static List<string> SearchDirectory(string directory, string filemask, bool searchSubdirectories)
        {
            return SearchDirectory(directory, filemask, searchSubdirectories, true);
        }
        public static List<string> SearchDirectory(string directory, string filemask)
        {
            return SearchDirectory(directory, filemask, true, true);
        }

        private static void SearchDirectory(string directory, string filemask, List<string> collection, bool searchSubdirectories, bool ignoreHidden)
        {
            try
            {
                // The pattern matches masks of the form "*.xyz" with exactly three characters
                // after the dot. "*.*", as used by Main, does not match, so no extension filter
                // applies.
                bool onlyExtension = Regex.IsMatch(filemask, @"^\*\..{3}$");
                string extension = null;

                string[] files = Directory.GetFiles(directory, filemask);

                if (onlyExtension)
                {
                    // Removing the '*' leaves, for example, ".csv". Exact comparison against this
                    // drops files such as "a.csvx" that the three-letter wildcard of
                    // Directory.GetFiles can also return.
                    extension = filemask.Remove(0, 1);
                }

                foreach (string file in files)
                {
                    if (!ignoreHidden || (File.GetAttributes(file) & FileAttributes.Hidden) != FileAttributes.Hidden)
                    {
                        if (!onlyExtension || (Path.GetExtension(file) == extension))
                        {
                            collection.Add(file);
                        }
                    }
                }

                if (searchSubdirectories)
                {
                    string[] dirs = Directory.GetDirectories(directory);
                    foreach (string dir in dirs)
                    {
                        // Each subdirectory is searched in its own call with its own try block. A
                        // folder whose contents cannot be read therefore adds nothing, while its
                        // siblings are still searched.
                        if (!ignoreHidden || (File.GetAttributes(dir) & FileAttributes.Hidden) != FileAttributes.Hidden)
                        {
                            SearchDirectory(dir, filemask, collection, searchSubdirectories, ignoreHidden);
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // The subdirectory we are trying to view has no rights to

                // If we can't see the folder, we can't access it and
                // probably don't want to access it anyways
            }
        }
    }
}
