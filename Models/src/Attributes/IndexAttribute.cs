using System;

namespace Models.Attributes
{
    /// <summary>
    /// 索引：属性名为索引名，IndexColumn为索引列
    /// </summary>
    public class IndexAttribute : Attribute
    {
        private string[] _indexColumn;

        public string[] IndexColumn
        {
            get { return _indexColumn; }
            set { _indexColumn = value; }
        }

        /// <summary>
        /// 唯一索引：replace into 按这些列覆盖
        /// </summary>
        public bool Unique { get; set; }

        public IndexAttribute(params string[] indexColumn)
        {
            IndexColumn = indexColumn;
        }
    }
}
