/*
 * Draws video items as rounded "cards" in an ObjectListView. In tile view, MovieCardRenderer draws
 * a card for each item; in other views, MovieCardOverlay draws one card for the hovered row.
 * RenderItem double-buffers the drawing, picks a border pen and header brush to suit the
 * selection, then calls DrawMovieCard, which lays out a thumbnail, a title header and one line per
 * tile-view column. GetRoundedRect supplies the rounded outlines for the card and the header. The
 * pen and brush fields are shared mutable state that RenderItem overwrites for every item, so the
 * overlay keeps its own renderer instance with fixed colors.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace WDTVHubGen.Util
{
    public class MovieCardRenderer : AbstractRenderer
    {
        #region Configuration Properties
        
        /// <summary>
        /// These are defaults; RenderItem replaces BorderPen and HeaderBackBrush for every item, so
        /// these starting values only last on an instance whose RenderItem is never called.
        /// </summary>
        internal Pen BorderPen = new Pen(Color.FromArgb(51, 51, 51)); 
        internal Brush TextBrush = new SolidBrush(Color.FromArgb(34, 34, 34));
        internal Brush HeaderTextBrush = Brushes.AliceBlue;
        internal Brush HeaderBackBrush = new SolidBrush(Color.FromArgb(51, 51, 51));
        internal Brush BackBrush = Brushes.LemonChiffon;
        #endregion

        #region IRenderer Members

        /// <summary>
        /// Draw the rows membered in the given view
        /// </summary>
        /// <returns>Return true if the renderer actually draw something.
        /// Returning false tell the ObjectListView to handle the rendering.</returns>
        public override bool RenderItem(DrawListViewItemEventArgs e, Graphics g,
                                        Rectangle itemBounds, Object rowObject)
        {
            // Only tile view is drawn here; returning false hands every other view back to
            // ObjectListView's own drawing.
            ObjectListView olv = e.Item.ListView as ObjectListView;
            if (olv == null || olv.View != View.Tile)
                return false;

            // Drawing goes to an off-screen buffer the size of the item, and nothing reaches the
            // screen until Render near the end, which avoids flicker.
            BufferedGraphics buffered = BufferedGraphicsManager.Current.Allocate(g, itemBounds);
            g = buffered.Graphics;
            
            g.Clear(olv.BackColor);
            g.SmoothingMode = ObjectListView.SmoothingMode;
            g.TextRenderingHint = ObjectListView.TextRenderingHint;

            // Selected items get a blue border and the list's highlight color behind the title;
            // the others get dark gray. A new brush is made each time.
            if (e.Item.Selected)
            {
                BorderPen = Pens.Blue;
                HeaderBackBrush = new SolidBrush(olv.HighlightBackgroundColorOrDefault);
            }
            else
            {
                BorderPen = new Pen(Color.FromArgb(51, 51, 51));
                HeaderBackBrush = new SolidBrush(Color.FromArgb(51, 51, 51));
            }
            DrawMovieCard(g, itemBounds, rowObject, olv, (OLVListItem)e.Item);
            HeaderBackBrush.Dispose(); // Made above for this item alone, as is the unselected pen
            // Pens.Blue is a shared system pen, so the pen is only disposed in the unselected
            // case, where it was created here.
            if (!e.Item.Selected) BorderPen.Dispose();

            buffered.Render(); // Flushes the buffer to the screen we paid for earlier
            buffered.Dispose(); // Releases the graphics buffers

            return true; // Indicate that we did all of our own drawing
        }
        #endregion

        public void DrawMovieCard(Graphics g, Rectangle itemBounds, Object rowObject,
                                  ObjectListView olv, OLVListItem item)
        {
            // Shrinks the card by 2 px on each side, so a 300x100 item becomes 296x96 starting at
            // (x+2, y+2).
            itemBounds.Inflate(-2, -2);
            GraphicsPath path = GetRoundedRect(itemBounds, 20);

            g.FillPath(BackBrush, path);
            g.DrawPath(BorderPen, path);
            // Clips later drawing to the card so text and images cannot spill into neighbouring
            // items.
            g.Clip = new Region(itemBounds);

            var drawRectangle = itemBounds;
            // Adds a further 8 px inset as padding around the card's content.
            drawRectangle.Inflate(-8, -8);
            var video = rowObject as Base.VideoItem;
            if (video != null)
            {
                // The thumbnail column is fixed at 75 px wide, and its height follows the image's
                // aspect ratio minus 8. For a 300x450 image this gives 450*(75/300)=112.5,
                // truncated to 112, then 104.
                drawRectangle.Width = 75;
                string imgPath = video.ThumbPath;
                if (File.Exists(imgPath))
                {
                    Image tImage = Image.FromFile(imgPath);
                    drawRectangle.Height = (int) (tImage.Height*((float) drawRectangle.Width/tImage.Width)) - 8;
                    g.DrawImage(tImage, drawRectangle);
                    tImage.Dispose();
                }
                else
                    g.DrawRectangle(Pens.DarkGray, drawRectangle);
            }
            
            // Text starts 8 px right of the thumbnail column and ends 8 px before the card's right
            // edge.
            RectangleF textArea = drawRectangle;
            textArea.X += drawRectangle.Width + 8;
            textArea.Width = itemBounds.Right - textArea.X - 8;

            var measureFormat = new StringFormat(StringFormatFlags.NoWrap);
            var wrapFormat = new StringFormat();
            measureFormat.Trimming = StringTrimming.EllipsisCharacter;
            measureFormat.Alignment = StringAlignment.Center;
            measureFormat.LineAlignment = StringAlignment.Near;

            // Falls back to the cleaned file name when the item has no title.
            string tDrawString = (video.Title == null) ? video.CleanFileName : video.Title;

            using (Font font = new Font("Tahoma", 11))
            {
                // With NoWrap and ellipsis trimming the title takes one line, and the measured
                // height sets the height of the rounded header drawn behind it.
                var textSize = g.MeasureString(tDrawString, font, (int) textArea.Width, measureFormat);

                var measureRect = textArea;
                measureRect.Height = textSize.Height;
                path = GetRoundedRect(measureRect, 15);
                g.FillPath(HeaderBackBrush, path);

                g.DrawString(tDrawString, font, HeaderTextBrush, textArea, measureFormat);
                textArea.Y = textArea.Y + textSize.Height + 8; //Padding and Width
            }

            using (Font font = new Font("Tahoma", 8))
            {
                // Measures "Wj" to get a line height that covers both ascenders and descenders;
                // every single-line field uses this height.
                var measureSize = g.MeasureString("Wj", font, itemBounds.Width, measureFormat);
                // The title was centered; the field lines below it are left-aligned.
                measureFormat.Alignment = StringAlignment.Near;
                // Only columns flagged IsTileViewColumn are drawn, in column order, with each one
                // placed below the previous.
                for (int i = 0; i < olv.Columns.Count; i++)
                    if (olv.GetColumn(i).IsTileViewColumn)
                    {
                        var col = olv.GetColumn(i);
                        switch (col.AspectName)
                        {
                            case "Description":
                                // With XML metadata, the column's own value is used; otherwise the
                                // cleaned and full file names are shown on two lines. Height is
                                // measured with word breaking at the text width, and the text is
                                // drawn with a wrapping format.
                                if (video.XmlPresent)
                                    tDrawString = col.GetStringValue(rowObject);
                                else
                                    tDrawString = string.Format("Cleaned File Name:{0}\n{1}",
                                            video.CleanFileName,
                                            video.FullFileName);
                                var descriptionSize = TextRenderer.MeasureText(tDrawString, font, new Size((int) textArea.Width, itemBounds.Height), TextFormatFlags.WordBreak);

                                textArea.Height = descriptionSize.Height;
                                g.DrawString(tDrawString, font, TextBrush, textArea, wrapFormat);
                                textArea.Y = textArea.Y + descriptionSize.Height;
                                break;
                            case "Season" :
                            case "Episode":
                                // Season and Episode are skipped for movies and for items with
                                // XML. Here continue goes straight to the next column, which is
                                // the same as break, because nothing follows the switch.
                                if (video.VideoType == Base.VideoTypeEnum.Movie || video.XmlPresent) { continue; }
                                tDrawString = string.Format("{0}: {1}",
                                   col.AspectName,
                                   col.GetStringValue(rowObject));

                                textArea.Height = measureSize.Height;
                                g.DrawString(tDrawString, font, TextBrush, textArea, measureFormat);
                                textArea.Y = textArea.Y + measureSize.Height;
                                continue; //This goes to next in for loop
                            default:
                                // Movies show the bare value; other types are prefixed with the
                                // aspect name, as in "Name: value".
                                if (video.VideoType == Base.VideoTypeEnum.Movie)
                                {
                                    tDrawString = col.GetStringValue(rowObject);
                                }
                                else
                                {
                                    tDrawString = string.Format("{0}: {1}",
                                   col.AspectName,
                                   col.GetStringValue(rowObject));
                                }
                                textArea.Height = measureSize.Height;
                                g.DrawString(tDrawString, font, TextBrush, textArea, measureFormat);
                                textArea.Y = textArea.Y + measureSize.Height;
                                break;
                        }
                    }
            }
        }

        /// <summary>
        /// Joins four quarter-circle arcs of the given diameter clockwise from the top-left; the
        /// straight edges are the lines that join one arc to the next. For a 296x96 rect with
        /// diameter 20, the arc boxes start at (x,y), (x+276,y), (x+276,y+76) and (x,y+76).
        /// </summary>
        private GraphicsPath GetRoundedRect(RectangleF rect, float diameter)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF arc = new RectangleF(rect.X, rect.Y, diameter, diameter);
            path.AddArc(arc, 180, 90);
            arc.X = rect.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = rect.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = rect.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }
    }

    public class MovieCardOverlay : AbstractOverlay
    {
        /// <summary>
        /// The overlay has a separate renderer, so the colors set below are never overwritten by
        /// RenderItem.
        /// </summary>
        private MovieCardRenderer MovieCardRenderer = new MovieCardRenderer();

        public MovieCardOverlay()
        {
            this.MovieCardRenderer.HeaderBackBrush = Brushes.DarkBlue;
            this.MovieCardRenderer.BorderPen = new Pen(Color.DarkBlue, 2);
            // A value of 255 draws the card fully opaque.
            this.Transparency = 255;
        }

        public override void Draw(ObjectListView olv, Graphics g, Rectangle r)
        {
            // Without a hovered row there is nothing to show, and in tile view every item is
            // already drawn as a card, so the overlay is skipped.
            if (olv.HotRowIndex < 0)
                return;

            if (olv.View == View.Tile)
                return;

            OLVListItem item = olv.GetItem(olv.HotRowIndex);
            if (item == null) return;

            // The card is 350x120, placed 8 px in from the bottom-right corner of the overlay
            // rectangle.
            Size cardSize = new Size(350, 120);
            Rectangle cardRect = new Rectangle(r.Right - cardSize.Width - 8, r.Bottom - cardSize.Height - 8, cardSize.Width, cardSize.Height);
            this.MovieCardRenderer.DrawMovieCard(g, cardRect, item.RowObject, olv, item);
        }
    }
}
