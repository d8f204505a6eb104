/*
 * Counts tables in five status buckets, Count0 to Count4, and exposes their sum as TotalCount for
 * a bound summary view.
 */
using System;

namespace Models.DtoModels
{
    //status转换Model
    [Serializable]
    public class tableStatusCountDto: BaseModel
    {
        private int _TotalCount;
        public int TotalCount 
        { 
            // The getter always returns the live sum of the five counts, not the stored field. For
            // example, Count0 = 3, Count2 = 4 and the rest 0 give a TotalCount of 7.
            get{return Count0+Count1+Count2+Count3+Count4;}
            set { _TotalCount = value; RaisePropertyChanged("TotalCount"); }
        }

        private int _Count0;
        public int Count0
        {
            get { return _Count0; }
            // Each count setter also raises TotalCount. The sum changes whenever any bucket
            // changes, and bindings would otherwise keep showing the old total.
            set { _Count0 = value; RaisePropertyChanged("Count0"); RaisePropertyChanged("TotalCount"); }
        }
        private int _Count1;
        public int Count1
        {
            get { return _Count1; }
            set { _Count1 = value; RaisePropertyChanged("Count1"); RaisePropertyChanged("TotalCount"); }
        }

        private int _Count2 ;
        public int Count2
        {
            get { return _Count2; }
            set { _Count2 = value; RaisePropertyChanged("Count2"); RaisePropertyChanged("TotalCount"); }
        }
        private int _Count3 ;
        public int Count3
        {
            get { return _Count3; }
            set { _Count3 = value; RaisePropertyChanged("Count3"); RaisePropertyChanged("TotalCount"); }
        }
        private int _Count4;
        public int Count4
        {
            get { return _Count4; }
            set { _Count4 = value; RaisePropertyChanged("Count4"); RaisePropertyChanged("TotalCount"); }
        }


        public void CalcStatus0Count(int totalCount)
        {
        }

    }
}
