/*
 * Holds reseller branding text: a name, a prefix and a longer content string, plus creation and
 * edit timestamps and a del marker, each stored as given with no checks.
 */
using System; 
using System.Windows;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-05-23 10:50:00")]
    public class t_oem : BaseModel
    {

        private string _oemName;

        [MaxLength(100)]
        public string oem_name
        {
            get
            {
                return _oemName;
            }

            set
            {
                _oemName= value;
            }
        }

        private string _prefix;

        /// <summary>
        /// prefix allows 250 characters and content 1000, but the setters do not truncate, so
        /// longer text is kept in memory unchanged.
        /// </summary>
        [MaxLength(250)]
        public string prefix
        {
            get
            {
                return _prefix;
            }

            set
            {
                _prefix= value;
            }
        }

        private string _content;

        [MaxLength(1000)]
        public string content
        {
            get
            {
                return _content;
            }

            set
            {
                _content= value;
            }
        }

        /// <summary>
        /// create_date and edit_date are nullable, so an unset value reads as null rather than the
        /// DateTime.MinValue seen in the campaign records.
        /// </summary>
        private DateTime ? _createDate;

        public DateTime ? create_date
        {
            get
            {
                return _createDate;
            }

            set
            {
                _createDate= value;
            }
        }

        private DateTime ? _editDate;

        public DateTime ? edit_date
        {
            get
            {
                return _editDate;
            }

            set
            {
                _editDate= value;
            }
        }

        private int _del;

        /// <summary>
        /// del is an unchecked int that defaults to 0; no code here reads it or filters records by
        /// it.
        /// </summary>
        public int del
        {
            get
            {
                return _del;
            }

            set
            {
                _del= value;
            }
        }
    }
}
