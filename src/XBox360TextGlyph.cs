/*
 * Lays out a single line of text in which $-separated runs can name controller buttons, and draws
 * it with button pictures taken from one texture atlas. Setting Text splits it into runs and
 * stores each run with an x offset, advancing a running x by the run's width plus Space, so Scale
 * and Space must be set before Text. Draw adds Position to each offset and draws strings with the
 * sprite font and glyphs from their source rectangles. LoadContent must be called before glyphs
 * are drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    class XBox360TextGlyph
    {
        public Vector2 Position;
        /// <summary>
        /// The constructor leaves Scale at zero. It is read when Text is assigned, so with a zero
        /// scale, text runs advance by Space only and glyphs get a scale of zero.
        /// </summary>
        public Vector2 Scale;
        private List<XBox360TextGlyphStruct> lst;
        private string text;
        private SpriteBatch spriteBatch;
        public SpriteFont spriteFont;
        /// <summary>
        /// Atlas rectangles indexed by the XBox360Buttons value, so the array order must match the
        /// enum order.
        /// </summary>
        private Rectangle[] source;

        public string Text //Just make sure it doesnt have any future spaces in front of it.
        {
            get
            {
                return text;
            }
            set
            {
                // Every assignment rebuilds the whole layout. Later changes to Scale, Space or the
                // font take effect only when Text is set again.
                text = value;
                BuildTextGlyph();
            }
        }

        /// <summary>
        /// Gap in pixels added after every run, 4 by default.
        /// </summary>
        public float Space
        {
            get;
            set;
        }

        private ContentManager content;

        private Texture2D glyphTexture;
        private float glyphScale;
        private int glyph;

        /// <summary>
        /// Member order is the index into source; for example, A is 7 and selects the rectangle at
        /// 878,54.
        /// </summary>
        private enum XBox360Buttons
        {
            LeftThumbStick,
            DPad,
            RightThumbStick,
            Back,
            Guide,
            Start,
            X,
            A,
            Y,
            B,
            LeftShoulder,
            RightTrigger,
            LeftTrigger,
            RightShoulder,
        };

        /// <summary>
        /// Constructor
        /// </summary>
        public XBox360TextGlyph(SpriteBatch spriteBatch, SpriteFont spriteFont, ContentManager content)
        {
            lst = new List<XBox360TextGlyphStruct>(500);
            this.spriteBatch = spriteBatch;
            this.spriteFont = spriteFont;
            this.content = content;
            Position = Vector2.Zero;
            Space = 4;
            source = new Rectangle[]
            {
                new Rectangle(1, 22, 151, 156), //Left Thumb Stick
                new Rectangle(154, 1, 184, 186), //DPad
                new Rectangle(340, 22, 149, 156), //Right thumb stick
                new Rectangle(491, 43, 81, 79), //Back
                new Rectangle(574, 23, 136, 140), //Guide
                new Rectangle(712, 44, 84, 78), //Start
                new Rectangle(798, 54, 78, 78), //X
                new Rectangle(878, 54, 78, 78), //A
                new Rectangle(958, 54, 78, 78), //Y
                new Rectangle(1038, 54, 78, 78), //B
                new Rectangle(1118, 47, 216, 92), //Left Shoulder
                new Rectangle(1336, 9, 86, 168), //Right Trigger
                new Rectangle(1424, 9, 86, 168), //Left Trigger
                new Rectangle(1512, 47, 216, 92), //Right Shoulder
            };           
        }

        /// <summary>
        ///Add some data to the list 
        /// </summary>
        /// <param name="item"></param>
        private void Add(XBox360TextGlyphStruct item)
        {
            lst.Add(item);
        }

        /// <summary>
        /// Load the texture for the glyphs
        /// </summary>
        public void LoadContent()
        {
            glyphTexture = content.Load<Texture2D>("XBoxGlyphs");
        }

        private void BuildTextGlyph()
        {
            // The runs of the previous Text go first; a null or empty Text leaves none.
            lst.Clear();
            if (string.IsNullOrEmpty(text))
                return;
            // Runs are split on '$'. For example, "Press $XBOX360_A$ to jump" gives "Press ",
            // "XBOX360_A" and " to jump", laid out left to right on one line, since y stays 0.
            string[] split = text.Split('$');
            Vector2 lastPos = Vector2.Zero;
            // Line height in screen pixels; glyphs are scaled to this height.
            float lineSpacing = spriteFont.LineSpacing * Scale.Y;
            Color textColor = Color.White;
            foreach (string sentence in split)
            {
                // Runs containing a newline add no entry and do not move x.
                if (!sentence.Contains("\n"))
                {
                    if (sentence.StartsWith("XBOX360_"))
                    {
                        // lastPos is copied at the call while lastPos.X is passed by reference.
                        // Each run is therefore placed at the x reached before it, and the next
                        // run starts after it.
                        CreateXBOX360Glyph(sentence, lastPos, lineSpacing, ref lastPos.X);
                    }
                    else if (sentence.StartsWith("COLOR_"))
                    {
                        string colorName = sentence.Remove(0, "COLOR_".Length);
                    }
                    else if (sentence.StartsWith("END_COLOR"))
                    {
                        textColor = Color.White;
                    }
                    else
                    {
                        AddDataInTGS(sentence, lastPos, textColor, ref lastPos.X);
                    }
                }
            }
        }

        private void CreateXBOX360Glyph(string currentSentence, Vector2 lastPos, float lineSpacing, ref float x)
        {
            currentSentence = currentSentence.Remove(0, "XBOX360_".Length);
            // The name lookup ignores case, so "XBOX360_a" also works; a name not in the enum
            // throws.
            XBox360Buttons glyph = (XBox360Buttons)Enum.Parse(typeof(XBox360Buttons), currentSentence, true);
            // With LineSpacing 30 and Scale.Y 1, lineSpacing is 30. A's rectangle is 78 high, so
            // glyphScale is 30/78 ≈ 0.385 and x advances by 78 × 0.385 + 4 = 34.
            glyphScale = lineSpacing / source[(int)glyph].Height;
            this.glyph = (int)glyph;
            lst.Add(new XBox360TextGlyphStruct(glyph, lastPos, Color.White, glyphScale));
            x +=  (source[(int)glyph].Width * glyphScale + Space);
        }

        private void AddDataInTGS(string currentSentence, Vector2 lastPos, Color color, ref float x)
        {
            lst.Add(new XBox360TextGlyphStruct(currentSentence, lastPos, color, 1));
            // The width is scaled by Scale and truncated after adding Space: a 101-pixel string at
            // scale 0.5 advances x by (int)(50.5 + 4) = 54. Draw scales strings by Scale, not by
            // the stored 1.
            x += (int)((spriteFont.MeasureString(currentSentence) * Scale).X + Space);
        }
      
        /// <summary>
        /// Dispose the glyph texture
        /// </summary>
        public void Dispose()
        {
            // A second call finds the texture null and does nothing.
            if (glyphTexture != null)
                glyphTexture.Dispose();
            glyphTexture = null;
        }

        public void Draw(Color color)
        {
            // Runs are told apart by their boxed type. Strings use the font at Scale and the color
            // argument, glyphs use the atlas at their own scale in white, and Position shifts the
            // whole line.
            foreach (XBox360TextGlyphStruct data in lst)
            {
                if (data.objectToDraw is String)
                {
                    spriteBatch.DrawString(spriteFont, (String)data.objectToDraw
                        , data.position + Position, color, 0, Vector2.Zero, Scale, SpriteEffects.None, 1);
                }
                else if (data.objectToDraw is XBox360Buttons)
                {
                    spriteBatch.Draw(glyphTexture, data.position + Position,
                        source[(int)(XBox360Buttons)data.objectToDraw], Color.White, 0, Vector2.Zero, data.scale, SpriteEffects.None, 1);
                }
            }
        }      

        /// <summary>
        /// One laid-out run: a string or a boxed XBox360Buttons, its offset from Position, a color
        /// and a scale.
        /// </summary>
        private struct XBox360TextGlyphStruct
        {
            public Object objectToDraw;
            public Vector2 position;
            public Color color;
            public float scale;

            public XBox360TextGlyphStruct(Object objectToDraw, Vector2 position, Color color, float scale)
            {
                this.color = color;
                    this.objectToDraw = objectToDraw;
                    this.position = position;
                    this.scale = scale;               
            }

        }
    }

}
