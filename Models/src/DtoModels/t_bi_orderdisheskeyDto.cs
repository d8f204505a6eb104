/*
 * Holds the keyboard shortcut text for each ordering action, with each property tagged by a Name
 * attribute that gives the action's label. Every setter goes through the inherited
 * SetPropertyValue, passing the backing field by ref along with the property name. Each shortcut
 * starts from a CTRL+letter default, so a new instance already has a complete key map.
 */
using Models.Attributes;

namespace Models.DtoModels
{
    /// <summary>
    /// Unlike the other setting objects, this derives from NotificationObject rather than BaseModel
    /// and carries no Serializable attribute.
    /// </summary>
    public class t_bi_orderdisheskeyDto : NotificationObject
    {
        /// <summary>
        /// The Name attribute pairs this shortcut with its action label, here the one for choosing
        /// a dish's specification and cooking method.
        /// </summary>
        [Name("规格做法")]
        public string KeySpecificationPractice { 
			get{ return _KeySpecificationPractice;}
			// Passing nameof keeps the reported name in step with the property if it is ever
			// renamed, which a hard-coded string would not.
			set{ this.SetPropertyValue(ref _KeySpecificationPractice, value, nameof(KeySpecificationPractice));}
		}
        [Name("菜品打折")]
        public string KeyDProductDiscount { 
			get{ return _KeyDProductDiscount;}
			set{ this.SetPropertyValue(ref _KeyDProductDiscount, value, nameof(KeyDProductDiscount));}
		}
        [Name("改价")]
        public string KeyAlterThePrice { 
			get{ return _KeyAlterThePrice;}
			set{ this.SetPropertyValue(ref _KeyAlterThePrice, value, nameof(KeyAlterThePrice));}
		}
        [Name("删除")]
        public string KeyProductDelete { 
			get{ return _KeyProductDelete;}
			set{ this.SetPropertyValue(ref _KeyProductDelete, value, nameof(KeyProductDelete));}
		}
        [Name("清空")]
        public string KeyClear { 
			get{ return _KeyClear;}
			set{ this.SetPropertyValue(ref _KeyClear, value, nameof(KeyClear));}
		}
        [Name("数量")]
        public string KeyQty { 
			get{ return _KeyQty;}
			set{ this.SetPropertyValue(ref _KeyQty, value, nameof(KeyQty));}
		}
        [Name("赠送")]
        public string KeyProductGift { 
			get{ return _KeyProductGift;}
			set{ this.SetPropertyValue(ref _KeyProductGift, value, nameof(KeyProductGift));}
		}
        [Name("打包")]
        public string KeyPack { 
			get{ return _KeyPack;}
			set{ this.SetPropertyValue(ref _KeyPack, value, nameof(KeyPack));}
		}
        [Name("挂单")]
        public string KeyPendingOrder { 
			get{ return _KeyPendingOrder;}
			set{ this.SetPropertyValue(ref _KeyPendingOrder, value, nameof(KeyPendingOrder));}
		}
        [Name("整单折扣")]
        public string KeyProductAllDiscount { 
			get{ return _KeyProductAllDiscount;}
			set{ this.SetPropertyValue(ref _KeyProductAllDiscount, value, nameof(KeyProductAllDiscount));}
		}
        [Name("整单备注")]
        public string KeyWholeNote { 
			get{ return _KeyWholeNote;}
			set{ this.SetPropertyValue(ref _KeyWholeNote, value, nameof(KeyWholeNote));}
		}
        [Name("开钱箱")]
        public string KeyOpenCaseBox { 
			get{ return _KeyOpenCaseBox;}
			set{ this.SetPropertyValue(ref _KeyOpenCaseBox, value, nameof(KeyOpenCaseBox));}
		}
        [Name("临时菜")]
        public string KeyTemporarDishes { 
			get{ return _KeyTemporarDishes;}
			set{ this.SetPropertyValue(ref _KeyTemporarDishes, value, nameof(KeyTemporarDishes));}
		}
        [Name("修改套餐")]
        public string KeyModifyPlan { 
			get{ return _KeyModifyPlan;}
			set{ this.SetPropertyValue(ref _KeyModifyPlan, value, nameof(KeyModifyPlan));}
		}
        private string _KeySpecificationPractice = "CTRL+D";
        private string _KeyDProductDiscount = "CTRL+S";
        private string _KeyAlterThePrice = "CTRL+F";
        private string _KeyProductDelete = "CTRL+G";
        private string _KeyClear = "CTRL+K";
        private string _KeyQty = "CTRL+L";
        private string _KeyProductGift = "CTRL+H";
        private string _KeyPack = "CTRL+J";
        private string _KeyPendingOrder = "CTRL+Q";
        private string _KeyProductAllDiscount = "CTRL+E";
        private string _KeyWholeNote = "CTRL+A";
        private string _KeyOpenCaseBox = "CTRL+W";
        private string _KeyTemporarDishes = "CTRL+I";
        /// <summary>
        /// A value assigned later is stored exactly as given, and nothing in this class stops two
        /// actions from ending up with the same shortcut.
        /// </summary>
        private string _KeyModifyPlan = "CTRL+P";
    }
}
