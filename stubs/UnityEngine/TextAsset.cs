// Stand-in for UnityEngine.TextAsset: the bytes and text of a resource file.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }

        internal TextAsset(byte[] bytes) => data = bytes;

        public byte[] bytes => data;

        public string text
        {
            get
            {
                using var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true);
                return reader.ReadToEnd();
            }
        }

        public override string ToString() => text;
    }
}
