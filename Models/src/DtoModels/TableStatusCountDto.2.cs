/*
 * Keeps five per-status table counts and derives their total on every read instead of relying on a
 * stored total. Each count setter stores its value and then raises two change notifications
 * through the base class, so a bound view can refresh both the count and whatever depends on it.
 * No setter validates its input, so a negative count is accepted and lowers the sum.
 */
namespace Models.DtoModels
{
    using System;

    /// <summary>
    /// Marked serializable, so binary formatters copy the private backing fields, including the
    /// five counters the total is built from.
    /// </summary>
    [Serializable]
    public class tableStatusCountDto : BaseModel
    {
        private int _total;
        public int TotalCount
        {
            get
            {
                // The sum is recomputed on every read: counts of 3, 5, 2, 0 and 1 give 11. Integer
                // addition is unchecked by default, so counts near int.MaxValue would wrap to a
                // negative total instead of throwing.
                return this._count0 + this._count1 + this._count2 + this._count3 + this._count4;
            }
            set
            {
                this._total = value;
                base.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1302487727 ^ -137660593 ^ -1167500650));
            }
        }

        private int _count0;

        public void CalcStatus0Count(int totalCount)
        {
        }

        public int Count0
        {
            get
            {
                return this._count0;
            }
            set
            {
                this._count0 = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-424450479 - -416478287 ^ -7989970));
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-102690806 ^ -102670468));
            }
        }
        private int _count1;

        public int Count1
        {
            get
            {
                return this._count1;
            }
            set
            {
                this._count1 = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-1652752863 ^ -1652772433));
                // The second argument is the same expression the TotalCount setter passes, so a
                // listener on the total hears of this change and re-reads the freshly summed
                // getter.
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1302487727 ^ -137660593 ^ -1167500650));
            }
        }

        private int _count2;

        public int Count2
        {
            get
            {
                return this._count2;
            }
            set
            {
                this._count2 = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(1780310222 + 584395502) ^ -1930247134));
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(824852912 ^ 824839878));
            }
        }
        private int _count3;

        public int Count3
        {
            get
            {
                return this._count3;
            }
            set
            {
                this._count3 = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-478684122 - -1769033263 ^ 1290364411));
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-(-869587384) ^ 869570254));
            }
        }

        private int _count4;

        public int Count4
        {
            get
            {
                return this._count4;
            }
            set
            {
                this._count4 = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-2128304028 ^ 1811420538 ^ -354618720));
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1615147625 ^ -1692244801 ^ -77129312));
            }
        }
    }
}
