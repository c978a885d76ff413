// Stand-in of Unity's Texture2D (no engine here): a blank texture of a size. PackTextures lays the
// textures out in the atlas for real (rows of textures, tallest first, shrunk to fit maxSize) and
// returns their places in 0..1 atlas space; no pixels are copied, as all art is blank here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
        {
            for (float scale = 1f; ; scale *= 0.5f)
            {
                Rect[] places = new Rect[textures.Length];
                int usedWidth = 0;
                int usedHeight = 0;
                if (Shelve(textures, padding, maximumAtlasSize, scale, places, ref usedWidth, ref usedHeight) || scale < 1e-3f)
                {
                    int size = 1;
                    while (size < Math.Max(usedWidth, usedHeight) && size < maximumAtlasSize)
                        size *= 2;
                    width = size;
                    height = size;
                    for (int i = 0; i < places.Length; i++)
                        places[i] = new Rect(places[i].x / size, places[i].y / size, places[i].width / size, places[i].height / size);
                    return places;
                }
            }
        }

        private static bool Shelve(Texture2D[] textures, int padding, int max, float scale, Rect[] places, ref int usedWidth, ref int usedHeight)
        {
            List<int> order = new List<int>();
            for (int i = 0; i < textures.Length; i++)
                order.Add(i);
            order.Sort((a, b) => textures[b].height.CompareTo(textures[a].height));
            int x = 0, y = 0, rowHeight = 0;
            foreach (int i in order)
            {
                int w = Math.Max(1, (int)(textures[i].width * scale));
                int h = Math.Max(1, (int)(textures[i].height * scale));
                if (x + w > max)
                {
                    x = 0;
                    y += rowHeight + padding;
                    rowHeight = 0;
                }
                if (w > max || y + h > max)
                    return false;
                places[i] = new Rect(x, y, w, h);
                x += w + padding;
                rowHeight = Math.Max(rowHeight, h);
                usedWidth = Math.Max(usedWidth, x - padding);
                usedHeight = Math.Max(usedHeight, y + h);
            }
            return true;
        }
    }
}
