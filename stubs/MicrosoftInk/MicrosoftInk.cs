/*
 * Stand-in for the Tablet PC handwriting library Microsoft.Ink (Microsoft.Ink.dll, part of Windows,
 * not served by the package registry), with only the members HandInputView calls. Ink.Load reads
 * ink serialized format into WPF strokes for real. No handwriting recognizer is available here, so
 * RecognizerContext.Recognize reports ProcessFailed with an empty top string. On Windows,
 * reference the real Microsoft.Ink.dll instead and delete this file.
 */
using System;
using System.IO;
using System.Windows.Ink;

namespace Microsoft.Ink
{
    public enum RecognitionStatus
    {
        NoError = 0,
        ProcessFailed = 2,
    }

    public class InkCollector : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class Ink : IDisposable
    {
        public void Dispose()
        {
        }


        public StrokeCollection Strokes { get; private set; } = new StrokeCollection();

        public void Load(byte[] inkdata)
        {
            using (var ms = new MemoryStream(inkdata))
            {
                Strokes = new StrokeCollection(ms);
            }
        }
    }

    public class RecognitionResult
    {
        public RecognitionResult(string topString)
        {
            TopString = topString;
        }

        public string TopString { get; private set; }
    }

    public class RecognizerContext : IDisposable
    {
        public StrokeCollection Strokes { get; set; }

        public RecognitionResult Recognize(out RecognitionStatus recognitionStatus)
        {
            recognitionStatus = RecognitionStatus.ProcessFailed;
            return new RecognitionResult(string.Empty);
        }

        public void Dispose()
        {
        }
    }
}
