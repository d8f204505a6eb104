/*
 * The program's start-up values that LeshuaBusiness reads: its main title, the product description
 * of a payment order, is the application name that OEMService loads.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class InitializationServer
    {
        public static string _mainTitle => OEMService.ApplicationName;
    }
}
