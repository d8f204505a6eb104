/*
 * Announces payments at the till by sound and plays single cue clips. PlaySoundWithMoney first
 * checks the register's voice switch and the pay type's shortcut-key voice flag. It then either
 * hands off to PlaySoundWithMoneyTwo, which speaks a sentence through a shared speech synthesizer,
 * or turns the amount into text and, on a background thread, plays a lead clip followed by one WAV
 * clip per character. NanNingVipPayPlaySoundWithMoney spells out a member-card amount and its
 * discount the same way, while PlayWavFile, ScanPlaySound and ScanPlayTipSound each play one clip
 * chosen by status or name. Loaded clips are cached in a static list keyed by name that every
 * playback thread reads and appends to, and playback errors are mostly logged or swallowed rather
 * than thrown.
 */
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Threading;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Static holder for all voice playback; its fields live for the whole process and are shared
    /// by every thread and task it starts.
    /// </summary>
    public static class PlayVoice
    {
        /// <summary>
        /// Holds only the player for the most recently started PlayWavFile cue; each call replaces
        /// it with a new instance.
        /// </summary>
        static System.Windows.Media.MediaPlayer mediaPlayer = null;
        /// <summary>
        /// Cache of loaded clips, looked up by name with the first match winning. Lead clips are
        /// keyed by a pay-model constant or by a full file path, and character clips by the single
        /// character they voice. Entries are only ever added. A clip is added only after its file
        /// was found and its Play call returned without throwing.
        /// </summary>
        static List<VoicePlayer> ColonVoiceList = new List<VoicePlayer>();
        /// <summary>
        /// Pairs a lookup name with the SoundPlayer that holds the loaded clip.
        /// </summary>
        private class VoicePlayer
        {
            public string name { get; set; }
            public SoundPlayer Player { get; set; }
        }
        /// <summary>
        /// Created lazily by PlaySoundWithMoneyTwo on first use and then reused for every later
        /// sentence; Speak builds its own synthesizer instead of using this one.
        /// </summary>
        static System.Speech.Synthesis.SpeechSynthesizer speech = null;
        static readonly object speechLock = new object();
        /// <summary>
        /// Returns the first cached clip with the given name, or null.
        /// </summary>
        private static VoicePlayer FindVoicePlayer(string name)
        {
            lock (ColonVoiceList)
            {
                return ColonVoiceList.Where(c => c.name.Equals(name)).FirstOrDefault();
            }
        }
        /// <summary>
        /// 判断支付方式是否存在
        /// </summary>
        /// <param name="spayid"></param>
        /// <returns></returns>
        public static bool IsExistDefaultPayKey(string spayid)
        {
            var b = false;
            // Replacing a null list with an empty one changes shared state, so later lookups here
            // and in PlaySoundWithMoney see an empty list rather than null.
            if (CommBusiness.PayShortcutKeyList == null)
            {
                CommBusiness.PayShortcutKeyList = new List<t_bi_shortcutkeyDto>();
            }
            // Only these five pay ids need a matching shortcut-key row; any other id, including an
            // unrecognised one, counts as present. For example, PAY_VIP with no row whose code is
            // PAY_VIP returns false, while an id outside the five returns true without looking at
            // the list.
            if (spayid == Constants.PAY_ALIPAY || spayid == Constants.PAY_WECHAT  || spayid == Constants.PAY_UNIONPAY || spayid == Constants.PAY_VIP || spayid == Constants.PAY_DCPAY)
            {
                if (CommBusiness.PayShortcutKeyList.Where(a => a.code == spayid).Count() > 0)
                {
                    b = true;
                }
            }
            else
            {
                b = true;
            }
            return b;
        }

        /// <summary>
        /// 语音播报现金或者会员卡
        /// </summary>
        /// <param name="iCalleNoType"></param>
        /// <param name="mplaytotal"></param>
        public static void PlaySoundWithMoney(string iCalleNoType, decimal mplaytotal)
        {
            // Every call is logged with the pay type, even when the switch below is off and
            // nothing plays.
            Log4NetService.NotesToFile(Constants.VOICE_NAME + iCalleNoType);
            // Compared against the literal upper-case string, so any other spelling or case
            // disables all money announcements.
            if (CommBusiness.cashRegisterParam.PayVoiceFlag == "TRUE")
            {
                if (CommBusiness.PayShortcutKeyList == null)
                {
                    CommBusiness.PayShortcutKeyList = new List<t_bi_shortcutkeyDto>();
                }
                // A pay type without a shortcut-key row yields null here, and null never equals 1,
                // so such types stay silent; only rows whose voiceflag is exactly 1 are announced.
                if (CommBusiness.PayShortcutKeyList.Where(a => a.code == iCalleNoType).FirstOrDefault()?.voiceflag == 1)
                {
                    // Setting 2 uses synthesized speech instead and skips the clip-based path
                    // entirely.
                    if (CommBusiness.mSystemParam.NewVoiceType == "2")
                    {
                        PlaySoundWithMoneyTwo(iCalleNoType, mplaytotal);
                    }
                    else
                    {
                        string iHouJiaoYu = "";
                        string iHouJia = "";
                        // Everything below treats the converted text as a sequence of characters,
                        // each of which is played from a clip file named after that character.
                        string sPlyMoney = new NumberConvertHelper(mplaytotal).ToString();//播放金额
                        int iDouHouWz = sPlyMoney.IndexOf('.');
                        Log4NetService.NotesToFile("进来播报语音1" + sPlyMoney);
                        try
                        {
                            // Three shapes are handled. With a '.', the part before it is kept and
                            // the part after loses every 一 and ASCII 0 before 分 is appended, so a
                            // text 3.05 becomes 3点5分, with no 收款 prefix. With 圆整, it becomes 收款,
                            // then the text without 圆整 or 整, then 元, so 十圆整 becomes 收款十元. Anything
                            // else becomes 收款, the text, then 分. A trailing '.' with nothing after
                            // it leaves the text unchanged.
                            if (iDouHouWz >= 0)
                            {
                                iHouJia = sPlyMoney.Substring(0, iDouHouWz);
                                iHouJiaoYu = sPlyMoney.Substring(iDouHouWz + 1);
                                if (!string.IsNullOrWhiteSpace(iHouJiaoYu))
                                {
                                    sPlyMoney = iHouJia + "点" + iHouJiaoYu.Replace("一", "").Replace("0", "") + "分";
                                }
                            }
                            else if (sPlyMoney.IndexOf("圆整") >= 0)
                            {
                                sPlyMoney = "收款" + sPlyMoney.Replace("圆整", "").Replace("整", "") + "元";
                            }
                            else
                            {
                                sPlyMoney = "收款" + sPlyMoney.Replace("圆整", "") + "分";
                            }
                        }
                        catch (Exception ex)
                        {
                            // On failure the text keeps whatever value it had reached, and
                            // playback still goes ahead with it.
                            Log4NetService.NotesToFile("进来播报语音2012" + ex.Message);
                        }
                        string sMoneyFileName = "";
                        // The check runs on the amount itself, so a zero amount is never
                        // announced, whatever the reformatted text became.
                        if (mplaytotal != 0)
                        {
                            // Playback runs on its own background thread so the sleeps that pace
                            // the clips never block the caller; as a background thread, it does
                            // not keep the process alive mid-announcement.
                            Thread objPlyMonyThrd = new Thread(new ThreadStart(delegate ()
                            {

                                string sVipPayMedel = "";
                                // The pay type picks both the cache key and the file for the lead
                                // clip. Any type other than WeChat, UnionPay and Alipay, including
                                // PAY_DCPAY, falls through to the member-card clip.
                                if (iCalleNoType == Constants.PAY_WECHAT)
                                {
                                    sVipPayMedel = Constants.WECHAT_PAY;
                                    sMoneyFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.WECHAT_VOICE;
                                }
                                else if (iCalleNoType == Constants.PAY_UNIONPAY)
                                {
                                    sVipPayMedel = Constants.UNIONPAY_PAY;
                                    sMoneyFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.UNIONPAY_VOICE;
                                }
                                else if (iCalleNoType == Constants.PAY_ALIPAY)
                                {
                                    sVipPayMedel = Constants.ALIPAY_PAY;
                                    sMoneyFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.ALIPAY_VOICE;
                                }
                                else
                                {
                                    sVipPayMedel = Constants.VIP_PAY_MODEL;
                                    sMoneyFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.VIP_VOICE;
                                }
                                // A cached lead clip is replayed and followed by a 1000 ms pause;
                                // a first-time load waits 1800 ms instead. If the file is missing,
                                // the lead is skipped and logged, but the amount is still spelled
                                // out.
                                var headPlayer = FindVoicePlayer(sVipPayMedel);
                                if (headPlayer != null)
                                {
                                    try
                                    {
                                        headPlayer.Player.Play();
                                        Thread.Sleep(1000);//循环间歇
                                    }
                                    catch (Exception ex)
                                    {
                                        Log4NetService.NotesToFile("进来播报语音发生异常" + ex.ToString());
                                    }
                                }
                                else if (System.IO.File.Exists(sMoneyFileName))
                                {
                                    try
                                    {
                                        VoicePlayer player = new VoicePlayer();
                                        player.Player = new SoundPlayer(sMoneyFileName);

                                        player.name = sVipPayMedel;
                                        player.Player.Play();
                                        lock (ColonVoiceList) { ColonVoiceList.Add(player); }
                                        Log4NetService.NotesToFile(sMoneyFileName + "  " + sVipPayMedel);
                                        Thread.Sleep(1800);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log4NetService.NotesToFile("进来播报语音发生异常" + ex.ToString());
                                    }
                                }
                                else
                                {
                                    Log4NetService.NotesToFile("文件不存在" + sMoneyFileName);
                                }
                                //这里来播报实际的金额值
                                int iPlayIntevel = CommBusiness.systemParam.PlayVoiceIntevel;//播放的间歇时间，放在配置文件中
                                if (iPlayIntevel < 400)
                                {
                                    iPlayIntevel = 400;
                                }
                                if (iPlayIntevel > 1000)
                                {
                                    iPlayIntevel = 1000;
                                }
                                // Each character gets its own clip, so for 3点5分 the clips 3, 点, 5
                                // and 分 play in turn.
                                for (int i = 0; i < sPlyMoney.Length; i++)
                                {
                                    string sCharValue = sPlyMoney.Substring(i, 1);//为单个值
                                    // A cache hit plays at once. On a miss, the file name is built
                                    // from CHARREG_PATH, the character and WAV_FILE_NAME; that
                                    // clip is then loaded, played and cached so the next
                                    // announcement skips the disk check.
                                    var player = FindVoicePlayer(sCharValue);
                                    if (player != null)
                                    {
                                        try
                                        {
                                            player.Player.Play();
                                        }
                                        catch (Exception ex)
                                        {
                                            Log4NetService.NotesToFile("语音播报出现异常" + ex.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // A character with no file is only logged and produces no
                                        // sound.
                                        sMoneyFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.CHARREG_PATH + sCharValue + Constants.WAV_FILE_NAME;
                                        if (System.IO.File.Exists(sMoneyFileName))
                                        {
                                            try
                                            {
                                                SoundPlayer perpay = new SoundPlayer(sMoneyFileName);
                                                perpay.Play();

                                                VoicePlayer addplayer = new VoicePlayer();
                                                addplayer.Player = perpay;
                                                addplayer.name = sCharValue;
                                                lock (ColonVoiceList) { ColonVoiceList.Add(addplayer); }
                                                Log4NetService.NotesToFile(sMoneyFileName + "  " + sCharValue);
                                            }
                                            catch (Exception ex)
                                            {
                                                Log4NetService.NotesToFile("播报出现异常" + ex.ToString());
                                            }
                                        }
                                        else
                                        {
                                            Log4NetService.NotesToFile("文件不存在" + sMoneyFileName);
                                        }
                                    }
                                    // SoundPlayer.Play returns without waiting for the clip to
                                    // finish, so this sleep alone decides when the next clip
                                    // starts. It also follows characters that had no file, which
                                    // then leave a silent gap of the same length.
                                    Thread.Sleep(iPlayIntevel);
                                }
                            }));
                            objPlyMonyThrd.IsBackground = true;//让线程在后台执行
                            objPlyMonyThrd.Start();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 语音播报功能(新的语音播报方式)
        /// </summary>
        /// <param name="iCalleNoType"></param>
        /// <param name="mplaytotal"></param>
        public static void PlaySoundWithMoneyTwo(string iCalleNoType, decimal mplaytotal)
        {
            // Unlisted pay types leave the prefix empty, so only the amount sentence is spoken.
            // This method checks neither the voice switch nor the shortcut-key flag itself, so
            // direct callers bypass both.
            string sVipPayMedel = "";
            // Value 2 marks member-card payments, which get the shorter number format below.
            int type = 1;
            if (iCalleNoType == Constants.PAY_WECHAT)
            {
                sVipPayMedel = "微信收款";
            }
            else if (iCalleNoType == Constants.PAY_ALIPAY)
            {
                sVipPayMedel = "支付宝收款";
            }
            else if (iCalleNoType == Constants.PAY_UNIONPAY)
            {
                sVipPayMedel = "银行卡收款";
            }
            else if (iCalleNoType == Constants.PAY_VIP)
            {
                sVipPayMedel = "会员卡支付实收";
                type = 2;
            }
            else if (iCalleNoType == Constants.PAY_DCPAY)
            {
                sVipPayMedel = "电子现金支付实收";
            }
            string speechContent = "";
            // f2 always shows two decimals, so 12.5 gives 12.50, while 0.## drops trailing zeros,
            // so 12.50 gives 12.5 and 12.00 gives 12. Both format with the current culture's
            // decimal separator.
            if (type == 1)
            {
                speechContent = sVipPayMedel + Constants.PLAY_STR + mplaytotal.ToString("f2") + Constants.PLAY_YUAN;
            }
            else
            {
                speechContent = sVipPayMedel + Constants.PLAY_STR + mplaytotal.ToString("0.##") + Constants.PLAY_YUAN;
            }
            // PAY_UnionPlan replaces the whole sentence and drops the prefix. With #.##, an amount
            // of zero formats as an empty string, leaving only the two constants.
            if (iCalleNoType == Constants.PAY_UnionPlan)
            {
                speechContent = Constants.PLAY_STR + mplaytotal.ToString("#.##") + Constants.NOTE_PAY;
            }
            // Speech runs on a thread-pool task because Speak blocks until the whole sentence has
            // been spoken.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The synthesizer is built once with the default voice, a rate one step slower
                    // than normal on the -10 to 10 scale, and full volume, then kept in the static
                    // field.
                    lock (speechLock)
                    {
                    if(speech == null)
                    {
                        speech = new System.Speech.Synthesis.SpeechSynthesizer();
                        speech.SelectVoiceByHints(System.Speech.Synthesis.VoiceGender.NotSet);
                        speech.Rate = -1;
                        speech.Volume = 100;
                    }
                    speech.Speak(speechContent);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("播报出现异常" + ex.ToString());
                }
            });
        }

        /// <summary>
        /// 播放语音音频文件
        /// </summary>
        /// <param name="PlayWavFlag"></param>
        public static void PlayWavFile(CalleNoBillStatus PlayWavFlag)
        {
            // When the voice switch is off, only the payment and refund cues (PayOK, PayFail,
            // RefundOK, RefundFail, VipPayOK) are muted; order, delivery, reminder, password and
            // scan cues still play.
            if (CommBusiness.cashRegisterParam.PayVoiceFlag != Constants.TRUE)
            {
                if (PlayWavFlag == CalleNoBillStatus.PayOK
                    || PlayWavFlag == CalleNoBillStatus.PayFail
                    || PlayWavFlag == CalleNoBillStatus.RefundOK
                    || PlayWavFlag == CalleNoBillStatus.RefundFail
                    || PlayWavFlag == CalleNoBillStatus.VipPayOK)
                {
                    {
                        return;
                    }
                }
            }
            try
            {
                string sWavFileName = "";
                // Each status maps to one file-name constant; a value outside these cases leaves
                // the name empty.
                switch (PlayWavFlag)
                {
                    case CalleNoBillStatus.PayFail:
                        sWavFileName = Constants.PAY_FAIL_WAV_NAME;
                        break;
                    case CalleNoBillStatus.RefundFail:
                        sWavFileName = Constants.REFUND_FAIL_WAV_NAME;
                        break;
                    case CalleNoBillStatus.RefundOK:
                        sWavFileName = Constants.REFUND_OK_WAV_NAME;
                        break;
                    case CalleNoBillStatus.NewOrder:
                        sWavFileName = Constants.NEW_ORDER_WAV_NAME;
                        break;
                    case CalleNoBillStatus.PayOK:
                        sWavFileName = Constants.PAY_OK_WAV_NAME;
                        break;
                    case CalleNoBillStatus.RiderRecv:
                        sWavFileName = Constants.RIDER_RECV_WAV_NAME;
                        break;
                    case CalleNoBillStatus.RiderCancel:
                        sWavFileName = Constants.RIDER_CANCEL_WAV_NAME;
                        break;
                    case CalleNoBillStatus.CancelOrder:
                        sWavFileName = Constants.CANCEL_ORDER_WAV_NAME;
                        break;
                    case CalleNoBillStatus.ReminderOrder:
                        sWavFileName = Constants.REMIND_ORDER_WAV_NAME;
                        break;
                    case CalleNoBillStatus.VipPayOK:
                        sWavFileName = Constants.VIP_PAY_OK_WAV_NAME;
                        break;
                    case CalleNoBillStatus.WechatPayPwd:
                        sWavFileName = Constants.WECHAT_PAY_PWD_WAV_NAME;
                        break;
                    case CalleNoBillStatus.NewELMOrder:
                        sWavFileName = Constants.NEW_ELM_WAV_NAME;
                        break;
                    case CalleNoBillStatus.NewMTOrder:
                        sWavFileName = Constants.NEW_MT_WAV_NAME;
                        break;
                    case CalleNoBillStatus.ELMReminderOrder:
                        sWavFileName = Constants.ELM_REMIND_WAV_NAME;
                        break;
                    case CalleNoBillStatus.MTReminderOrder:
                        sWavFileName = Constants.MT_REMIND_WAV_NAME;
                        break;
                    case CalleNoBillStatus.ELMRefundOrder:
                        sWavFileName = Constants.ELM_REFUND_WAV_NAME;
                        break;
                    case CalleNoBillStatus.MTRefundOrder:
                        sWavFileName = Constants.MT_REFUND_WAV_NAME;
                        break;
                    case CalleNoBillStatus.ScanPayBarcode:
                        sWavFileName = Constants.SCAN_PAY_WAV_NAME;
                        break;
                    default:
                        break;
                }
                string sVoiceFileName = "";
                // With an empty name, the path is just the WAV_PATH folder, and File.Exists
                // returns false for a folder, so an unmapped status plays nothing and logs
                // nothing.
                sVoiceFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.WAV_PATH + sWavFileName;
                if (System.IO.File.Exists(sVoiceFileName))
                {
                    // Each cue gets a fresh MediaPlayer on its own background thread, stored in
                    // the static field in place of any earlier one. The thread runs its dispatcher
                    // until the sound ends or fails, then closes the player and ends.
                    Thread objPlyThrd = new Thread(new ThreadStart(delegate ()
                    {
                        try
                        {
                            if (mediaPlayer != null)
                            {
                                mediaPlayer = null;
                            }
                            var player = new System.Windows.Media.MediaPlayer();
                            player.MediaEnded += (s, e) => { player.Close(); System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown(); };
                            player.MediaFailed += (s, e) => { player.Close(); System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown(); };
                            mediaPlayer = player;
                            // BaseDirectory is an absolute path, so the Uri built here is
                            // absolute.
                            player.Open(new Uri(sVoiceFileName, UriKind.RelativeOrAbsolute));
                            player.Play();
                            System.Windows.Threading.Dispatcher.Run();
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("播报出现异常" + ex.ToString());
                        }
                    }));
                    objPlyThrd.IsBackground = true;//让线程在后台执行
                    objPlyThrd.Start();
                }
            }
            catch (Exception ex)
            {
                // Only errors raised before the thread starts reach this handler; errors inside
                // the thread are logged by its own catch.
                Log4NetService.NotesToFile("多媒体播放器出异常" + ex.Message);
            }
        }
        /// <summary>
        /// 南宁会员充值播报语音
        /// </summary>
        /// <param name="mplaytotal"></param>
        /// <param name="economytotal"></param>
        public static void NanNingVipPayPlaySoundWithMoney(decimal mplaytotal, decimal economytotal)
        {
            // Unlike PlaySoundWithMoney, this path checks neither the voice switch nor the
            // shortcut-key voice flag, and it always uses clips rather than speech.
            Log4NetService.NotesToFile("进来播报语音012");
            string sPlyMpney = new NumberConvertHelper(mplaytotal).ToString();//播放金额
            // Both the amount received and the discount are converted up front; the discount text
            // is built even when it is later not played.
            string sPlyEcMpney = new NumberConvertHelper(economytotal).ToString();//播放金额


            string sHouJiaoYu = "";
            string sHouJia = "";
            int iDouHouWz = sPlyMpney.IndexOf('.');
            Log4NetService.NotesToFile("播报金额:" + sPlyMpney + " 优惠金额:" + sPlyEcMpney);
            try
            {
                // Same three shapes as in PlaySoundWithMoney: a text 3.05 becomes 3点5分, 十圆整
                // becomes 收款十元, and anything else gets 收款 in front and 分 after.
                if (iDouHouWz >= 0)
                {
                    sHouJia = sPlyMpney.Substring(0, iDouHouWz);
                    sHouJiaoYu = sPlyMpney.Substring(iDouHouWz + 1);
                    if (!string.IsNullOrWhiteSpace(sHouJiaoYu))
                    {
                        sPlyMpney = sHouJia + "点" + sHouJiaoYu.Replace("一", "").Replace("0", "") + "分";
                    }
                }
                else if (sPlyMpney.IndexOf("圆整") >= 0)
                {
                    sPlyMpney = "收款" + sPlyMpney.Replace("圆整", "").Replace("整", "") + "元";
                }
                else
                {
                    sPlyMpney = "收款" + sPlyMpney.Replace("圆整", "") + "分";
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("进来播报语音012" + ex.Message);
            }
            sHouJiaoYu = "";
            sHouJia = "";
            // The discount uses the same rules with different wrapping. The decimal shape ends in
            // 分+, and the other two get 会员卡优惠 in front and 元+ or 分+ after, so 五圆整 becomes
            // 会员卡优惠五元+. The trailing + is treated like any other character: it plays from a + clip
            // if one exists, otherwise it is a silent gap.
            iDouHouWz = sPlyEcMpney.IndexOf('.');
            try
            {
                if (iDouHouWz >= 0)
                {
                    sHouJia = sPlyEcMpney.Substring(0, iDouHouWz);
                    sHouJiaoYu = sPlyEcMpney.Substring(iDouHouWz + 1);
                    if (!string.IsNullOrWhiteSpace(sHouJiaoYu))
                    {
                        sPlyEcMpney = sHouJia + "点" + sHouJiaoYu.Replace("一", "").Replace("0", "") + "分+";
                    }
                }
                else if (sPlyEcMpney.IndexOf("圆整") >= 0)
                {
                    sPlyEcMpney = "会员卡优惠" + sPlyEcMpney.Replace("圆整", "").Replace("整", "") + "元+";
                }
                else
                {
                    sPlyEcMpney = "会员卡优惠" + sPlyEcMpney.Replace("圆整", "") + "分+";
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("进来播报语音015" + ex.Message);
            }
            string sMoneyFileName = "";

            // If the received amount is zero, nothing plays at all, not even a positive
            // discount.
            if (mplaytotal != 0)
            {
                Thread objPlyMonyThrd = new Thread(new ThreadStart(delegate ()
                {
                    // The lead clip is cached under its full file path here, not under a pay-model
                    // name, so it gets a cache entry separate from the one PlaySoundWithMoney
                    // keeps for the same file. If the file is missing, the lead is skipped even
                    // when cached. Both the cached and first-load cases wait 2000 ms.
                    sMoneyFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.VIP_VOICE;
                    if (System.IO.File.Exists(sMoneyFileName))
                    {
                        try
                        {
                            var headPlayer = FindVoicePlayer(sMoneyFileName);
                            if (headPlayer != null)
                            {
                                try
                                {
                                    headPlayer.Player.Play();
                                    Thread.Sleep(2000);//循环间歇
                                }
                                catch
                                {

                                }
                            }
                            else if (System.IO.File.Exists(sMoneyFileName))
                            {
                                try
                                {
                                    SoundPlayer perpay = new SoundPlayer(sMoneyFileName);
                                    perpay.Play();
                                    VoicePlayer addplayer = new VoicePlayer();
                                    addplayer.Player = perpay;
                                    addplayer.name = sMoneyFileName;
                                    lock (ColonVoiceList) { ColonVoiceList.Add(addplayer); }
                                    Thread.Sleep(2000);//循环间歇
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Same 400–1000 ms clamp as in PlaySoundWithMoney, read from the settings each
                    // time an announcement starts.
                    int iPlayIntevel = CommBusiness.systemParam.PlayVoiceIntevel;//播放的间歇时间，放在配置文件中
                    if (iPlayIntevel < 400)
                    {
                        iPlayIntevel = 400;
                    }
                    if (iPlayIntevel > 1000)
                    {
                        iPlayIntevel = 1000;
                    }
                    // Characters are voiced as in PlaySoundWithMoney, but a missing file is
                    // skipped with no log entry, and it still costs one interval.
                    for (int i = 0; i < sPlyMpney.Length; i++)
                    {
                        string sCharValue = sPlyMpney.Substring(i, 1);//为单个值
                        var player = FindVoicePlayer(sCharValue);
                        if (player != null)
                        {
                            try
                            {
                                player.Player.Play();
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            sMoneyFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.CHARREG_PATH + sCharValue + Constants.WAV_FILE_NAME;
                            if (System.IO.File.Exists(sMoneyFileName))
                            {
                                try
                                {
                                    SoundPlayer perpay = new SoundPlayer(sMoneyFileName);
                                    perpay.Play();
                                    VoicePlayer addplayer = new VoicePlayer();
                                    addplayer.Player = perpay;
                                    addplayer.name = sCharValue;
                                    lock (ColonVoiceList) { ColonVoiceList.Add(addplayer); }
                                }
                                catch
                                {

                                }
                            }
                        }
                        Thread.Sleep(iPlayIntevel);
                    }
                    //以上为播放的金额值
                    if (economytotal > 0)
                    {
                        // The discount part runs only for a positive discount. It plays a 200 ms
                        // gap, then the fixed discount clip from CHARREG_PATH (cached by full
                        // path, followed by a 2000 ms wait), then the discount text character by
                        // character.
                        Thread.Sleep(200);
                        sMoneyFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.CHARREG_PATH + "会员卡优惠折扣.wav";
                        if (System.IO.File.Exists(sMoneyFileName))
                        {
                            var player = FindVoicePlayer(sMoneyFileName);
                            if (player != null)
                            {
                                try
                                {
                                    player.Player.Play();
                                    Thread.Sleep(2000);//循环间歇
                                }
                                catch
                                {

                                }
                            }
                            else if (System.IO.File.Exists(sMoneyFileName))
                            {
                                try
                                {
                                    SoundPlayer perpay = new SoundPlayer(sMoneyFileName);
                                    perpay.Play();
                                    VoicePlayer addplayer = new VoicePlayer();
                                    addplayer.Player = perpay;
                                    addplayer.name = sMoneyFileName;
                                    lock (ColonVoiceList) { ColonVoiceList.Add(addplayer); }
                                    Thread.Sleep(2000);//循环间歇
                                }
                                catch
                                {
                                }
                            }
                        }
                        // The interval is read and clamped again rather than reusing the earlier
                        // value, so both parts use the same 400–1000 ms bounds.
                        int iPlayIntevelEco = CommBusiness.systemParam.PlayVoiceIntevel;//播放的间歇时间，放在配置文件中
                        if (iPlayIntevelEco < 400)
                        {
                            iPlayIntevelEco = 400;
                        }
                        if (iPlayIntevelEco > 1000)
                        {
                            iPlayIntevelEco = 1000;
                        }
                        for (int i = 0; i < sPlyEcMpney.Length; i++)
                        {
                            string sCharValue = sPlyEcMpney.Substring(i, 1);//为单个值
                            var player = FindVoicePlayer(sCharValue);
                            if (player != null)
                            {
                                try
                                {
                                    player.Player.Play();
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                sMoneyFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.CHARREG_PATH + sCharValue + Constants.WAV_FILE_NAME;
                                if (System.IO.File.Exists(sMoneyFileName))
                                {
                                    try
                                    {
                                        SoundPlayer perpay = new SoundPlayer(sMoneyFileName);
                                        perpay.Play();
                                        VoicePlayer addplayer = new VoicePlayer();
                                        addplayer.Player = perpay;
                                        addplayer.name = sCharValue;
                                        lock (ColonVoiceList) { ColonVoiceList.Add(addplayer); }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            // As with the amount, this pause alone spaces the clips, because each
                            // Play call returns immediately.
                            Thread.Sleep(iPlayIntevelEco);
                        }
                    }
                }));
                objPlyMonyThrd.IsBackground = true;//让线程在后台执行
                objPlyMonyThrd.Start();
            }
        }
        /// <summary>
        /// 扫码成功播放语音文件方法
        /// </summary>
        /// <param name="sWavFileName">文件地址</param>
        public static void ScanPlaySound(string sWavFileName)
        {
            // Plays one clip from WAV_PATH with no voice-switch check and no caching; a missing
            // file is silently ignored.
            string sVoiceFileName = "";
            sVoiceFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.WAV_PATH + sWavFileName;
            if (System.IO.File.Exists(sVoiceFileName))
            {
                // SoundPlayer.Play returns at once and plays asynchronously, so the thread only
                // creates the player and starts it; any load or play error is swallowed.
                Thread objPlyThrd = new Thread(new ThreadStart(delegate ()
                {
                    try
                    {
                        SoundPlayer perpay = new SoundPlayer(sVoiceFileName);
                        perpay.Play();
                    }
                    catch
                    {

                    }

                }));
                objPlyThrd.IsBackground = true;//让线程在后台执行
                objPlyThrd.Start();
            }
        }

        /// <summary>
        /// 扫码成功播放语音文件方法
        /// </summary>
        /// <param name="sWavFileName">文件地址</param>
        public static void ScanPlayTipSound(string sWavFileName)
        {
            // Works like ScanPlaySound but reads the clip from NOTICE_PATH instead of WAV_PATH.
            string sVoiceFileName = "";
            sVoiceFileName = System.AppDomain.CurrentDomain.BaseDirectory + Constants.NOTICE_PATH + sWavFileName;
            if (System.IO.File.Exists(sVoiceFileName))
            {
                Thread objPlyThrd = new Thread(new ThreadStart(delegate ()
                {
                    try
                    {
                        SoundPlayer perpay = new SoundPlayer(sVoiceFileName);
                        perpay.Play();
                    }
                    catch
                    {
                    }
                }));
                objPlyThrd.IsBackground = true;//让线程在后台执行
                objPlyThrd.Start();
            }
        }

        /// <summary>
        /// 文字转语音
        /// </summary>
        /// <param name="text">文字</param>
        /// <param name="rate">播报速度</param>
        public static void Speak(string text, int rate = -1)
        {
            try
            {
                // A new synthesizer is built on each call rather than using the shared field, and
                // Speak blocks the calling thread until the text has been spoken. The rate must
                // lie between -10 and 10; the default -1 matches PlaySoundWithMoneyTwo, and an
                // out-of-range value throws inside the try and is only logged.
                using (var speech = new System.Speech.Synthesis.SpeechSynthesizer())
                {
                speech.SelectVoiceByHints(System.Speech.Synthesis.VoiceGender.NotSet);
                speech.Rate = rate;
                speech.Volume = 100;
                speech.Speak(text);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("播放出现异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 通用的支付方式语音播报
        /// </summary>
        public static void PlaySoundByPayway(ObservableCollection<t_sale_paywayDto> salePayList, decimal payamt)
        {
            // The first pay line that is not PAY_REMOVE decides the announcement, so lines
            // [PAY_REMOVE, PAY_VIP] select PAY_VIP. A null list, or one holding only removed
            // lines, plays nothing.
            var defaultPayway = salePayList?.Where(c => c.payid != Constants.PAY_REMOVE)?.FirstOrDefault();

            if (defaultPayway == null)
                return;

            string payid = defaultPayway.payid;
            // WeChat, Alipay and UnionPay return here without any announcement. Every other pay
            // type is passed on, where the voice switch and the shortcut-key flag still decide
            // whether anything plays.
            if (payid.Equals(Constants.PAY_WECHAT) || payid.Equals(Constants.PAY_ALIPAY) || payid.Equals(Constants.PAY_UNIONPAY))
                return;

            try
            {
                // payamt is announced as passed in; the amount on the chosen pay line is not read.
                PlaySoundWithMoney(payid, payamt);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("播报出现异常:" + ex.ToString());
            }

        }
        /// <summary>
        /// 语音播报状态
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
            /// 抢到配送订单
            /// </summary>
            RiderRecv = 15,
            /// <summary>
            /// 自己来配送订单
            /// </summary>
            RiderCancel = 16,
            /// <summary>
            /// 客户取消订单
            /// </summary>
            CancelOrder = 17,
            /// <summary>
            /// 您有新的外卖订单
            /// </summary>
            ReminderOrder = 18,
            /// <summary>
            /// 会员卡支付成功
            /// </summary>
            VipPayOK = 19,
            /// <summary>
            /// 微信支付请输入支付密码成功
            /// </summary>
            WechatPayPwd = 20,

            /// <summary>
            /// 用于播报饿了么新下单
            /// </summary>
            NewELMOrder = 21,

            /// <summary>
            /// 用于播放美团新下单
            /// </summary>
            NewMTOrder = 22,

            /// <summary>
            /// 用于播报饿了么催单
            /// </summary>
            ELMReminderOrder = 23,

            /// <summary>
            /// 用于播报美团催单
            /// </summary>
            MTReminderOrder = 24,

            /// <summary>
            /// 用于播报饿了么退单
            /// </summary>
            ELMRefundOrder = 25,

            /// <summary>
            /// 用于播报美团退单
            /// </summary>
            MTRefundOrder = 26,

            /// <summary>
            /// 扫码支付播报
            /// </summary>
            ScanPayBarcode = 27,
        }
    }
}
