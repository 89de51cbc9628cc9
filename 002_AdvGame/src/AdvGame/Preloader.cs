/*
 * Lists the files cached before login: font, UI, icon and model atlases plus platform-specific
 * sounds, with .apvr textures dropped everywhere except Android. Do walks these lists and loads
 * each entry through FContent.LoadContent before invoking its callback, while EnterGameDo only
 * invokes its callback. Any platform other than Android, iPhone or WP8 makes the static
 * constructor throw, and then no member of Preloader can be used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;

using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;

namespace AdvGame
{
    internal static class Preloader
    {
        static List<string> PreCopyItems;
        static List<string> PreLoadItems;

        static List<string> EnterGameCopyItems;
        static List<string> EnterGameLoadItems;



        /// <summary>
        /// Runs once, on first use of Preloader. An exception thrown here surfaces as
        /// TypeInitializationException on that access and on every later one.
        /// </summary>
        static Preloader()
        {
            // Each atlas is listed as a config_0.bin with its texture_0.apvr and texture_0.pvr.
            // The 顶部和底部 trio appears twice and stays duplicated after filtering.
            PreCopyItems = new List<string>()
            {
                "resources/images/font/config_0.bin",
                "resources/images/font/texture_0.apvr",
                "resources/images/font/texture_0.pvr",

                "resources/images/ui/login/config_0.bin",
                "resources/images/ui/login/texture_0.apvr",
                "resources/images/ui/login/texture_0.pvr",

                "resources/images/icon/config_0.bin",
                "resources/images/icon/texture_0.apvr",
                "resources/images/icon/texture_0.pvr",

                "resources/images/ui/floatmessage/config_0.bin",
                "resources/images/ui/floatmessage/texture_0.apvr",
                "resources/images/ui/floatmessage/texture_0.pvr",

                "resources/images/ui/点击动画/config_0.bin",
                "resources/images/ui/点击动画/texture_0.apvr",
                "resources/images/ui/点击动画/texture_0.pvr",

                "resources/images/ui/顶部和底部/config_0.bin",
                "resources/images/ui/顶部和底部/texture_0.apvr",
                "resources/images/ui/顶部和底部/texture_0.pvr",

                "resources/images/ui/成员动画/config_0.bin",
                "resources/images/ui/成员动画/texture_0.apvr",
                "resources/images/ui/成员动画/texture_0.pvr",

                //全屏动画

                "resources/images/ui/全屏动画1/config_0.bin",
                "resources/images/ui/全屏动画1/texture_0.apvr",
                "resources/images/ui/全屏动画1/texture_0.pvr",


                "resources/images/ui/顶部和底部/config_0.bin",
                "resources/images/ui/顶部和底部/texture_0.apvr",
                "resources/images/ui/顶部和底部/texture_0.pvr",

                "resources/images/model/config_0.bin",
                "resources/images/model/texture_0.apvr",
                "resources/images/model/texture_0.pvr",

                "resources/images/ui/冒险合并/config_0.bin",
                "resources/images/ui/冒险合并/texture_0.apvr",
                "resources/images/ui/冒险合并/texture_0.pvr",
                "resources/images/ui/冒险1280point/config_0.bin",
                "resources/images/ui/冒险1280point/texture_0.apvr",
                "resources/images/ui/冒险1280point/texture_0.pvr"
            };

            // Same entries in the same order as PreCopyItems. Both lists get the same sounds and
            // the same filtering, which keeps their counts equal for Do's shared index.
            PreLoadItems = new List<string>()
            {
                "resources/images/font/config_0.bin",
                "resources/images/font/texture_0.apvr",
                "resources/images/font/texture_0.pvr",

                "resources/images/ui/login/config_0.bin",
                "resources/images/ui/login/texture_0.apvr",
                "resources/images/ui/login/texture_0.pvr",

                "resources/images/icon/config_0.bin",
                "resources/images/icon/texture_0.apvr",
                "resources/images/icon/texture_0.pvr",

                "resources/images/ui/floatmessage/config_0.bin",
                "resources/images/ui/floatmessage/texture_0.apvr",
                "resources/images/ui/floatmessage/texture_0.pvr",

                "resources/images/ui/点击动画/config_0.bin",
                "resources/images/ui/点击动画/texture_0.apvr",
                "resources/images/ui/点击动画/texture_0.pvr",

                "resources/images/ui/顶部和底部/config_0.bin",
                "resources/images/ui/顶部和底部/texture_0.apvr",
                "resources/images/ui/顶部和底部/texture_0.pvr",

                "resources/images/ui/成员动画/config_0.bin",
                "resources/images/ui/成员动画/texture_0.apvr",
                "resources/images/ui/成员动画/texture_0.pvr",

                //全屏动画

                "resources/images/ui/全屏动画1/config_0.bin",
                "resources/images/ui/全屏动画1/texture_0.apvr",
                "resources/images/ui/全屏动画1/texture_0.pvr",


                "resources/images/ui/顶部和底部/config_0.bin",
                "resources/images/ui/顶部和底部/texture_0.apvr",
                "resources/images/ui/顶部和底部/texture_0.pvr",

                "resources/images/model/config_0.bin",
                "resources/images/model/texture_0.apvr",
                "resources/images/model/texture_0.pvr",

                "resources/images/ui/冒险合并/config_0.bin",
                "resources/images/ui/冒险合并/texture_0.apvr",
                "resources/images/ui/冒险合并/texture_0.pvr",
                "resources/images/ui/冒险1280point/config_0.bin",
                "resources/images/ui/冒险1280point/texture_0.apvr",
                "resources/images/ui/冒险1280point/texture_0.pvr"
            };

            EnterGameCopyItems = new List<string>();

            EnterGameLoadItems = new List<string>()
            {
                "resources/images/ui/全屏动画1/config_0.bin",
                "resources/images/ui/全屏动画1/texture_0.apvr",
                "resources/images/ui/全屏动画1/texture_0.pvr",
            };

            // Sounds go into both pre-login lists, as .mp3 files on Android and iPhone and as .wav
            // files on WP8.
            if (Game.RuntimePlatform == RuntimePlatform.Android || Game.RuntimePlatform == RuntimePlatform.IPhonePlayer)
            {
                string[] sounds = new string[]
                {
                "resources/audios/1002.mp3",
                "resources/audios/1005.mp3",
                "resources/audios/1006.mp3",
                "resources/audios/1010.mp3",
                "resources/audios/1011.mp3",
                "resources/audios/1016.mp3",
                "resources/audios/1025.mp3",
                "resources/audios/1032.mp3",
                "resources/audios/1046.mp3",
                "resources/audios/1048.mp3",
                "resources/audios/1054.mp3",
                "resources/audios/1064.mp3",
                "resources/audios/1078.mp3",
                "resources/audios/1084.mp3",
                "resources/audios/Battle01.mp3",
                "resources/audios/Battle02.mp3",
                "resources/audios/Battle03.mp3",
                "resources/audios/Battle04.mp3",
                "resources/audios/BGM.mp3",
                "resources/audios/Gameover.mp3",
                "resources/audios/Victory.mp3",
                "resources/audios/Click.mp3",
                "resources/audios/LevelUp.mp3",
                "resources/audios/Login.mp3",
                "resources/audios/Pickup.mp3",
                "resources/audios/RockHit.mp3",
                "resources/audios/WaveSoldier.mp3",
                "resources/audios/Building.mp3",
                "resources/audios/Laugh.mp3",
                };

                PreCopyItems.AddRange(sounds);
                PreLoadItems.AddRange(sounds);
            }
            else if (Game.RuntimePlatform == RuntimePlatform.WP8Player)
            {

                string[] sounds = new string[]
                {
                "resources/audios/1002.wav",
                "resources/audios/1005.wav",
                "resources/audios/1006.wav",
                "resources/audios/1010.wav",
                "resources/audios/1011.wav",
                "resources/audios/1016.wav",
                "resources/audios/1025.wav",
                "resources/audios/1032.wav",
                "resources/audios/1046.wav",
                "resources/audios/1048.wav",
                "resources/audios/1054.wav",
                "resources/audios/1064.wav",
                "resources/audios/1078.wav",
                "resources/audios/1084.wav",
                "resources/audios/Battle01.wav",
                "resources/audios/Battle02.wav",
                "resources/audios/Battle03.wav",
                "resources/audios/Battle04.wav",
                "resources/audios/BGM.wav",
                "resources/audios/Gameover.wav",
                "resources/audios/Victory.wav",
                "resources/audios/Click.wav",
                "resources/audios/LevelUp.wav",
                "resources/audios/Login.wav",
                "resources/audios/Pickup.wav",
                "resources/audios/RockHit.wav",
                "resources/audios/WaveSoldier.wav",
                "resources/audios/Building.wav",
                "resources/audios/Laugh.wav",
                };

                PreCopyItems.AddRange(sounds);
                PreLoadItems.AddRange(sounds);
            }
            else
            {
                // On any other platform this leaves Preloader uninitialised for the whole process.
                throw new NotSupportedException();
            }


            // Outside Android only config_0.bin and texture_0.pvr stay for each atlas. The
            // extension test is exact and case-sensitive, so an entry ending in .APVR would be
            // kept.
            if (Game.RuntimePlatform != RuntimePlatform.Android)
            {
                for (int i = 0; i < PreCopyItems.Count; i++)
                {
                    if (Path.GetExtension(PreCopyItems[i]) == ".apvr")
                    {
                        // Stepping i back after RemoveAt re-examines the entry that shifted into
                        // slot i, so adjacent .apvr entries are not skipped.
                        PreCopyItems.RemoveAt(i);
                        i--;
                    }
                }

                for (int i = 0; i < PreLoadItems.Count; i++)
                {
                    if (Path.GetExtension(PreLoadItems[i]) == ".apvr")
                    {
                        PreLoadItems.RemoveAt(i);
                        i--;
                    }
                }

                // The same removal pass is applied to the enter-game lists.
                for (int i = 0; i < EnterGameCopyItems.Count; i++)
                {
                    if (Path.GetExtension(EnterGameCopyItems[i]) == ".apvr")
                    {
                        EnterGameCopyItems.RemoveAt(i);
                        i--;
                    }
                }

                for (int i = 0; i < EnterGameLoadItems.Count; i++)
                {
                    if (Path.GetExtension(EnterGameLoadItems[i]) == ".apvr")
                    {
                        EnterGameLoadItems.RemoveAt(i);
                        i--;
                    }
                }
            }
        }


        /// <summary>
        /// 登录前缓存
        /// </summary>
        public static void Do(Action callback, Action<float, string> update)
        {
            // Loads run synchronously, one index at a time, before the callback returns control to
            // the caller.
            for (int i = 0; i < PreLoadItems.Count; i++)
            {
                // Each index gets its own try, so a failed load is swallowed and the loop
                // continues with the next entry.
                try
                {
                    // The entry is taken from PreCopyItems at the same index and loaded only if
                    // PreLoadItems contains it. Because both lists are built alike, every entry
                    // qualifies, and the duplicated trio is loaded once per occurrence.
                    string inculde = PreCopyItems[i];

                    if (PreLoadItems.Contains(inculde))
                    {
                        FContent.LoadContent(inculde);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Runs after every index has been tried, whether or not the loads succeeded; a null
            // callback is skipped.
            if (callback != null)
                callback();
        }

        /// <summary>
        /// 进入游戏前的缓存
        /// </summary>
        public static void EnterGameDo(Action callback)
        {
            // No loading happens here; a non-null callback is invoked immediately.
            if (callback != null)
                callback();
        }
    }
}
