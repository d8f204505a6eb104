/*
 * Holds one spec record, an id, a name and a sort value, as plain properties over private fields.
 * Unlike the other record types here, none of its setters calls RaisePropertyChanged, so its
 * changes are never announced.
 */
using System;


namespace Models.DtoModels
{
	/// <summary>
	/// t_bi_spec
	/// </summary>
    [Serializable]
    public class t_bi_specDto : BaseModel
    {
        #region Model
        private int _spid;
        private string _specid;
        private string _name;
        /// <summary>
        /// Any int is accepted, and this class applies no ordering of its own.
        /// </summary>
        private int _isort;
        /// <summary>
        /// spid
        /// </summary>		
        public int spid
        {
            set { this._spid = value; }
            get { return this._spid; }
        }
        /// <summary>
        /// specid
        /// </summary>		
        public string specid
        {
            set { this._specid = value; }
            get { return this._specid; }
        }
        /// <summary>
        /// name
        /// </summary>		
        public string name
        {
            set { this._name = value; }
            get { return this._name; }
        }
        /// <summary>
        /// isort
        /// </summary>		
        public int isort
        {
            set { this._isort = value; }
            get { return this._isort; }
        }
        #endregion Model
    }
}
