/*
 * Implements INotifyPropertyChanged for the model classes. Subscribers live in one delegate field
 * that is updated with a compare-and-swap loop, and RaisePropertyChanged sends a property name to
 * them. SetPropertyValue stores a value, runs an optional callback and notifies only on a real
 * change, and baseRound rounds halves away from zero.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;  
using System.Runtime.CompilerServices;

namespace Models
{
    [Serializable]
    public class NotificationObject : INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized keeps subscribers out of serialized data, so a deserialized object starts
        /// with no handlers and raises nothing until someone subscribes again.
        /// </summary>
        [NonSerialized]  
        private PropertyChangedEventHandler propertyChangedEventHandler;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler originalHandler = this.propertyChangedEventHandler;
                PropertyChangedEventHandler newHandler;
                do
                {
                    // record the original value we got  
                    newHandler = originalHandler;
                    // combine it with the new handler  
                    PropertyChangedEventHandler combinedHandler = (PropertyChangedEventHandler)Delegate.Combine(newHandler, value);
                    // write back the combined value if it hadn't changed. if the value  
                    // was modified by another thread, repeat the process.  
                    originalHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedEventHandler, combinedHandler, newHandler);
                }
                while (originalHandler != newHandler);
            }
            // Removing a handler that was never added leaves the list as it was; removing the last
            // one sets the field back to null.
            remove
            {
                // same as above, with Remove instead of Combine  
                PropertyChangedEventHandler originalHandler = this.propertyChangedEventHandler;
                PropertyChangedEventHandler newHandler;
                do
                {
                    newHandler = originalHandler;
                    PropertyChangedEventHandler combinedHandler = (PropertyChangedEventHandler)Delegate.Remove(newHandler, value);
                    originalHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedEventHandler, combinedHandler, newHandler);
                }
                while (originalHandler != newHandler);
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers the field is null and the call does nothing.
            if (propertyChangedEventHandler != null)
            {
                this.propertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }

        public bool SetPropertyValue<T>(ref T storage, T value, [CallerMemberName] string propertyName = "")
        {
            return SetPropertyValue(ref storage, value, null, propertyName);
        }

        public bool SetPropertyValue<T>(ref T storage, T value, Action onPropertyValueChanged, [CallerMemberName] string propertyName = "")
        {
            // Equal values under EqualityComparer<T>.Default return false with no callback and no
            // event; otherwise the callback runs after the store and before notification. For
            // example, assigning "A" twice from a Name setter raises PropertyChanged("Name") once.
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            if (onPropertyValueChanged != null)
            {
                onPropertyValueChanged();
            }
            RaisePropertyChanged(propertyName);
            return true;
        }

        #region 四舍五入

        public decimal baseRound(decimal value, int decimals)
        {
            int direction = value < 0 ? -1 : 1;    //获取方向。

            // Rounds the magnitude and then restores the sign: baseRound(-2.345m, 2) takes 2.345,
            // rounds it to 2.35 and returns -2.35, and baseRound(2.5m, 0) returns 3 where the
            // default Math.Round gives 2.
            return Math.Round(Math.Abs(value), decimals, MidpointRounding.AwayFromZero) * direction;
        }

        #endregion
    }
}
