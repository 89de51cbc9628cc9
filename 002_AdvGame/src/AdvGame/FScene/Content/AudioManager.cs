/*
 * Plays audio clips through numbered channels. Play and PlayEffectContinuous load a clip once,
 * wrap it in an AudioSource on a new GameObject and cache it as an FAudio. They then take it out
 * of any channel it was in and Enter it into the requested channel. A channel keeps its audios in
 * a list and scales each audio's own volume factor by the channel volume, and either side can
 * trigger the product to be recomputed. Channel 0 cross-fades between background tracks, while the
 * other channels take the effect volume set through EffectSwitch.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AdvGame.FScene.TweenLite;

namespace AdvGame.FScene.Content {
    public static class AudioManager {
        //频道
        private static Dictionary<int, FAudioCannecl> s_cannecls = new Dictionary<int, FAudioCannecl>();
        //音乐集合
        private static Dictionary<string, FAudio> s_audios = new Dictionary<string, FAudio>();

        /// <summary>
        /// Last value passed to EffectSwitch, reapplied whenever PlayEffectContinuous creates a
        /// channel; it starts at 0.
        /// </summary>
        private static float curEffectVolume = 0;

        static AudioManager() {
            s_cannecls[0] = new FAudioBackgroundCannecl();
            // EffectSwitch skips key 0, so this background volume is not overwritten by it.
            s_cannecls[0].Volume = 0.5f;
            s_cannecls[1] = new FAudioCannecl();

            // These calls only load clips and create channels 2, 3, 10 and 11. Each new channel
            // reruns EffectSwitch with the initial 0, so channels 1, 2, 3, 10 and 11 end at volume
            // 0 until EffectSwitch is called with another value.
            PlayEffectContinuous("resources/audios/ClickHeroGetCoin", 2, false);
            PlayEffectContinuous("resources/audios/ClickHeroGetItem", 3, false);
            PlayEffectContinuous("resources/audios/jump1", 10, false);
            PlayEffectContinuous("resources/audios/jump2", 11, false);
        }


        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="point">点</param>
        /// <param name="canneclId">音频频道ID</param>
        public static FAudio Play(string audioUri, Vector3 point, bool loop, int canneclId, Action endCallback = null) {
            if (string.IsNullOrEmpty(audioUri)) return null;
            return Play(audioUri, point, 1.0f, 1.0f, loop, canneclId, endCallback);
        }

        public static FAudio Play(string audioUri, Vector3 point, float volume, bool loop, int canneclId, Action endCallback = null) {
            if (string.IsNullOrEmpty(audioUri)) return null;
            return Play(audioUri, point, volume, 1.0f, loop, canneclId, endCallback);
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="point">点</param>
        /// <param name="volume">音量</param>
        /// <param name="pitch">音调</param>
        /// <param name="loop">循环</param>
        /// <param name="canneclId">音频频道ID</param>
        public static FAudio Play(string audioUri, Vector3 point, float volume, float pitch, bool loop, int canneclId, Action endCallback = null) {
            if (string.IsNullOrEmpty(audioUri)) return null;

            string extendName = ".mp3";
            if (Game.RuntimePlatform == RuntimePlatform.WP8Player)//WP8系统使用wav格式的音频
            {
                extendName = ".wav";
            }

            // The source is built only on the first call for a URI. Later calls reuse the cached
            // FAudio, so their point, volume, pitch and loop arguments have no effect.
            if (!s_audios.ContainsKey(audioUri)) {
                AudioClip clip = FContent.TryLoadAudio(audioUri + extendName);
                // A failed load returns null and caches nothing, so the next call tries the load
                // again.
                if (clip == null) return null;

                var sourceObj = new GameObject("Audio:" + audioUri);
                sourceObj.transform.position = point;
                var source = sourceObj.AddComponent<AudioSource>();
                source.clip = clip;
                // Enter later sets Source.volume to FAudio.volume (1 for a new FAudio) times the
                // channel volume, so this value does not outlast Enter.
                source.volume = volume;
                source.pitch = pitch;
                source.loop = loop;

                s_audios[audioUri] = new FAudio(source);
            }

            // Unknown ids get a default channel at volume 1; unlike PlayEffectContinuous, this
            // path does not apply the stored effect volume.
            if (!s_cannecls.ContainsKey(canneclId)) s_cannecls[canneclId] = new FAudioCannecl();

            FAudio playedAudio = s_audios[audioUri];

            // Leave stops and unlists the audio, so replaying it restarts it from its channel's
            // Enter and it is never in two channel lists at once.
            if (playedAudio.Cannecl != null) {
                playedAudio.Cannecl.Leave(playedAudio);
            }


            s_cannecls[canneclId].Enter(playedAudio);


            if (endCallback != null) {
                InvokeTask task = null;
                // On the first tick the lambda stores endCallback in the task's Tag. Once timer
                // exceeds the clip length times 1000 (a 2.5 s clip gives 2500), it calls the
                // callback and returns true; before that it returns false.
                task = Game.Invoke((timer) => {
                    if (!task.IsInited) {
                        task.Tag = endCallback;
                        task.IsInited = true;
                    }

                    if (timer > playedAudio.Source.audio.clip.length * 1000) {

                        var _endCallback = task.Tag as Action;
                        if (_endCallback != null)
                            _endCallback();

                        return true;
                    }
                    else {
                        return false;
                    }
                }, null);
            }

            return playedAudio;
        }

        //播放背景声
        public static void PlayBackground(string audioUri, bool loop = true, Action endCallback = null) {
            // Channel 0 routes this through the background cross-fade Enter; the 0.5 volume only
            // reaches a newly created source.
            AudioManager.Play(audioUri, Vector3.zero, 0.5f, loop, 0, endCallback);
        }

        public static void StopBackground() {
            // Clear stops and unlists the audios but leaves their Cannecl set and the background
            // channel's m_playing unchanged, so the next background Enter still takes the fade-out
            // path.
            GetBackgroundCannecl().Clear();
        }

        //播放音效
        public static void PlayEffect(string audioUri, Action endCallback = null) {
            // All such effects share channel 1, whose volume EffectSwitch controls.
            AudioManager.Play(audioUri, Vector3.zero, false, 1, endCallback);
        }

        //播放音效
        public static FAudio PlayEffectContinuous(string audioUri, int canneclId, bool isRealPlay = true) {
            if (string.IsNullOrEmpty(audioUri)) return null;

            string extendName = ".mp3";
            if (Game.RuntimePlatform == RuntimePlatform.WP8Player)//WP8系统使用wav格式的音频
            {
                extendName = ".wav";
            }

            // Same load-and-cache steps as Play, but keyed by URI plus channel id, so jump1 on
            // channel 10 is cached under "resources/audios/jump110". The source always uses volume
            // 1, pitch 1 and no loop.
            if (!s_audios.ContainsKey(audioUri + canneclId)) {
                AudioClip clip = FContent.TryLoadAudio(audioUri + extendName);
                if (clip == null) return null;

                var sourceObj = new GameObject("Audio:" + audioUri + canneclId);
                sourceObj.transform.position = Vector3.zero;
                var source = sourceObj.AddComponent<AudioSource>();
                source.clip = clip;
                source.volume = 1;
                source.pitch = 1;
                source.loop = false;

                s_audios[audioUri + canneclId] = new FAudio(source);
            }

            // A new channel receives the stored effect volume by rerunning EffectSwitch over every
            // non-background channel.
            if (!s_cannecls.ContainsKey(canneclId)) {
                s_cannecls[canneclId] = new FAudioCannecl();
                EffectSwitch(curEffectVolume);
            }
            FAudio playedAudio = s_audios[audioUri + canneclId];

            if (playedAudio.Cannecl != null) {
                playedAudio.Cannecl.Leave(playedAudio);
            }

            // With isRealPlay false the clip is only loaded, and stopped if it was in a channel;
            // the static constructor preloads effects this way.
            if (isRealPlay) {
                s_cannecls[canneclId].Enter(playedAudio);
            }

            return playedAudio;
        }

        public static FAudioCannecl GetBackgroundCannecl() {
            // Key 0 is created in the static constructor and no shown code removes keys, so this
            // lookup finds it.
            return s_cannecls[0];
        }

        public static FAudioCannecl GetEffectCannecl() {
            return s_cannecls[1];
        }

        /// <summary>
        /// Channel 0 is skipped. A channel's Volume setter rescales its listed audios only when the
        /// value actually changes.
        /// </summary>
        public static void EffectSwitch(float volume) {
            curEffectVolume = volume;
            foreach (var var in s_cannecls) {
                if (var.Key == 0) continue;
                var.Value.Volume = volume;
            }
        }

        /// <summary>
        /// Unlike PlayEffectContinuous, a channel created here keeps the default volume 1 rather
        /// than the effect volume.
        /// </summary>
        public static FAudioCannecl GetCannecl(int id) {
            if (!s_cannecls.ContainsKey(id)) {
                s_cannecls[id] = new FAudioCannecl();
            }
            return s_cannecls[id];
        }
    }

    /// <summary>
    /// Wraps one AudioSource; a channel's Enter sets Cannecl and its Leave clears it.
    /// </summary>
    public class FAudio {
        /// <summary>
        /// Per-audio volume factor; the source volume is this value times the channel volume.
        /// </summary>
        private float svme;
        public AudioSource Source { get; private set; }
        public FAudioCannecl Cannecl { get; internal set; }

        /// <summary>
        /// Setting the factor recomputes Source.volume, and assigning the property to itself
        /// refreshes it after the channel volume changes. For example, 0.8 in a 0.5 channel gives
        /// 0.4; with no channel the factor is used alone.
        /// </summary>
        public float volume {
            get { return svme; }
            set {
                svme = value;
                float volume2 = Cannecl == null ? 1.0f : Cannecl.Volume;
                Source.volume = svme * volume2;
            }
        }

        public FAudio(AudioSource source) {
            svme = 1.0f;
            Source = source;
        }

        public void Play() {
            Source.Play();
        }

        public void Stop() {
            Source.Stop();
        }

    }

    /// <summary>
    /// Background channel that cross-fades. The track already playing fades its factor from 1 to 0
    /// over a 1200 tween and leaves, then the new audio enters at 0 and fades to 1 over 2000.
    /// </summary>
    class FAudioBackgroundCannecl : FAudioCannecl {
        private FAudio m_playing;

        public override void Enter(FAudio audio) {
            if (m_playing != null) {
                // The new audio joins the channel only in the completion callback, after the
                // fade-out ends, and the callbacks read m_playing at the time they run.
                TweenLite.TweenLite.To(1, 0, 1200, Linear.EaseIn, (rate) => {
                    m_playing.volume = rate;
                }, () => {
                    if (m_playing.Cannecl != null) {
                        m_playing.Cannecl.Leave(m_playing);
                    }

                    base.Enter(audio);
                    m_playing = audio;
                    m_playing.volume = 0.0f;
                    m_playing.Play();

                    TweenLite.TweenLite.To(0, 1, 2000, Linear.EaseIn, (rate) => {
                        m_playing.volume = rate;
                    }, () => {
                        m_playing.volume = 1;
                    });
                });
            } else if (audio != null) {
                // First track: it is detached from any channel and entered at its current factor
                // with no fade. A null audio with nothing playing does nothing.
                if (audio.Cannecl != null) {
                    audio.Cannecl.Leave(audio);
                }

                base.Enter(audio);
                m_playing = audio;
            }
        }
    }

    ///音频播放声道
    public class FAudioCannecl {
        private float m_volume;
        private List<FAudio> m_audios;

        public float Volume {
            get { return m_volume; }
            set {
                // Unchanged values skip the loop; otherwise each audio reassigns its own factor so
                // its Source.volume uses the new channel volume.
                if (m_volume != value) {
                    m_volume = value;
                    foreach (var audio in m_audios) {
                        audio.volume = audio.volume;
                    }
                }
            }
        }

        public FAudioCannecl() {
            m_volume = 1.0f;
            m_audios = new List<FAudio>();
        }

        /// <summary>
        /// 播放音乐
        /// </summary>
        /// <param name="audio"></param>
        public virtual void Enter(FAudio audio) {
            // Cannecl must be set before the volume refresh so the product uses this channel's
            // volume.
            audio.Cannecl = this;
            // Add does not check for duplicates; AudioManager calls Leave on the audio's previous
            // channel before Enter.
            m_audios.Add(audio);
            audio.volume = audio.volume;
            audio.Play();
        }

        /// <summary>
        /// 通道离开 停止播放
        /// </summary>
        /// <param name="audio"></param>
        public virtual void Leave(FAudio audio) {
            audio.Cannecl = null;
            audio.Stop();
            // Remove does nothing if the audio is absent, for example after Clear.
            m_audios.Remove(audio);
        }

        /// <summary>
        /// 停止播放音乐
        /// </summary>
        public void Clear() {
            // Each audio is stopped and the list emptied, but no audio's Cannecl is reset.
            foreach (FAudio audio in m_audios) {
                audio.Stop();
            }
            m_audios.Clear();
        }
    }
}
