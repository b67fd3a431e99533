/*
 * Builds section objects in mData from the frame and area definitions of an analysis model, read
 * through the CSi API at myETABSObject.SapModel. Each frame block lists the names of one section
 * type, fetches each name's data, scales the dimensions, takes the next free ID, sets colour and
 * material, calls GetSectProps and adds the section. The auto-select and non-prismatic sections
 * are built from sections added earlier, so their blocks come last, and createIndex runs once at
 * the end. Area sections are read as shells, then planes. The other readers return true without
 * reading anything, apart from the spring wrapper.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.Structure
{
    public partial class StructureAnalysisModel : StructureModel
    {
        /// <summary>
        /// Reads every frame section type from the analysis model and adds each one to
        /// mData.mSections. Each section has its dimensions multiplied by sf.Factor1 and gets the
        /// next display colour. This always returns true. Failures for section-designer sections
        /// are added to errors. Failures in the other blocks are not caught here, so they leave the
        /// method.
        /// </summary>
        private bool readSapSections(ScaleFactors sf, StructObj.STATUS stat, List<string> errors)
        {
            // GetNameList takes names and ii by ref and fills them with the names and their count.
            // The same pair is reused by every block, and a block runs only when its own
            // GetNameList returns zero, which the CSi API uses for success.
            string[] names = new string[1];
            string[] autoSectionNames = new string[1];
            // These locals are shared by all the blocks and are never reset. Each getter
            // overwrites only the outputs it takes, so a value read for one section type stays in
            // place until a later call writes it again.
            string name, filename = "", matName = "", notes = "", guid = "";
            double depth = 0, width = 0, bottomWidth = 0, bottomFlange = 0, flange = 0, web = 0, gap = 0, radius = 0, lipDepth = 0, lipAngle = 0;
            int ii = 0, Color = 0;
            // The counter holds the ID for the next section, not a colour. Each block passes the
            // previous result back into findLowestAvailableID, so the search starts from the last
            // ID used rather than from 1.
            int colour = 1;
            // This is a scale factor applied to dimensions and positions. For example, with
            // Factor1 = 1000, a depth read as 0.3 is stored as 300.
            double tolerance = sf.Factor1;
            CSiAPIv1.cPropFrame fProps = myETABSObject.SapModel.PropFrame;
            // Section-designer sections are read first and are the only frame block wrapped in
            // try/catch. A failure in one name is recorded and the loop moves on to the next name.
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.SD) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    try
                    {
                        // nPatByPoints receives the number of shapes in the section. sdDesignType
                        // is an integer that is later cast to SAPSectDesignerProp.DesignType.
                        int nPatByPoints = 0, sdDesignType = 0;
                        // The arrays are created with one element and passed by ref. The shape
                        // loop indexes them up to nPatByPoints, so it relies on GetSDSection
                        // having replaced them with arrays of that length.
                        string[] ShapeName = new string[1];
                        int[] ShapeType = new int[1];
                        if (fProps.GetSDSection(name, ref matName, ref nPatByPoints, ref ShapeName, ref ShapeType, ref sdDesignType, ref Color, ref notes, ref guid) == 0)
                        {
                            List<SAP.SAPSectDesignerShape> shapes = new List<SAP.SAPSectDesignerShape>();
                            for (int j = 0; j < nPatByPoints; j++)
                            {
                                int shapeType = ShapeType[j]; string shapeLab = ShapeName[j];
                                string PatName = ""; double xc = 0, yc = 0, area2 = 0;
                                // Only the shape type handled by this single case is converted,
                                // through GetSolidRect. Shapes of every other type fall through
                                // the switch and are left out of the shapes list.
                                switch (shapeType)
                                {
                                    case 101:
                                        {
                                            double width2 = 0, depth2 = 0; bool pref_dir = false;
                                            string sectype = "", accur = "";
                                            fProps.SDShape.GetSolidRect(name, shapeLab, ref PatName, ref sectype, ref Color, ref xc, ref yc, ref width2, ref depth2, ref area2, ref pref_dir, ref accur);
                                            // The inner SAPSect gets ID -1 and is never added to
                                            // mData.mSections. Width, depth and the centroid xc,
                                            // yc are scaled, while area2 is passed as read. For
                                            // example, with factor 1000, a width of 0.25 becomes
                                            // 250.
                                            SAP.SAPSectDesignerShape ss = new SAP.SAPSectDesignerShape(new SAP.SAPSect(-1, shapeLab, PatName) { mStructProperty = new Props.StructRectProperties(shapeLab, width2 * tolerance, depth2 * tolerance) }, xc * tolerance, yc * tolerance, area2);
                                            shapes.Add(ss);
                                        }
                                        break;
                                }
                            }
                            // The ID is taken only after GetSDSection has succeeded, so names that
                            // fail do not move the counter.
                            colour = mData.mSections.findLowestAvailableID(colour);
                            SAP.SAPSectDesignerProp.DesignType designType = (SAP.SAPSectDesignerProp.DesignType)sdDesignType;
                            Props.StructPropSec.Parameters parameters = new Props.StructPropSec.Parameters();
                            // The material argument is null here. The material is set afterwards
                            // through mMatIndex from matName.
                            SAP.SAPSectDesignerProp section = new SAP.SAPSectDesignerProp(colour, name, null, designType, parameters, shapes);
                            section.setColorFromRGB(Color);
                            section.mParseDef = false;
                            // Description is set only when the constructed section already carries
                            // a structural property. Otherwise Description is left as the
                            // constructor set it.
                            if (section.mStructProperty != null)
                                section.Description = section.mStructProperty.ToString();
                            section.Status = stat;
                            // mMatIndex changes only when a material name was returned and
                            // establishByName gives back a material. In every other case it keeps
                            // the value the constructor set.
                            if (!string.IsNullOrEmpty(matName))
                            {
                                StructMaterial mat = mData.mMaterials.establishByName(matName);
                                if (mat != null)
                                    section.mMatIndex = mat.mID;
                            }
                            mData.mSections.Add(section);
                        }
                    }
                    catch (Exception e)
                    {
                        // The entry has the form "Error with 'SD1' : message", using the failing
                        // name and the exception text. The caller gets these through the errors
                        // list, because this method still returns true.
                        errors.Add("Error with '" + name + "' : " + e.Message);
                    }
                }
            }
            // The plain frame blocks from here to Cold_L must run before the Auto and Variable
            // blocks. Those later blocks look up sections by name in mData.mSections.
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.I) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    // Every getter returns zero on success. A non-zero result skips that name
                    // without any message and leaves the ID counter unchanged.
                    if (fProps.GetISection(name, ref filename, ref matName, ref depth, ref width, ref flange, ref web, ref bottomWidth, ref bottomFlange, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        if (bottomWidth == width && bottomFlange == flange)
                            section.mStructProperty = new Props.StructIProperties(name, depth * tolerance, width * tolerance, web * tolerance, flange * tolerance, 0);
                        else
                            section.mStructProperty = new Props.StructTapIProperties(name, depth * tolerance, width * tolerance, bottomWidth * tolerance, web * tolerance, web * tolerance, flange * tolerance, bottomFlange * tolerance);
                        // Description is taken from the property's ToString, so it has to be set
                        // after mStructProperty has been assigned.
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        // In these plain blocks GetSectProps is called with the scale factor after
                        // the property, status and material are set and before the section is
                        // added.
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            mData.mMaterials.createIndex();
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Channel) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    if (fProps.GetChannel(name, ref filename, ref matName, ref depth, ref width, ref flange, ref web, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        // Unlike the other blocks, this property is given an empty string as its
                        // name instead of the section name.
                        section.mStructProperty = new Props.StructChannelProperties("", depth * tolerance, width * tolerance, web * tolerance, flange * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.T) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    if (fProps.GetTee(name, ref filename, ref matName, ref depth, ref width, ref flange, ref web, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        // web is passed twice, as both the top and bottom web thickness of the
                        // tapered tee property, so the stored tee has a constant web.
                        section.mStructProperty = new Props.StructTapTeeProperties(name, depth * tolerance, width * tolerance, web * tolerance, web * tolerance, flange * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Angle) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    if (fProps.GetAngle(name, ref filename, ref matName, ref depth, ref width, ref flange, ref web, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        section.mStructProperty = new Props.StructAngleProperties(name, depth * tolerance, width * tolerance, web * tolerance, flange * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.DblAngle) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    // For double angles, bottomFlange receives the fourth dimension output and gap
                    // receives the spacing between the two angles.
                    if (fProps.GetDblAngle(name, ref filename, ref matName, ref depth, ref width, ref bottomFlange, ref web, ref gap, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        // The width read is the overall width of the pair. The width of each leg
                        // is the width minus the gap, halved, then scaled. For example, width 200
                        // and gap 10 give (200 − 10) / 2 = 95 per leg, times the factor.
                        section.mStructProperty = new Props.StructAngleDoubleProperties(name, depth * tolerance, (width - gap) / 2 * tolerance, web * tolerance, bottomFlange * tolerance, gap * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Box) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    // The Box type is read with GetTube, and the result is stored as a rectangular
                    // hollow property with depth, width, web and flange scaled.
                    if (fProps.GetTube(name, ref filename, ref matName, ref depth, ref width, ref flange, ref web, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        section.mStructProperty = new Props.StructRHSProperties(name, depth * tolerance, width * tolerance, web * tolerance, flange * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Pipe) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    // GetPipe fills only two dimensions, received here in depth and flange. Both
                    // are scaled and passed to the circular hollow property.
                    if (fProps.GetPipe(name, ref filename, ref matName, ref depth, ref flange, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        section.mStructProperty = new Props.StructCHSProperties(name, depth * tolerance, flange * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Rectangular) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    // A solid rectangle needs only depth and width, and both are scaled by the
                    // same factor.
                    if (fProps.GetRectangle(name, ref filename, ref matName, ref depth, ref width, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        section.mStructProperty = new Props.StructRectProperties(name, depth * tolerance, width * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Circle) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    // This getter is reached through myETABSObject.SapModel.PropFrame directly,
                    // which is the same object held in fProps.
                    if (myETABSObject.SapModel.PropFrame.GetCircle(name, ref filename, ref matName, ref depth, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        section.mStructProperty = new Props.StructCircProperties(name, depth * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.DbChannel) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    if (fProps.GetDblChannel(name, ref filename, ref matName, ref depth, ref width, ref bottomFlange, ref web, ref gap, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        // This works like the double angle: (width − gap) / 2 gives the width of
                        // each channel. The two zero arguments are passed unscaled.
                        section.mStructProperty = new Props.StructChannelDoubleProperties(name, depth * tolerance, (width - gap) / 2 * tolerance, web * tolerance, bottomFlange * tolerance, 0, 0, gap * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            // The auto-select sections reuse the property and colour of a section that has already
            // been read. For that reason they have to follow all the plain blocks above.
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Auto) == 0)
            {
                int numAuto = 0;
                string startSection = "";
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    // Here the ID is looked up before any getter call, so it happens even for
                    // names that none of the three getters accepts.
                    colour = mData.mSections.findLowestAvailableID(colour);
                    // Steel, aluminium and cold-formed lookups are tried in that order, and the
                    // first one that returns zero is used. All three write into the same numAuto,
                    // autoSectionNames and startSection.
                    if (fProps.GetAutoSelectSteel(name, ref numAuto, ref autoSectionNames, ref startSection, ref notes, ref guid) == 0)
                    {
                        // When the start section is the automatic marker, compared without regard
                        // to case, the middle entry of the list is used instead. For example,
                        // numAuto = 5 picks index 2, the third of five, and numAuto = 4 also picks
                        // index 2, the upper of the two middle entries.
                        if (string.Compare(startSection, "StartSectionAuto", true) == 0)
                            startSection = autoSectionNames[numAuto / 2];
                        // When the start section is not among the sections added so far, a message
                        // is printed and no section is added for this name.
                        SAP.SAPSect source = mData.mSections.getByName(startSection);
                        if (source == null)
                            valleBex.printMessage("Section not found: " + startSection);
                        else
                        {
                            // The material is taken by position from mMaterials using the source
                            // section's mMatIndex, rather than by name.
                            StructMaterial mat = mData.mMaterials[source.mMatIndex];
                            // The display colour is taken from the source section. The index
                            // from findLowestAvailableID is still used as the first constructor
                            // argument.
                            SAP.SAPSect section = new SAP.SAPSect(colour, name, mat.mName) { Color = source.mColor };
                            // The new section takes its structural property directly from the
                            // source section instead of reading dimensions for itself.
                            section.mStructProperty = source.mStructProperty;
                            section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                            section.Status = stat;
                            mData.mSections.Add(section);
                            GetSectProps(myETABSObject.SapModel, section, tolerance);
                        }
                    }
                    else if (fProps.GetAutoSelectAluminum(name, ref numAuto, ref autoSectionNames, ref startSection, ref notes, ref guid) == 0)
                    {
                        if (string.Compare(startSection, "StartSectionAuto", true) == 0)
                            startSection = autoSectionNames[numAuto / 2];
                        SAP.SAPSect source = mData.mSections.getByName(startSection);
                        if (source == null)
                            valleBex.printMessage("Section not found: " + startSection);
                        else
                        {
                            StructMaterial mat = mData.mMaterials[source.mMatIndex];
                            SAP.SAPSect section = new SAP.SAPSect(colour, name, mat.mName) { Color = source.mColor };
                            section.mStructProperty = source.mStructProperty;
                            section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                            section.Status = stat;
                            GetSectProps(myETABSObject.SapModel, section, tolerance);
                            mData.mSections.Add(section);
                        }
                    }
                    else if (fProps.GetAutoSelectColdFormed(name, ref numAuto, ref autoSectionNames, ref startSection, ref notes, ref guid) == 0)
                    {
                        if (string.Compare(startSection, "StartSectionAuto", true) == 0)
                            startSection = autoSectionNames[numAuto / 2];
                        SAP.SAPSect source = mData.mSections.getByName(startSection);
                        if (source == null)
                            valleBex.printMessage("Section not found: " + startSection);
                        else
                        {
                            StructMaterial mat = mData.mMaterials[source.mMatIndex];
                            SAP.SAPSect section = new SAP.SAPSect(colour, name, mat.mName) { Color = source.mColor };
                            section.mStructProperty = source.mStructProperty;
                            section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                            section.Status = stat;
                            GetSectProps(myETABSObject.SapModel, section, tolerance);
                            mData.mSections.Add(section);
                        }
                    }
                }
            }
            // No getter is called for joists. Each name gets an all-zero base property, which
            // still goes through GetSectProps.
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Joist) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    colour = mData.mSections.findLowestAvailableID(colour);
                    SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                    section.mStructProperty = new Props.StructBaseProperties("", 0, 0, 0, 0, 0, 0);
                    section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                    section.Status = stat;
                    if (!string.IsNullOrEmpty(matName))
                    {
                        StructMaterial mat = mData.mMaterials.establishByName(matName);
                        if (mat != null)
                            section.mMatIndex = mat.mID;
                    }
                    GetSectProps(myETABSObject.SapModel, section, tolerance);
                    mData.mSections.Add(section);
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Cold_C) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    // Cold-formed C sections also return a corner radius and a lip depth, and both
                    // are scaled with the other dimensions.
                    if (fProps.GetColdC(name, ref filename, ref matName, ref depth, ref width, ref flange, ref radius, ref lipDepth, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        // The argument order differs from the getter: lipDepth goes third, then
                        // the thickness read into flange, then radius.
                        section.mStructProperty = new Props.StructCProperties(name, depth * tolerance, width * tolerance, lipDepth * tolerance, flange * tolerance, radius * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Cold_Z) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    if (fProps.GetColdZ(name, ref filename, ref matName, ref depth, ref width, ref flange, ref radius, ref lipDepth, ref lipAngle, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        // radius is passed twice, so both radius arguments of the Z property take
                        // the same scaled value.
                        section.mStructProperty = new Props.StructZProperties(name, depth * tolerance, width * tolerance, lipDepth * tolerance, flange * tolerance, radius * tolerance, radius * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Cold_L) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    if (fProps.GetAngle(name, ref filename, ref matName, ref depth, ref width, ref flange, ref web, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        section.mStructProperty = new Props.StructAngleProperties(name, depth * tolerance, width * tolerance, web * tolerance, flange * tolerance);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.General) == 0)
            {
                // The General outputs are declared once outside the loop, so each name overwrites
                // the values left by the previous one.
                double t3 = 0, t2 = 0, Area = 0, Torsion = 0, I33 = 0, I22 = 0, AS2 = 0;
                double AS3 = 0, S33 = 0, S22 = 0, Z33 = 0, Z22 = 0, R33 = 0, R22 = 0; int ColorG = 0;
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    if (fProps.GetGeneral(name, ref filename, ref matName, ref t3, ref t2, ref Area, ref AS2, ref AS3, ref Torsion, ref I22, ref I33, ref S22, ref S33, ref Z22, ref Z33, ref R22, ref R33, ref ColorG, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                        // Area, the inertias, torsion and shear areas are stored as returned,
                        // without the dimension scale applied in the other blocks. The constructor
                        // takes them in a different order from the getter.
                        section.mStructProperty = new Props.StructBaseProperties(name, Area, I33, I22, Torsion, AS2, AS3);
                        section.mParseDef = false; section.Description = section.mStructProperty.ToString();
                        section.Status = stat;
                        if (!string.IsNullOrEmpty(matName))
                        {
                            StructMaterial mat = mData.mMaterials.establishByName(matName);
                            if (mat != null)
                                section.mMatIndex = mat.mID;
                        }
                        GetSectProps(myETABSObject.SapModel, section, tolerance);
                        mData.mSections.Add(section);
                    }
                }
            }
            // Non-prismatic sections look up their segment ends by name, so this block has to
            // follow every block that adds the sections it refers to.
            if (fProps.GetNameList(ref ii, ref names, CSiAPIv1.eFramePropType.Variable) == 0)
            {
                // The arrays start empty and are passed by ref. The inner loop relies on
                // GetNonPrismatic having replaced them with arrays of NumItemsG entries.
                int NumItemsG = 0; string[] stStart1 = new string[0]; string[] stEnd1 = new string[0];
                double[] dist = new double[0]; int[] autoLink = new int[0]; int[] inF33 = new int[0]; int[] inF22 = new int[0];
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    if (fProps.GetNonPrismatic(name, ref NumItemsG, ref stStart1, ref stEnd1, ref dist, ref autoLink, ref inF33, ref inF22, ref Color, ref notes, ref guid) == 0)
                    {
                        colour = mData.mSections.findLowestAvailableID(colour);
                        List<SAP.SAPSect> start = new List<SAP.SAPSect>(NumItemsG), end = new List<SAP.SAPSect>(NumItemsG);
                        List<bool> autoLinks = new List<bool>(NumItemsG);
                        List<SAP.SapSectNonPrismatic.Variation> inertiaF33 = new List<SAP.SapSectNonPrismatic.Variation>(ii), inertiaF22 = new List<SAP.SapSectNonPrismatic.Variation>(ii);
                        // Each pass adds one segment. The start and end sections are looked up by
                        // name, then the autoLink flag and the two inertia variations are added.
                        for (int j = 0; j < NumItemsG; j++)
                        {
                            SAP.SAPSect sectionS = mData.mSections.getByName(stStart1[j]);
                            // The loop stops at the first name it cannot find. For example, with
                            // three segments, a missing start for segment 2 leaves one entry in
                            // both lists. A missing end for segment 2 leaves two starts and one
                            // end.
                            if (sectionS == null) break;
                            else start.Add(sectionS);
                            sectionS = mData.mSections.getByName(stEnd1[j]);
                            if (sectionS == null) break;
                            else end.Add(sectionS);
                            // Convert.ToBoolean turns any non-zero integer into true, so only 0
                            // gives false.
                            autoLinks.Add(Convert.ToBoolean(autoLink[j]));
                            // The API value is shifted down by one before the cast, so a value of
                            // 1 maps to the enum member whose value is 0.
                            inertiaF33.Add((SAP.SapSectNonPrismatic.Variation)(inF33[j] - 1)); inertiaF22.Add((SAP.SapSectNonPrismatic.Variation)(inF22[j] - 1));
                        }
                        // The fallback is used when no segment resolved, or when the loop stopped
                        // between a start and its end so that the counts differ. In the
                        // three-segment example, a missing end for segment 2 gives counts 2 and 1,
                        // which leads here.
                        if (start.Count == 0 || end.Count != start.Count)
                        {
                            // This plain section gets no structural property, status or
                            // description, only an ID, name, material name and colour.
                            SAP.SAPSect section = new SAP.SAPSect(colour, name, matName); section.setColorFromRGB(Color);
                            GetSectProps(myETABSObject.SapModel, section, tolerance);
                            mData.mSections.Add(section);
                        }
                        else
                        {
                            // dist is copied in full, with all NumItemsG entries, even when the
                            // loop stopped early with fewer resolved segments.
                            SAP.SapSectNonPrismatic section = new SAP.SapSectNonPrismatic(colour, name, null, start, end, new List<double>(dist), autoLinks, inertiaF33, inertiaF22);
                            section.setColorFromRGB(Color);
                            GetSectProps(myETABSObject.SapModel, section, tolerance);
                            mData.mSections.Add(section);
                        }
                    }
                }
            }
            // The section index is rebuilt once, after every frame section has been added.
            mData.mSections.createIndex();
            if (myETABSObject.SapModel.PropLink.GetNameList(ref ii, ref names, CSiAPIv1.eLinkPropType.Hook) == 0)
            {
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the area sections into mData.mAreaProps. The names listed under type 1 are
        /// read as shells, and those under type 2 as planes. Each failing section records "Area
        /// Section 'name' : message" and reading continues. This always returns true, and thickness
        /// is stored without scaling.
        /// </summary>
        private bool readSapAreas(ScaleFactors sf, StructObj.STATUS stat, List<string> errors)
        {
            string[] names = new string[1];
            string name = "", matName = "", notes = "", guid = "";
            int Color = 0, ii = 0;
            double thickness = 0;
            double tolerance = sf.Factor1;
            // Names listed under type 1 are read as shells. Each failing name is caught on its
            // own, so one bad section does not stop the rest.
            if (myETABSObject.SapModel.PropArea.GetNameList(ref ii, ref names, 1) == 0)
            {
                // The shell outputs are declared outside the loop and are overwritten by each
                // GetShell_1 call.
                int shType = 0; bool includeDrillingDOF = false;
                double matAngle = 0, bending = 0;
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    try
                    {
                        if (myETABSObject.SapModel.PropArea.GetShell_1(name, ref shType, ref includeDrillingDOF, ref matName, ref matAngle, ref thickness, ref bending, ref Color, ref notes, ref guid) == 0)
                        {
                            // The RGB integer from the API is converted to a System.Drawing.Color
                            // before the shell is built, unlike frame sections, which call
                            // setColorFromRGB.
                            System.Drawing.Color c = valleBex.ColorFromRGB(Color);
                            // The ID search starts from 1 for every shell, not from the previous
                            // ID. The shell type integer is cast straight to SAP.ShellType.
                            SAP.SAPShell shell = new SAP.SAPShell(mData.mAreaProps.findLowestAvailableID(1), name, (SAP.ShellType)shType, includeDrillingDOF, matName, matAngle, thickness, bending, c, null);
                            shell.Status = stat;
                            mData.mAreaProps.Add(shell);
                        }
                    }
                    catch (Exception e)
                    {
                        errors.Add("Area Section '" + name + "' : " + e.Message);
                    }
                }
            }
            // Names listed under type 2 are read as planes, with the same per-name error handling
            // as the shells.
            if (myETABSObject.SapModel.PropArea.GetNameList(ref ii, ref names, 2) == 0)
            {
                int pType = 0; double matAngle = 0;
                bool incompatible = false;
                for (int i = 0; i < ii; i++)
                {
                    name = (string)names.GetValue(i);
                    try
                    {
                        if (myETABSObject.SapModel.PropArea.GetPlane(name, ref pType, ref matName, ref matAngle, ref thickness, ref incompatible, ref Color, ref notes, ref guid) == 0)
                        {
                            System.Drawing.Color c = valleBex.ColorFromRGB(Color);
                            // The plane constructor takes no ID, so the ID is assigned after
                            // construction with the same search from 1.
                            SAP.SAPPlane plane = new SAP.SAPPlane(name, (SAP.PlaneType)pType, matName, matAngle, thickness, incompatible, c);
                            plane.ID = mData.mAreaProps.findLowestAvailableID(1);
                            plane.Status = stat;
                            mData.mAreaProps.Add(plane);
                        }
                    }
                    catch (Exception e)
                    {
                        errors.Add("Area Section '" + name + "' : " + e.Message);
                    }
                }
            }
            // The area-property index is rebuilt once, after both shells and planes have been
            // added.
            mData.mAreaProps.createIndex();
            return true;
        }
        /// <summary>
        /// Returns true without reading any deck data.
        /// </summary>
        private bool readSapDecks(ScaleFactors sf, StructObj.STATUS stat)
        {
            return true;
        }

        /// <summary>
        /// Returns true without reading any tendon data.
        /// </summary>
        private bool readSapTendons(ScaleFactors sf, StructObj.STATUS stat)
        {
            return true;
        }
        /// <summary>
        /// Returns true without reading any footing data.
        /// </summary>
        private bool readSapFootings(ScaleFactors sf, StructObj.STATUS stat)
        {
            return true;
        }

        /// <summary>
        /// Calls the point reader and then the line reader, ignores their results and always
        /// returns true. The area-spring reader is not called from here.
        /// </summary>
        private bool readSapSpringProperties(ScaleFactors sf, StructObj.STATUS stat)
        {
            readSapSpringPoints(sf, stat);
            readSapSpringLines(sf, stat);
            return true;
        }
        /// <summary>
        /// Reads the scale factor and returns true without reading any point springs.
        /// </summary>
        private bool readSapSpringPoints(ScaleFactors sf, StructObj.STATUS stat)
        {
            double tolerance = sf.Factor1;
            return true;
        }

        /// <summary>
        /// Reads the scale factor and returns true without reading any line springs.
        /// </summary>
        private bool readSapSpringLines(ScaleFactors sf, StructObj.STATUS stat)
        {
            double tolerance = sf.Factor1;
            return true;
        }
        /// <summary>
        /// Returns true without reading any area springs.
        /// </summary>
        private bool readSapSpringAreas(ScaleFactors sf, StructObj.STATUS stat)
        {
            return true;
        }
    }
}
