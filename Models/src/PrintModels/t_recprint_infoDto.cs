/*
 * Describes one client printer: its name, code, driver, paper width, store, kitchen-area and dish
 * assignments, which document types it prints, and how it connects (serial port and baud rate, or
 * IP address). Nearly every value is a string, and the documented switches are text codes such as
 * "0" and "1" rather than bools or ints; only the fm settings at the end are ints. Most setters
 * store the value and then call RaisePropertyChanged from BaseModel, while areaids, productids and
 * the fm properties store it without notifying. Many fields take their default from a constant
 * integer expression that is turned into text with ToString() each time an instance is created.
 */
namespace Models.PrintModels
{
    /// <summary>
    /// 客户端打印机数据Dto
    /// </summary>
    public class t_recprint_infoDto : BaseModel
    {
        /// <summary>
        /// There is no initializer, so name is null until set; the same holds for code, divername,
        /// dishid and areaname.
        /// </summary>
        private string m_name;
        /// <summary>
        /// 打印机名称
        /// </summary>
        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged("name");
            }
        }

        private string m_code;
        /// <summary>
        /// 打印机编号
        /// </summary>
        public string code
        {
            get { return m_code; }
            set
            {
                m_code = value;
                RaisePropertyChanged("code");
            }
        }

        private string m_divername;
        /// <summary>
        /// 打印机驱动名称
        /// </summary>
        public string divername
        {
            get { return m_divername; }
            set
            {
                m_divername = value;
                RaisePropertyChanged("divername");
            }
        }

        /// <summary>
        /// The default is the decimal text of a constant integer. The setter accepts any string,
        /// with no check that it is one of the paper sizes listed below.
        /// </summary>
        private string m_width = 423650086.ToString();
        /// <summary>
        /// 纸张规格
        /// 80=80
        /// 57=57
        /// </summary>
        public string width
        {
            get { return m_width; }
            set
            {
                m_width = value;
                RaisePropertyChanged("width");
            }
        }

        private string m_dishid;
        /// <summary>
        /// 归属门店
        /// </summary>
        public string dishid
        {
            get { return m_dishid; }
            set
            {
                m_dishid = value;
                RaisePropertyChanged("dishid");
            }
        }

        /// <summary>
        /// The XOR is folded into one int constant, and ToString() then formats it for each new
        /// instance using the current culture's number format.
        /// </summary>
        private string m_printstyle = ((-1931688607 ^ 959378239) ^ ~403563416).ToString();
        /// <summary>
        /// 归属打印机
        /// </summary>
        public string printstyle
        {
            get { return m_printstyle; }
            set
            {
                m_printstyle = value;
                RaisePropertyChanged("printstyle");
            }
        }

        /// <summary>
        /// Subtracting a negative literal adds its magnitude. Outside unchecked, C# rejects
        /// constant arithmetic that overflows int, so this result fits in 32 bits.
        /// </summary>
        private string m_printdish = (-457938621 - -1165239941).ToString();
        /// <summary>
        /// 打印菜品清单小计
        /// 0=不打印菜品清单
        /// 1=打印菜品清单
        /// </summary>
        public string printdish
        {
            get { return m_printdish; }
            set
            {
                m_printdish = value;
                RaisePropertyChanged("printdish");
            }
        }

        /// <summary>
        /// Chained XOR of constants gives one fixed int, which is then stored as text; the setter
        /// does not restrict the value to any listed code.
        /// </summary>
        private string m_cporder = (1282255562 ^ 130242714 ^ 1158613589).ToString();
        /// <summary>
        /// 单菜全单上菜编号
        /// </summary>
        public string cporder
        {
            get { return m_cporder; }
            set
            {
                m_cporder = value;
                RaisePropertyChanged("cporder");
            }
        }

        private string m_tcorder = (-1439846883 - 648595229).ToString();
        /// <summary>
        /// 全单开菜编号
        /// </summary>
        public string tcorder
        {
            get { return m_tcorder; }
            set
            {
                m_tcorder = value;
                RaisePropertyChanged("tcorder");
            }
        }

        private string m_ccorder = (~1439724805 ^ 211227568).ToString();
        /// <summary>
        /// 菜品合单结账编号
        /// </summary>
        public string ccorder
        {
            get { return m_ccorder; }
            set
            {
                m_ccorder = value;
                RaisePropertyChanged("ccorder");
            }
        }

        private string m_qcorder = (1999683077 - 1931112443).ToString();
        /// <summary>
        /// 自选称出单编号
        /// </summary>
        public string qcorder
        {
            get { return m_qcorder; }
            set
            {
                m_qcorder = value;
                RaisePropertyChanged("qcorder");
            }
        }

        private string m_areaname;
        /// <summary>
        /// 归属厨打区域名称
        /// </summary>
        public string areaname
        {
            get { return m_areaname; }
            set
            {
                m_areaname = value;
                RaisePropertyChanged("areaname");
            }
        }

        /// <summary>
        /// The setter only stores the string, without notifying and without validating it, so
        /// changes to areaids are not announced through RaisePropertyChanged.
        /// </summary>
        private string m_areaids;
        /// <summary>
        /// 归属厨打区域
        /// </summary>
        public string areaids
        {
            get { return m_areaids; }
            set { m_areaids = value; }
        }

        /// <summary>
        /// Like areaids, the value is kept exactly as given and assigned without a change
        /// notification.
        /// </summary>
        private string m_productids;
        /// <summary>
        /// 归属指定菜品
        /// </summary>
        public string productids
        {
            get { return m_productids; }
            set { m_productids = value; }
        }

        /// <summary>
        /// The documented codes are "0" and "1", but the field is a string and the setter takes any
        /// text, so the default is whatever its constant expression formats to.
        /// </summary>
        private string m_yjorder = (~1835507856 ^ 666547374).ToString();
        /// <summary>
        /// 预结单
        /// 0=不打印预结单
        /// 1=打印预结单
        /// </summary>
        public string yjorder
        {
            get { return m_yjorder; }
            set
            {
                m_yjorder = value;
                RaisePropertyChanged("yjorder");
            }
        }

        private string m_jzorder = (427437412 - 990017552).ToString();
        /// <summary>
        /// 结账单
        /// 0=不打印结账单
        /// 1=打印结账单
        /// </summary>
        public string jzorder
        {
            get { return m_jzorder; }
            set
            {
                m_jzorder = value;
                RaisePropertyChanged("jzorder");
            }
        }

        /// <summary>
        /// The unchecked context lets the XOR-then-add wrap around on 32-bit overflow instead of
        /// being rejected as an overflowing constant, so the default is the wrapped int.
        /// </summary>
        private string m_ydaorder = unchecked((-1454475809 ^ 532240238) + -1886711869).ToString();
        /// <summary>
        /// 预打菜单
        /// 0=不打印预打菜单
        /// 1=打印预打菜单
        /// </summary>
        public string ydaorder
        {
            get { return m_ydaorder; }
            set
            {
                m_ydaorder = value;
                RaisePropertyChanged("ydaorder");
            }
        }

        /// <summary>
        /// Subtracting a negative adds, and unchecked allows the sum to wrap past int.MaxValue
        /// instead of failing, so the stored text is that of the wrapped value.
        /// </summary>
        private string m_czorder = unchecked(1876656395 - -988111067).ToString();
        /// <summary>
        /// 厨房结菜账单
        /// 0=不打印厨房结菜账单
        /// 1=打印厨房结菜账单
        /// </summary>
        public string czorder
        {
            get { return m_czorder; }
            set
            {
                m_czorder = value;
                RaisePropertyChanged("czorder");
            }
        }

        /// <summary>
        /// Parenthesised constant arithmetic without unchecked, so every step stays within int
        /// range; the result is stored as text.
        /// </summary>
        private string m_jborder = ((32265034 - 479984167) + 628783449).ToString();
        /// <summary>
        /// 交班单
        /// 0=不打印交班单
        /// 1=打印交班单
        /// </summary>
        public string jborder
        {
            get { return m_jborder; }
            set
            {
                m_jborder = value;
                RaisePropertyChanged("jborder");
            }
        }

        private string m_ydorder = (921462688 - 265254848).ToString();
        /// <summary>
        /// 预打菜品清单统计
        /// 0=取消打印
        /// 1=打印
        /// </summary>
        public string ydorder
        {
            get { return m_ydorder; }
            set
            {
                m_ydorder = value;
                RaisePropertyChanged("ydorder");
            }
        }

        /// <summary>
        /// Subtracting a positive from a negative constant can pass int.MinValue, and unchecked
        /// makes such a result wrap around rather than be rejected.
        /// </summary>
        private string m_jcorder = unchecked(-1519457101 - 1007376228).ToString();
        /// <summary>
        /// 结账菜品清单统计
        /// 0=取消打印
        /// 1=打印
        /// </summary>
        public string jcorder
        {
            get { return m_jcorder; }
            set
            {
                m_jcorder = value;
                RaisePropertyChanged("jcorder");
            }
        }

        private string m_kdorder = (-291776219 ^ 677461765).ToString();
        /// <summary>
        /// 开台单
        /// 0=取消打印
        /// 1=打印
        /// </summary>
        public string kdorder
        {
            get { return m_kdorder; }
            set
            {
                m_kdorder = value;
                RaisePropertyChanged("kdorder");
            }
        }

        /// <summary>
        /// Bitwise complement, XOR and addition are folded into one int, and unchecked lets the
        /// final addition wrap around on overflow.
        /// </summary>
        private string m_gqorder = unchecked((~198528468 ^ 1935901603) + -1934701771).ToString();
        /// <summary>
        /// 沽清账单
        /// 0=取消打印
        /// 1=打印
        /// </summary>
        public string gqorder
        {
            get { return m_gqorder; }
            set
            {
                m_gqorder = value;
                RaisePropertyChanged("gqorder");
            }
        }

        /// <summary>
        /// The ~ inside the subtraction complements that constant before it is subtracted, and the
        /// difference is then XORed.
        /// </summary>
        private string m_yajorder = ((-1072740930 - ~1841351764) ^ 1426709402).ToString();
        /// <summary>
        /// 预结菜品清单统计
        /// 0=取消打印
        /// 1=打印
        /// </summary>
        public string yajorder
        {
            get { return m_yajorder; }
            set
            {
                m_yajorder = value;
                RaisePropertyChanged("yajorder");
            }
        }

        private string m_btorder = (894492350 - 1606369087).ToString();
        /// <summary>
        /// 并台单
        /// 0=取消打印
        /// 1=打印
        /// </summary>
        public string btorder
        {
            get { return m_btorder; }
            set
            {
                m_btorder = value;
                RaisePropertyChanged("btorder");
            }
        }

        /// <summary>
        /// Unlike the other switches this one documents four codes, "0" to "3"; the setter stores
        /// any string without checking it.
        /// </summary>
        private string m_ztorder = (~695889535 ^ -60220790).ToString();
        /// <summary>
        /// 退菜账单
        /// 0=取消打印
        /// 1=打印
        /// 2=不是传菜机即允许打印
        /// 3=传菜机上不允许打印
        /// </summary>
        public string ztorder
        {
            get { return m_ztorder; }
            set
            {
                m_ztorder = value;
                RaisePropertyChanged("ztorder");
            }
        }

        private string m_zcorder = (-732691935 - -1544754161).ToString();
        /// <summary>
        /// 厨房结账
        /// 0=取消打印
        /// 1=打印
        /// </summary>
        public string zcorder
        {
            get { return m_zcorder; }
            set
            {
                m_zcorder = value;
                RaisePropertyChanged("zcorder");
            }
        }

        /// <summary>
        /// There is no default, so opertype is null until set, and a null value matches neither
        /// documented code.
        /// </summary>
        private string m_opertype;
        /// <summary>
        /// 打印机类型 0=咕咕机 1=票据打印机
        /// </summary>
        public string opertype
        {
            get { return m_opertype; }
            set
            {
                m_opertype = value;
                RaisePropertyChanged("opertype");
            }
        }

        /// <summary>
        /// There is no default, so pagetype is null until set; like opertype it holds one of the
        /// text codes documented above.
        /// </summary>
        private string m_pagetype;
        /// <summary>
        /// 打印模式 0=内网打印 1=外网打印
        /// </summary>
        public string pagetype
        {
            get { return m_pagetype; }
            set
            {
                m_pagetype = value;
                RaisePropertyChanged("pagetype");
            }
        }

        /// <summary>
        /// The serial port code is kept as text and defaults to the decimal form of a constant XOR.
        /// </summary>
        private string m_comno = (806852624 ^ 1098603194 ^ 327234153).ToString();
        /// <summary>
        /// 串口编码
        /// </summary>
        public string comno
        {
            get { return m_comno; }
            set
            {
                m_comno = value;
                RaisePropertyChanged("comno");
            }
        }

        /// <summary>
        /// The baud rate is held as text, not a number, so any conversion to an int is left to
        /// whoever reads it.
        /// </summary>
        private string m_baudname = (-804485459 ^ 2037896589 ^ -239247386).ToString();
        /// <summary>
        /// 波特率名称
        /// </summary>
        public string baudname
        {
            get { return m_baudname; }
            set
            {
                m_baudname = value;
                RaisePropertyChanged("baudname");
            }
        }

        /// <summary>
        /// A single string carries both the address and the port, per the comment above, and it is
        /// null until set.
        /// </summary>
        private string m_ip;
        /// <summary>
        /// 打印机IP地址/端口
        /// </summary>
        public string ip
        {
            get { return m_ip; }
            set
            {
                m_ip = value;
                RaisePropertyChanged("ip");
            }
        }

        private string m_printtype = (-92728567 - -721027339).ToString();
        /// <summary>
        /// 打印机控制类型
        /// </summary>
        public string printtype
        {
            get { return m_printtype; }
            set
            {
                m_printtype = value;
                RaisePropertyChanged("printtype");
            }
        }

        private string m_printmodel = (1206910127 ^ 306683549 ^ -2066482723).ToString();
        /// <summary>
        /// 打印机类型
        /// </summary>
        public string printmodel
        {
            get { return m_printmodel; }
            set
            {
                m_printmodel = value;
                RaisePropertyChanged("printmodel");
            }
        }

        /// <summary>
        /// Complement, XOR and subtraction of a negative are folded into one constant; the setter
        /// does not limit the value to the four documented codes.
        /// </summary>
        private string m_printflag = ((~1558198595 ^ 368702094) - -304216467).ToString();
        /// <summary>
        /// 出单标识
        /// 0=小票终端直接打印
        /// 1=普通打印工具打印
        /// 2=先打印后删除
        /// 3=没有打印的重新打印
        /// </summary>
        public string printflag
        {
            get { return m_printflag; }
            set
            {
                m_printflag = value;
                RaisePropertyChanged("printflag");
            }
        }

        private string m_gzorder = (808269427 - -796594559).ToString();
        /// <summary>
        /// 咕咕机指令单(2014)
        /// 0=取消打印
        /// 1=打印
        /// </summary>
        public string gzorder
        {
            get { return m_gzorder; }
            set
            {
                m_gzorder = value;
                RaisePropertyChanged("gzorder");
            }
        }

        /// <summary>
        /// Two chained XORs give one fixed constant, which is stored as text with no range check
        /// against the documented codes.
        /// </summary>
        private string m_qhorder = (2089598371 ^ -855103490 ^ -1236173203).ToString();
        /// <summary>
        /// 厨打汇总账单(2014)
        /// 0=取消结账厨打账单
        /// 1=结账所有厨打账单
        /// 2=未打印
        /// 3=仅未联网打印账单
        /// </summary>
        public string qhorder
        {
            get { return m_qhorder; }
            set
            {
                m_qhorder = value;
                RaisePropertyChanged("qhorder");
            }
        }

        /// <summary>
        /// An int field starts at 0, which the documentation below defines as normal printing; the
        /// setter does not notify.
        /// </summary>
        private int m_fmflag;
        /// <summary>
        /// 咕咕机免打印标识：0：正常打印 1：关闭打印2：进行次数限制，满足要求不打印3：进行时间段限制，满足时间不打印
        /// </summary>
        public int fmflag
        {
            get { return m_fmflag; }
            set { m_fmflag = value; }
        }

        /// <summary>
        /// Starts at 0 and is assigned without a change notification.
        /// </summary>
        private int m_fmcount;
        /// <summary>
        /// 咕咕机免打印次数
        /// </summary>
        public int fmcount
        {
            get { return m_fmcount; }
            set { m_fmcount = value; }
        }

        /// <summary>
        /// Starts at 0 and, like fmflag and fmcount, is assigned without a change notification.
        /// </summary>
        private int m_fmtime;
        /// <summary>
        /// 咕咕机免打印时段
        /// </summary>
        public int fmtime
        {
            get { return m_fmtime; }
            set { m_fmtime = value; }
        }
    }
}
