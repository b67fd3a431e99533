// Stands in for the add-on's object attributes (Grasshopper.Kernel.IGH_Attributes, GH_Attributes<T>, Attributes.GH_ComponentAttributes): place, size and selection on the canvas; nothing is drawn.
using System;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
    public interface IGH_Attributes
    {
        bool Selected { get; set; }
        PointF Pivot { get; set; }
        RectangleF Bounds { get; set; }
        void PerformLayout();
        void ExpireLayout();
    }

    public abstract class GH_Attributes<T> : IGH_Attributes where T : IGH_DocumentObject
    {
        RectangleF m_bounds;
        PointF m_pivot;
        bool m_selected;

        protected GH_Attributes(T owner) { Owner = owner; }

        public T Owner { get; }

        public virtual bool Selected { get { return m_selected; } set { m_selected = value; } }
        public virtual PointF Pivot { get { return m_pivot; } set { m_pivot = value; } }
        public virtual RectangleF Bounds { get { return m_bounds; } set { m_bounds = value; } }
        public virtual bool AllowMessageBalloon { get { return true; } }
        public virtual bool TooltipEnabled { get { return true; } }
        public virtual bool HasInputGrip { get { return true; } }
        public virtual bool HasOutputGrip { get { return true; } }
        public virtual PointF OutputGrip { get { return new PointF(Bounds.Right, Bounds.Top + Bounds.Height / 2); } }

        public void PerformLayout() { Layout(); }
        public virtual void ExpireLayout() { }
        protected virtual void Layout() { Bounds = new RectangleF(Pivot, new SizeF(80f, 20f)); }
        protected virtual void PrepareForRender(GH_Canvas canvas) { }
        protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }

        public virtual bool IsPickRegion(PointF point) { return Bounds.Contains(point); }
        public virtual bool IsPickRegion(RectangleF box, GH_PickBox method)
        {
            return method == GH_PickBox.Contains ? box.Contains(Bounds) : box.IntersectsWith(Bounds);
        }
        public virtual bool IsTooltipRegion(PointF point) { return Bounds.Contains(point); }
        public virtual bool IsMenuRegion(PointF point) { return Bounds.Contains(point); }

        public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) { return GH_ObjectResponse.Ignore; }
        public virtual GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e) { return GH_ObjectResponse.Ignore; }
        public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) { return GH_ObjectResponse.Ignore; }
    }
}

namespace Grasshopper.Kernel.Attributes
{
    public class GH_ComponentAttributes : GH_Attributes<GH_Component>
    {
        public GH_ComponentAttributes(GH_Component owner) : base(owner) { }

        /// <summary>A box 80 wide, 20 high for each row of the longer parameter list.</summary>
        protected override void Layout()
        {
            // Only the row count sets the size here, so the box is always 80 wide. In Grasshopper
            // the component layout also sizes the box from the parameter names and the component's
            // icon or name.
            int rows = Math.Max(1, Math.Max(Owner.Params.Input.Count, Owner.Params.Output.Count));
            Bounds = new RectangleF(Pivot, new SizeF(80f, 20f * rows));
        }
    }
}
