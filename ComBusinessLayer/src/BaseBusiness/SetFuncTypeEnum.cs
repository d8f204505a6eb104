/*
 * Parameter groups the settings screen loads and saves by number. The numbers are the ones the
 * other copies of that screen pass to LoadParameter as text ("8", "9", "10", "11", "21").
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum SetFuncTypeEnum
    {
        SYSTEMPARAM = 8,
        TABLEPARAM = 9,
        ORDERDISHESPARAM = 10,
        CASHREGISTERPARAM = 11,
        AIPOSPARAM = 21
    }
}
