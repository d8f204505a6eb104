/*
 * Turns a queue number into a spoken call, choosing among three modes by comparing the configured
 * VoiceCallType with values returned by E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u. The two clip modes split
 * the number into single characters, map each character and the framing tones to a sound file
 * under the application base directory, wrap each file in a player, and play the list in order.
 * The custom mode instead builds a sentence and hands it to PlayVoice.Speak. Every mode reads the
 * shared CommBusiness.voiceCallParamDto for its repeat count, treating an unparsable or zero count
 * as one. Playing blocks the calling thread, through Thread.Sleep or PlaySync, until the whole
 * announcement and its repeats are done.
 */
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;
using System.Threading;
using System.Windows.Media;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 语音呼叫
    /// </summary>
    public class VoiceCallSpeakBusiness
    {
        #region 语音播报

        #region 通用
        /// <summary>
        /// 语音播报
        /// </summary>
        /// <param name="speakflowno"></param>
        public static void Speak(string speakflowno)
        {
            //语音播报1
            if (CommBusiness.voiceCallParamDto.VoiceCallType == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1439680075 >> 6 ^ -22493368))
            {
                // The checks run in order and each one returns after it dispatches, so at most one
                // mode plays; a VoiceCallType that matches none of the three values plays nothing.
                VoiceCallSpeakBusiness.SpeakVoice1(speakflowno);
                return;
            }
            //语音播报2
            if (CommBusiness.voiceCallParamDto.VoiceCallType == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1676312322 ^ 1676306638))
            {
                VoiceCallSpeakBusiness.SpeakVoice2(speakflowno);
                return;
            }
            //用户自定义
            if (CommBusiness.voiceCallParamDto.VoiceCallType == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(836361634 ^ 836354270))
            {
                VoiceCallSpeakBusiness.SpeakVoiceUserDefine(speakflowno);
                return;
            }
        }
        #endregion

        #region 语音1
        /// <summary>
        /// 语音1 
        /// </summary>
        /// <param name="flowno"></param>
        public static void SpeakVoice1(string flowno)
        {
            // Collects the start tone, one player per character and the end tone in playing order;
            // the list is handed to Play only after every part has been built.
            List<MediaPlayer> playerList = new List<MediaPlayer>();

            //先放背景音乐
            MediaPlayer startPlayer = VoiceCallSpeakBusiness.GetVoiceByMediaPlayer(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-923251738 ^ -923245192));
            // A missing or unloadable start tone aborts the whole call, whereas characters without
            // a file are only skipped by GetFlowNoVoiceListByMediaPlayer. For an empty flowno,
            // only the two tones play.
            if (startPlayer == null)
            {
                return;
            }
            playerList.Add(startPlayer);

            //播放流水号
            playerList.AddRange(VoiceCallSpeakBusiness.GetFlowNoVoiceListByMediaPlayer(flowno));

            //播放结束音乐
            MediaPlayer endPlayer = VoiceCallSpeakBusiness.GetVoiceByMediaPlayer(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-2101073589 + 1170429217 ^ -930669606));
            // The end tone is required as well: if it is null, nothing plays, even though the
            // start and character players were already created.
            if (endPlayer == null)
            {
                VoiceCallSpeakBusiness.ClosePlayers(playerList);
                return;
            }
            playerList.Add(endPlayer);

            // Example: flowno "A12" with all clips present gives start, A, 1, 2 and end, five
            // players that Play runs in that order.
            VoiceCallSpeakBusiness.Play(playerList);
            VoiceCallSpeakBusiness.ClosePlayers(playerList);
        }
        #endregion

        #region 语音2
        /// <summary>
        /// 语音2 
        /// </summary>
        /// <param name="flowno"></param>
        public static void SpeakVoice2(string flowno)
        {
            // Same flow as SpeakVoice1 without the opening tone; with an empty or wholly unmatched
            // flowno the list still holds the end tone alone.
            List<MediaPlayer> playerList = new List<MediaPlayer>();

            //播放流水号
            playerList.AddRange(VoiceCallSpeakBusiness.GetFlowNoVoiceListByMediaPlayer(flowno));

            //播放结束音乐
            MediaPlayer endPlayer = VoiceCallSpeakBusiness.GetVoiceByMediaPlayer(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1994776048 ^ 1994846326));
            // Without the end tone nothing is played.
            if (endPlayer == null)
            {
                VoiceCallSpeakBusiness.ClosePlayers(playerList);
                return;
            }
            playerList.Add(endPlayer);

            VoiceCallSpeakBusiness.Play(playerList);
            VoiceCallSpeakBusiness.ClosePlayers(playerList);
        }

        private static void ClosePlayers(List<MediaPlayer> playerList)
        {
            foreach (MediaPlayer player in playerList)
            {
                player.Close();
            }
        }
        #endregion

        #region 自定义
        /// <summary>
        /// 播放语音呼叫
        /// </summary>
        /// <param name="speakflowno"></param>
        public static void SpeakVoiceUserDefine(string speakflowno)
        {

            // Spells the number out one character at a time, each followed by the separator
            // returned by E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u, so "A12" becomes A, separator, 1,
            // separator, 2, separator. speakflowno must not be null because its Length is read
            // directly.
            StringBuilder builder = new StringBuilder();
            //流水号逐个发音
            for (int i = 0; i < speakflowno.Length; i++)
            {
                builder.Append(speakflowno.Substring(i, 0x01));

                builder.Append(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(690667308 ^ 616605318 ^ 233471394));
            }

            string flowno = builder.ToString();
            //获取语音呼叫内容
            string content = CommBusiness.voiceCallParamDto.VoiceCallContent;
            // A blank configured template falls back to the spelled number plus a fixed suffix.
            // Otherwise every occurrence of the looked-up token in the template is replaced by the
            // spelled number, and a template without that token is spoken unchanged.
            if (string.IsNullOrWhiteSpace(content))
            {
                content = flowno + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1357343667 ^ -1357137469);
            }
            else
            {
                content = content.Replace(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-849667580 ^ -849856612), flowno);
            }

            //播放语音
            int voiceTimes;
            //播放次数
            int.TryParse(CommBusiness.voiceCallParamDto.VoiceCallTimes, out voiceTimes);
            // TryParse leaves 0 when VoiceCallTimes is null, empty or not a number, so those cases
            // and an explicit zero all speak once; a negative count skips the loop and speaks
            // nothing.
            if (0 == voiceTimes)
            {
                voiceTimes = 1;
            }
            while (voiceTimes > 0)
            {
                // Each repetition speaks the same prepared content with the same fixed second
                // argument.
                PlayVoice.Speak(content, -1);

                voiceTimes--;

                // The pause comes only between repetitions and not after the last, so a count of 3
                // speaks three times with two 100 ms pauses.
                if (voiceTimes > 0)
                {
                    Thread.Sleep(100);
                }
            }
        }
        #endregion
        #endregion

        #region 播放语音

        #region 通用
        /// <summary>
        /// 取得语音播放类
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static MediaPlayer GetVoiceByMediaPlayer(string type)
        {
            // Each branch compares type with a value from E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u and
            // picks a fixed relative path under AppDomain.CurrentDomain.BaseDirectory. The first
            // matching branch wins, and the comparison is ordinal and case-sensitive through
            // string ==.
            string strVoicePath = string.Empty;
            if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1211420009 >> 4 ^ 75710848))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1997126448 << 1 ^ -300917818);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1218326953 ^ -1218328071))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-1629614058 ^ 1629667881);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1128916250 ^ -1128919766))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-247931194 ^ -247729380);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(893741503 ^ 893744323))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1328222875 ^ 1328037743);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1119325753 ^ -1119330453))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(826880235 ^ 826941157);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(647838978 ^ 647828778))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-923251738 ^ -923048498);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-263865822 ^ -263875440))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(434997628 ^ 435070782);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-292534406 ^ -292540964))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1781418102 ^ -1781360170);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(2137048806 ^ 1713422332 ^ 423647164))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1119325753 ^ -1119133775);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1328222875 ^ 1328221403))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-849667580 ^ -849857388);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(987839859 ^ 987829229))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-247931194 ^ -247730068);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1781418102 ^ -1781411268))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-520848878 ^ -520661796);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1266547126 ^ 1266603056))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1357343667 ^ -1357137221);
            }
            else
            {
                // Keys not matched above fall through to a pattern test. If type matches, it is
                // upper-cased and placed between a fixed prefix and suffix, so a lower-case key
                // and its upper-case form resolve to the same file. Keys that match neither test
                // leave the path empty.
                if (System.Text.RegularExpressions.Regex.IsMatch(type, E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-998109428 ^ -998170586)))
                {
                    type = type.ToUpper();
                    strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(789247299 + 1582116951) ^ -1923509282) + type + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1928929754 - 2058441276 ^ -129703776);
                }
            }
            // An empty path, meaning an unknown key, and a path whose file is absent are both
            // logged and answered with null; callers treat null as skip or abort.
            if (string.IsNullOrWhiteSpace(strVoicePath) || (false == File.Exists(strVoicePath)))
            {
                Log4NetService.NotesToFile(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1837317754 ^ 1837109552) + strVoicePath + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-775989281 >> 1 ^ -388201375));
                return null;
            }

            try
            {
                // A new player is created on every call, so repeated characters such as "112" get
                // separate players. Open takes an absolute Uri, which works because BaseDirectory
                // is an absolute path.
                MediaPlayer simpleSound = new MediaPlayer();
                simpleSound.Open(new Uri(strVoicePath, UriKind.Absolute));
                return simpleSound;
            }
            catch (Exception xe)
            {
                // Any failure while opening is logged with the full exception text and falls
                // through to return null.
                Log4NetService.NotesToFile(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(825944758 - 480599348) ^ 345416218) + xe.ToString());
            }

            return null;
        }

        /// <summary>
        /// 获取流水号语音列表
        /// </summary>
        /// <param name="flowno"></param>
        /// <returns></returns>
        public static List<MediaPlayer> GetFlowNoVoiceListByMediaPlayer(string flowno)
        {
            // Walks flowno one character at a time and keeps only characters whose clip resolved,
            // so order is preserved but characters without a file are dropped. For example, "A12"
            // yields two players if the last character has no clip. flowno must not be null.
            List<MediaPlayer> playerList = new List<MediaPlayer>();
            for (int i = 0; i < flowno.Length; i++)
            {
                MediaPlayer simpleSound = VoiceCallSpeakBusiness.GetVoiceByMediaPlayer(flowno.Substring(i, 0x01));
                if (simpleSound != null)
                {
                    playerList.Add(simpleSound);
                }
            }

            return playerList;
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="playerList"></param>
        public static void Play(List<MediaPlayer> playerList)
        {
            // A null or empty list returns before the repeat count is read.
            if (null == playerList || playerList.Count() <= 0)
            {
                return;
            }

            int playTimes;

            // The repeat count follows the same rule as the custom mode: unparsable or zero means
            // once, negative means never.
            int.TryParse(CommBusiness.voiceCallParamDto.VoiceCallTimes, out playTimes);

            if (0 == playTimes)
            {
                playTimes = 1;
            }

            while (playTimes > 0)
            {
                foreach (MediaPlayer player in playerList)
                {
                    // Rewinding each player before Play lets the same instances be reused on every
                    // repeat pass; without it, a clip that had already finished would start from
                    // its end.
                    player.Position = new TimeSpan(0);
                    player.Play();
                    // MediaPlayer.Play returns at once, so each clip gets a 600 ms slot, extended
                    // by whatever remains of the clip, before the next one starts (and before the
                    // players are closed after the last one).
                    Thread.Sleep(600);
                    if (player.NaturalDuration.HasTimeSpan && player.NaturalDuration.TimeSpan > player.Position)
                    {
                        Thread.Sleep(player.NaturalDuration.TimeSpan - player.Position);
                    }
                }

                playTimes--;
                if (playTimes > 0)
                {
                    // The 1000 ms gap falls only between passes. Example: VoiceCallTimes "2" with
                    // five players blocks for at least 5 × 600 + 1000 + 5 × 600 = 7000 ms.
                    Thread.Sleep(1000);
                }
            }
        }
        #endregion

        #region 语音1 SoundPlayer
        /// <summary>
        /// 取得语音播放类
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static SoundPlayer GetVoice(string type)
        {
            // Same key-to-file mapping scheme as GetVoiceByMediaPlayer, with its own lookup values
            // and paths, but returns a System.Media SoundPlayer.
            string strVoicePath = string.Empty;
            if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1860219744 ^ -1860222474))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1570900418 >> 2 ^ -392933335);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-1821354341 - 336812515) ^ 2136800022))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1865159337 ^ -1865367401);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1266547126 ^ 1266544250))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(282615191 ^ 282816589);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-(1924785214)) ^ -1924790594))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(1626420551 - -1359527282) ^ -1308958899);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(484895596 << 5 ^ -1663220948))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-222786035 ^ -222584829);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1986725300 ^ -1986735516))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-921180648 ^ -921384912);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(342514137 ^ 342521707))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1994776048 ^ 1994847154);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1860219744 ^ -1860229626))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(644049832 - 1536543436) ^ -892432768);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-104300599 >> 3 ^ -13033121))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-512849076 ^ -512907974);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(825944758 - 480599348) ^ 345347010))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1522406894 << 5 ^ -1472303920);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(352927675 + 1733594756) ^ 2086527137))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1357343667 ^ -1357137177);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-104300599 >> 3 ^ -13014449))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-(-1922185928)) ^ 1922110470);
            }
            else if (type == E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1190566427 ^ -1190508445))
            {
                strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-775989281 >> 1 ^ -388201191);
            }
            else
            {
                // Unmatched keys take the pattern branch, where they are upper-cased and wrapped
                // in a fixed prefix and suffix; anything else leaves the path empty and ends in
                // null below.
                if (System.Text.RegularExpressions.Regex.IsMatch(type, E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-921180648 ^ -921384654)))
                {
                    type = type.ToUpper();
                    strVoicePath = AppDomain.CurrentDomain.BaseDirectory + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1218326953 ^ -1218414573) + type + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-130768858 ^ -130576616);
                }
            }
            if (string.IsNullOrWhiteSpace(strVoicePath) || (false == File.Exists(strVoicePath)))
            {
                Log4NetService.NotesToFile(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1062701075 ^ 1062512631) + strVoicePath + E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1407081341 ^ -1407022323));
                return null;
            }

            try
            {
                SoundPlayer simpleSound = new SoundPlayer(strVoicePath);
                // Load reads the file synchronously, so an unreadable file fails here inside the
                // try and is logged, rather than failing later during playback.
                simpleSound.Load();
                return simpleSound;
            }
            catch (Exception xe)
            {
                Log4NetService.NotesToFile(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(431475777 ^ 431285209) + xe.ToString());
            }

            return null;
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="playerList"></param>
        public static void PlaySync(List<SoundPlayer> playerList)
        {
            // A null or empty list plays nothing.
            if (null == playerList || playerList.Count() <= 0)
            {
                return;
            }

            int playTimes;

            // A zero or unparsable VoiceCallTimes means one pass; a negative value means none.
            int.TryParse(CommBusiness.voiceCallParamDto.VoiceCallTimes, out playTimes);

            if (0 == playTimes)
            {
                playTimes = 1;
            }

            while (playTimes > 0)
            {
                foreach (SoundPlayer player in playerList)
                {
                    // PlaySync blocks until the clip ends, so clips follow each other at their
                    // real length with no fixed slot, unlike Play.
                    player.PlaySync();
                }

                playTimes--;
                if (playTimes > 0)
                {
                    // A 100 ms pause between repeat passes only, never after the last.
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// 获取流水号语音列表
        /// </summary>
        /// <param name="flowno"></param>
        /// <returns></returns>
        public static List<SoundPlayer> GetFlowNoVoiceList(string flowno)
        {
            // Builds one SoundPlayer per character of flowno, dropping characters whose clip
            // GetVoice cannot resolve; flowno must not be null.
            List<SoundPlayer> playerList = new List<SoundPlayer>();
            for (int i = 0; i < flowno.Length; i++)
            {
                SoundPlayer simpleSound = VoiceCallSpeakBusiness.GetVoice(flowno.Substring(i, 0x01));
                if (simpleSound != null)
                {
                    playerList.Add(simpleSound);
                }
            }

            return playerList;
        }

        /// <summary>
        /// 语音1 SoundPlayer
        /// </summary>
        /// <param name="flowno"></param>
        public static void SpeakVoice1BySoundPlayer(string flowno)
        {
            // Start tone, character clips and end tone in that order, then played with PlaySync; a
            // missing start or end tone ends the call before anything plays.
            List<SoundPlayer> playerList = new List<SoundPlayer>();

            //先放背景音乐
            SoundPlayer startPlayer = VoiceCallSpeakBusiness.GetVoice(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1986725300 ^ -1986734894));
            if (startPlayer == null)
            {
                return;
            }
            playerList.Add(startPlayer);

            //播放流水号
            playerList.AddRange(VoiceCallSpeakBusiness.GetFlowNoVoiceList(flowno));

            //播放结束音乐
            SoundPlayer endPlayer = VoiceCallSpeakBusiness.GetVoice(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1977953161 ^ -1977962047));
            if (endPlayer == null)
            {
                return;
            }
            playerList.Add(endPlayer);

            VoiceCallSpeakBusiness.PlaySync(playerList);
        }
        #endregion

        #region 语音2 SoundPlayer
        /// <summary>
        /// 语音2 SoundPlayer
        /// </summary>
        /// <param name="flowno"></param>
        public static void SpeakVoice2BySoundPlayer(string flowno)
        {
            // Character clips followed by the end tone; if the end tone is missing, nothing plays,
            // and an empty flowno plays the end tone alone.
            List<SoundPlayer> playerList = new List<SoundPlayer>();

            //播放流水号
            playerList.AddRange(VoiceCallSpeakBusiness.GetFlowNoVoiceList(flowno));

            //播放结束音乐
            SoundPlayer endPlayer = VoiceCallSpeakBusiness.GetVoice(E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-904316457 ^ -904260527));
            if (endPlayer == null)
            {
                return;
            }
            playerList.Add(endPlayer);

            VoiceCallSpeakBusiness.PlaySync(playerList);
        }
        #endregion
        #endregion
    }
}
