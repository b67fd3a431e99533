/*
 * Attributes that make a ggGHSettingsDocObject invisible and inert on the canvas, with no grips,
 * balloon, tooltip, menu or picking, and nothing drawn. Its position and size cannot change,
 * because every setter discards its value.
 */
using alveLor;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using ZenviNia.Structure;
using System.Drawing;
using System.Xml.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Policy;

namespace ZenviNia.GH
{
    public sealed class ggGHSettingsAttributes : GH_Attributes<ggGHSettingsDocObject>
    {
        public ggGHSettingsAttributes(ggGHSettingsDocObject owner) : base(owner)
        { }
        public override bool AllowMessageBalloon { get { return false; } }
        public override bool HasInputGrip { get { return false; } }
        public override bool HasOutputGrip { get { return false; } }
        /// <summary>
        /// The getter always answers false and the setter ignores assignments, so selection on the
        /// canvas never takes hold.
        /// </summary>
        public override bool Selected { get { return false; } set { return; } }
        public override PointF Pivot
        {
            // The pivot is fixed away from the origin, and assignments to it have no effect.
            get { return new PointF(-50, -50); }
            set { }
        }
        /// <summary>
        /// Bounds derives from Pivot, giving a zero-size rectangle at (-50, -50).
        /// </summary>
        public override RectangleF Bounds { get { return new RectangleF(Pivot, SizeF.Empty); } set { } }
        public override bool IsPickRegion(PointF point)
        {
            return false;
        }
        public override bool IsPickRegion(RectangleF box, GH_PickBox method)
        {
            return false;
        }
        public override bool IsTooltipRegion(PointF point)
        {
            return false;
        }
        public override bool IsMenuRegion(PointF point)
        {
            return false;
        }
        /// <summary>
        /// An empty render leaves the object with no visible shape.
        /// </summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        { }
    }
}
