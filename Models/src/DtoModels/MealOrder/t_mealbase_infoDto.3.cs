/*
 * Describes one row with a selection flag and a sequence number, both of which notify bindings
 * when changed. The five identifying values are plain auto-properties, so changing them raises no
 * notification. recno starts at 1 and is not checked or renumbered here.
 */
using System;

namespace Models.DtoModels.MealOrder
{
    public class t_mealbase_infoDto : BaseModel
    {

        private bool _IsSelected;

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                // Notifies on every assignment, including when the value stays the same.
                _IsSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Every new instance starts at 1; any numbering of rows has to be assigned from outside.
        /// </summary>
        private int _recno = 1;

        public int recno
        {
            get { return _recno; }
            set
            {
                _recno = value;
                this.RaisePropertyChanged("recno");


            }
        }
        /// <summary>
        /// sid
        /// </summary>
        public Int64 sid { get; set; }
        /// <summary>
        /// spid
        /// </summary>
        public Int64 spid { get; set; }
        /// <summary>
        /// comno
        /// </summary>
        public String comno { get; set; }
        /// <summary>
        /// mealbaseno
        /// </summary>
        public String mealbaseno { get; set; }
        /// <summary>
        /// computername
        /// </summary>
        public String computername { get; set; }
    }
}
