/*
 * Named colors loaded from colors.json. An unknown name falls back to white, and a null name
 * throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.killshow
{
    public class ColorLibrary
    {
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color GetAssociatedColor(string name)
        {
            Color color;
            return colors.TryGetValue(name, out color) ? color : Color.white;
        }
    }
}
