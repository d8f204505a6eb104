/*
 * The lists of an order's lines beside the ordering, sell-out, reservation and order-list pages.
 * ShowLastPage brings the newest line into view after one is added.
 */
using System.Windows.Controls;

namespace StyleCommon.CommControls
{
    public class UCTableProductList : ListBox
    {
        public void ShowLastPage()
        {
            if (Items.Count > 0)
            {
                ScrollIntoView(Items[Items.Count - 1]);
            }
        }
    }

    public class UCSellOutProductList : UCTableProductList
    {
    }

    public class UCResevreTableProductList : UCTableProductList
    {
    }

    public class UCOrderProductList : UCTableProductList
    {
    }
}
