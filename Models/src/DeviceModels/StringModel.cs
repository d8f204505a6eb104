/*
 * Wraps one string in a serializable object that reports changes, so a plain name can be bound on
 * screen.
 */
using System;

namespace Models.DeviceModels
{
    [Serializable]
    public class StringModel : NotificationObject
    {
        public StringModel()
        {//后面用来正确序列化
        }
        /// <summary>
        /// Assigns through the virtual property, so an override in a derived class runs during
        /// construction.
        /// </summary>
        public StringModel(string Name)
        {
            name = Name;
        }

        string _name;
        public virtual string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                RaisePropertyChanged("name");
            }
        }
    }
}
