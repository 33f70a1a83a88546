/*
 * Keeps one static, case-sensitive map from colour names to XNA Color values. FillDictionary must
 * run first: it creates the map when it is null or empty and inserts the standard named colours
 * through Add. Add skips any name already present, so the first colour registered under a name is
 * the one kept. The other Add overloads let callers register more names from byte or float
 * components, and KnownColorDictionary hands out the live map.
 */
namespace GarlaRa
{
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;

    /// <summary>
    /// All members are static, so there is one map per process.
    /// </summary>
    static class KnownColor
    {
        /// <summary>
        /// Null until FillDictionary runs; every Add overload dereferences it, so calling one
        /// before that throws NullReferenceException.
        /// </summary>
        private static Dictionary<string, Color> knownColorDictionary;


        /// <summary>
        /// Returns the stored instance, not a copy, so changes made through it affect every later
        /// lookup.
        /// </summary>
        public static Dictionary<string, Color> KnownColorDictionary
        {
            get { return knownColorDictionary; }
        }

        /// <summary>
        /// A second call keeps a non-empty map and its entries; the guarded Add calls then skip
        /// every name already present, so no duplicate-key exception occurs and colours registered
        /// earlier survive.
        /// </summary>
        internal static void FillDictionary()
        {
            // An emptied map is replaced by a new instance, so a reference taken earlier through
            // KnownColorDictionary no longer sees the entries added below.
            if (knownColorDictionary == null || knownColorDictionary.Count == 0)
            {
                // Created with the default string comparer, so lookups are case-sensitive: "Red"
                // is found, "red" is not.
                knownColorDictionary = new Dictionary<string, Color>();
            }

            // Keys match the XNA Color property names as spelled, in alphabetical order, over 142
            // Add calls.
            Add("AliceBlue", Color.AliceBlue);
            Add("AntiqueWhite", Color.AntiqueWhite);
            Add("Aqua", Color.Aqua);
            Add("Aquamarine", Color.Aquamarine);
            Add("Azure", Color.Azure);
            Add("Beige", Color.Beige);
            Add("Bisque", Color.Bisque);
            Add("Black", Color.Black);
            Add("BlanchedAlmond", Color.BlanchedAlmond);
            Add("Blue", Color.Blue);
            Add("BlueViolet", Color.BlueViolet);
            Add("Brown", Color.Brown);
            Add("BurlyWood", Color.BurlyWood);
            Add("CadetBlue", Color.CadetBlue);
            Add("Chartreuse", Color.Chartreuse);
            Add("Chocolate", Color.Chocolate);
            Add("Coral", Color.Coral);
            Add("CornflowerBlue", Color.CornflowerBlue);
            Add("Cornsilk", Color.Cornsilk);
            Add("Crimson", Color.Crimson);
            Add("Cyan", Color.Cyan);
            Add("DarkBlue", Color.DarkBlue);
            Add("DarkCyan", Color.DarkCyan);
            Add("DarkGoldenrod", Color.DarkGoldenrod);
            Add("DarkGray", Color.DarkGray);
            Add("DarkGreen", Color.DarkGreen);
            Add("DarkKhaki", Color.DarkKhaki);
            Add("DarkMagenta", Color.DarkMagenta);
            Add("DarkOliveGreen", Color.DarkOliveGreen);
            Add("DarkOrange", Color.DarkOrange);
            Add("DarkOrchid", Color.DarkOrchid);
            Add("DarkRed", Color.DarkRed);
            Add("DarkSalmon", Color.DarkSalmon);
            Add("DarkSeaGreen", Color.DarkSeaGreen);
            Add("DarkSlateBlue", Color.DarkSlateBlue);
            Add("DarkSlateGray", Color.DarkSlateGray);
            Add("DarkTurquoise", Color.DarkTurquoise);
            Add("DarkViolet", Color.DarkViolet);
            Add("DeepPink", Color.DeepPink);
            Add("DeepSkyBlue", Color.DeepSkyBlue);
            Add("DimGray", Color.DimGray);
            Add("DodgerBlue", Color.DodgerBlue);
            Add("Firebrick", Color.Firebrick);
            Add("FloralWhite", Color.FloralWhite);
            Add("ForestGreen", Color.ForestGreen);
            Add("Fuchsia", Color.Fuchsia);
            Add("Gainsboro", Color.Gainsboro);
            Add("GhostWhite", Color.GhostWhite);
            Add("Gold", Color.Gold);
            Add("Goldenrod", Color.Goldenrod);
            Add("Gray", Color.Gray);
            Add("Green", Color.Green);
            Add("GreenYellow", Color.GreenYellow);
            Add("Honeydew", Color.Honeydew);
            Add("HotPink", Color.HotPink);
            Add("IndianRed", Color.IndianRed);
            Add("Indigo", Color.Indigo);
            Add("Ivory", Color.Ivory);
            Add("Khaki", Color.Khaki);
            Add("Lavender", Color.Lavender);
            Add("LavenderBlush", Color.LavenderBlush);
            Add("LawnGreen", Color.LawnGreen);
            Add("LemonChiffon", Color.LemonChiffon);
            Add("LightBlue", Color.LightBlue);
            Add("LightCoral", Color.LightCoral);
            Add("LightCyan", Color.LightCyan);
            Add("LightGoldenrodYellow", Color.LightGoldenrodYellow);
            Add("LightGray", Color.LightGray);
            Add("LightGreen", Color.LightGreen);
            Add("LightPink", Color.LightPink);
            Add("LightSalmon", Color.LightSalmon);
            Add("LightSeaGreen", Color.LightSeaGreen);
            Add("LightSkyBlue", Color.LightSkyBlue);
            Add("LightSlateGray", Color.LightSlateGray);
            Add("LightSteelBlue", Color.LightSteelBlue);
            Add("LightYellow", Color.LightYellow);
            Add("Lime", Color.Lime);
            Add("LimeGreen", Color.LimeGreen);
            Add("Linen", Color.Linen);
            Add("Magenta", Color.Magenta);
            Add("Maroon", Color.Maroon);
            Add("MediumAquamarine", Color.MediumAquamarine);
            Add("MediumBlue", Color.MediumBlue);
            Add("MediumOrchid", Color.MediumOrchid);
            Add("MediumPurple", Color.MediumPurple);
            Add("MediumSeaGreen", Color.MediumSeaGreen);
            Add("MediumSlateBlue", Color.MediumSlateBlue);
            Add("MediumSpringGreen", Color.MediumSpringGreen);
            Add("MediumTurquoise", Color.MediumTurquoise);
            Add("MediumVioletRed", Color.MediumVioletRed);
            Add("MidnightBlue", Color.MidnightBlue);
            Add("MintCream", Color.MintCream);
            Add("MistyRose", Color.MistyRose);
            Add("Moccasin", Color.Moccasin);
            Add("NavajoWhite", Color.NavajoWhite);
            Add("Navy", Color.Navy);
            Add("OldLace", Color.OldLace);
            Add("Olive", Color.Olive);
            Add("OliveDrab", Color.OliveDrab);
            Add("Orange", Color.Orange);
            Add("OrangeRed", Color.OrangeRed);
            Add("Orchid", Color.Orchid);
            Add("PaleGoldenrod", Color.PaleGoldenrod);
            Add("PaleGreen", Color.PaleGreen);
            Add("PaleTurquoise", Color.PaleTurquoise);
            Add("PaleVioletRed", Color.PaleVioletRed);
            Add("PapayaWhip", Color.PapayaWhip);
            Add("PeachPuff", Color.PeachPuff);
            Add("Peru", Color.Peru);
            Add("Pink", Color.Pink);
            Add("Plum", Color.Plum);
            Add("PowderBlue", Color.PowderBlue);
            Add("Purple", Color.Purple);
            Add("Red", Color.Red);
            Add("RosyBrown", Color.RosyBrown);
            Add("RoyalBlue", Color.RoyalBlue);
            Add("SaddleBrown", Color.SaddleBrown);
            Add("Salmon", Color.Salmon);
            Add("SandyBrown", Color.SandyBrown);
            Add("SeaGreen", Color.SeaGreen);
            Add("SeaShell", Color.SeaShell);
            Add("Sienna", Color.Sienna);
            Add("Silver", Color.Silver);
            Add("SkyBlue", Color.SkyBlue);
            Add("SlateBlue", Color.SlateBlue);
            Add("SlateGray", Color.SlateGray);
            Add("Snow", Color.Snow);
            Add("SpringGreen", Color.SpringGreen);
            Add("SteelBlue", Color.SteelBlue);
            Add("Tan", Color.Tan);
            Add("Teal", Color.Teal);
            Add("Thistle", Color.Thistle);
            Add("Tomato", Color.Tomato);
            // Both transparent names map to the same Color.Transparent value, so a lookup of
            // either returns identical colours.
            Add("TransparentBlack", Color.Transparent);
            Add("TransparentWhite", Color.Transparent);
            Add("Turquoise", Color.Turquoise);
            Add("Violet", Color.Violet);
            Add("Wheat", Color.Wheat);
            Add("White", Color.White);
            Add("WhiteSmoke", Color.WhiteSmoke);
            Add("Yellow", Color.Yellow);
            Add("YellowGreen", Color.YellowGreen);
        }

        /// <summary>
        /// First registration wins: a later Add with an existing name leaves the stored colour
        /// unchanged and raises no error. A null name makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        internal static void Add(string name, Color color)
        {
            if (!knownColorDictionary.ContainsKey(name))
            {
                knownColorDictionary.Add(name, color);
            }
        }

        /// <summary>
        /// Byte components give a fully opaque colour, since this Color constructor sets alpha to
        /// 255.
        /// </summary>
        internal static void Add(string name, byte red, byte green, byte blue)
        {
            if (!knownColorDictionary.ContainsKey(name))
            {
                knownColorDictionary.Add(name, new Color(red, green, blue));
            }
        }

        /// <summary>
        /// Same as the three-byte overload but with an explicit alpha byte, from 0 for transparent
        /// to 255 for opaque.
        /// </summary>
        internal static void Add(string name, byte red, byte green, byte blue, byte alpha)
        {
            if (!knownColorDictionary.ContainsKey(name))
            {
                knownColorDictionary.Add(name, new Color(red, green, blue, alpha));
            }
        }

        /// <summary>
        /// Float components are on a 0 to 1 scale and are converted to bytes, so 1.0f becomes 255;
        /// alpha is opaque.
        /// </summary>
        internal static void Add(string name, float red, float green, float blue)
        {
            if (!knownColorDictionary.ContainsKey(name))
            {
                knownColorDictionary.Add(name, new Color(red, green, blue));
            }
        }

        /// <summary>
        /// Alpha uses the same 0 to 1 scale, so 0.5f gives a half-transparent colour.
        /// </summary>
        internal static void Add(string name, float red, float green, float blue, float alpha)
        {
            if (!knownColorDictionary.ContainsKey(name))
            {
                knownColorDictionary.Add(name, new Color(red, green, blue, alpha));
            }
        }
    }
}
