/*
 * The paper size of a label or receipt print job: SetPrintForm records a form of the given width
 * and height in millimetres for a printer, and GetPrintForm gives it back as a PaperSize (in the
 * hundredths of an inch that System.Drawing.Printing uses), to be set as the job's page size.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace SeviceLayer.ServiceHelper
{
    public class MyPageSize
    {
        private static readonly Dictionary<string, PaperSize> forms = new Dictionary<string, PaperSize>();

        public void SetPrintForm(string printerName, string formName, float width, float height)
        {
            lock (forms)
            {
                forms[printerName + "|" + formName] = new PaperSize(formName, ToHundredthsInch(width), ToHundredthsInch(height));
            }
        }

        public PaperSize GetPrintForm(string printerName, string formName)
        {
            lock (forms)
            {
                forms.TryGetValue(printerName + "|" + formName, out PaperSize paperSize);
                return paperSize;
            }
        }

        private static int ToHundredthsInch(float millimetres)
        {
            return (int)Math.Round(millimetres / 25.4 * 100);
        }
    }
}
