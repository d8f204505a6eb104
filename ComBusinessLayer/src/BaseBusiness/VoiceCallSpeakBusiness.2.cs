/*
 * Turns a called number into a spoken announcement, using one of three routes chosen by the
 * configured voice type in CommBusiness.voiceCallParamDto. Two routes build an ordered list of
 * preloaded audio players: an opening clip, one clip per character of the number, and a closing
 * clip. The list is then played as a whole. The third route fills the number into a text template
 * and hands it to PlayVoice.Speak. The lookups map each character or fixed phrase to a file in the
 * Voice folder beside the application, and log and return null when the file is missing. Every
 * route repeats the announcement VoiceCallTimes times, once when that setting is zero or not a
 * number. A parallel set of SoundPlayer methods uses .wav files and blocking playback instead of
 * MediaPlayer with timed pauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Media;
using System.Speech.Synthesis;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using SeviceLayer;
using Models;
using Newtonsoft.Json;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 语音呼叫播报
    /// </summary>
    public class VoiceCallSpeakBusiness
    {
        /// <summary>
        /// 语音播报
        /// </summary>
        public static void Speak(string speakflowno)
        {
            // The type strings are compared exactly, so any other value, including null, falls
            // through every branch and nothing is announced.
            if (CommBusiness.voiceCallParamDto.VoiceCallType == "机械手语音")
            {
                SpeakVoice1(speakflowno);
            }
            else if (CommBusiness.voiceCallParamDto.VoiceCallType == "女声语音")
            {
                SpeakVoice2(speakflowno);
            }
            else if (CommBusiness.voiceCallParamDto.VoiceCallType == "用户自定义")
            {
                SpeakVoiceUserDefine(speakflowno);
            }
        }

        /// <summary>
        /// TTS方式播报语言1
        /// </summary>
        /// <param name="flowno"></param>
        public static void SpeakVoice1(string flowno)
        {
            // The opening clip is required: if it cannot be loaded, the method returns before
            // anything plays. Character clips that cannot be found are simply left out of the
            // list.
            List<MediaPlayer> voiceList = new List<MediaPlayer>();

            var fixVoice1 = GetVoiceByMediaPlayer("呼叫序号为");
            if (fixVoice1 == null)
            {
                return;
            }
            voiceList.Add(fixVoice1);

            voiceList.AddRange(GetFlowNoVoiceListByMediaPlayer(flowno));

            // The closing clip is also required; if it is missing, the whole announcement is
            // dropped even though the other clips were already opened.
            var fixVoice2 = GetVoiceByMediaPlayer("在兼职窗口");
            if (fixVoice2 == null)
            { voiceList.ForEach(p => p.Close()); return; }
            voiceList.Add(fixVoice2);

            Play(voiceList);
            voiceList.ForEach(p => p.Close());
        }

        /// <summary>
        /// 女声语（音播报）
        /// </summary>
        /// <param name="flowno"></param>
        public static void SpeakVoice2(string flowno)
        {
            // Unlike SpeakVoice1, there is no opening phrase: the characters come first and the
            // closing clip follows, and only the closing clip is required.
            List<MediaPlayer> voiceList = new List<MediaPlayer>();

            voiceList.AddRange(GetFlowNoVoiceListByMediaPlayer(flowno));

            var fixVoice2 = GetVoiceByMediaPlayer("还要铅笔和橡皮擦吗");
            if (fixVoice2 == null)
            { voiceList.ForEach(p => p.Close()); return; }
            voiceList.Add(fixVoice2);

            Play(voiceList);
            voiceList.ForEach(p => p.Close());
        }

        /// <summary>
        /// TTS方式播报语言(用户自定义)
        /// </summary>
        /// <param name="speakflowno"></param>
        public static void SpeakVoiceUserDefine(string speakflowno)
        {
            #region 转换单个数字发声
            // Putting a space after every character makes the synthesizer read the number one
            // character at a time, so "A12" becomes "A 1 2 " rather than being read as a whole
            // number.
            StringBuilder speakSb = new StringBuilder();
            for (int i = 0; i < speakflowno.Length; i++)
            {
                speakSb.Append(speakflowno.Substring(i, 1));//逐个读出序号
                speakSb.Append(" ");
            }
            string tempVoice = speakSb.ToString();
            #endregion

            string content = CommBusiness.voiceCallParamDto.VoiceCallContent;
            // An empty or whitespace template falls back to the built-in sentence. Otherwise every
            // {P} in the template is replaced by the spaced number, and a template without {P} is
            // spoken as written, without the number.
            if (string.IsNullOrWhiteSpace(content))
            {
                content = tempVoice + "号，在兼职窗口办理业务";
            }
            else
            {
                content = content.Replace("{P}", tempVoice);
            }

            // VoiceCallTimes is parsed as a count. Zero or a value that is not a number gives one
            // play, while a negative number leaves the loop unrun, so nothing is spoken.
            int Repeat = 0;
            int.TryParse(CommBusiness.voiceCallParamDto.VoiceCallTimes, out Repeat);
            if (Repeat == 0)
            {
                Repeat = 1;
            }
            while (Repeat > 0)
            {
                // Each repeat speaks the complete filled-in text.
                PlayVoice.Speak(content, -1);

                Repeat--;

                // The 100 ms pause sits only between repeats, not after the last one.
                if (Repeat > 0)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// 根据播报类型，拼接播报文件路径，然后生成MediaPlayer类，这个类用于播报。
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static MediaPlayer GetVoiceByMediaPlayer(string type)
        {
            string currentVoicePath = "";

            // Digits and the three fixed phrases map to fixed file names; any other input reaches
            // the default branch.
            switch (type)
            {
                case ("0"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\0.mp3";
                    break;

                case ("1"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\1.mp3";
                    break;

                case ("2"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\2.mp3";
                    break;

                case ("3"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\3.mp3";
                    break;

                case ("4"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\4.mp3";
                    break;

                case ("5"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\5.mp3";
                    break;

                case ("6"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\6.mp3";
                    break;

                case ("7"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\7.mp3";
                    break;

                case ("8"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\8.mp3";
                    break;

                case ("9"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\9.mp3";
                    break;

                case ("呼叫序号为"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\43.mp3";
                    break;

                case ("在兼职窗口"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\27.mp3";
                    break;

                case ("还要铅笔和橡皮擦吗"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\38.mp3";
                    break;

                default:
                    // Only a single uppercase letter A to Z gets a path such as Voice\A.mp3.
                    // Lowercase letters and other characters leave the path empty and are logged
                    // as missing below.
                    if (Regex.IsMatch(type, @"^[A-Z]{1}$"))//如果A-Z，同时voice文件夹下有对应的A.mp3发声音文件。
                    {
                        type = type.ToUpper();
                        currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\" + type + ".mp3";
                    }
                    break;
            }

            // Both an empty path and a missing file end here with a log line and null. Callers
            // treat null as a character clip to skip or, for a fixed phrase, as a reason to abort.
            if (string.IsNullOrWhiteSpace(currentVoicePath) || !File.Exists(currentVoicePath))
            {
                Log4NetService.NotesToFile("音频文件" + currentVoicePath + "不存在");
                return null;
            }

            try
            {
                // Open only loads the file; the player is returned unstarted so that Play controls
                // the timing. Any exception from opening is logged and turned into null.
                MediaPlayer player = new MediaPlayer();
                player.Open(new Uri(currentVoicePath, UriKind.Absolute));

                return player;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("播报音频文件异常：" + ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// 获取序号起始位置的播报音频列表
        /// </summary>
        /// <param name="flowno"></param>
        /// <returns></returns>
        public static List<MediaPlayer> GetFlowNoVoiceListByMediaPlayer(string flowno)
        {
            List<MediaPlayer> players = new List<MediaPlayer>();

            // Each character is looked up on its own, in order, so the list keeps the order of the
            // number, with unmatched characters dropped; "B7#" yields clips for B and 7 only.
            for (int i = 0; i < flowno.Length; i++)
            {
                var tempPlayer = GetVoiceByMediaPlayer(flowno.Substring(i, 1));
                if (tempPlayer != null)
                {
                    players.Add(tempPlayer);
                }
            }

            return players;
        }

        /// <summary>
        /// 播报序列
        /// </summary>
        /// <param name="playerList"></param>
        public static void Play(List<MediaPlayer> playerList)
        {
            // A null or empty list returns at once, without reading the repeat setting.
            if (playerList == null || playerList.Count() <= 0)
            {
                return;
            }

            // Same repeat rule as SpeakVoiceUserDefine: for VoiceCallTimes "2", the whole list
            // plays twice with a 1000 ms gap between the passes.
            int times = 0;
            int.TryParse(CommBusiness.voiceCallParamDto.VoiceCallTimes, out times);
            if (times == 0)
            {
                times = 1;
            }
            while (times > 0)
            {
                foreach (var player in playerList)
                {
                    // Rewinding is needed because the same player objects are reused on every
                    // repeat; without it, a later pass would start from where the previous play
                    // ended.
                    player.Position = new TimeSpan(0);//设置当前播放点为音频文件开始
                    player.Play();

                    // MediaPlayer.Play returns without waiting for the clip, so this 400 ms
                    // pause, extended by whatever remains of the clip, is what spaces the clips:
                    // the next one starts only after the current one has finished.
                    System.Threading.Thread.Sleep(400);
                    if (player.NaturalDuration.HasTimeSpan && player.NaturalDuration.TimeSpan > player.Position)
                    {
                        Thread.Sleep(player.NaturalDuration.TimeSpan - player.Position);
                    }
                }

                times--;

                if (times > 0)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// 根据声音类型来获取声音文件
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static SoundPlayer GetVoice(string type)
        {
            // Mirrors GetVoiceByMediaPlayer but resolves .wav files, with the fixed phrases stored
            // under phrase-named files instead of numbered ones.
            var currentVoicePath = "";

            switch (type)
            {
                case ("0"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\0.wav";
                    break;

                case ("1"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\1.wav";
                    break;

                case ("2"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\2.wav";
                    break;

                case ("3"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\3.wav";
                    break;

                case ("4"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\4.wav";
                    break;

                case ("5"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\5.wav";
                    break;

                case ("6"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\6.wav";
                    break;

                case ("7"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\7.wav";
                    break;

                case ("8"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\8.wav";
                    break;

                case ("9"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\9.wav";
                    break;

                case ("呼叫序号为"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\呼叫序号为.wav";
                    break;

                case ("在兼职窗口"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\在兼职窗口办理业务.wav";
                    break;

                case ("还要铅笔和橡皮擦吗"):
                    currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\还要铅笔和橡皮吗.wav";
                    break;

                default:
                    // As in the MediaPlayer lookup, only a single uppercase letter matches;
                    // anything else leaves the path empty and returns null after logging.
                    if (Regex.IsMatch(type, @"^[A-Z]{1}$"))
                    {
                        type = type.ToUpper();
                        currentVoicePath = AppDomain.CurrentDomain.BaseDirectory + @"Voice\" + type + ".wav";
                    }
                    break;
            }

            if (string.IsNullOrWhiteSpace(currentVoicePath) || !File.Exists(currentVoicePath))
            {
                Log4NetService.NotesToFile("音频文件" + currentVoicePath + "不存在");
                return null;
            }

            try
            {
                // Load reads the whole file now, so a missing or unreadable file throws here and
                // is logged, and later playback needs no load.
                var soundPlay = new SoundPlayer(currentVoicePath);
                soundPlay.Load();

                return soundPlay;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("音频文件播报异常：" + ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// 播报队列语音
        /// </summary>
        /// <param name="playerList"></param>
        public static void PlaySync(List<SoundPlayer> playerList)
        {
            if (playerList == null || playerList.Count() <= 0)
            {
                return;
            }

            int times = 0;
            int.TryParse(CommBusiness.voiceCallParamDto.VoiceCallTimes, out times);
            if (times == 0)
            {
                times = 1;
            }
            while (times > 0)
            {
                foreach (var player in playerList)
                {
                    // PlaySync blocks until the clip finishes, so clips follow one another without
                    // a fixed delay, and the calling thread is held for the whole announcement.
                    player.PlaySync();
                }

                times--;

                if (times > 0)
                {
                    // Only 100 ms separates repeats here, against 1000 ms in the MediaPlayer path.
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// 播报序号
        /// </summary>
        /// <param name="flowno"></param>
        /// <returns></returns>
        public static List<SoundPlayer> GetFlowNoVoiceList(string flowno)
        {
            List<SoundPlayer> players = new List<SoundPlayer>();

            // Builds the SoundPlayer list character by character, skipping any character whose
            // .wav file is missing or fails to load.
            for (int i = 0; i < flowno.Length; i++)
            {
                var tempPlayer = GetVoice(flowno.Substring(i, 1));
                if (tempPlayer != null)
                {
                    players.Add(tempPlayer);
                }
            }

            return players;
        }

        /// <summary>
        /// 播报
        /// </summary>
        /// <param name="flowno"></param>
        public static void SpeakVoice1BySoundPlayer(string flowno)
        {
            // Same sequence and abort rules as SpeakVoice1, but played through blocking
            // SoundPlayer calls, so the method returns only after every repeat has finished.
            List<SoundPlayer> voiceList = new List<SoundPlayer>();

            var fixVoice1 = GetVoice("呼叫序号为");
            if (fixVoice1 == null)
            {
                return;
            }
            voiceList.Add(fixVoice1);

            voiceList.AddRange(GetFlowNoVoiceList(flowno));

            var fixVoice2 = GetVoice("在兼职窗口");
            if (fixVoice2 == null)
            { return; }
            voiceList.Add(fixVoice2);

            PlaySync(voiceList);
        }

        /// <summary>
        /// 播报
        /// </summary>
        /// <param name="flowno"></param>
        public static void SpeakVoice2BySoundPlayer(string flowno)
        {
            // Same sequence as SpeakVoice2: the number's characters, then the closing phrase,
            // which must load or nothing plays.
            List<SoundPlayer> voiceList = new List<SoundPlayer>();

            voiceList.AddRange(GetFlowNoVoiceList(flowno));

            var fixVoice2 = GetVoice("还要铅笔和橡皮擦吗");
            if (fixVoice2 == null)
            { return; }
            voiceList.Add(fixVoice2);

            PlaySync(voiceList);
        }
    }
}
