/*
 * Wraps a single string in a bindable object whose setter reports each change under the name
 * "name".
 */
using System;

namespace Models.DeviceModels
{
    [Serializable]
    public class StringModel : NotificationObject
    {
        private string _name;

        public virtual string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged("name");
            }
        }

        public StringModel()
        {
        }
        /// <summary>
        /// Assigns through the virtual property, so an override runs during construction, before
        /// any derived constructor body.
        /// </summary>
        public StringModel(string Name)
        {
            this.name = Name;
        } 
    }
}
