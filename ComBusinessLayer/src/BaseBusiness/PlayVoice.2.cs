/*
 * Announces payments and order events at the register by sound. PlaySoundWithMoney and
 * NanNingVipPayPlaySoundWithMoney turn an amount into a string of characters. On a background
 * thread they play one WAV clip per character from Resources\Voice, caching each SoundPlayer in
 * the shared reglist. PlaySoundWithMoneyTwo instead builds a whole sentence and speaks it through
 * the shared synthesizer. PlayWavFile plays one status clip per CalleNoBillStatus through a
 * shared MediaPlayer, and the scan methods play a named clip once. What plays is decided by
 * CommBusiness.cashRegisterParam.PayVoiceFlag, mSystemParam.NewVoiceType and the VoiceTipType of
 * each shortcut in CommBusiness.CommshortCutList.
 */
using ComBusinessLayer.Util;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels;
using Models.EntityFramework;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using ComBusinessLayer.BaseMessenger;
using System.IO.Ports;
using System.IO;
using System.Media;
using System.Speech.Synthesis;
using System.Data;
using System.Data.SQLite;
using Newtonsoft.Json;
using Models.ReqModels;
using ComBusinessLayer.ComDataAccess;
using Models.RespModels;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Static holder: synth, reglist and mediaPlayer are shared by every caller and every playback
    /// thread in the process.
    /// </summary>
    public static class PlayVoice
    {
        /// <summary>
        /// Created on first use by Run and then reused, so every PlaySoundWithMoneyTwo announcement
        /// goes through this one synthesizer with rate -1 and volume 100.
        /// </summary>
        private static System.Speech.Synthesis.SpeechSynthesizer synth = null;
        /// <summary>
        /// Returns true for any id other than PAY_ALIPAY, PAY_WECHAT, PAY_UNIONPAY, PAY_VIP and
        /// PAY_DCPAY, including null. For those five ids it returns true only when CommshortCutList
        /// holds a shortcut with that payid.
        /// </summary>
        public static bool IsExistDefaultPayKey(string spayid)
        {
            bool bReturn = false;
            // Creates an empty shared list when none is loaded, so the Where below never sees
            // null; with an empty list every one of the five listed ids returns false.
            if (CommBusiness.CommshortCutList == null)
            {
                CommBusiness.CommshortCutList = new List<t_shortcutkeyDto>();
            }
            if (spayid == Constants.PAY_ALIPAY || spayid == Constants.PAY_WECHAT ||
                spayid == Constants.PAY_UNIONPAY || spayid == Constants.PAY_VIP || spayid == Constants.PAY_DCPAY)
            {
                if (CommBusiness.CommshortCutList.Where(t => t.payid == spayid).Count() > 0)
                {
                    bReturn = true;
                }
            }
            else
            {
                bReturn = true;
            }
            return bReturn;
        }
        public static void PlaySoundWithMoney(string iCalleNoType, decimal mplaytotal)
        {
            Log4NetService.NotesToFile("开始播放支付语音,支付方式:" + iCalleNoType);
            // Nothing is announced unless PayVoiceFlag is exactly "0"; any other value, including
            // null, returns before logging beyond the first line.
            if (CommBusiness.cashRegisterParam.PayVoiceFlag != "0")
            {
                return;
            }
            if (CommBusiness.CommshortCutList == null)
            {
                CommBusiness.CommshortCutList = new List<t_shortcutkeyDto>();
            }
            // Plays when the id is one of the five listed types and has no shortcut, or when its
            // first matching shortcut has VoiceTipType 1. Any other id with no shortcut gets null
            // from ?., null == 1 is false, and it stays silent, as does a shortcut with another
            // VoiceTipType.
            if (!IsExistDefaultPayKey(iCalleNoType) || CommBusiness.CommshortCutList.Where(t => t.payid == iCalleNoType).FirstOrDefault()?.VoiceTipType == 1)
            {
                // NewVoiceType "0" switches to the synthesized sentence of PlaySoundWithMoneyTwo
                // instead of per-character clips.
                if (CommBusiness.mSystemParam.NewVoiceType == "0")
                {
                    PlaySoundWithMoneyTwo(iCalleNoType, mplaytotal);
                    return;
                }
                // The converted text is reshaped so that each of its characters names a clip file,
                // looked up later as Resources\Voice\<character>.wav.
                string svalue = new NumberConvertHelper(mplaytotal).ToString();
                string dianRight = "";
                string dianLeft = "";
                int idian = svalue.IndexOf(".");
                Log4NetService.NotesToFile("需要播放的值:" + svalue);
                try
                {
                    // With a dot, e.g. "12.50": left "12", right "50", trailing zeros and dots
                    // stripped from the right, giving "12点5元" ("12.05" gives "12点05元"). A dot
                    // with nothing after it leaves svalue unchanged.
                    if (idian >= 0)
                    {
                        dianLeft = svalue.Substring(0, idian);
                        dianRight = svalue.Substring(idian + 1);
                        if (!string.IsNullOrWhiteSpace(dianRight))
                        {
                            svalue = dianLeft + "点" + dianRight.TrimEnd('0').Replace(".", "").ToString() + "元";
                        }
                    }
                    else if (svalue.IndexOf("角") >= 0)
                    {
                        svalue = "零点" + svalue.Replace("角", "").Replace("分", "").ToString() + "元";
                    }
                    else
                    {
                        svalue = "零点" + svalue.Replace("0", "").ToString() + "元";
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("数字转换异常:" + ex.Message);
                }

                string mString = "";
                Thread thrd3 = null;
                mString = svalue;
                // Skips the announcement when the amount reduces to 零点元, as in the "0" case above.
                if (mString != "零点元")
                {
                    // The sleeps run on a background thread, so the caller returns at once; calls
                    // made close together can overlap, and IsBackground lets the process exit
                    // mid-announcement.
                    thrd3 = new Thread(new ThreadStart(delegate
                    {
                        string strval = "";
                        string sWavFileName = "";
                        // Chooses the intro clip and its cache key by payment id; any other id,
                        // including PAY_VIP and PAY_DCPAY, uses Common.wav under PayVoiceCommon.
                        if (iCalleNoType == Constants.PAY_WECHAT)
                        {
                            strval = Constants.PayVoiceWechat;
                            sWavFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\wechat.wav";
                        }
                        else if (iCalleNoType == Constants.PAY_UNIONPAY)
                        {
                            strval = Constants.PayVoiceUnionPay;
                            sWavFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\unionpay.wav";
                        }
                        else if (iCalleNoType == Constants.PAY_ALIPAY)
                        {
                            strval = Constants.PayVoiceAlipay;
                            sWavFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\alipay.wav";
                        }
                        else
                        {
                            strval = Constants.PayVoiceCommon;
                            sWavFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\Common.wav";
                        }
                        mposregvoice regvoice = null;
                        SoundPlayer player1 = null;
                        try
                        {
                            // The intro is cached under its Constants name. A hit replays it and
                            // waits 1000 ms; a miss loads the file, plays it, caches it and waits
                            // 1800 ms. A missing file is logged, and the amount is still read.
                            regvoice = System.Linq.Enumerable.FirstOrDefault(reglist, c => c.name.Equals(strval));
                            if (regvoice != null)
                            {
                                regvoice.player.Play();
                                Thread.Sleep(1000);
                            }
                            else
                            {
                                if (System.IO.File.Exists(sWavFileName))
                                {
                                    player1 = new SoundPlayer(sWavFileName);
                                    player1.Play();
                                    reglist.Add(new mposregvoice() { name = strval, player = player1 });
                                    Log4NetService.NotesToFile("文件:" + sWavFileName + "播放文本：" + strval);
                                    Thread.Sleep(1800);
                                }
                                else
                                {
                                    Log4NetService.NotesToFile("文件:" + sWavFileName + "未找到");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("异常:" + ex.ToString());
                        }
                        // The gap between character clips is PlayVoiceIntevel clamped to 400–1000
                        // ms, e.g. 250 becomes 400 and 1500 becomes 1000.
                        int iPlayVoiceInterval = CommBusiness.systemParam.PlayVoiceIntevel;
                        if (iPlayVoiceInterval < 400)
                        {
                            iPlayVoiceInterval = 400;
                        }
                        if (iPlayVoiceInterval > 1000)
                        {
                            iPlayVoiceInterval = 1000;
                        }
                        // Each character is its own clip, e.g. "12点5元" plays 1, 2, 点, 5, 元 with
                        // the clamped gap after each. SoundPlayer.Play returns immediately, so the
                        // sleep is what spaces the clips.
                        for (int i = 0; i < mString.Length; i++)
                        {
                            string newsStr = mString.Substring(i, 1);
                            // Cached by the single character, so repeated digits reuse one player;
                            // a character with no file is logged and skipped but still takes a
                            // gap.
                            regvoice = System.Linq.Enumerable.FirstOrDefault(reglist, c => c.name.Equals(newsStr));
                            if (regvoice != null)
                            {
                                try
                                {
                                    regvoice.player.Play();
                                }
                                catch (Exception ex)
                                {
                                    Log4NetService.NotesToFile("异常:" + ex.ToString());
                                }
                            }
                            else
                            {
                                sWavFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\" + newsStr + ".wav";
                                if (System.IO.File.Exists(sWavFileName))
                                {
                                    try
                                    {
                                        player1 = new SoundPlayer(sWavFileName);
                                        player1.Play();
                                        // The new player is kept under its character so later
                                        // announcements skip the disk load.
                                        reglist.Add(new mposregvoice() { name = newsStr, player = player1 });
                                        Log4NetService.NotesToFile("文件:" + sWavFileName + "播放文本：" + newsStr);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log4NetService.NotesToFile("异常:" + ex.ToString());
                                    }
                                }
                                else
                                {
                                    Log4NetService.NotesToFile("文件:" + sWavFileName + "未找到");
                                }
                            }
                            Thread.Sleep(iPlayVoiceInterval);
                        }
                    }));
                    thrd3.IsBackground = true;
                    thrd3.Start();
                }
            }
        }

        public static void PlayWavFile(CalleNoBillStatus PlayWavFlag)
        {
            // When PayVoiceFlag is not "0", only the payment, refund and VIP results are muted;
            // order, rider and platform statuses still play.
            if (CommBusiness.cashRegisterParam.PayVoiceFlag != "0")
            {
                switch (PlayWavFlag)
                {
                    case CalleNoBillStatus.PayOK:
                    case CalleNoBillStatus.PayFail:
                    case CalleNoBillStatus.RefundOK:
                    case CalleNoBillStatus.RefundFail:
                    case CalleNoBillStatus.VipPayOK:
                        return;
                }
            }

           
            try
            {
                string strval = "";
                // Maps each status to a Constants value that is used as-is as the file name under
                // Resources\Voice. An unmapped value leaves strval empty, the path then names the
                // folder itself, File.Exists returns false and nothing plays.
                switch (PlayWavFlag)
                {
                    case CalleNoBillStatus.PayOK:
                        strval = Constants.PayVoiceOk;
                        break;
                    case CalleNoBillStatus.PayFail:
                        strval = Constants.PayVoiceDefeat;
                        break;
                    case CalleNoBillStatus.RefundOK:
                        strval = Constants.PayVoiceRefund;
                        break;
                    case CalleNoBillStatus.RefundFail:
                        strval = Constants.PayVoiceRefundFail;
                        break;
                    case CalleNoBillStatus.NewOrder:
                        strval = Constants.PayVoiceNewOrder;
                        break;
                    case CalleNoBillStatus.RiderRecv:
                        strval = Constants.PayRiderRecv;
                        break;
                    case CalleNoBillStatus.RiderCancel:
                        strval = Constants.PayRiderCancel;
                        break;
                    case CalleNoBillStatus.CancelOrder:
                        strval = Constants.CancelOrder;
                        break;
                    case CalleNoBillStatus.ReminderOrder:
                        strval = Constants.ReminderOrder;
                        break;
                    case CalleNoBillStatus.VipPayOK:
                        strval = Constants.VipPayOk;
                        break;
                    case CalleNoBillStatus.WechatPayPwd:
                        strval = Constants.WechatPayPwd;
                        break;
                    case CalleNoBillStatus.NewELMOrder:
                        strval = Constants.NewELM;
                        break;
                    case CalleNoBillStatus.NewMTOrder:
                        strval = Constants.NewMT;
                        break;
                    case CalleNoBillStatus.ELMReminderOrder:
                        strval = Constants.ELMReminderOrder;
                        break;
                    case CalleNoBillStatus.MTReminderOrder:
                        strval = Constants.MTReminderOrder;
                        break;
                    case CalleNoBillStatus.ELMRefundOrder:
                        strval = Constants.ELMRefundOrder;
                        break;
                    case CalleNoBillStatus.MTRefundOrder:
                        strval = Constants.MTRefundOrder;
                        break;
                }
                string mPlayWavfile = "";
                mPlayWavfile = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\" + strval;
                if (System.IO.File.Exists(mPlayWavfile))
                {
                    // Each call makes a new MediaPlayer on its own background thread and stores it
                    // in the shared field, replacing the reference from any earlier call; errors
                    // are logged on that thread.
                    new System.Threading.Thread(() =>
                    {
                        try
                        {
                            if (mediaPlayer != null)
                            {
                                mediaPlayer = null;
                            }
                            mediaPlayer = new System.Windows.Media.MediaPlayer();
                            mediaPlayer.Open(new Uri(mPlayWavfile, UriKind.RelativeOrAbsolute));
                            mediaPlayer.Play();
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("异常:" + ex.ToString());
                        }
                    })
                    { IsBackground = true }.Start();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Cache entry pairing a lookup key with its loaded SoundPlayer. Depending on the caller,
        /// the key is a single character, a Constants intro name or a full file path.
        /// </summary>
        private class mposregvoice
        {
            private string _name;

            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private System.Media.SoundPlayer _player;

            public System.Media.SoundPlayer player
            {
                get { return _player; }
                set { _player = value; }
            }
        }
        /// <summary>
        /// Shared by all playback threads. Entries are only ever added, so each key's player is
        /// loaded from disk once and replayed afterwards.
        /// </summary>
        private static List<mposregvoice> reglist = new List<mposregvoice>();
        /// <summary>
        /// Holds the player that PlayWavFile created last.
        /// </summary>
        private static System.Windows.Media.MediaPlayer mediaPlayer = null;
        /// <summary>
        /// Reads the paid amount and, when economytotal &gt; 0, the saved amount, with no check of
        /// PayVoiceFlag or shortcut settings. Both decimals get the same reshaping as in
        /// PlaySoundWithMoney. Errors during playback are swallowed without a log entry.
        /// </summary>
        public static void NanNingVipPayPlaySoundWithMoney(decimal mplaytotal, decimal economytotal)
        {
            Log4NetService.NotesToFile("开始播放支付语音");
            string svalue = new NumberConvertHelper(mplaytotal).ToString();
            string svaluenew = new NumberConvertHelper(economytotal).ToString();
            string dianRight = "";
            string dianLeft = "";
            int idian = svalue.IndexOf(".");
            Log4NetService.NotesToFile("需要播放实付金额:" + svalue + "券值：" + svaluenew);
            try
            {
                if (idian >= 0)
                {
                    dianLeft = svalue.Substring(0, idian);
                    dianRight = svalue.Substring(idian + 1);
                    if (!string.IsNullOrWhiteSpace(dianRight))
                    {
                        svalue = dianLeft + "点" + dianRight.TrimEnd('0').Replace(".", "").ToString() + "元";
                    }
                }
                else if (svalue.IndexOf("角") >= 0)
                {
                    svalue = "零点" + svalue.Replace("角", "").Replace("分", "").ToString() + "元";
                }
                else
                {
                    svalue = "零点" + svalue.Replace("0", "").ToString() + "元";
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("数字转换异常:" + ex.Message);
            }

            // The saved amount is reshaped the same way; dianLeft and dianRight are overwritten
            // from this value.
            idian = svaluenew.IndexOf(".");
            try
            {
                if (idian >= 0)
                {
                    dianLeft = svaluenew.Substring(0, idian);
                    dianRight = svaluenew.Substring(idian + 1);
                    if (!string.IsNullOrWhiteSpace(dianRight))
                    {
                        svaluenew = dianLeft + "点" + dianRight.TrimEnd('0').Replace(".", "").ToString() + "元";
                    }
                }
                else if (svaluenew.IndexOf("角") >= 0)
                {
                    svaluenew = "零点" + svaluenew.Replace("角", "").Replace("分", "").ToString() + "元";
                }
                else
                {
                    svaluenew = "零点" + svaluenew.Replace("0", "").ToString() + "元";
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("数字转换异常:" + ex.Message);
            }

            string mString = "";
            mString = svalue;
            string mPlayWavfile = "";
            Thread thrd3 = null;
            mString = svalue;
            // Only the paid amount is tested; when it reduces to 零点元 the saved amount is not
            // announced either.
            if (mString != "零点元")
            {
                thrd3 = new Thread(new ThreadStart(delegate
                {
                    string sWavFileName = "";
                    // Vip.wav is cached under its full path, so it never collides with the
                    // single-character keys; after it plays, the thread waits 2000 ms whether or
                    // not it was cached.
                    sWavFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\Vip.wav";
                    mposregvoice regvoice = null;
                    SoundPlayer player1 = null;
                    if (System.IO.File.Exists(sWavFileName))
                    {
                        try
                        {
                            regvoice = System.Linq.Enumerable.FirstOrDefault(reglist, c => c.name.Equals(sWavFileName));
                            if (regvoice != null)
                            {
                                regvoice.player.Play();
                                Thread.Sleep(2000);
                            }
                            else
                            {
                                if (System.IO.File.Exists(sWavFileName))
                                {
                                    player1 = new SoundPlayer(sWavFileName);
                                    player1.Play();
                                    reglist.Add(new mposregvoice() { name = sWavFileName, player = player1 });
                                    Thread.Sleep(2000);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    // Same 400–1000 ms clamp as in PlaySoundWithMoney.
                    int iPlayVoiceInterval = CommBusiness.systemParam.PlayVoiceIntevel;
                    if (iPlayVoiceInterval < 400)
                    {
                        iPlayVoiceInterval = 400;
                    }
                    if (iPlayVoiceInterval > 1000)
                    {
                        iPlayVoiceInterval = 1000;
                    }
                    for (int i = 0; i < mString.Length; i++)
                    {
                        string newsStr = mString.Substring(i, 1);
                        regvoice = System.Linq.Enumerable.FirstOrDefault(reglist, c => c.name.Equals(newsStr));
                        if (regvoice != null)
                        {
                            try
                            {
                                regvoice.player.Play();
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        else
                        {
                            mPlayWavfile = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\" + newsStr + ".wav";
                            if (System.IO.File.Exists(mPlayWavfile))
                            {
                                try
                                {
                                    player1 = new SoundPlayer(mPlayWavfile);
                                    player1.Play();
                                    reglist.Add(new mposregvoice() { name = newsStr, player = player1 });
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                        Thread.Sleep(iPlayVoiceInterval);
                    }
                    // The saving part plays only for a positive economytotal. After a 200 ms pause
                    // comes wechat.wav, then one clip per character of the converted saving. Here
                    // wechat.wav is cached under its full path, apart from the PayVoiceWechat key
                    // used in PlaySoundWithMoney.
                    if (economytotal > 0)
                    {
                        //已帮您优惠
                        Thread.Sleep(200);
                        sWavFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\wechat.wav";
                        if (System.IO.File.Exists(sWavFileName))
                        {
                            regvoice = System.Linq.Enumerable.FirstOrDefault(reglist, c => c.name.Equals(sWavFileName));
                            if (regvoice != null)
                            {
                                try
                                {
                                    regvoice.player.Play();
                                    Thread.Sleep(2000);
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            else
                            {
                                if (System.IO.File.Exists(sWavFileName))
                                {
                                    try
                                    {
                                        player1 = new SoundPlayer(sWavFileName);
                                        player1.Play();
                                        reglist.Add(new mposregvoice() { name = sWavFileName, player = player1 });
                                        Thread.Sleep(2000);
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                            }
                        }

                        // The interval is read again from systemParam, so a setting changed during
                        // the first part applies to the saving.
                        iPlayVoiceInterval = CommBusiness.systemParam.PlayVoiceIntevel;
                        if (iPlayVoiceInterval < 400)
                        {
                            iPlayVoiceInterval = 400;
                        }
                        if (iPlayVoiceInterval > 1000)
                        {
                            iPlayVoiceInterval = 1000;
                        }
                        for (int i = 0; i < svaluenew.Length; i++)
                        {
                            string newsStr = svaluenew.Substring(i, 1);
                            regvoice = System.Linq.Enumerable.FirstOrDefault(reglist, c => c.name.Equals(newsStr));
                            if (regvoice != null)
                            {
                                try
                                {
                                    regvoice.player.Play();
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            else
                            {
                                mPlayWavfile = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\" + newsStr + ".wav";
                                if (System.IO.File.Exists(mPlayWavfile))
                                {
                                    try
                                    {
                                        player1 = new SoundPlayer(mPlayWavfile);
                                        player1.Play();
                                        reglist.Add(new mposregvoice() { name = newsStr, player = player1 });
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                            }
                            Thread.Sleep(iPlayVoiceInterval);
                        }
                    }
                }));
                thrd3.IsBackground = true;
                thrd3.Start();
            }
        }

        /// <summary>
        /// 组合式播放
        /// </summary>
        public static void PlaySoundWithMoneyTwo(string iCalleNoType, decimal mplaytotal)
        {
            // txtType 2 (PAY_VIP only) swaps 收款 for 金额 in the sentence; an id not listed leaves
            // strval empty, so the sentence starts with 收款.
            int txtType = 1;
            string strval = "";
            if (iCalleNoType == Constants.PAY_WECHAT)
            {
                strval = Constants.PayVoiceWechat;
            }
            else if (iCalleNoType == Constants.PAY_ALIPAY)
            {
                strval = Constants.PayVoiceAlipay;
            }
            else if (iCalleNoType == Constants.PAY_UNIONPAY)
            {
                strval = Constants.PayVoiceUnionPay;
            }
            else if (iCalleNoType == Constants.PAY_VIP)
            {
                strval = Constants.PayVoiceVip;
                txtType = 2;
            }
            else if (iCalleNoType == Constants.PAY_DCPAY)
            {
                strval = Constants.PayVoiceDcpay;
            }
            string mPlaynewfile = "";
            if (txtType == 1)
            {
                // F2 always gives two decimals, e.g. 12.5 becomes "12.50", and the whole sentence
                // goes to the synthesizer rather than to character clips.
                mPlaynewfile = strval + "收款" + mplaytotal.ToString("F2") + "元";
            }
            else
            {
                mPlaynewfile = strval + "金额" + mplaytotal.ToString("F2") + "元";
            }
            // PAY_WECHATDIGITAL replaces whatever sentence was built above with its own prefix.
            if(iCalleNoType == Constants.PAY_WECHATDIGITAL)
            {
                mPlaynewfile = Constants.PayVoiceWechatDigital + "收款" + mplaytotal.ToString("F2") + "元";
            }
            // Run blocks until speech ends, so it is started on a task to keep the caller free;
            // overlapping tasks share the one synthesizer.
            Task.Factory.StartNew(() => Run(mPlaynewfile));
        }

        /// <summary>
        /// Creates the shared synthesizer only on the first call, and later calls keep its
        /// settings. VoiceGender.NotSet accepts any installed voice. A failure is logged, and that
        /// text is not spoken.
        /// </summary>
        static void Run(string text)
        {
            try
            {
                if (synth == null)
                {
                    synth = new System.Speech.Synthesis.SpeechSynthesizer();
                    synth.SelectVoiceByHints(VoiceGender.NotSet);
                    synth.Rate = -1;
                    synth.Volume = 100;  //音量
                }
                synth.Speak(text);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("合成语音异常:" + ex.ToString());

            }
        }

        /// <summary>
        /// Plays a clip named by the caller, extension included, from Resources\Voice with a new,
        /// uncached SoundPlayer on a background thread. A missing file or any error gives silence
        /// with no log entry.
        /// </summary>
        public static void ScanPlaySound(string sWavFileName)
        {
            string mPlayWavfile = "";
            mPlayWavfile = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\" + sWavFileName;
            if (System.IO.File.Exists(mPlayWavfile))
            {
                new System.Threading.Thread(() =>
                {
                    try
                    {
                        SoundPlayer player1 = new SoundPlayer(mPlayWavfile);
                        player1.Play();
                    }
                    catch
                    {
                    }
                })
                { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Same steps as ScanPlaySound: a fresh SoundPlayer per call, silent on a missing file or
        /// error.
        /// </summary>
        public static void ScanPlayTipSound(string sWavFileName)
        {
            string mPlayWavfile = "";
            mPlayWavfile = System.AppDomain.CurrentDomain.BaseDirectory + @"Resources\Voice\" + sWavFileName;
            if (System.IO.File.Exists(mPlayWavfile))
            {
                new System.Threading.Thread(() =>
                {
                    try
                    {
                        SoundPlayer player1 = new SoundPlayer(mPlayWavfile);
                        player1.Play();
                    }
                    catch
                    {
                    }
                })
                { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// 语音合成播放
        /// </summary>
        /// <param name="text"></param>
        /// <param name="rate">语速</param>
        public static void Speak(string text, int rate=-1)
        {
            // Unlike Run, builds a new synthesizer on each call and speaks on the caller's thread,
            // so the caller waits until the text ends. rate uses System.Speech's -10 to 10 scale,
            // where 0 is normal speed.
            try
            {
                System.Speech.Synthesis.SpeechSynthesizer os = new System.Speech.Synthesis.SpeechSynthesizer();
                os.SelectVoiceByHints(System.Speech.Synthesis.VoiceGender.NotSet);
                os.Rate = rate;
                os.Volume = 100;  //音量
                os.Speak(text);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("语音合成播放异常:" + ex.ToString());

            }
        }

        /// <summary>
        /// Explicit, non-contiguous values. PlayWavFile maps every member to a clip, and the five
        /// payment, refund and VIP members are the only ones PayVoiceFlag can mute.
        /// </summary>
        public enum CalleNoBillStatus
        {
            PayOK = 2,
            PayFail = 8,
            RefundOK = 11,
            RefundFail = 12,
            NewOrder = 13,
            RiderRecv = 15,
            RiderCancel = 16,
            CancelOrder = 17,
            ReminderOrder = 18,
            VipPayOK = 19,
            WechatPayPwd = 20,
            NewELMOrder = 21,
            NewMTOrder = 22,
            ELMReminderOrder = 23,
            MTReminderOrder = 24,
            ELMRefundOrder = 25,
            MTRefundOrder = 26,
        }
    }
}
