/*
 * Holds one coded entry with a code, its display value and a type code, and turns the type code
 * into a readable type label. Setting typeid looks the code up among ReasonType's constants and
 * writes the matching label into typename. Only IsSelected raises a change notice; the other
 * setters just store values.
 */
using DataContracts;

namespace Models.DtoModels
{
    public class t_bi_reason_infoDto : BaseModel
    {
        public virtual bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // The selection state is the one value here that raises a change notice, so that a
                // bound list can reflect it.
                RaisePropertyChanged("IsSelected");
            }
        }
        private bool isSelected;
        //编码内码
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; }
        }
        private int m_spid;
        //门店内码
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; }
        }
        private int m_sid;
        //编码
        public string code
        {
            get { return m_code; }
            set { m_code = value; }
        }
        private string m_code;
        //名称
        public string value
        {
            get { return m_value; }
            set { m_value = value; }
        }
        private string m_value;
        //代码类型（对应enumReasonType-YSB——挂账单位 YJB—协议单位 XFF——券类型 ZK——折扣类型 DFSF——抵方省付 DQZK——对其折扣  XID——消费ID TP——团餐）
        public string typeid
        {
            get { return m_typeid; }
            set {
                m_typeid = value;
                // A string switch matches by exact, case-sensitive equality; a null or unlisted
                // code matches no case, and since there is no default branch, typename keeps its
                // previous label. For example, setting YSB and then an unlisted code still leaves
                // the YSB label.
                switch (value)
                {
                    case ReasonType.YSB:
                        this.typename = "应收挂账单位";
                        break;
                    case ReasonType.YJB:
                        this.typename = "协议挂账单位";
                        break;
                    case ReasonType.XFF:
                        this.typename = "消费券方式";
                        break;
                    case ReasonType.ZKLX:
                        this.typename = "折扣类型";
                        break;
                    case ReasonType.DFSF:
                        this.typename = "抵方省付";
                        break;
                    case ReasonType.XID:
                        this.typename = "消费ID";
                        break;
                    case ReasonType.TP:
                        this.typename = "套票ID";
                        break;
                }
            }
        }
        private string m_typeid;
        //类型内名称
        public string typename
        {
            get { return m_typename; }
            // Setting typename directly after typeid replaces the derived label, while a typename
            // set before a matching typeid is overwritten by it, so the order of assignment
            // decides the result.
            set { m_typename = value; }
        }
        private string m_typename;
    }
}
