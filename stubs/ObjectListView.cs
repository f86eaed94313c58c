// Stand-in for ObjectListView (BrightIdeasSoftware), which no registry here serves.
// It holds only the members that this program calls, written for Mono's ListView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public abstract class AbstractRenderer
    {
        /// <summary>Returns false when the list should draw the item itself.</summary>
        public virtual bool RenderItem(DrawListViewItemEventArgs e, Graphics g, Rectangle itemBounds, Object rowObject)
        {
            return false;
        }
    }

    public abstract class AbstractOverlay
    {
        public int Transparency { get; set; }

        public virtual void Draw(ObjectListView olv, Graphics g, Rectangle r)
        {
        }
    }

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public bool IsTileViewColumn { get; set; }

        /// <summary>The text of the row object's property named by AspectName.</summary>
        public string GetStringValue(object rowObject)
        {
            var property = rowObject.GetType().GetProperty(AspectName);
            return Convert.ToString(property == null ? null : property.GetValue(rowObject, null));
        }
    }

    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject)
        {
            RowObject = rowObject;
        }

        public object RowObject { get; private set; }
    }

    public class ObjectListView : ListView
    {
        public static SmoothingMode SmoothingMode = SmoothingMode.HighQuality;
        public static TextRenderingHint TextRenderingHint = TextRenderingHint.SystemDefault;

        private readonly List<AbstractOverlay> overlays = new List<AbstractOverlay>();

        public ObjectListView()
        {
            OwnerDraw = true;
            HotRowIndex = -1;
            // Mono draws the items inside a private child control, whose Paint comes after them.
            FieldInfo field = typeof(ListView).GetField("item_control", BindingFlags.NonPublic | BindingFlags.Instance);
            Control itemControl = field == null ? this : (Control)field.GetValue(this);
            itemControl.Paint += (sender, e) =>
            {
                foreach (AbstractOverlay overlay in overlays)
                {
                    GraphicsState state = e.Graphics.Save();
                    overlay.Draw(this, e.Graphics, itemControl.ClientRectangle);
                    e.Graphics.Restore(state);
                }
            };
        }

        public AbstractRenderer ItemRenderer { get; set; }

        /// <summary>The row under the mouse, -1 over no row.</summary>
        public int HotRowIndex { get; protected set; }

        public Color HighlightBackgroundColorOrDefault
        {
            get { return SystemColors.Highlight; }
        }

        public OLVColumn GetColumn(int index)
        {
            return (OLVColumn)Columns[index];
        }

        public OLVListItem GetItem(int index)
        {
            return (OLVListItem)Items[index];
        }

        public void AddOverlay(AbstractOverlay overlay)
        {
            overlays.Add(overlay);
        }

        /// <summary>One item per object, its texts taken from the columns' aspects.</summary>
        public void SetObjects(IEnumerable objects)
        {
            Items.Clear();
            foreach (object rowObject in objects)
            {
                var item = new OLVListItem(rowObject) { Text = GetColumn(0).GetStringValue(rowObject) };
                for (int i = 1; i < Columns.Count; i++)
                    item.SubItems.Add(GetColumn(i).GetStringValue(rowObject));
                Items.Add(item);
            }
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // Under Mono a tile's bounds cover only its label, and BufferedGraphics draws at the
            // origin: the renderer gets the whole tile, moved to the origin.
            Rectangle bounds = View == View.Tile ? new Rectangle(e.Bounds.Location, TileSize) : e.Bounds;
            GraphicsState state = e.Graphics.Save();
            e.Graphics.TranslateTransform(bounds.X, bounds.Y);
            e.DrawDefault = ItemRenderer == null ||
                !ItemRenderer.RenderItem(e, e.Graphics, new Rectangle(Point.Empty, bounds.Size), ((OLVListItem)e.Item).RowObject);
            e.Graphics.Restore(state);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ListViewItem item = GetItemAt(e.X, e.Y);
            SetHotRow(item == null ? -1 : item.Index);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHotRow(-1);
        }

        private void SetHotRow(int index)
        {
            if (index == HotRowIndex)
                return;
            HotRowIndex = index;
            Invalidate(true);
        }
    }
}
