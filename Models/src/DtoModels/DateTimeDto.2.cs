/*
 * Wraps a single DateTime in a bindable object whose setter raises a change notification through
 * BaseModel on every assignment, even when the value is unchanged.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 解决DataGrid绑定DateTime属性未更新导致时间颠倒问题
    /// </summary>
    public class DateTimeDto : BaseModel
    {
        private DateTime _DataDateTime;

        public DateTime DataDateTime
        {
            get => _DataDateTime;
            set
            {
                _DataDateTime = value;
                RaisePropertyChanged(nameof(DataDateTime));
            }
        }
    }
}
