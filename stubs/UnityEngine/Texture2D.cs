// Stand-in for Unity's Texture2D and Camera: LoadImage reads the real size from a PNG or JPEG header; no pixels are decoded (not a renderer).
namespace UnityEngine
{
    /// <summary>
    /// Keeps only a width and height: LoadImage takes them from a PNG header or a baseline or
    /// progressive JPEG frame, while Unity also decodes the pixels.
    /// </summary>
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24)
            {
                return false;
            }
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' && data[12] == 'I' && data[15] == 'R')
            {
                width = Big(data, 16) << 16 | Big(data, 18);
                height = Big(data, 20) << 16 | Big(data, 22);
                return true;
            }
            if (data[0] != 0xFF || data[1] != 0xD8)
            {
                return false;
            }
            for (int i = 2; i + 9 < data.Length;)
            {
                if (data[i] != 0xFF)
                {
                    return false;
                }
                int marker = data[i + 1];
                if (marker == 0xFF)
                {
                    i++;
                }
                else if (marker == 0xC0 || marker == 0xC2)
                {
                    height = Big(data, i + 5);
                    width = Big(data, i + 7);
                    return true;
                }
                else
                {
                    i += marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) ? 2 : 2 + Big(data, i + 2);
                }
            }
            return false;
        }

        static int Big(byte[] d, int i)
        {
            return d[i] << 8 | d[i + 1];
        }
    }

    public class Camera : Behaviour
    {
    }
}
