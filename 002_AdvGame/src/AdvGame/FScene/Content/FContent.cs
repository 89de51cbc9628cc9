/*
 * Keeps the game's resource files in a local folder in step with two other copies, one packed with
 * the app and one on a resource server, and serves loaded images, textures, text and audio from
 * static caches. Init sets the three root paths, reads the saved local content list and then
 * fetches the packed one. RequestContents fetches the server list, and IntegrityContents then
 * decides for each file whether to copy it from the package or download it, recording every
 * written file in ContentList. LoadContents copies and parses the .bin image configs first,
 * because LoadContent only builds a texture whose size and format an earlier config registered.
 * Asynchronous steps are lambdas passed to Game.Invoke that return true when finished, and several
 * chains advance by calling themselves with the next index.
 */
using DogSE.Library;
using DogSE.Library.Log;
using DogSE.Library.Util;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;

namespace AdvGame.FScene.Content
{
    public static class FContent
    {
        /// <summary>
        /// Relative include prefixes for UI images, for the default UI set beneath them
        /// ("ui/default/"), and for icons, which LoadIcon joins with an id.
        /// </summary>
        public static string PATH_UI = "ui/";
        public static string PATH_DEFAULT_UI = PATH_UI + "default/";
        public static string PATH_ICON = "icon/";

        /// <summary>
        /// Root URL of the resources packed with the app, chosen per platform in Init; the copy and
        /// stream-list routines append include paths to it.
        /// </summary>
        private static string STREAM_RESOURCE_PATH;
        /// <summary>
        /// Folder that holds copied or downloaded files. Every include is resolved against it, and
        /// IsUnderLocalResourcePath uses it as the allowed root.
        /// </summary>
        public static string LOCAL_RESOURCE_PATH;
        private static string LOCAL_CONTENTLIST_PATH;
        /// <summary>
        /// Server root, which is the address given to Init plus a slash; downloads and the server
        /// content list are requested below it.
        /// </summary>
        public static string SERVER_RESOURCE_PATH;
        private static string SERVER_CONTENTLIST_PATH;

        /// <summary>
        /// ContentList records what the local folder holds and is saved to disk after each written
        /// file. ServerContentList is the latest list from the server, and StreamContentList
        /// describes the packed files. The integrity check compares checksums across all three.
        /// </summary>
        public static FContentList ContentList { get; private set; }
        public static FContentList ServerContentList { get; private set; }
        public static FContentList StreamContentList { get; private set; }

        /// <summary>
        /// Timeouts passed to FDownloadTask: the first for resource and notice downloads, the
        /// second for the server content list.
        /// </summary>
        private static int RESOURCE_DOWNLOAD_TIMEOUT;
        private static int CONTENTLIST_DOWNLOAD_TIMEROUT;
        /// <summary>
        /// Path fragments whose textures UnLoad keeps. Any include containing one of these
        /// substrings is never destroyed, so shared UI sheets, icons, fonts and models stay
        /// resident.
        /// </summary>
        private static HashSet<string> s_unloadRoot = new HashSet<string>()
        {
            "resources/images/ui/floatmessage",
            "resources/images/model",
            "resources/images/icon",
            "resources/images/font",
            "resources/images/ui/开始战斗动画",
            "resources/images/ui/新手引导-1280",
            "resources/images/ui/共用面板",
            "resources/images/ui/冒险合并",
            "resources/images/ui/全屏动画1",
            "resources/images/ui/成员动画",
            "resources/images/ui/冒险1280point",
            "resources/images/ui/提示界面1280",
            "resources/images/ui/提示界面_解锁功能",
            "resources/images/ui/顶部和底部",
        };

        /// <summary>
        /// Caches keyed by include path. Images and font glyphs are filled only from .bin configs;
        /// textures, texts and audio are filled on demand by LoadContent.
        /// </summary>
        private static Dictionary<string, FImage> m_loadedImages = new Dictionary<string, FImage>();
        private static Dictionary<string, AudioClip> m_loadedAudios = new Dictionary<string, AudioClip>();
        private static Dictionary<char, FGlyphImage> m_loadedFontsImages = new Dictionary<char, FGlyphImage>();
        /// <summary>
        /// Size and format a texture needs before its raw bytes can be turned into an FTexture,
        /// registered while configs are parsed.
        /// </summary>
        private static Dictionary<string, TextureWarpInfo> m_textureWarpInfos = new Dictionary<string, TextureWarpInfo>();
        private static Dictionary<string, FTexture> m_loadedTextures = new Dictionary<string, FTexture>();
        private static Dictionary<string, string> m_loadedTexts = new Dictionary<string, string>();
        /// <summary>
        /// Marker file name. When this file exists in the local folder, GetStreamingContentList
        /// skips reading the packed list.
        /// </summary>
        private const string copyContentListFileName = "copycontentlist.txt";
        /// <summary>
        /// Single MD5 instance shared by every GetMD5 call.
        /// </summary>
        private static MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        /// <summary>
        /// Set once LoadContents has copied and parsed every .bin config.
        /// </summary>
        public static bool IsLoaded { get; private set; }
        /// <summary>
        /// When true, the server-list request returns every server link for checking instead of
        /// only the changed ones.
        /// </summary>
        private static bool isCheckFile = false;
        /// <summary>
        /// Failure counter shared by DownloadContent and RequestNeedUpdateContentList. Both stop
        /// retrying at three, and DownloadContent resets it after a success or after giving up.
        /// </summary>
        private static int tryTimes = 0;

        /// <summary>
        /// Must run before any other method here, since they all build on the paths it sets. The
        /// callback fires only after the packed content list has been fetched, and
        /// StreamContentList is null if that fetch failed.
        /// </summary>
        public static void Init(string resourceAddress, Action callback)
        {
            Debug.Log("init resource address: " + resourceAddress);
            // Devices with more than 512 MB of RAM use the high-definition resource set, so an
            // address ending in "/res" becomes "/res_hd". The Contains check keeps a second suffix
            // from being added when the caller already passed one.
            if (SystemInfo.systemMemorySize > 512)
            {
                if (!resourceAddress.Contains("_hd"))
                {
                    resourceAddress += "_hd";
                }
            }
            //加载流资源内容表  
            if (Application.platform == RuntimePlatform.Android)
            {
                // Android packs streaming assets inside the APK, so they are reached with a jar:
                // URL into its assets folder. iOS keeps them under Raw in the app data folder, and
                // other platforms use the streaming assets folder.
                STREAM_RESOURCE_PATH = "jar:file://" + Application.dataPath + "!/assets/";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                STREAM_RESOURCE_PATH = "file://" + Application.dataPath + "/Raw/";
            }
            else
            {
                STREAM_RESOURCE_PATH =
                      "file://" + Application.streamingAssetsPath + "/";
            }
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // In the Windows editor, files live three folders above the streaming assets
                // folder, under Resources/Local, instead of in the persistent data folder.
                LOCAL_RESOURCE_PATH = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Application.streamingAssetsPath))) + "/Resources/Local/";
                Logs.Info("LOCAL_RESOURCE_PATH" + LOCAL_RESOURCE_PATH);
            }
            else
            {
                // On devices, files go under the persistent data folder, which the app can write
                // to.
                LOCAL_RESOURCE_PATH = Application.persistentDataPath + "/dalvatra/ADV_TEST/";

            }
            Logs.Info("LOCAL_RESOURCE_PATH " + LOCAL_RESOURCE_PATH);
            GloFunc.Warning("LOCAL_RESOURCE_PATH  {0}", LOCAL_RESOURCE_PATH);
            LOCAL_CONTENTLIST_PATH = LOCAL_RESOURCE_PATH + "contentlist.txt";
            //加载线上内容表
            SERVER_RESOURCE_PATH = resourceAddress + "/";

            SERVER_CONTENTLIST_PATH = SERVER_RESOURCE_PATH + "contentlist.txt";
            // A missing local list means nothing has been copied or downloaded yet, so
            // IntegrityContents will treat every file as absent.
            if (File.Exists(LOCAL_CONTENTLIST_PATH))
            {
                using (StreamReader reader = new StreamReader(LOCAL_CONTENTLIST_PATH))
                {
                    ContentList = FContentList.Create(reader.ReadToEnd());
                }
            }
            else
            {
                ContentList = FContentList.CreateEmpty();
            }
            // The packed list is fetched asynchronously, and the caller's callback waits for it.
            GetStreamingContentList2(streamContentList =>
            {
                StreamContentList = streamContentList;
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Returns cached text and reads it through LoadContent on first use. LoadContent throws
        /// NotSupportedException when the file is not in the local folder. Only the .txt, .xml,
        /// .csv and .zip branches fill m_loadedTexts, so any other extension ends in a missing-key
        /// lookup.
        /// </summary>
        public static string LoadText(string inculde)
        {
            if (!m_loadedTexts.ContainsKey(inculde))
            {
                LoadContent(inculde);
            }
            return m_loadedTexts[inculde];
        }

        /// <summary>
        /// Images are never read from disk here. They exist only after a .bin config naming them
        /// has been parsed, so an unknown include throws.
        /// </summary>
        public static FImage LoadImage(string inculde)
        {
            if (!m_loadedImages.ContainsKey(inculde))
            {
                throw new NotSupportedException("load image: " + inculde);
            }
            return m_loadedImages[inculde];
        }

        /// <summary>
        /// Uses the same lazy pattern as LoadText, for .mp3 and .wav files. The clip is cached, so
        /// repeated calls return the same AudioClip.
        /// </summary>
        public static AudioClip LoadAudio(string inculde)
        {
            if (!m_loadedAudios.ContainsKey(inculde))
            {
                LoadContent(inculde);
            }
            return m_loadedAudios[inculde];
        }

        /// <summary>
        /// Turns any failure of LoadAudio into null, including a missing file or an extension that
        /// fills no audio entry.
        /// </summary>
        public static AudioClip TryLoadAudio(string inculde)
        {
            try
            {
                return LoadAudio(inculde);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike LoadImage, returns null for an image that no parsed config registered.
        /// </summary>
        public static FImage TryLoadImage(string inculde)
        {
            if (m_loadedImages.ContainsKey(inculde))
            {
                return m_loadedImages[inculde];
            }
            return null;
        }

        /// <summary>
        /// Looks up a glyph registered by a font config; null means that character has no glyph.
        /// </summary>
        public static FGlyphImage LoadFontImage(char c)
        {
            if (!m_loadedFontsImages.ContainsKey(c))
            {
                return null;
            }

            return m_loadedFontsImages[c];
        }

        /// <summary>
        /// True only when every character has a glyph, so the text can be drawn with the loaded
        /// font. An empty string gives true.
        /// </summary>
        public static bool CheckString(string str)
        {
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (!m_loadedFontsImages.ContainsKey(c))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the icon include from id and size: id 1001 with IconType.Samll gives
        /// "icon/1001.s.png", Normal gives "icon/1001.png", and any other type uses ".l". As with
        /// LoadImage, the icon must come from a parsed config or NotSupportedException is thrown.
        /// </summary>
        public static FImage LoadIcon(int id, IconType type = IconType.Normal)
        {
            string extension;
            switch (type)
            {
                case IconType.Samll:
                    extension = ".s";
                    break;
                case IconType.Normal:
                    extension = string.Empty;
                    break;
                default:
                    extension = ".l";
                    break;
            }
            string inculde = PATH_ICON + id + extension + ".png";
            if (!m_loadedImages.ContainsKey(inculde))
            {
                throw new NotSupportedException("load icon: " + inculde);
            }
            return m_loadedImages[inculde];
        }

        public static FImage TryLoadIcon(int id, IconType type = IconType.Normal)
        {
            try
            {
                return LoadIcon(id, type);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A null or empty include returns null instead of throwing.
        /// </summary>
        public static FTexture LoadTexture(string inculde)
        {
            if (string.IsNullOrEmpty(inculde))
            {
                return null;
            }
            // LoadContent creates the texture only if a .bin config registered its size and
            // format, so a texture with no config ends in a missing-key lookup.
            if (!m_loadedTextures.ContainsKey(inculde))
            {
                LoadContent(inculde);
            }
            return m_loadedTextures[inculde];
        }

        /// <summary>
        /// Frees cached data to save memory on smaller devices. On devices with more than 1400 MB
        /// of RAM it does nothing, and everything stays cached.
        /// </summary>
        public static void UnLoad(string inculde)
        {
            if (SystemInfo.systemMemorySize > 1400) return;
            string extension = Path.GetExtension(inculde);
            switch (extension)
            {
                // .bin configs are left alone, since the images and glyphs registered from them
                // stay in their dictionaries.
                case ".bin":
                    break;
                case ".png":
                case ".apvr":
                case ".pvr":
                    // Matching is by substring, so "resources/images/icon/5.pvr" is kept because
                    // it contains "resources/images/icon".
                    foreach (var rootInculde in s_unloadRoot)
                    {
                        if (inculde.Contains(rootInculde))
                        {
                            return;
                        }
                    }
                    if (m_loadedTextures.ContainsKey(inculde))
                    {
                        // Destroys the Unity texture before dropping the cache entry, so the next
                        // LoadTexture builds a fresh one from disk.
                        UnityEngine.Object.Destroy(m_loadedTextures[inculde].Texture);
                        Debug.Log("unload: " + inculde);
                        m_loadedTextures.Remove(inculde);
                    }
                    break;
                case ".txt":
                case ".xml":
                case ".csv":
                    if (m_loadedTexts.ContainsKey(inculde))
                    {
                        Debug.Log("unload: " + inculde);
                        m_loadedTexts.Remove(inculde);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fetches the notice from the server unless the game was started from the loader; in that
        /// case callback gets false and two empty strings at once. On success callback receives
        /// true, the notice text and the version string.
        /// </summary>
        public static void RequestUpdateNotice(Action<bool, string, string> callback, Action<string> error)
        {
            if (Game.INS.FromLoader == false)
            {
                //请求最新的公告
                Debug.Log("request new notice");

                string noticeRoot = SERVER_RESOURCE_PATH + "resources/data";
                string progVerPath = noticeRoot
                          + "/noticever.txt";
                Debug.Log(progVerPath);
                string noticeContentPath = noticeRoot + "/noticecontent.txt";
                FDownloadTask task = null;

                // On its first run the lambda creates the version download, and it returns
                // task.IsDone as its completion flag for Game.Invoke.
                Game.Invoke(
                    (int s) =>
                    {
                        if (task == null)
                        {
                            task = new FDownloadTask(
                                 progVerPath,
                                RESOURCE_DOWNLOAD_TIMEOUT);
                        }
                        if (task.IsDone)
                        {
                            string localVerPath = LOCAL_RESOURCE_PATH + "resources/data/noticever.txt";
                            // The local version file holds the version of the saved notice. When
                            // the file is missing the value is empty and is compared as such.
                            var verify = File.Exists(localVerPath)
                               ? ReadText(localVerPath) : string.Empty;
                            string localContentEnd = "resources/data/noticecontent.txt";
                            var lcoalContentPath = LOCAL_RESOURCE_PATH + localContentEnd;

                            // Downloads the content again when either local file is missing or the
                            // server version text differs from the saved one; otherwise the saved
                            // notice is reused.
                            if (!File.Exists(localVerPath)
                                || !File.Exists(lcoalContentPath)
                                || task.WWW.text != verify)
                            {
                                Debug.Log("enter download notice");
                                FDownloadTask progDownloadTask = null;
                                Game.Invoke((int k) =>
                                {
                                    if (progDownloadTask == null)
                                    {
                                        // The content download is created on the inner lambda's
                                        // first run and polled the same way as the version
                                        // download.
                                        progDownloadTask = new FDownloadTask(
                                             noticeContentPath,
                                            0);
                                    }
                                    if (progDownloadTask.IsDone)
                                    {
                                        if (string.IsNullOrEmpty(progDownloadTask.ErrorMessage))
                                        {
                                            string dir = Path.GetDirectoryName(lcoalContentPath);
                                            if (!Directory.Exists(dir))
                                            {
                                                Directory.CreateDirectory(dir);
                                            }
                                            // Content is written before the version, so if writing
                                            // the version fails, the old version stays and the
                                            // next request sees a mismatch and downloads again.
                                            WriteAllBytes(lcoalContentPath, progDownloadTask.Bytes);
                                            WriteText(localVerPath, task.WWW.text);

                                            if (callback != null)
                                            {
                                                // The text is read back through LoadText, which
                                                // resolves the relative include against
                                                // LOCAL_RESOURCE_PATH and caches the result.
                                                callback(true, LoadText(localContentEnd), task.WWW.text);
                                            }
                                        }
                                        else
                                        {
                                            // When an error handler exists, callback gets false
                                            // and empty strings before error receives the message;
                                            // in every done case the lambda returns true and
                                            // finishes.
                                            if (error != null)
                                            {
                                                if (callback != null)
                                                {
                                                    callback(false, string.Empty, string.Empty);
                                                }
                                                error(string.Format("网络问题:{0}", progDownloadTask.ErrorMessage));
                                                return true;
                                            }
                                        }
                                        return true;
                                    }
                                    return false;
                                });
                            }
                            else
                            {
                                Debug.Log("the same notice version  " + verify + " | " + task.WWW.text);
                                if (callback != null)
                                {
                                    callback(true, LoadText(localContentEnd), verify);
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("loading notice version");
                        }
                        return task.IsDone;

                    });
            }
            else
            {
                if (callback != null)
                {
                    callback(false, string.Empty, string.Empty);
                }
            }
        }
        /// <summary>
        /// 查看服务器公告信息
        /// </summary>
        /// <param name="noticeCallBack"></param>
        /// <param name="error">The error.</param>
        internal static void RequestServerList(Action<bool, GameServerStatus> noticeCallBack, Action<string> error, bool isRequestNew = false)
        {

            // Runs when the game was not started from the loader or when isRequestNew forces it;
            // otherwise noticeCallBack gets false and null at once. The reply is parsed as XML
            // into GameServerStatus. On a download error only error is called, not noticeCallBack.
            if (Game.INS.FromLoader == false || isRequestNew)
            {
                //最新的公告
                Logs.Info("request server list");
                // The player's platform type is sent as an integer query parameter.
                string localURL = "http://s1.adv.example:8000/loginweb/GameNotice.aspx?pid=" + (int)GameCenter.Controller.Model.Player.PlatformType;
                Debug.Log(localURL);
                FDownloadTask task = new FDownloadTask(
                         localURL,
                    RESOURCE_DOWNLOAD_TIMEOUT);
                Game.Invoke(
                    (int s) =>
                    {
                        if (task.IsDone)
                        {
                            if (!string.IsNullOrEmpty(task.ErrorMessage))
                            {
                                if (error != null)
                                {
                                    error(task.ErrorMessage);
                                }
                                return true;
                            }
                            GameServerStatus status =
                                GameServerStatus.FromXmlString(task.WWW.text);
                            if (noticeCallBack != null)
                            {
                                noticeCallBack(true, status);
                            }
                        }
                        return task.IsDone;

                    });

            }
            else
            {
                if (noticeCallBack != null)
                {
                    noticeCallBack(false, null);
                }
            }
        }

        /// <summary>
        /// Only .pvr and .apvr includes are checked and other extensions are skipped, so an empty
        /// array, or one with no such files, gives true. Returns false at the first texture not yet
        /// in m_loadedTextures.
        /// </summary>
        public static bool AllIsLoaded(string[] inculdes)
        {
            foreach (string inculde in inculdes)
            {
                string extension = Path.GetExtension(inculde);
                if (extension != ".pvr" && extension != ".apvr")
                {
                    continue;
                }
                if (!m_loadedTextures.ContainsKey(inculde))
                {
                    Debug.Log("all is loaded not contains key: " + inculde);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Expands each of the form's image roots to the matching server resources, then checks
        /// their compressed textures. Before the server list is known every root expands to
        /// nothing, and the result is true.
        /// </summary>
        public static bool AllIsLoaded(FrmBase frm)
        {
            List<string> links = new List<string>();
            foreach (var item in frm.UsingImageRoot)
            {
                links.AddRange(
                        GetRealResourceLinks(item));
            }
            return AllIsLoaded(links.ToArray());
        }

        /// <summary>
        /// Reads the packed content list and passes it to callback, or passes null on a read error.
        /// If the copy marker file exists locally, callback gets null at once and nothing is
        /// downloaded.
        /// </summary>
        public static void GetStreamingContentList(Action<FContentList> callback)
        {
            FDownloadTask task = null;
            Debug.Log("start GetStreamingContentList");
            var path = LOCAL_RESOURCE_PATH + copyContentListFileName;
            Debug.Log("copy context file url=" + path + File.Exists(path));
            if (File.Exists(path))
            {
                Debug.Log( "not need copy context");
                callback(null);
                return;
            }
                Game.Invoke(
                    (int timr) =>
                    {
                        // The download is created on the lambda's first run; later runs only poll
                        // it.
                        if (task == null)
                        {
                            var str = "contentlist.txt";
                            var _path = STREAM_RESOURCE_PATH + str;
                            Debug.Log("缓存 " + _path);
                            task = new FDownloadTask(_path, 0);
                        }
                        if (task.IsDone)
                        {
                            Debug.Log("open res contentlist.txt finish.");
                            if (string.IsNullOrEmpty(task.ErrorMessage))
                            {
                                FContentList list = FContentList.Create(task.WWW.text);
                                Debug.Log("resouce content list count="
                                       + list.Links.Count);
                                GloFunc.Warning("缓存目录 {0}", STREAM_RESOURCE_PATH);
                                Debug.Log("task.WWW.text    " + task.WWW.text);
                                callback(list);
                            }
                            else
                            {
                                Logs.Error(task.ErrorMessage);
                                callback(null);
                            }
                        }
                        return task.IsDone;

                    });
        }

        /// <summary>
        /// Performs the same read as GetStreamingContentList but without the marker check, so Init
        /// always gets the packed list when it can be read.
        /// </summary>
        private static void GetStreamingContentList2(Action<FContentList> callback)
        {
            FDownloadTask task = null;

            Debug.Log("start GetStreamingContentList");

            var path = LOCAL_RESOURCE_PATH + copyContentListFileName;
            Debug.Log("copy context file url=" + path + File.Exists(path));
            Game.Invoke(
                (int timr) =>
                {
                    if (task == null)
                    {
                        var str = "contentlist.txt";
                        var _path = STREAM_RESOURCE_PATH + str;
                        Debug.Log(_path);
                        task = new FDownloadTask(_path, 0);
                    }
                    if (task.IsDone)
                    {
                        Debug.Log("open res contentlist.txt finish.");
                        if (string.IsNullOrEmpty(task.ErrorMessage))
                        {
                            FContentList list = FContentList.Create(task.WWW.text);
                            Debug.Log("resouce content list count="
                                   + list.Links.Count);
                            callback(list);
                        }
                        else
                        {
                            Logs.Error(task.ErrorMessage);
                            callback(null);
                        }
                    }
                    return task.IsDone;

                });
        }

        /// <summary>
        /// Copies packed files into the local folder one at a time. Each step handles
        /// resources[index] inside a Game.Invoke lambda and then calls this method again with index
        /// + 1, until the last index calls callback. A failed read is logged and shown as a toast,
        /// and the chain still moves on. An empty array calls callback at once; otherwise index
        /// must lie inside the array.
        /// </summary>
        public static void CopyStreamFilesToSDCard(string[] resources,
            int index, Action<float, string> update, Action callback, Action<int, string> onIndexCopyDone = null, string showText = null, bool igroneLocalFile = false)
        {


            if (resources.Length == 0)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            FDownloadTask task = null;

            Game.Invoke(
               (int k) =>
            {
                var inculde = resources[index];
                var path = LOCAL_RESOURCE_PATH + inculde;

                // A file is fetched only when its path stays under the local folder and it is
                // missing, or when igroneLocalFile asks for an overwrite. Every other entry is
                // skipped but still reported as progress.
                if (IsUnderLocalResourcePath(path) && (!File.Exists(path) || igroneLocalFile))
                {
                    if (task == null)
                    {
                        string inculdetmp = string.Empty;
                        // Packed files sit under directories whose names are stored as character
                        // codes. Every character of the directory part except a separator becomes
                        // its decimal value, so "ab/c/x.png" is read from "9798/99/x.png". The
                        // top-level contentlist.txt keeps its own name.
                        if (inculde != "contentlist.txt")
                        {
                            string filenamestr = Path.GetFileName(inculde);
                            string directstr = Path.GetDirectoryName(inculde);
                            for (int i = 0; i < directstr.Length; i++)
                            {
                                char s = directstr[i];
                                switch (s)
                                {
                                    case '/':
                                    case '\\':
                                        inculdetmp += s.ToString();
                                        break;
                                    default:
                                        inculdetmp += (uint)directstr[i];
                                        break;
                                }
                            }
                            inculdetmp += "/" + filenamestr;
                        }
                        else
                        {
                            inculdetmp = inculde;
                        }
                        var _path = STREAM_RESOURCE_PATH + inculdetmp;
                        // A timeout value of 30 is passed for every copy.
                        task = new FDownloadTask(_path, 30);
                    }
                    if (task.IsDone)
                    {
                        if (string.IsNullOrEmpty(task.ErrorMessage))
                        {
                            string dir = Path.GetDirectoryName(path);
                            if (!Directory.Exists(dir))
                            {
                                Directory.CreateDirectory(dir);
                            }
                            var bs = task.Bytes;
                            string extension = Path.GetExtension(inculde);
                            switch (extension)
                            {
                                // Compressed textures are unpacked with L11 before they are
                                // written, so the local folder holds the raw texture bytes that
                                // LoadContent hands to FTexture.
                                case ".pvr":
                                case ".apvr":
                                    MemoryStream stream = new MemoryStream(bs);
                                    using (System.IO.Stream ms = new MemoryStream())
                                    {
                                        new AdvGame.Utils.L11().Decompress(stream, stream.Length, ms);
                                        ms.Seek(0, SeekOrigin.Begin);
                                        bs = new byte[ms.Length];
                                        ms.Read(bs, 0, bs.Length);
                                    }
                                    break;
                            }
                            WriteAllBytes(path, bs);
                            // Records the packed entry, checksum included, as the local version.
                            // The list is saved after every file so progress survives an
                            // interruption. StreamContentList must contain the include.
                            ContentList.Links[inculde] = StreamContentList.Links[inculde];
                            ContentList.Save(LOCAL_CONTENTLIST_PATH);
                            Debug.Log(string.Format("copy done {0}", inculde));
                        }
                        else
                        {
                            Game.ShowAndroidToast(task.ErrorMessage);
                            Logs.Error(task.ErrorMessage);

                        }
                        if (update != null)
                        {
                            // Progress counts positions, not successes: the third of four files
                            // reports 0.75 whether or not it was written.
                            update((index + 1)
                                / (float)resources.Length, string.IsNullOrEmpty(showText)
                                ? Lang.Trans("正在加载资源") : showText);
                        }
                        if (onIndexCopyDone != null)
                        {
                            onIndexCopyDone(index, inculde);
                        }
                        if (index == resources.Length - 1)
                        {
                            Debug.Log("enter copy resource callback");
                            if (callback != null)
                            {
                                callback();
                            }
                        }
                        else
                        {
                            // The next step is scheduled from inside this lambda, so files are
                            // handled strictly in order.
                            CopyStreamFilesToSDCard(resources,
                                index + 1, update, callback
                                , onIndexCopyDone, showText, igroneLocalFile);
                        }

                    }
                    return task.IsDone;
                }
                else
                {
                    if (update != null)
                    {
                        update(((index + 1)
                            / (float)resources.Length), string.IsNullOrEmpty(showText)
                            ? Lang.Trans("正在加载资源") : showText);
                    }
                    if (onIndexCopyDone != null)
                    {
                        onIndexCopyDone(index, inculde);
                    }
                    if (index == resources.Length - 1)
                    {
                        Debug.Log("enter copy resource callback");
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                    else
                    {
                        CopyStreamFilesToSDCard(resources,
                            index + 1, update, callback
                            , onIndexCopyDone, showText, igroneLocalFile);
                    }
                }
                // Skipped entries finish their step at once.
                return true;

            });
        }

        /// <summary>
        /// Copies every .bin config listed in the local content list from the package when it is
        /// absent, and parses each one with LoadContent right after its step. It then sets IsLoaded
        /// and calls callback. readProgress must not be null, since the progress lambda calls it
        /// without a check. Exceptions caught while starting the chain go to the log and to
        /// onerror.
        /// </summary>
        public static void LoadContents(Action callback, Action<float, string> readProgress, Action<string> onerror)
        {
            try
            {
                //拷贝所有的执行文件到本地的文件夹目录去
                {
                    CopyStreamFilesToSDCard(ContentList.Links.Values
                        .Where(X => Path.GetExtension(X.Inculde) == ".bin")
                        .Select(X => X.Inculde).ToArray(), 0,
                        (f, s) =>
                        {
                            readProgress(f, Lang.Trans("正在初始化资源"));
                        },
                        () =>
                        {
                            IsLoaded = true;
                            if (callback != null)
                            {
                                callback();
                            }
                        }, (index, inculde) =>
                        {
                            //加载专属资源文件 
                            LoadContent(inculde);
                        });
                }
            }
            catch (Exception ex)
            {
                Logs.Error(ex.Message + " trace:" + ex.StackTrace);
                if (onerror != null)
                {
                    onerror(ex + "");
                }
            }
        }
        /// <summary>
        /// Include being processed by LoadContent, kept so that a config parse error can name its
        /// file.
        /// </summary>
        private static string S_inculde = string.Empty;
        /// <summary>
        /// Reads one local file into the cache that matches its extension. Unknown extensions are
        /// ignored, and includes already cached are not read again. Throws NotSupportedException
        /// when the file is missing from the local folder.
        /// </summary>
        public static void LoadContent(string inculde)
        {
            S_inculde = inculde;
            string linkPath = LOCAL_RESOURCE_PATH + inculde;
            if (!File.Exists(linkPath))
            {
                throw new NotSupportedException("load content faild: " + linkPath);
            }
            string extension = Path.GetExtension(inculde);
            switch (extension)
            {
                case ".bin":
                    // Font configs are skipped here. IndexOf > 0 means "/font/" appears after the
                    // start, as in "resources/images/font/a.bin".
                    if (inculde.IndexOf("/font/") > 0) return;
                    byte[] bytes = ReadAllBytes(linkPath);
                    // Sheet texture names inside a config are relative to the config's own folder,
                    // so its directory is passed as the base with backslashes turned into slashes;
                    // "ui/main/main.bin" gives "ui/main/".
                    InitBinByBytes(inculde, bytes, Path.GetDirectoryName(inculde).Replace('\\', '/') + "/");
                    break;
                case ".png":
                case ".apvr":
                case ".pvr":
                    // The texture is built only once, and only if a parsed config registered its
                    // size and format.
                    if (!m_loadedTextures.ContainsKey(inculde)
                        && m_textureWarpInfos.ContainsKey(inculde))
                    {
                        TextureWarpInfo info = m_textureWarpInfos[inculde];
                        byte[] bytes2 = ReadAllBytes(linkPath);
                        // Unity objects are created on the UI thread. On that thread the texture
                        // is built directly; on any other thread the work is queued through
                        // Game.Invoke and this thread sleeps in 1 ms steps until the task is done.
                        if (Thread.CurrentThread == Game.UIThread)
                        {
                            m_loadedTextures[inculde] = FTexture.LoadByBytes(inculde,
                                    info.Width, info.Height, info.Format, bytes2);
                            Debug.Log("loaded texture " + inculde);
                        }
                        else
                        {
                            var task = Game.Invoke((int time) =>
                            {
                                m_loadedTextures[inculde] = FTexture.LoadByBytes(inculde,
                                    info.Width, info.Height, info.Format, bytes2);
                                Debug.Log("loaded texture " + inculde);
                                return true;
                            });
                            while (!task.IsDone)
                            {
                                Thread.Sleep(1);
                            }
                        }
                    }
                    break;
                case ".txt":
                case ".xml":
                case ".csv":
                case ".zip":
                    if (!m_loadedTexts.ContainsKey(inculde))
                    {
                        byte[] bytes3 = ReadAllBytes(linkPath);
                        // .zip texts are decompressed with L11 before decoding, and every text is
                        // decoded as UTF-8.
                        if (extension == ".zip")
                        {
                            MemoryStream stream = new MemoryStream(bytes3);
                            using (System.IO.Stream ms = new MemoryStream())
                            {
                                new AdvGame.Utils.L11().Decompress(stream, stream.Length, ms);
                                ms.Seek(0, SeekOrigin.Begin);
                                bytes3 = new byte[ms.Length];
                                ms.Read(bytes3, 0, bytes3.Length);
                            }
                        }
                        {
                            using (var stream = new StreamReader(new MemoryStream(bytes3), Encoding.UTF8))
                            {
                                m_loadedTexts[inculde] = stream.ReadToEnd();
                            }
                        }
                    }
                    break;
                case ".mp3":
                case ".wav":
                    if (!m_loadedAudios.ContainsKey(inculde))
                    {
                        // Audio is loaded from a file URL with Unity's WWW as a 3D streamed clip,
                        // typed WAV or MPEG by extension, and named after the file without its
                        // extension. As with textures, the work is queued and awaited when off the
                        // UI thread.
                        if (Thread.CurrentThread == Game.UIThread)
                        {
                            AudioClip clip = new WWW("file://" + linkPath).GetAudioClip(true, true, extension == ".wav" ? AudioType.WAV : AudioType.MPEG);
                            clip.name = Path.GetFileNameWithoutExtension(inculde);
                            m_loadedAudios[inculde] = clip;
                        }
                        else
                        {
                            var task = Game.Invoke((int time) =>
                            {
                                AudioClip clip = new WWW("file://" + linkPath).GetAudioClip(true, true, extension == ".wav" ? AudioType.WAV : AudioType.MPEG);
                                clip.name = Path.GetFileNameWithoutExtension(inculde);
                                m_loadedAudios[inculde] = clip;
                                return true;
                            });
                            while (!task.IsDone)
                            {
                                Thread.Sleep(1);
                            }
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Fetches the server content list, which sets ServerContentList, then passes the returned
        /// includes to IntegrityContents with downloads allowed. callback fires once both copying
        /// and downloading have finished.
        /// </summary>
        public static void RequestContents(Action<float, string> update, Action callback)
        {

            RequestNeedUpdateContentList(
                (FContentLink[] r) =>
                {
                    Debug.Log("need download count " + r.Length);
                    IntegrityContents(r.Select(X => X.Inculde).ToArray(),
                        callback, update, true);
                });
        }

        /// <summary>
        /// Opens the file read-only and still allows other writers, then hashes it through the
        /// stream overload.
        /// </summary>
        private static string GetMD5(string fileName)
        {
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return GetMD5(stream);
            }
        }

        /// <summary>
        /// Hashes the whole stream from position 0 and then restores the original position, so the
        /// caller can keep reading from where it was. Each hash byte is appended as an unpadded
        /// decimal number, so bytes 0x0A and 0xFF give "10255". Link checksums are compared in this
        /// form.
        /// </summary>
        private static string GetMD5(Stream stream)
        {
            long position = stream.Position;
            stream.Position = 0;
            StringBuilder builder = new StringBuilder();
            byte[] buffer = md5.ComputeHash(stream);
            for (int i = 0; i < buffer.Length; i++)
            {
                builder.Append(buffer[i].ToString());
            }
            stream.Position = position;
            return builder.ToString();
        }

        /// <summary>
        /// State shared by the IntegrityContents lambdas. TaskDoneCount reaches 2 once both the
        /// copy branch and the download branch have finished. DoneCount counts finished files for
        /// the progress bar.
        /// </summary>
        private class IntegrityTag
        {
            public string[] Inculdes;
            public List<FContentLink> DownloadContents;
            public List<string> CopyContent;
            public int TaskDoneCount;
            public Action Callback;
            public int DoneCount;
        }

        /// <summary>
        /// Decides for each include whether the local copy is current, can be refreshed from the
        /// packed files, or must be downloaded. It then runs the copy and download chains side by
        /// side and calls callback once both are done. ServerContentList, StreamContentList and
        /// ContentList must all be set. With doDownload false, files that cannot be copied stay as
        /// they are; hardcoreCopy overwrites existing local files while copying.
        /// </summary>
        public static void IntegrityContents(string[] inculdes, Action callback, Action<float, string> update,
             bool doDownload = true, bool hardcoreCopy = false, string copyText = "")
        {
            List<FContentLink> downloadContents = new List<FContentLink>();
            List<string> copyContent = new List<string>();
            IntegrityTag tag = new IntegrityTag();
            tag.Inculdes = inculdes;
            tag.CopyContent = copyContent;
            tag.DownloadContents = downloadContents;
            tag.TaskDoneCount = 0;
            tag.Callback = callback;
            for (int i = 0; i < inculdes.Length; i++)
            {
                string inculde = inculdes[i];
                var path = LOCAL_RESOURCE_PATH + inculde;
                // Includes that the server no longer lists are logged and left alone.
                if (!ServerContentList.Links.ContainsKey(inculde))
                {
                    Logs.Error("非法资源,服务器上已经不存在该资源内容" + inculde);
                    continue;
                }
                // A local file that exists and is listed with the server's checksum is current and
                // needs nothing.
                if (ContentList.Links.ContainsKey(inculde)
                    && File.Exists(path))
                {
                    if (ContentList.Links[inculde].Checksum
                        != ServerContentList.Links[inculde].Checksum)
                    {
                        //拷贝资源文件试试
                        if (StreamContentList.Links.ContainsKey(inculde) && StreamContentList.Links[inculde].Checksum
                         == ServerContentList.Links[inculde].Checksum)
                        {
                            copyContent.Add(inculde);
                            Debug.Log("Integrity copy:" + inculde);
                        }
                        else
                        {
                            if (doDownload)
                            {
                                downloadContents.Add(ServerContentList.Links[inculde]);
                                Debug.Log("Integrity download:" + inculde);
                            }
                        }
                    }
                }
                else
                {
                    // A packed file is preferred over a download whenever its checksum matches the
                    // server's, since copying needs no network.
                    if (StreamContentList.Links.ContainsKey(inculde) && StreamContentList.Links[inculde].Checksum
                        == ServerContentList.Links[inculde].Checksum)
                    {
                        copyContent.Add(inculde);
                        Debug.Log("Integrity copy:" + inculde);
                    }
                    else
                    {
                        if (doDownload)
                        {
                            downloadContents.Add(ServerContentList.Links[inculde]);
                            Debug.Log("Integrity download:" + inculde);
                        }
                    }
                }
            }
            InvokeTask task = null;
            task = Game.Invoke((time) =>
            {//拷贝过程
                // token is read from the task's Tag, which was given tag when Invoke was called.
                IntegrityTag token = task.Tag as IntegrityTag;
                // The chains start on the first run only; IsInited keeps later runs from starting
                // them again.
                if (!task.IsInited)
                {
                    task.IsInited = true;
                    if (token.CopyContent.Count > 0)
                    {
                        FContent.CopyStreamFilesToSDCard(token.CopyContent.ToArray(), 0,
                          (r, m) =>
                          {
                              // Both chains add to the same DoneCount and divide by all includes,
                              // skipped ones too, so with 10 includes of which 4 have finished the
                              // bar shows 0.4.
                              tag.DoneCount++;
                              update(tag.DoneCount / (float)tag.Inculdes.Length, Lang.TransFormat("正在下载资源:{0}/{1}", tag.DoneCount, tag.Inculdes.Length));
                          }, () =>
                          {
                              // Each finished branch, or each branch with nothing to do, adds one
                              // to TaskDoneCount.
                              token.TaskDoneCount = token.TaskDoneCount + 1;
                          },
                          null, copyText, hardcoreCopy);
                    }
                    else
                    {
                        token.TaskDoneCount = token.TaskDoneCount + 1;

                    }
                    if (token.DownloadContents.Count > 0)
                    {//下载资源
                        FContent.DownloadContent(token.DownloadContents.ToArray(), 0, () =>
                        {
                            token.TaskDoneCount = token.TaskDoneCount + 1;

                        }, (r, m) =>
                        {
                            tag.DoneCount++;
                            update(tag.DoneCount / (float)tag.Inculdes.Length, Lang.TransFormat("正在下载资源:{0}/{1}", tag.DoneCount, tag.Inculdes.Length));
                        },
                        (errorMsg) =>
                        {
                            // When downloads give up after repeated failures, the error text is
                            // shown with full progress. DownloadContent still calls its completion
                            // callback, so the integrity check finishes.
                            update(1f, errorMsg);
                        }
                        );
                    }
                    else
                    {
                        token.TaskDoneCount = token.TaskDoneCount + 1;

                    }

                }

                // Done once both branches have reported; callback runs in the same pass that
                // returns true.
                bool isDone = token.TaskDoneCount >= 2;
                if (isDone)
                {
                    if (tag.Callback != null)
                    {
                        tag.Callback();
                    }
                }
                return isDone;

            }, tag);
        }
        private class DownloadTag
        {
            public FContentLink[] Links;
            public int DoneCount;
            public List<FDownloadTask> Tasks;
            public HashSet<int> ProcessToLocal;
        }

        /// <summary>
        /// Downloads links[index] from the server into the local folder, then calls itself for the
        /// next link; the last success calls callback. A failed download or a checksum mismatch
        /// retries the same index. After three failures onError is told, the counter is reset and
        /// callback runs, which ends the chain.
        /// </summary>
        private static void DownloadContent(
            FContentLink[] links, int index,
            Action callback, Action<float, string> update, Action<string> onError = null)
        {
            if (tryTimes >= 3)
            {
                if (onError != null)
                {
                    onError("资源更新错误。");
                }
                tryTimes = 0;
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            FContentLink link = links[index];
            string localPath = LOCAL_RESOURCE_PATH + link.Inculde;
            // Links whose path would leave the local folder are logged and skipped.
            if (!IsUnderLocalResourcePath(localPath))
            {
                Logs.Error("invalid content path: " + link.Inculde);
                if (++index < links.Length)
                {
                    DownloadContent(links, index, callback, update, onError);
                }
                else
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
                return;
            }
            string serverPath = SERVER_RESOURCE_PATH + link.Inculde;
            Debug.Log(serverPath);
            // Building a Uri and taking AbsoluteUri escapes the path before it is requested,
            // turning a space into %20.
            serverPath = new Uri(serverPath, UriKind.Absolute).AbsoluteUri;
            FDownloadTask task = null;

            Game.Invoke((int time) =>
            {
                if (task == null)
                {
                    task = new FDownloadTask(serverPath, RESOURCE_DOWNLOAD_TIMEOUT);
                }
                if (task.IsDone)
                {
                    if (!string.IsNullOrEmpty(task.ErrorMessage))
                    {
                        //下载出错重下
                        Logs.Error("downlaod file " + serverPath + " failed. " + task.ErrorMessage);
                        tryTimes++;
                        // The failed task is disposed before the retry creates a new one.
                        task.Dispose();
                        DownloadContent(links, index, callback, update, onError);
                    }
                    else
                    {
                        string path = LOCAL_RESOURCE_PATH + link.Inculde;
                        string dir = Path.GetDirectoryName(path);
                        if (!Directory.Exists(dir))
                        {
                            Directory.CreateDirectory(dir);
                        }
                        var bs = task.Bytes;

                        string extension = Path.GetExtension(link.Inculde);
                        switch (extension)
                        {
                            case ".pvr":
                            case ".apvr":
                                using (MemoryStream stream = new MemoryStream(bs))
                                {
                                    // Only compressed textures are verified: the MD5 of the
                                    // downloaded bytes before decompression must equal the link
                                    // checksum, or the same index is retried. Other file types are
                                    // written without a check.
                                    var md5value = GetMD5(stream);
                                    if (link.Checksum != md5value)
                                    {
                                        Logs.Error("文件 {0} md5 验证失败", link.Inculde);

                                        tryTimes++;
                                        task.Dispose();
                                        DownloadContent(links, index, callback, update, onError);
                                        return task.IsDone;
                                    }
                                    using (System.IO.Stream ms = new MemoryStream())
                                    {
                                        new AdvGame.Utils.L11().Decompress(stream, stream.Length, ms);
                                        ms.Seek(0, SeekOrigin.Begin);
                                        bs = new byte[ms.Length];
                                        ms.Read(bs, 0, bs.Length);
                                    }
                                }
                                break;
                        }
                        WriteAllBytes(path, bs);

                        // The server link becomes the local record, and the list is saved after
                        // each file, so a restart fetches only what is still missing.
                        ContentList.Links[link.Inculde] = link;
                        ContentList.Save(LOCAL_CONTENTLIST_PATH);
                        task.Dispose();
                        if (update != null)
                        {
                            update((index + 1) / (float)links.Length,
                                Lang.TransFormat("正在下载资源:{0}/{1}", index + 1, links.Length));
                        }
                        if (++index < links.Length)
                        {
                            DownloadContent(links, index, callback, update, onError);
                        }
                        else
                        {
                            if (callback != null)
                            {
                                callback();
                            }
                        }
                        // A success clears the failure count for the next link.
                        tryTimes = 0;
                    }
                }
                return task.IsDone;

            });
        }
        /// <summary>
        /// Downloads the server content list. A failure retries until tryTimes reaches 3, and then
        /// callback gets an empty array. On success, files the new list drops are deleted from the
        /// local folder and from ContentList, ServerContentList is replaced, and callback gets
        /// either all server links or only those GetNeedDownloadLinks finds against ContentList.
        /// </summary>
        private static void RequestNeedUpdateContentList(Action<FContentLink[]> callback)
        {
            FDownloadTask downloadTask = new FDownloadTask(
                      SERVER_CONTENTLIST_PATH,
                CONTENTLIST_DOWNLOAD_TIMEROUT);
            {
                Game.Invoke((int m) =>
                {
                    if (downloadTask.IsDone)
                    {
                        if (!string.IsNullOrEmpty(downloadTask.ErrorMessage))
                        {
                            if (tryTimes >= 3)
                            {
                                Debug.Log(downloadTask.ErrorMessage);
                                callback(new FContentLink[] { });
                            }
                            else
                            {
                                tryTimes++;
                                RequestNeedUpdateContentList(callback);
                            }
                        }
                        else
                        {
                            string txts = string.Empty;
                            // The list is decoded as UTF-8 from the raw downloaded bytes.
                            using (StreamReader reader = new StreamReader(new MemoryStream(downloadTask.Bytes),
                                Encoding.UTF8))
                            {
                                txts = reader.ReadToEnd();
                                Debug.Log(txts);
                            }
                            FContentList list = FContentList.Create(txts);
                            //检查下载了的资源并判断是否已经需要删除的资源
                            foreach (var item in list.GetNeedRemoveLinks(ContentList))
                            {
                                string path = LOCAL_RESOURCE_PATH + item.Inculde;
                                // Only files under the local folder are deleted, but the entry is
                                // removed from ContentList either way.
                                if (IsUnderLocalResourcePath(path) && File.Exists(path))
                                {
                                    File.Delete(path);
                                }
                                ContentList.Links.Remove(item.Inculde);

                            }
                            ServerContentList = list;
                            if (isCheckFile)
                            {
                                callback(ServerContentList.Links.Values.ToArray());
                            }
                            else
                            {
                                FContentLink[] links = list.GetNeedDownloadLinks(ContentList);
                                callback(links);
                            }
                        }
                    }
                    return downloadTask.IsDone;

                });
            }
        }

        /// <summary>
        /// Matches server links by substring, so "ui/main" also matches "ui/mainmenu/a.pvr", and
        /// .bin configs are left out. Returns an empty array until the server list is known.
        /// </summary>
        public static string[] GetRealResourceLinks(string inculde)
        {
            if (ServerContentList == null)
            {
                return new string[] { };
            }
            List<string> links = new List<string>();
            foreach (var item in ServerContentList.Links)
            {
                if (item.Value.Inculde.Contains(inculde)
                    && Path.GetExtension(item.Value.Inculde) != ".bin")
                {
                    links.Add(item.Value.Inculde);
                }
            }
            return links.ToArray();
        }

        /// <summary>
        /// A config file starts with the three characters f, l, v; anything else throws
        /// NotSupportedException. The next Int32 gives the kind: 1 means a font config and any
        /// other value an image config.
        /// </summary>
        private static void InitBinByBytes(string inculde, byte[] bytes, string basedir)
        {
            using (var reader = new BinaryReader(new MemoryStream(bytes)))
            {
                char c1 = reader.ReadChar();
                char c2 = reader.ReadChar();
                char c3 = reader.ReadChar();
                if (c1 != 'f' || c2 != 'l' || c3 != 'v')
                {
                    throw new NotSupportedException();
                }
                int type = reader.ReadInt32();
                InitImagesConfigByBytes(reader, basedir, type == 1);
            }
        }

        /// <summary>
        /// Reads one texture record and its sheets. The layout is a length-prefixed texture name,
        /// then width, height and TextureFormat as Int32s, then a sheet count. Each sheet holds a
        /// length-prefixed name, position x and y, packed width and height, original width and
        /// height, four Int32 bounds and, for fonts, six doubles of glyph metrics. A read error is
        /// logged with S_inculde, and sheets read before it stay registered.
        /// </summary>
        private static void InitImagesConfigByBytes(BinaryReader br,
            string basedir, bool isFontImage)
        {
            try
            {
                int length = br.ReadInt32();
                var textureInculdeRow = br.ReadChars(length);
                var textureInculde = new string(textureInculdeRow);
                int textureWidth = br.ReadInt32();
                int textureHeight = br.ReadInt32();
                int rawtype = br.ReadInt32();
                TextureFormat textureFormat = (TextureFormat)rawtype;
                string path = basedir + textureInculde;
                // Registers size and format under the texture path, so LoadContent can later build
                // the texture from its raw bytes.
                m_textureWarpInfos[path] = new TextureWarpInfo()
                {
                    Width = textureWidth,
                    Height = textureHeight,
                    Format = textureFormat
                };
                // Outside iOS the same info is also stored under the .apvr name, so
                // "ui/main/main.pvr" is also registered as "ui/main/main.apvr".
                if (Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    //加载可写入的资源路径
                    string apvrpath = basedir + Path.GetFileNameWithoutExtension(textureInculde) + ".apvr";
                    m_textureWarpInfos[apvrpath] = m_textureWarpInfos[path];
                }
                int sheetCount;
                bool isSheetTexutre = false;
                sheetCount = br.ReadInt32();
                for (int i = 0; i < sheetCount; i++)
                {
                    int length2 = br.ReadInt32();
                    var rowti = br.ReadChars(length2);
                    string inculde = new string(rowti);
                    var xp = br.ReadInt32();
                    var yp = br.ReadInt32();
                    int x = br.ReadInt32();
                    int y = br.ReadInt32();
                    int orignalWidth = br.ReadInt32();
                    int orignalHeight = br.ReadInt32();
                    FImageSheet sheet = new FImageSheet();
                    sheet.X = xp;
                    sheet.Y = yp;
                    sheet.Width = x;
                    sheet.Height = y;
                    sheet.TextureInculde = path;
                    // Ratio of original to packed size: an image trimmed from 100 to 50 pixels
                    // wide draws at scale 2.
                    sheet.DrawScale = new Vector2(orignalWidth / (float)x, orignalHeight / (float)y);
                    var x1 = br.ReadInt32();
                    var y1 = br.ReadInt32();
                    var x2 = br.ReadInt32();
                    var y2 = br.ReadInt32();
                    sheet.Bounds = new Rect(x1, y1, x2, y2);
                    // The first config naming an image creates its entry; later configs only add
                    // sheets to it.
                    if (!m_loadedImages.ContainsKey(inculde))
                    {
                        if (isFontImage)
                        {
                            // Glyph file names are hexadecimal code points, so "4e00.png"
                            // registers the char 0x4E00.
                            char c = (char)Convert.ToInt32(Path.GetFileNameWithoutExtension(inculde), 16);
                            m_loadedFontsImages[c] = new FGlyphImage()

                            {
                                Inculde = string.Format("font:{0}", c.ToString()),
                                Width = orignalWidth,
                                Height = orignalHeight,
                                InternalWidth = x,
                                InternalHeight = y,
                                IsSheetTexture = isSheetTexutre
                            };
                        }
                        else
                        {
                            m_loadedImages[inculde] = new FImage()
                            {
                                Inculde = inculde,
                                Width = orignalWidth,
                                Height = orignalHeight,
                                InternalWidth = x,
                                InternalHeight = y,
                                IsSheetTexture = isSheetTexutre
                            };
                        }

                    }
                    if (isFontImage)
                    {
                        double hoz_advance = br.ReadDouble();
                        double hoz_bearingx = br.ReadDouble();
                        double hoz_bearingy = br.ReadDouble();
                        double ver_advance = br.ReadDouble();
                        double ver_bearingx = br.ReadDouble();
                        double ver_bearingy = br.ReadDouble();
                        char c = (char)Convert.ToInt32(Path.GetFileNameWithoutExtension(inculde), 16);
                        FGlyphImage img = m_loadedFontsImages[c];
                        img.HorizontalAdvance = (float)hoz_advance;
                        img.HorizontalBearingX = (float)hoz_bearingx;
                        img.HorizontalBearingY = (float)hoz_bearingy;
                        img.VerticalAdvance = (float)ver_advance;
                        img.VerticalBearingX = (float)ver_bearingx;
                        img.VerticalBearingY = (float)ver_bearingy;
                        img.Sheets.Add(sheet);
                        // Moves the glyph by its bearing against a base of 24: a bearing of 20
                        // adds 4 to Y, and a bearing of 30 subtracts 6.
                        sheet.Y -= (float)hoz_bearingy - 24f;
                    }
                    else
                    {
                        m_loadedImages[inculde].Sheets.Add(sheet);
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Error("image config: " + S_inculde + "-" + ex);
            }
        }

        /// <summary>
        /// True when the full form of path starts with the full local root. The trailing separator
        /// keeps a sibling such as "Local2/x" from matching the root "Local/". An empty root stands
        /// for the current directory.
        /// </summary>
        private static bool IsUnderLocalResourcePath(string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(LOCAL_RESOURCE_PATH) ? "." : LOCAL_RESOURCE_PATH);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// FileMode.Create replaces any existing file of the same name.
        /// </summary>
        private static void WriteAllBytes(string path, byte[] data)
        {
            using (var bw = new BinaryWriter(File.Open(path, FileMode.Create)))
            {
                bw.Write(data);
            }
        }

        /// <summary>
        /// Reads the whole file at once, with its length cast to int.
        /// </summary>
        private static byte[] ReadAllBytes(string path)
        {
            using (var bw = new BinaryReader(File.Open(path, FileMode.Open)))
            {
                return bw.ReadBytes((int)bw.BaseStream.Length);
            }
        }

        private static string ReadText(string path)
        {
            using (var bw = new StreamReader(File.Open(path, FileMode.Open)))
            {
                return bw.ReadToEnd();
            }
        }

        private static void WriteText(string path, string value)
        {
            using (var bw = new StreamWriter(File.Open(path, FileMode.Create)))
            {
                bw.Write(value);
            }
        }
    }
}
