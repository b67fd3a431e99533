/*
 * Supplies the optional time-dependent notional size that SAPSect.present writes for a frame
 * section, either as a user-given size or as an automatic scale factor. It also adds section
 * subclasses for explicit and designer-shape sections, and the plate shape can produce its
 * centreline for geometry.
 */
using CSiAPIv1;
using ZenviNia.Structure.Design;
using ZenviNia.Structure.Props;
using System;

namespace ZenviNia.Structure.SAP
{
    #region Explicit definitions
    public abstract class TimeDependentNotionalSize
    {
        protected TimeDependentNotionalSize() { }
        /// <summary>
        /// The base version returns false without touching the model. The subclasses call
        /// SetNotionalSize and report success when the API returns 0.
        /// </summary>
        virtual internal bool present(cSapModel model, string sectionName)
        {
            return false;
        }
    }
    public class TimeDependentNotionalSizeUser : TimeDependentNotionalSize
    {
        internal double mNotionalSize = 0;
        public TimeDependentNotionalSizeUser(double notionalSize)
        {
            mNotionalSize = notionalSize;
        }
        internal override bool present(cSapModel model, string sectionName)
        {
            // Writes the notional size with the User type and the stored value.
            return model.PropFrame.SetNotionalSize(sectionName, "User", mNotionalSize) == 0;
        }
        public override string ToString()
        {
            return "User Notional Size = " + mNotionalSize.ToString();
        }
    }
    public class TimeDependentNotionalSizeAutoScale : TimeDependentNotionalSize
    {
        internal double mScaleFactor = 1;
        public TimeDependentNotionalSizeAutoScale(double scale)
        {
            mScaleFactor = scale;
        }
        internal override bool present(cSapModel model, string sectionName)
        {
            // Writes the notional size with the Scale Down (Auto) type and the stored scale
            // factor.
            return model.PropFrame.SetNotionalSize(sectionName, "Scale Down (Auto)", mScaleFactor) == 0;
        }
        public override string ToString()
        {
            return "Auto Scale = " + mScaleFactor.ToString();
        }
    }
    public class SapSectExplicit : SAPSect
    {
        
        public SapSectExplicit()
        {
        }
    }
    public class SAPSectDesignerShape : SAPSect
    {
        /// <summary>
        /// The centre gives the shape's position in the section plane, and mTheta is in degrees, as
        /// getLine converts it to radians.
        /// </summary>
        internal double mXcentre = 0, mYcentre = 0, mTheta = 0;
        internal SAPSectDesignerShape(int id, string name, string Material, double xCentre, double yCentre, double theta)
            : base(id, name, Material)
        {
            mXcentre = xCentre;
            mYcentre = yCentre;
            mTheta = theta;
        }
        /// <summary>
        /// Copies the section through the SAPSect(StructPropSec) constructor and then copies its
        /// colour as well.
        /// </summary>
        public SAPSectDesignerShape(SAPSect section, double xCentre, double yCentre, double rotation)
            : base(section)
        {
            mXcentre = xCentre;
            mYcentre = yCentre;
            mTheta = rotation;
            mColor = section.mColor;
        }
    }
    public class SAPSectDesignerShapePlate : SAPSectDesignerShape
    {
        internal double mThickness = 0, mWidth = 0;
        public SAPSectDesignerShapePlate(int id, string shapeName, string material, double xCentre, double yCentre, double rotation, double thickness, double width)
            : base(id, shapeName, material, xCentre, yCentre, rotation)
        {
            mThickness = thickness;
            mWidth = width;
        }
        /// <summary>
        /// Rotates the X axis by mTheta degrees about Z and centres a line of total length mWidth
        /// times factor on the scaled centre, in the plane z = 0; thickness is not used. For
        /// example, width 100, theta 90, centre (0,0) and factor 1 give a line from (0,-50,0) to
        /// (0,50,0).
        /// </summary>
        internal Rhino.Geometry.Line getLine(double factor)
        {
            Rhino.Geometry.Vector3d v = Rhino.Geometry.Vector3d.XAxis;
            v.Rotate(mTheta * Math.PI / 180, Rhino.Geometry.Vector3d.ZAxis);
            double len = mWidth * 0.5 * factor;
            Rhino.Geometry.Point3d pt = new Rhino.Geometry.Point3d(mXcentre * factor, mYcentre * factor, 0);
            Rhino.Geometry.Point3d st = pt - v * len, end = pt + v * len;
            return new Rhino.Geometry.Line(st, end);
        }
    }
    #endregion
}
