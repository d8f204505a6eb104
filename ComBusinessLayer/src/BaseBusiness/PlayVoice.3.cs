/*
 * Announces payments, refunds and delivery-order events through speakers. It plays prerecorded WAV
 * clips from the data\Voice folder under the application base directory, or uses speech synthesis.
 * Amount announcements turn a decimal into text with NumberConvertHelper, reshape it into a 点/元
 * form, then play one clip per character on a background thread. Players created along the way go
 * into a shared cache, keyed by clip name or by path, so later announcements reuse them. Most
 * paths first check the PayVoiceFlag and shortcut-key settings held in CommBusiness, and log
 * failures through Log4NetService instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Models.DtoModels;
using System.Windows.Forms;
using System.Windows.Media;
using Models;
using System.Windows.Documents;
using System.Speech.Synthesis;
using System.Threading;
using System.Threading.Tasks;
using System.Media;
using SeviceLayer;
using SeviceLayer.ServiceHelper;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Static helpers with process-wide shared state: a sound cache, a lazily created speech
    /// synthesizer and the most recent media player.
    /// </summary>
    public static class PlayVoice
    {
        /// <summary>
        /// 是否存在默认支付方式
        /// </summary>
        /// <param name="spayid">PayTypeId</param>
        /// <returns></returns>
        public static bool IsExistDefaultPayKey(string spayid)
        {
            bool result = false;

            if (CommBusiness.CommshortCutList == null)
            {
                CommBusiness.CommshortCutList = new List<t_shortcutkeyDto>();
            }

            if (spayid == Constants.PAY_ALIPAY || spayid == Constants.PAY_WECHAT || spayid == Constants.PAY_UNIONPAY || spayid == Constants.PAY_VIP || spayid == Constants.PAY_DCPAY)
            {
                if (CommBusiness.CommshortCutList.Where(a => a.payid == spayid).Count() > 0)
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Event codes that PlayWavFile maps to clip files. The values are explicit and not
        /// contiguous, so a value cast from a number outside this set matches no clip.
        /// </summary>
        public enum CalleNoBillStatus
        {
            /// <summary>
            /// 支付成功
            /// </summary>
            PayOK = 2,

            /// <summary>
            /// 支付失败
            /// </summary>
            PayFail = 8,

            /// <summary>
            /// 退款成功
            /// </summary>
            RefundOK = 11,

            /// <summary>
            /// 退款失败
            /// </summary>
            RefundFail = 12,
            /// <summary>
            /// 新订单
            /// </summary>
            NewOrder = 13,
            /// <summary>
            /// 骑手接单
            /// </summary>
            RiderRecv = 15,
            /// <summary>
            /// 骑手取消
            /// </summary>
            RiderCancel = 16,
            /// <summary>
            /// 取消订单
            /// </summary>
            CancelOrder = 17,
            /// <summary>
            /// 催单
            /// </summary>
            ReminderOrder = 18,
            /// <summary>
            /// VIP订单支付成功
            /// </summary>
            VipPayOK = 19,
            /// <summary>
            /// 微信支付密码
            /// </summary>
            WechatPayPwd = 20,
            /// <summary>
            /// 饿了么新订单
            /// </summary>
            NewELMOrder = 21,
            /// <summary>
            /// 美团新订单
            /// </summary>
            NewMTOrder = 22,
            /// <summary>
            /// 饿了么催单
            /// </summary>
            ELMReminderOrder = 23,
            /// <summary>
            /// 美团催单
            /// </summary>
            MTReminderOrder = 24,
            /// <summary>
            /// 饿了么退单
            /// </summary>
            ELMRefundOrder = 25,
            /// <summary>
            /// 美团退单
            /// </summary>
            MTRefundOrder = 26
        }

        /// <summary>
        /// One cached player and the key it was stored under. The key is a single character for
        /// amount digits, a short label for pay-type clips, or a full file path in the VIP method.
        /// </summary>
        private class SoundCacheItem
        {
            public string name
            {
                get;set;
            }
            public SoundPlayer Player
            {
                get;set;
            }
        }
        /// <summary>
        /// Created on first use inside PlaySoundWithMoneyTwo under speechLock and then reused for
        /// every later call.
        /// </summary>
        static SpeechSynthesizer speechSynthesizer = null;
        /// <summary>
        /// Serializes both the lazy creation of speechSynthesizer and every Speak call on it, so
        /// queued announcements speak one after another.
        /// </summary>
        static readonly object speechLock = new object();
        /// <summary>
        /// Shared by all announcement threads. Every read and write goes through FindSound or
        /// AddSound, which lock the list itself.
        /// </summary>
        static List<SoundCacheItem> soundCache = new List<SoundCacheItem>();

        /// <summary>
        /// Returns the first entry whose key matches exactly (ordinal Equals), or null when the
        /// clip has not been cached yet.
        /// </summary>
        private static SoundCacheItem FindSound(string name)
        {
            lock (soundCache)
            {
                return soundCache.FirstOrDefault(c => c.name.Equals(name));
            }
        }

        /// <summary>
        /// Adds only when the key is absent. If two threads load the same clip at once, the first
        /// player stays cached and the second is simply not kept.
        /// </summary>
        private static void AddSound(string name, SoundPlayer player)
        {
            lock (soundCache)
            {
                if (!soundCache.Any(c => c.name.Equals(name)))
                {
                    soundCache.Add(new SoundCacheItem { name = name, Player = player });
                }
            }
        }
        /// <summary>
        /// Speaks a payment amount for a pay type. It returns at once when PayVoiceFlag is not "1".
        /// When NewVoiceType is "0" it hands off to speech synthesis. Otherwise it plays a pay-type
        /// clip followed by one clip per character of the amount text. All playback runs on a
        /// background thread, so the caller is never blocked.
        /// </summary>
        public static void PlaySoundWithMoney(string iCalleNoType, decimal mplaytotal)
        {

            Log4NetService.NotesToFile("PlaySoundWithMoney:" + iCalleNoType);
            if (CommBusiness.cashRegisterParam.PayVoiceFlag != "1")
            {
                return;
            }

            // IsExistDefaultPayKey also performs this replacement, but the Where below reads the
            // list directly, so it must not be null here.
            if (CommBusiness.CommshortCutList == null)
            {
                CommBusiness.CommshortCutList = new List<t_shortcutkeyDto>();
            }
            // 需要支付提示语音
            if (IsExistDefaultPayKey(iCalleNoType) == false || CommBusiness.CommshortCutList.Where(a => a.payid == iCalleNoType).FirstOrDefault()?.VoiceTipType == 1)
            {
                if (CommBusiness.mSystemParam.NewVoiceType == "0")
                {
                    PlaySoundWithMoneyTwo(iCalleNoType, mplaytotal);
                    return;
                }
                // The shape of this text depends on NumberConvertHelper. The branches below only
                // rely on an optional "." and the characters 零 and 汉.
                var money = new NumberConvertHelper(mplaytotal).ToString();
                
                // ints and fp hold the parts before and after the dot.
                string ints = "", fp = "";
                int iindex = money.IndexOf(".");
                Log4NetService.NotesToFile("money:" + money);
                try
                {
                    // With a dot, 零 and 汉 are stripped from the fractional part only. For example,
                    // "十二.五零" gives ints "十二" and fp "五", producing "十二点五元". If fp is blank, the
                    // text is left unchanged and gets no 元.
                    if (iindex >= 0)
                    {
                        ints = money.Substring(0, iindex);
                        fp = money.Substring(iindex + 1);
                        if (!string.IsNullOrWhiteSpace(fp))
                        {
                            money = ints + "点" + fp.Replace("零", "").Replace("汉", "") + "元";
                        }                                                
                    }
                    else if (money.IndexOf("零") >= 0)//.4
                    {
                        money = "零点" + money.Replace("零", "").Replace("汉", "") + "元";
                    }
                    else
                    {
                        // A text with neither a dot nor 零 is treated as a pure fraction. For
                        // example, "四" becomes "零点四元".
                        money = "零点" + money.Replace("汉", "") + "元";
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("losdd,or" + ex.Message);

                }
                // Captured by the thread lambda and reused inside it, first for the pay-type clip
                // path and then for each character clip path.
                string sWavFileName = "";
                // Playback is skipped only when the final text is exactly "零元".
                if (money != "零元")
                {
                    // 声音
                    Thread thread = new Thread(new ThreadStart(() =>
                    {
                        // Selects the lead-in clip and its cache key. Union pay maps to the dcpay
                        // clip, and any pay id not listed here maps to xiexie.
                        string name = "alipay";
                        // 播放
                        if (iCalleNoType == Constants.PAY_WECHAT)
                        {
                            name = "wechatpay";
                            sWavFileName = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\wechatpay.wav";
                        }
                        else if (iCalleNoType == Constants.PAY_UNIONPAY)
                        {
                            name = "dcpay";
                            sWavFileName = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\dcpay.wav";
                        }
                        else if (iCalleNoType == Constants.PAY_ALIPAY)
                        {
                            name = "alipay";
                            sWavFileName = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\alipay.wav";
                        }
                        else
                        {
                            name = "xiexie";// 会员卡和储值卡
                            sWavFileName = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\xiexie.wav";
                        }
                        // A cached player is replayed followed by a 1000 ms pause. A first-time
                        // load plays, caches and waits 1800 ms instead. SoundPlayer.Play returns
                        // immediately, so these sleeps are what keep the lead-in from overlapping
                        // the first digit.
                        var soundPlyer_Type = FindSound(name);
                        if (soundPlyer_Type != null)
                        {
                            try
                            {
                                soundPlyer_Type.Player.Play();
                                Thread.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("播报K退款出错:xiexie:" + ex.ToString());
                            }
                        }
                        else
                        {
                            // A missing clip is only logged, and the digits still play.
                            if (File.Exists(sWavFileName))
                            {
                                try
                                {
                                    SoundPlayer simpleSound = new SoundPlayer(sWavFileName);
                                    simpleSound.Play();
                                    AddSound(name, simpleSound);
                                    Log4NetService.NotesToFile("add sond:" + sWavFileName + ",name:" + name);
                                    Thread.Sleep(1800);
                                }
                                catch (Exception ex)
                                {
                                    Log4NetService.NotesToFile("播报K退款出错:xiexie:" + ex.ToString());
                                }
                            }
                            else
                            {
                                Log4NetService.NotesToFile("播报K退款，不存在声音文件:" + sWavFileName);
                            }
                        }

                        // The gap between characters is clamped to 400–1000 ms. For example, a
                        // setting of 250 gives 400 and 1500 gives 1000.
                        var intPlyTime = CommBusiness.systemParam.PlayVoiceIntevel;
                        if (intPlyTime < 400)
                        {
                            intPlyTime = 400;
                        }
                        if (intPlyTime > 1000)
                        {
                            intPlyTime = 1000;
                        }
                        // Each character is its own clip named "<character>.wav". For example,
                        // "十二点五元" plays 十, 二, 点, 五 and 元, each followed by the clamped gap. A
                        // character with no file is logged and skipped, but its gap is still
                        // waited.
                        for (int i = 0; i < money.Length; i++)
                        {
                            var jff = money.Substring(i, 1);// 金额
                            var soundPlyer_jff = FindSound(jff);
                            if (soundPlyer_jff != null)
                            {
                                try
                                {
                                    soundPlyer_jff.Player.Play();
                                }
                                catch (Exception ex)
                                {
                                    Log4NetService.NotesToFile("播报K退款出错:" + ex.ToString());
                                }
                            }
                            else
                            {
                                // Digit players are cached under the bare character, so they are
                                // shared with NanNingVipPayPlaySoundWithMoney, which uses the same
                                // keys.
                                sWavFileName = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\" + jff + ".wav";
                                if (File.Exists(sWavFileName))
                                {
                                    try
                                    {
                                        SoundPlayer simpleSound = new SoundPlayer(sWavFileName);
                                        simpleSound.Play();
                                        AddSound(jff, simpleSound);
                                        Log4NetService.NotesToFile("add sond:" + sWavFileName + ",name:" + jff);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log4NetService.NotesToFile("播报K退款出错:" + ex.ToString());
                                    }
                                }
                                else
                                {
                                    Log4NetService.NotesToFile("播报K退款，不存在声音文件:" + sWavFileName);
                                }
                            }
                            Thread.Sleep(intPlyTime);
                        }
                    }))
                    { IsBackground = true };
                    thread.Start();
                }                               
            }
        }

        /// <summary>
        /// Plays the clip for an event code. When PayVoiceFlag is not "1", only the five payment
        /// and refund codes are muted; order, rider and reminder events still play.
        /// </summary>
        public static void PlayWavFile(CalleNoBillStatus PlayWavFlag)
        {
            if (CommBusiness.cashRegisterParam.PayVoiceFlag != "1")
            {
                switch (PlayWavFlag)
                {
                    case CalleNoBillStatus.PayOK://成功
                    case CalleNoBillStatus.PayFail://失败
                    case CalleNoBillStatus.RefundOK://退款成功
                    case CalleNoBillStatus.RefundFail:
                    case CalleNoBillStatus.VipPayOK:
                        return;
                }
            }
            try
            {
                string sWavFileName = "";
                // Several codes share one file: NewOrder and ReminderOrder use the same clip, as
                // do RiderCancel and CancelOrder. Any other value leaves the name empty.
                switch (PlayWavFlag)
                {
                    case CalleNoBillStatus.PayOK:
                        sWavFileName = "zhifuchenggong.wav";
                        break;
                    case CalleNoBillStatus.PayFail:
                        sWavFileName = "qingchongshi.wav";
                        break;
                    case CalleNoBillStatus.RefundOK:
                        sWavFileName = "tuikuanchenggong.wav";
                        break;
                    case CalleNoBillStatus.RefundFail://退款失败
                        sWavFileName = "refundfail.wav";
                        break;
                    case CalleNoBillStatus.NewOrder://新订单
                        sWavFileName = "newreminderorder.wav";
                        break;
                    case CalleNoBillStatus.RiderRecv://骑手接单
                        sWavFileName = "riderrecv.wav";
                        break;
                    case CalleNoBillStatus.RiderCancel://骑手取消
                        sWavFileName = "rideercancel.wav";
                        break;
                    case CalleNoBillStatus.CancelOrder://取消订单
                        sWavFileName = "rideercancel.wav";
                        break;
                    case CalleNoBillStatus.ReminderOrder://催单
                        sWavFileName = "newreminderorder.wav";
                        break;
                    case CalleNoBillStatus.VipPayOK://VIP订单支付成功
                        sWavFileName = "vipzhifuchenggong.wav";
                        break;
                    case CalleNoBillStatus.WechatPayPwd://微信支付密码
                        sWavFileName = "wechatpaypwd.wav";
                        break;
                    case CalleNoBillStatus.NewELMOrder://饿了么新订单
                        sWavFileName = "newelm.wav";
                        break;
                    case CalleNoBillStatus.NewMTOrder://美团新订单
                        sWavFileName = "newmt.wav";
                        break;
                    case CalleNoBillStatus.ELMReminderOrder://饿了么催单
                        sWavFileName = "elmreminder.wav";
                        break;
                    case CalleNoBillStatus.MTReminderOrder://美团催单
                        sWavFileName = "mtreminder.wav";
                        break;
                    case CalleNoBillStatus.ELMRefundOrder://饿了么退单
                        sWavFileName = "elmrefund.wav";
                        break;
                    case CalleNoBillStatus.MTRefundOrder://美团退单
                        sWavFileName = "mtrefund.wav";
                        break;
                    default:
                        break;
                }
                string sWavFilePath = "";
                // With an empty name, the path is the Voice folder itself. File.Exists returns
                // false for a directory, so nothing plays.
                sWavFilePath = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\" + sWavFileName;
                if (File.Exists(sWavFilePath))
                {
                    // 声音
                    Thread OpencomThread = new Thread(new ThreadStart(() =>
                    {
                        try
                        {
                            // The static field only ever holds the most recent player. Clearing
                            // and reassigning it does not stop a player that is still playing on
                            // another thread.
                            if (mediaPlayer != null)
                            {
                                mediaPlayer = null;
                            }
                            var player = new System.Windows.Media.MediaPlayer();
                            // MediaPlayer raises its events on the dispatcher of the thread that
                            // created it, so these handlers run here. Shutting down
                            // CurrentDispatcher ends the Dispatcher.Run loop below, and with it
                            // this thread.
                            player.MediaEnded += (s, e) => { player.Close(); System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown(); };
                            player.MediaFailed += (s, e) => { player.Close(); System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown(); };
                            mediaPlayer = player;
                            player.Open(new Uri(sWavFilePath, UriKind.RelativeOrAbsolute));
                            player.Play();
                            // Blocks this thread in a message loop until the clip ends or fails.
                            // Without it, the thread would exit before any MediaPlayer events
                            // could be delivered.
                            System.Windows.Threading.Dispatcher.Run();
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("PlayVoice.PlaySound" + ex.ToString());
                        }
                    }))
                    {
                        IsBackground = true
                    };
                    OpencomThread.Start();
                }
            }
            catch(Exception ex)
            {
                // Catches failures that happen while building the path or starting the thread.
                // Errors raised inside the playback thread are logged by its own catch.
                Log4NetService.NotesToFile("PlayVoice.PlayWavFile" + ex.Message);
            }
        }

        /// <summary>
        /// Announces a VIP payment amount and, when economytotal is positive, a second amount after
        /// another lead-in clip. Both amounts are reshaped with the same 点/元 rules as
        /// PlaySoundWithMoney. This method does not check PayVoiceFlag, and most playback errors
        /// are swallowed silently.
        /// </summary>
        public static void NanNingVipPayPlaySoundWithMoney(decimal mplaytotal, decimal economytotal)
        {
            Log4NetService.NotesToFile("NanNingVipPayPlaySoundWithMoney");
            string moneyText = new NumberConvertHelper(mplaytotal).ToString();
            string economyText = new NumberConvertHelper(economytotal).ToString();
            string ints = "", fp = "";
            int iindex = moneyText.IndexOf(".");
            Log4NetService.NotesToFile("NanNingVipPayPlaySoundWithMoney, mplaytotal:" + moneyText + " - " + economyText);
            try
            {
                if (iindex >= 0)
                {
                    ints = moneyText.Substring(0, iindex);
                    fp = moneyText.Substring(iindex + 1);
                    if (!string.IsNullOrWhiteSpace(fp))
                    {
                        moneyText = ints + "点" + fp.Replace("零", "").Replace("汉", "") + "元";
                    }
                }
                else if (moneyText.IndexOf("零") >= 0)//.4
                {
                    moneyText = "零点" + moneyText.Replace("零", "").Replace("汉", "") + "元";
                }
                else
                {
                    moneyText = "零点" + moneyText.Replace("汉", "") + "元";
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("losdd,or" + ex.Message);

            }

            // The same reshaping is applied to the second amount, even though it is only spoken
            // when economytotal > 0.
            ints = "";
            fp = "";
            iindex = economyText.IndexOf(".");
            try
            {
                if (iindex >= 0)
                {
                    ints = economyText.Substring(0, iindex);
                    fp = economyText.Substring(iindex + 1);
                    if (!string.IsNullOrWhiteSpace(fp))
                    {
                        economyText = ints + "点" + fp.Replace("零", "").Replace("汉", "") + "元";
                    }
                }
                else if (economyText.IndexOf("零") >= 0)//.4
                {
                    economyText = "零点" + economyText.Replace("零", "").Replace("汉", "") + "元";
                }
                else
                {
                    economyText = "零点" + economyText.Replace("汉", "") + "元";
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("losd12d,or" + ex.Message);

            }

            // Captured by the thread lambda, which assigns a new path for each character.
            string digitFileName = "";
            // Only the first amount decides whether anything plays; a "零元" first amount also
            // silences the second.
            if (moneyText != "零元")
            {
                // 声音
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    // 播放
                    string sWavFileName = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\vipxfjfjxx.wav";
                    if (File.Exists(sWavFileName))
                    {
                        try
                        {                            
                            // The lead-in clips are cached under their full path rather than a
                            // short name, so they never collide with the single-character digit
                            // keys.
                            var soundPlyer_Type = FindSound(sWavFileName);
                            if (soundPlyer_Type != null)
                            {
                                soundPlyer_Type.Player.Play();
                                Thread.Sleep(2000);
                            }
                            else
                            {
                                // Repeats the outer existence check. Each branch waits 2000 ms
                                // after starting the clip so that the digits start after it.
                                if (File.Exists(sWavFileName))
                                {
                                    try
                                    {
                                        SoundPlayer simpleSound = new SoundPlayer(sWavFileName);
                                        simpleSound.Play();
                                        AddSound(sWavFileName, simpleSound);
                                        Thread.Sleep(2000);
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch { }
                    }

                    var intPlyTime = CommBusiness.systemParam.PlayVoiceIntevel;
                    if (intPlyTime < 400)
                    {
                        intPlyTime = 400;
                    }
                    if (intPlyTime > 1000)
                    {
                        intPlyTime = 1000;
                    }
                    // Same per-character playback and clamped gap as PlaySoundWithMoney. Here,
                    // missing files and errors are ignored without logging.
                    for (int i = 0; i < moneyText.Length; i++)
                    {
                        var jff = moneyText.Substring(i, 1);// 金额
                        var soundPlyer_jff = FindSound(jff);
                        if (soundPlyer_jff != null)
                        {
                            try
                            {
                                soundPlyer_jff.Player.Play();
                            }
                            catch { }
                        }
                        else
                        {
                            digitFileName = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\" + jff + ".wav";
                            if (File.Exists(digitFileName))
                            {
                                try
                                {
                                    SoundPlayer simpleSound = new SoundPlayer(digitFileName);
                                    simpleSound.Play();
                                    AddSound(jff, simpleSound);
                                }
                                catch { }
                            }
                        }
                        Thread.Sleep(intPlyTime);
                    }

                    // Adds a 200 ms pause, the jynys.wav lead-in, and then the second amount's
                    // characters, using the interval setting clamped again.
                    if (economytotal > 0)
                    {
                        Thread.Sleep(200);

                        sWavFileName = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\jynys.wav";
                        if (File.Exists(sWavFileName))
                        {
                            var soundPlyer_Type = FindSound(sWavFileName);
                            if (soundPlyer_Type != null)
                            {

                                try
                                {
                                    soundPlyer_Type.Player.Play();
                                    Thread.Sleep(2000);
                                }
                                catch { }
                            }
                            else
                            {
                                if (File.Exists(sWavFileName))
                                {
                                    try
                                    {
                                        SoundPlayer simpleSound = new SoundPlayer(sWavFileName);
                                        simpleSound.Play();
                                        AddSound(sWavFileName, simpleSound);
                                        Thread.Sleep(2000);
                                    }
                                    catch { }
                                }
                            }
                        }

                        intPlyTime = CommBusiness.systemParam.PlayVoiceIntevel;
                        if (intPlyTime < 400)
                        {
                            intPlyTime = 400;
                        }
                        if (intPlyTime > 1000)
                        {
                            intPlyTime = 1000;
                        }
                        for (int i = 0; i < economyText.Length; i++)
                        {
                            var jff = economyText.Substring(i, 1);// 金额
                            var soundPlyer_jff = FindSound(jff);
                            if (soundPlyer_jff != null)
                            {
                                try
                                {
                                    soundPlyer_jff.Player.Play();
                                }
                                catch { }
                            }
                            else
                            {
                                digitFileName = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\" + jff + ".wav";
                                if (File.Exists(digitFileName))
                                {
                                    try
                                    {
                                        SoundPlayer simpleSound = new SoundPlayer(digitFileName);
                                        simpleSound.Play();
                                        AddSound(jff, simpleSound);
                                    }
                                    catch { }
                                }
                            }
                            Thread.Sleep(intPlyTime);
                        }
                    }
                }))
                { IsBackground = true };
                thread.Start();
            }
            return;

        }

        /// <summary>
        /// Written only by PlayWavFile's playback threads and never read elsewhere in this class.
        /// </summary>
        static System.Windows.Media.MediaPlayer mediaPlayer = null;

        /// <summary>
        /// Speaks a sentence with the speech synthesizer instead of clips. It returns at once, and
        /// the speech runs on a thread-pool task. An unknown pay id gives an empty pay name, so the
        /// sentence starts with the comma.
        /// </summary>
        public static void PlaySoundWithMoneyTwo(string iCalleNoType, decimal mplaytotal)
        {
            string payName = "";
            // 发送参数到播放线程中
            switch (iCalleNoType)
            {
                case Constants.PAY_WECHAT://微信支付
                    payName = "微信支付";
                    break;
                case Constants.PAY_ALIPAY://支付宝支付
                    payName = "支付宝支付";
                    break;
                case Constants.PAY_UNIONPAY://银行卡支付
                    payName = "银行卡支付";
                    break;
                case Constants.PAY_VIP://会员卡支付
                    payName = "会员卡消费经验值";
                    break;
                case Constants.PAY_DCPAY://储值卡支付
                    payName = "储值卡支付";
                    break;
                default:
                    payName = "";
                    break;
            }
            // VIP uses the second format, which adds 成功 and drops trailing zeros. For 12.5, "f2"
            // gives "12.50" and "0.##" gives "12.5".
            int regxType = 1;//少一位数字
            if(iCalleNoType == Constants.PAY_VIP)
            {
                regxType = 2;//少2位数字
            }

            string voiceText = "";
            if (regxType == 1)
            {
                voiceText = payName + ',' + "您尾号" + mplaytotal.ToString("f2") + "元";
            }            
            else
            {
                voiceText = payName + "成功" + ',' + "您尾号" + mplaytotal.ToString("0.##") + "元";
            }

            // Compares against the literal "dcpay" rather than a constant, and replaces the whole
            // sentence with a four-digit number. For example, 7 becomes "0007".
            if (iCalleNoType == "dcpay")//储值卡支付
            {
                voiceText = "您尾号" + mplaytotal.ToString("0000") + "的" + "储值卡支付";
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Speak is synchronous, so holding the lock while speaking makes tasks started
                    // in quick succession wait their turn instead of talking over each other.
                    lock (speechLock)
                    {
                        if (speechSynthesizer == null)
                        {
                            speechSynthesizer = new SpeechSynthesizer();
                            // Rate -1 is slightly slower than the default on the synthesizer's -10
                            // to 10 scale. Volume 100 is the maximum.
                            speechSynthesizer.SelectVoiceByHints(VoiceGender.NotSet);
                            speechSynthesizer.Rate = -1;
                            speechSynthesizer.Volume = 100;
                        }
                        speechSynthesizer.Speak(voiceText);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("PlaySoundWithMoneyTwo" + ex.ToString());
                }
            });
            return;
        }


        /// <summary>
        /// Plays a named clip from the Voice folder on a new background thread. It does nothing if
        /// the file is missing, and errors are ignored. A new, uncached player is created on every
        /// call.
        /// </summary>
        public static void ScanPlaySound(string sWavFileName)
        {
            string scanFilePath = "";
            scanFilePath = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\" + sWavFileName;
            if (File.Exists(scanFilePath))
            {
                // 声音
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        SoundPlayer simpleSound = new SoundPlayer(scanFilePath);
                        // SoundPlayer.Play is asynchronous, so the thread ends almost at once
                        // while the sound continues.
                        simpleSound.Play();
                    }
                    catch { }
                }))
                { IsBackground = true };
                thread.Start();
            }

        }
        

        /// <summary>
        /// Behaves exactly like ScanPlaySound: an uncached player on a background thread, no sound
        /// when the file is missing, and errors ignored.
        /// </summary>
        public static void ScanPlayTipSound(string sWavFileName)
        {
            string tipFilePath = "";
            tipFilePath = AppDomain.CurrentDomain.BaseDirectory + "data\\Voice\\" + sWavFileName;
            if (File.Exists(tipFilePath))
            {
                // 声音
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        SoundPlayer simpleSound = new SoundPlayer(tipFilePath);
                        simpleSound.Play();
                    }
                    catch { }
                }))
                { IsBackground = true };
                thread.Start();
            }

        }

        /// <summary>
        /// Unlike PlaySoundWithMoneyTwo, this speaks synchronously on the caller's thread. It
        /// blocks until the text has been spoken and uses a fresh synthesizer that is disposed
        /// afterwards. rate follows the synthesizer's -10 to 10 scale, and failures are logged
        /// rather than thrown.
        /// </summary>
        public static void Speak(string text, int rate = -1)
        {
            try
            {
                using (SpeechSynthesizer synth = new SpeechSynthesizer())
                {
                    synth.SelectVoiceByHints(VoiceGender.NotSet);
                    synth.Rate = rate;
                    synth.Volume = 100;
                    synth.Speak(text);
                }
            }
            catch(Exception ex)
            {
                Log4NetService.NotesToFile("parse string to voice" + ex.ToString());
            
            }
        }

    }
}
