/*
 * Deep copies of the program's DTOs and lists of them, made by a binary serialization round trip
 * (the models are [Serializable]; their change-notification handlers are not copied).
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SeviceLayer
{
    public static class ObjectCopierExtensions
    {
        public static T DeepClone<T>(this T source)
        {
            if (source == null)
            {
                return default(T);
            }
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
