/*
 * Draws report text with GDI+. GetTextRect measures a string inside a box. DrawString moves that
 * measured block to the chosen alignment. DrawStringInBounds hands its text to AdjustStringSize,
 * which measures every character, groups the characters into the lines GDI+ wrapped them onto, and
 * shrinks the font until every character measures cleanly. It then draws those lines with the
 * shrunken size. GetFNumText formats numbers for printing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CyriNiaReportLib
{
    public class PrintMethods
    {
        public enum  TextPosX{
            left,
            center,
            right
        }

        public enum TextPosY
        {
            top,
            center,
            bottom
        }

        /// <summary>
        /// Returns the box GDI+ lays the text out in within rect, not just its size, so X and Y
        /// already include rect's origin. Empty or null text is measured as "a", so callers still
        /// get one line's height.
        /// </summary>
        public static RectangleF GetTextRect(Graphics graphics, Font font, RectangleF rect, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                string str = "a";
                StringFormat sfmt = new StringFormat();
                CharacterRange[] ranges = new CharacterRange[] { new CharacterRange(0, str.Length) };
                sfmt.SetMeasurableCharacterRanges(ranges);
                Region[] regions = graphics.MeasureCharacterRanges(str, font, rect, sfmt);
                RectangleF bounds = regions[0].GetBounds(graphics);
                regions[0].Dispose();
                sfmt.Dispose();
                return bounds;
            }
            else
            {
                StringFormat sfmt = new StringFormat();
                CharacterRange[] ranges = new CharacterRange[] { new CharacterRange(0, text.Length) };
                sfmt.SetMeasurableCharacterRanges(ranges);
                Region[] regions = graphics.MeasureCharacterRanges(text, font, rect, sfmt);
                RectangleF bounds = regions[0].GetBounds(graphics);
                regions[0].Dispose();
                sfmt.Dispose();
                return bounds;
            }
        }

        public static void DrawString(Graphics graphics, string text, Font font, RectangleF rect, TextPosX tx, TextPosY ty)
        {
            DrawString(graphics, text, font, rect, tx, ty, false);
        }

        public static void DrawString(Graphics graphics, string text, Font font, RectangleF rect, TextPosX tx, TextPosY ty, bool inBound)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            RectangleF textRect = GetTextRect(graphics, font, rect, text);
            // Left and top keep the measured X and Y. Right and bottom leave a 3-unit margin: with
            // rect.X 100, width 200 and text width 50, right alignment gives X 247.
            if (tx == TextPosX.center)
            {
                textRect.X = rect.X + (rect.Width / 2) - (textRect.Width / 2);
            }
            else if (tx == TextPosX.right)
            {
                textRect.X = rect.X + rect.Width - textRect.Width - 3f;
            }
            if (ty == TextPosY.center)
            {
                textRect.Y = rect.Y + (rect.Height / 2) - (textRect.Height / 2);
            }
            else if (ty == TextPosY.bottom)
            {
                textRect.Y = rect.Y + rect.Height - textRect.Height - 3f;
            }

            // With inBound the text is drawn into the measured box widened by one font size (10
            // for a 10pt font), so GDI+ wraps and clips it there. Otherwise only the top-left
            // point is passed and the text runs unbounded.
            if (inBound)
            {
                textRect.Width += 1*font.Size;
				graphics.DrawString(text, font, Brushes.Black, textRect);
            }
			else
			{
				graphics.DrawString(text, font, Brushes.Black, textRect.Location);
			}
        }

        /// <summary>
        /// Each line is drawn at its measured Y plus one shared offset dy, with X aligned line by
        /// line.
        /// </summary>
        public static void DrawStringInBounds(
            Graphics graphics,
            string str,
            Font font,
            Brush brush,
            RectangleF rect,
            TextPosX tx, TextPosY ty)
        {
            List<string> separated_strings = new List<string>();
            List<RectangleF> string_rectangles = new List<RectangleF>();
            float font_size = font.Size;
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            str = str.Trim();

            AdjustStringSize(graphics, str, font,
                rect, ref separated_strings, ref string_rectangles, ref font_size);


			// Lines and boxes are paired by index below, so if their counts differ nothing is
			// drawn.
			if (separated_strings.Count != string_rectangles.Count)
			{
                return;
			}

            float total_height = 0f;
            for (int i = 0; i < string_rectangles.Count; ++i)
            {
                total_height += string_rectangles[i].Height;
            }

            float dy = 0;
            // Alignment only moves text that is smaller than rect; overflowing text stays at its
            // measured top and left.
            if (rect.Height > total_height)
            {
                if (ty == TextPosY.center)
                {
                    dy = rect.Height / 2 - total_height / 2;
                }
                else if (ty == TextPosY.bottom)
                {
                    dy += rect.Height - total_height;
                }
            }

			using (Font resized_font = new Font(font.FontFamily, font_size))
			{
				for (int i = 0; i < separated_strings.Count; ++i)
				{
					RectangleF rectangle = string_rectangles[i];
					float x = rect.X;
					if (rect.Width > rectangle.Width)
					{
						if (tx == TextPosX.center)
						{
							x = rect.X + (rect.Width / 2) - (rectangle.Width / 2);
						}
						else if (tx == TextPosX.right)
						{
							x = rect.X + rect.Width - rectangle.Width - 3f;
						}
					}
					graphics.DrawString(separated_strings[i], resized_font, brush, x, rectangle.Y + dy);
				}
			}
        }

        /// <summary>
        /// Each pass rebuilds the lines and their boxes at font_size; when a pass fails, font_size
        /// drops by 0.05 and it runs again. For example, a 10pt font that first fits at 8pt takes
        /// about 41 passes. Results come back through the ref arguments.
        /// </summary>
        private static void AdjustStringSize(Graphics graphics, string str, Font font,
          RectangleF draw_bounds,
          ref List<string> separated_strings, ref List<RectangleF> string_rectangles, ref float font_size)
        {
            bool can_draw = false;

            while (!can_draw)
            {
                separated_strings.Clear();
                string_rectangles.Clear();
                int i;
				using (Font resized_font = new Font(font.FontFamily, font_size))
				{
					// 文字単位でRegionに変換
					StringFormat sfmt = new StringFormat();
					List<Region> char_areas = new List<Region>();
					for (i = 0; i < str.Length; )
					{
						List<CharacterRange> char_ranges = new List<CharacterRange>();
						while (i < str.Length)
						{
							char_ranges.Add(new CharacterRange(i, 1));
							++i;

							// GDI+ accepts at most 32 measurable ranges per call, hence the
							// batches. Each range indexes the full string, so positions reflect
							// the whole text laid out in draw_bounds.
							if (char_ranges.Count >= 32)
							{
								break;
							}
						}

						CharacterRange[] ranges = char_ranges.ToArray();
						sfmt.SetMeasurableCharacterRanges(ranges);
						Region[] regions = graphics.MeasureCharacterRanges(str, resized_font, draw_bounds, sfmt);

						char_areas.AddRange(regions);
					}

					// Regionをグループ化する
					string sep_str = "";
					RectangleF rect = new RectangleF(0, 0, 0, 0);
					bool have_to_shrink = false;
					float first_char_height = 0; // 最初の文字高さ

					RectangleF sep_rect = new RectangleF(0, 0, 0, 0);
					RectangleF[] rect_area = new RectangleF[char_areas.Count]; // 1文字を1単位としたときの最大値

					for (i = 0; i < char_areas.Count; ++i)
					{
						rect = char_areas[i].GetBounds(graphics);
                        if (i == 0)
                        {
                            first_char_height = rect.Height;
                        }
                        
						
						// 異常な大きさのRectangle
						if (rect.IsEmpty || first_char_height > rect.Height && rect.Height > 0)
						{
							have_to_shrink = true;
							break;
						}

						// A character lower than the current line's top starts a new line. Its box
						// is stored at the index that line will get, so rect_area[n] holds line
						// n's start and height.
						if (rect.Top > sep_rect.Top) // 下に移動する場合
						{
							// 分割する
							if (!string.IsNullOrEmpty(sep_str))
							{
								separated_strings.Add(sep_str);    
							}
							sep_str = str.Substring(i, 1);

							// 最初に登録
							sep_rect = rect;
							rect_area[separated_strings.Count] = sep_rect;

						}
						else
						{
							// 同じにまとめる
							sep_str += str.Substring(i, 1);

							// Same line: the width is stretched from the line's first character to
							// this character's right edge.
							rect_area[separated_strings.Count].Width = rect.Right - rect_area[separated_strings.Count].X;
						}
					}
					if (!string.IsNullOrEmpty(sep_str))
					{
						separated_strings.Add(sep_str);
					}
					sfmt.Dispose();
					foreach (Region char_area in char_areas)
					{
						char_area.Dispose();
					}

					if (have_to_shrink)
					{
						// At 1.0 or below, shrinking stops and the lines gathered before the
						// failing character are drawn.
						if (font_size > 1.0f)
						{
							font_size -= 0.05f;
						}
						else
						{
							// 小さいので仕方がないので都合よく表示 (分かれた文字列の位置で描く)
							have_to_shrink = false;
						}
					}
					if (!have_to_shrink)
					{
						can_draw = true;

						// rect_area has one slot per character; unused slots stay empty and are
						// skipped, leaving one box per line.
						for (i = 0; i < rect_area.Length; ++i)
						{
							rect = rect_area[i];
							if (!rect.IsEmpty)
							{
								string_rectangles.Add(rect);
							}
						}
					}
				} 
            }
        }

        /// <summary>
        /// Up to two decimals with trailing zeros dropped, in the current culture: 2.5f gives
        /// "2.5", 3f gives "3", 1.236f gives "1.24".
        /// </summary>
        public static string GetFNumText(float fnum)
        {
            return string.Format("{0}", fnum.ToString("0.##"));
        }
    }
}
