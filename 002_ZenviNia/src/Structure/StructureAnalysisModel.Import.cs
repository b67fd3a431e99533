/*
 * Copies an open model from a running CSi application into this structure model through the
 * CSiAPIv1 interface. ImportSap connects to the application and then hands over to SapModel_Setup.
 * SapModel_Setup builds one set of unit scale factors from the model's present units and passes it
 * to each reader in a fixed order: materials, section and area properties, springs, geometry,
 * spring areas, members, definitions, loads and groups. Most steps that fail add a message to the
 * shared errors list and the import goes on, but a step with no try of its own passes its
 * exception to the caller. Imported materials are appended to mData.mMaterials and numbered from 1
 * across all categories.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure
{
    public partial class StructureAnalysisModel : StructureModel
    {
        internal bool ImportSap(StructObj.STATUS status, string strGUID, ImportOptions ado, List<string> errors)
        {
            // OLE warnings are switched off here and switched back on only at the end of
            // SapModel_Setup, so they stay off for the whole import.
            valleBex.warningsOLE(false);
            string error = "";
            // foundCSi reports through its return value whether a CSi model is available, and uses
            // the ref parameter to pass back an error text. The GUID and the AttachToInstance
            // option go to it unchanged, and no license level is set.
            bool b = foundCSi(LicenseLevel.NOTDEFINED, strGUID, ado.AttachToInstance, ref error);
            if (b)
                return SapModel_Setup(status, ado, errors);
            // An empty error text is not added, so a failed connection can leave errors unchanged
            // and show only the message box below.
            if (!string.IsNullOrEmpty(error))
                errors.Add(error);
            // The message box is modal, so the method waits until the user dismisses it and then
            // returns false with nothing imported.
            System.Windows.Forms.MessageBox.Show("A model could not be opened in " + AppName + ".exe.  Please open an existent model or create a new model.", "Import To CSi", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            return false;
        }
        /// <summary>
        /// Runs the whole import against the already connected myETABSObject and returns true once
        /// every step has run. Failures show up only as entries in errors, or as an exception from
        /// a step that has no try of its own.
        /// </summary>
        internal bool SapModel_Setup(StructObj.STATUS status, ImportOptions ado, List<string> errors)
        {
            // Each import resets the model tolerance to 1e-5, whatever value the previous import
            // left.
            double tDefault = 0.00001;
            this.mTolerance = tDefault;
            string t1 = "Model Opened from " + myETABSObject.SapModel.GetModelFilename(true);
            valleBex.printMessage(t1);
            // ScaleFactors(...) maps the present units to factors, and t2 and t3 are their
            // reciprocals. With Factor1 = 0.001 and Factor3 = 1, t2 = 1000 and t3 = 1.
            ScaleFactors units = ScaleFactors(myETABSObject.SapModel.GetPresentUnits());
            double t2 = 1 / units.Factor1;
            double t3 = 1 / units.Factor3;
            // The inertia factor divides t3 by 9.8061 and by t2 three times. With t2 = 1000 and t3
            // = 1 this gives 1 / 9.8061 / 1e9, about 1.02e-10, and Factor4 is t2 squared, 1e6.
            double dblInertia = t3 / 9.8061 / t2 / t2 / t2;
            double t4 = t2 * t2;
            ScaleFactors scales = new ScaleFactors()
            {
                Factor1 = t2,
                Factor3 = t3,
                Factor2 = dblInertia,
                Factor4 = t4
            };
            // Material and property setup have no try here, so an exception that escapes them ends
            // the import at this point and OLE warnings are not switched back on.
            SapMaterial_Setup(scales, status, errors);
            SapProperties_Setup(scales, status, errors);
            try
            {
                // Spring properties are read before geometry. A failure adds its message with an
                // "ERROR: " prefix and the import continues with geometry.
                readSapSpringProperties(scales, status);
            }
            catch (Exception exc)
            {
                errors.Add("ERROR: " + exc.Message);
            }
            // Nodes are read before the members that refer to them.
            importGeometry(scales, status, errors);
            try
            {
                // Spring areas are read after geometry and before members. A failure here is
                // recorded and does not stop members from being imported.
                readSapSpringAreas(scales, status);
            }
            catch (Exception exc)
            {
                errors.Add("ERROR: " + exc.Message);
            }
            // Members collect their own errors and receive the import options.
            importMembers(scales, status, ado, errors);
            try
            {
                // Definitions, loads and groups each have their own try, so a failure in one still
                // lets the later ones run.
                importDefinitions(scales, status);
            }
            catch (Exception exc)
            {
                errors.Add("ERROR: " + exc.Message);
            }
            try
            {
                readLoads(scales, status);
            }
            catch (Exception exc)
            {
                errors.Add("ERROR: " + exc.Message);
            }
            try
            {
                SapSetGroups(scales, status);
            }
            catch (Exception exc)
            {
                errors.Add("ERROR: " + exc.Message);
            }
            // This line runs only if no step above let an exception escape, so only then are OLE
            // warnings switched back on.
            valleBex.warningsOLE(true);
            return true;
        }
        /// <summary>
        /// Reads each material category in turn: steel, concrete, aluminum, cold-formed, rebar,
        /// tendon and no-design. materialCount starts at 1 and is never reset, so the numbers run
        /// on across categories. For example, 2 steel and 3 concrete materials take numbers 1 to 5.
        /// Cold-formed, rebar and tendon materials are all stored as STEEL, and no-design materials
        /// as UNDEF. The out-variables are shared by every call.
        /// </summary>
        private bool SapMaterial_Setup(ScaleFactors scales, StructObj.STATUS status, List<string> errors)
        {
            string name = "";
            int steelCount = 0;
            int materialCount = 1;
            double einit = 0;
            double poisson = 0;
            double thermalCoefficient = 0;
            double Gnit = 0;
            double dWeightPerVolume = 0;
            double dMassPerVolume = 0;
            double temperature = 0;
            int alType = 0;
            int ssHysType = 0;
            // Create Steel materials
            string[] materialNames = new string[1];
            // GetNameList fills the count and the name array by ref, so the one-element array made
            // above is only a placeholder. A return value other than 0 skips the whole category.
            if (myETABSObject.SapModel.PropMaterial.GetNameList(ref steelCount, ref materialNames, CSiAPIv1.eMatType.Steel) == 0)
            {
                double fy = 0;
                double fu = 0;
                double eFy = 0;
                double eFu = 0;
                double SHard = 0;
                double SHardU = 0;
                double SRupture = 0;
                double finalSlope = 0;
                int ssType = 0;
                // For steel a single try wraps the whole loop, so one exception skips every steel
                // material after it. The other categories use a try for each material.
                try
                {
                    for (int i = 0; i < steelCount; i++)
                    {
                        name = (string)materialNames.GetValue(i);
                        myETABSObject.SapModel.PropMaterial.GetOSteel_1(name, ref fy, ref fu, ref eFy, ref eFu, ref ssType, ref ssHysType, ref SHard, ref SHardU, ref SRupture, ref finalSlope, temperature);
                        myETABSObject.SapModel.PropMaterial.GetMPIsotropic(name, ref einit, ref poisson, ref thermalCoefficient, ref Gnit, temperature);
                        myETABSObject.SapModel.PropMaterial.GetWeightAndMass(name, ref dWeightPerVolume, ref dMassPerVolume, temperature);
                        // Both moduli are scaled as value times Factor3 divided by Factor1
                        // squared. With Factor1 = 1000 and Factor3 = 1, a modulus of 200 becomes
                        // 200 / 1e6 = 0.0002. Weight per volume is multiplied by the inertia
                        // factor Factor2, while Poisson's ratio and the thermal coefficient pass
                        // through unscaled.
                        SapMaterial mat = new SapMaterial(materialCount++, name, einit * scales.Factor3 / scales.Factor1 / scales.Factor1, poisson, Gnit * scales.Factor3 / scales.Factor1 / scales.Factor1, dWeightPerVolume * scales.Factor2, thermalCoefficient, 0)
                        {
                            Status = status,
                            mMaterialType = StructMaterial.MaterialTypes.STEEL
                        };
                        this.mData.mMaterials.Add(mat);
                    }
                }
                catch (Exception exc)
                {
                    errors.Add("ERROR: Material geometry for " + name + " caused exception - " + exc.Message);
                }
            }
            //Create Concrete materials
            materialNames = new string[1];
            // steelCount is reused as the count variable for every category. For concrete and
            // aluminum it is first set from Count, and then GetNameList writes it again.
            steelCount = myETABSObject.SapModel.PropMaterial.Count(CSiAPIv1.eMatType.Concrete);
            if (myETABSObject.SapModel.PropMaterial.GetNameList(ref steelCount, ref materialNames, CSiAPIv1.eMatType.Concrete) == 0)
            {
                // A material that throws is reported by name and skipped. Its number is not used,
                // because materialCount is incremented only when the constructor call is reached.
                for (int i = 0; i < steelCount; i++)
                {
                    name = (string)materialNames.GetValue(i);
                    try
                    {
                        myETABSObject.SapModel.PropMaterial.GetMPIsotropic(name, ref einit, ref poisson, ref thermalCoefficient, ref Gnit, temperature);
                        myETABSObject.SapModel.PropMaterial.GetWeightAndMass(name, ref dWeightPerVolume, ref dMassPerVolume, temperature);
                        SapMaterial mat = new SapMaterial(materialCount++, name, einit * scales.Factor3 / scales.Factor1 / scales.Factor1, poisson, Gnit * scales.Factor3 / scales.Factor1 / scales.Factor1, dWeightPerVolume * scales.Factor2, thermalCoefficient, 0)
                        {
                            Status = status,
                            mMaterialType = StructMaterial.MaterialTypes.CONCRETE
                        };
                        this.mData.mMaterials.Add(mat);
                    }
                    catch (Exception exc)
                    {
                        errors.Add("ERROR: Material geometry for " + name + " caused exception - " + exc.Message);
                    }
                }
            }
            //Create Aluminium materials
            materialNames = new string[1];
            steelCount = myETABSObject.SapModel.PropMaterial.Count(CSiAPIv1.eMatType.Aluminum);
            if (myETABSObject.SapModel.PropMaterial.GetNameList(ref steelCount, ref materialNames, CSiAPIv1.eMatType.Aluminum) == 0)
            {
                string str = "";
                double fcy = 0.0;
                double fty = 0.0;
                double ftu = 0.0;
                double fsu = 0.0;
                for (int i = 0; i < steelCount; i++)
                {
                    name = (string)materialNames.GetValue(i);
                    try
                    {
                        myETABSObject.SapModel.PropMaterial.GetMPIsotropic(name, ref einit, ref poisson, ref thermalCoefficient, ref Gnit, temperature);
                        // Aluminum also reads its design values through GetOAluminum. An exception
                        // there skips the material before it is added.
                        myETABSObject.SapModel.PropMaterial.GetOAluminum(name, ref alType, ref str, ref fcy, ref fty, ref ftu, ref fsu, ref ssHysType, temperature);
                        myETABSObject.SapModel.PropMaterial.GetWeightAndMass(name, ref dWeightPerVolume, ref dMassPerVolume, temperature);
                        SapMaterial mat = new SapMaterial(materialCount++, name, einit * scales.Factor3 / scales.Factor1 / scales.Factor1, poisson, Gnit * scales.Factor3 / scales.Factor1 / scales.Factor1, dWeightPerVolume * scales.Factor2, thermalCoefficient, 0)
                        {
                            Status = status,
                            mMaterialType = StructMaterial.MaterialTypes.ALUMINIUM
                        };
                        this.mData.mMaterials.Add(mat);
                    }
                    catch (Exception exc)
                    {
                        errors.Add("ERROR: Material geometry for " + name + " caused exception - " + exc.Message);
                    }
                }
            }
            //Coldformed Materials
            materialNames = new string[1];
            // For cold-formed and the categories after it, the count is not set from Count first
            // and comes only from GetNameList.
            if (myETABSObject.SapModel.PropMaterial.GetNameList(ref steelCount, ref materialNames, CSiAPIv1.eMatType.ColdFormed) == 0)
            {
                for (int i = 0; i < steelCount; i++)
                {
                    name = (string)materialNames.GetValue(i);
                    try
                    {
                        myETABSObject.SapModel.PropMaterial.GetMPIsotropic(name, ref einit, ref poisson, ref thermalCoefficient, ref Gnit, temperature);
                        myETABSObject.SapModel.PropMaterial.GetWeightAndMass(name, ref dWeightPerVolume, ref dMassPerVolume, temperature);
                        SapMaterial mat = new SapMaterial(materialCount++, name, einit * scales.Factor3 / scales.Factor1 / scales.Factor1, poisson, Gnit * scales.Factor3 / scales.Factor1 / scales.Factor1, dWeightPerVolume * scales.Factor2, thermalCoefficient, 0)
                        {
                            Status = status,
                            mMaterialType = StructMaterial.MaterialTypes.STEEL
                        };
                        this.mData.mMaterials.Add(mat);
                    }
                    catch (Exception exc)
                    {
                        errors.Add("ERROR: Material geometry for " + name + " caused exception - " + exc.Message);
                    }
                }
            }
            // Rebar materials are stored with the STEEL type.
            materialNames = new string[1];
            if (myETABSObject.SapModel.PropMaterial.GetNameList(ref steelCount, ref materialNames, CSiAPIv1.eMatType.Rebar) == 0)
            {
                for (int i = 0; i < steelCount; i++)
                {
                    name = (string)materialNames.GetValue(i);
                    try
                    {
                        myETABSObject.SapModel.PropMaterial.GetMPIsotropic(name, ref einit, ref poisson, ref thermalCoefficient, ref Gnit, temperature);
                        myETABSObject.SapModel.PropMaterial.GetWeightAndMass(name, ref dWeightPerVolume, ref dMassPerVolume, temperature);
                        SapMaterial mat = new SapMaterial(materialCount++, name, einit * scales.Factor3 / scales.Factor1 / scales.Factor1, poisson, Gnit * scales.Factor3 / scales.Factor1 / scales.Factor1, dWeightPerVolume * scales.Factor2, thermalCoefficient, 0)
                        {
                            Status = status,
                            mMaterialType = StructMaterial.MaterialTypes.STEEL
                        };
                        this.mData.mMaterials.Add(mat);
                    }
                    catch (Exception exc)
                    {
                        errors.Add("ERROR: Material geometry for " + name + " caused exception - " + exc.Message);
                    }
                }
            }
            materialNames = new string[1];
            // Tendon materials are also stored with the STEEL type.
            if (myETABSObject.SapModel.PropMaterial.GetNameList(ref steelCount, ref materialNames, CSiAPIv1.eMatType.Tendon) == 0)
            {
                for (int i = 0; i < steelCount; i++)
                {
                    name = (string)materialNames.GetValue(i);
                    try
                    {
                        myETABSObject.SapModel.PropMaterial.GetMPIsotropic(name, ref einit, ref poisson, ref thermalCoefficient, ref Gnit, temperature);
                        myETABSObject.SapModel.PropMaterial.GetWeightAndMass(name, ref dWeightPerVolume, ref dMassPerVolume, temperature);
                        SapMaterial mat = new SapMaterial(materialCount++, name, einit * scales.Factor3 / scales.Factor1 / scales.Factor1, poisson, Gnit * scales.Factor3 / scales.Factor1 / scales.Factor1, dWeightPerVolume * scales.Factor2, thermalCoefficient, 0)
                        {
                            Status = status,
                            mMaterialType = StructMaterial.MaterialTypes.STEEL
                        };
                        this.mData.mMaterials.Add(mat);
                    }
                    catch (Exception exc)
                    {
                        errors.Add("ERROR: Material geometry for " + name + " caused exception - " + exc.Message);
                    }
                }
            }
            materialNames = new string[1];
            // No-design materials get the UNDEF type, the only category in this method that is not
            // mapped to a concrete, steel or aluminum type.
            if (myETABSObject.SapModel.PropMaterial.GetNameList(ref steelCount, ref materialNames, CSiAPIv1.eMatType.NoDesign) == 0)
            {
                for (int i = 0; i < steelCount; i++)
                {
                    name = (string)materialNames.GetValue(i);
                    try
                    {
                        myETABSObject.SapModel.PropMaterial.GetMPIsotropic(name, ref einit, ref poisson, ref thermalCoefficient, ref Gnit, temperature);
                        myETABSObject.SapModel.PropMaterial.GetWeightAndMass(name, ref dWeightPerVolume, ref dMassPerVolume, temperature);
                        SapMaterial mat = new SapMaterial(materialCount++, name, einit * scales.Factor3 / scales.Factor1 / scales.Factor1, poisson, Gnit * scales.Factor3 / scales.Factor1 / scales.Factor1, dWeightPerVolume * scales.Factor2, thermalCoefficient, 0)
                        {
                            Status = status,
                            mMaterialType = StructMaterial.MaterialTypes.UNDEF
                        };
                        this.mData.mMaterials.Add(mat);
                    }
                    catch (Exception exc)
                    {
                        errors.Add("ERROR: Material geometry for " + name + " caused exception - " + exc.Message);
                    }
                }
            }
            // Always returns true, and SapModel_Setup does not use the result. Failed materials
            // show up only as messages in errors.
            return true;
        }
        /// <summary>
        /// The order matters. Area sections are read after frame sections because concrete
        /// design depends on them.
        /// </summary>
        private bool SapProperties_Setup(ScaleFactors scales, StructObj.STATUS status, List<string> errors)
        {
            // Sections and areas receive the errors list and have no try here, so an exception
            // that escapes them leaves this method and the import.
            readSapSections(scales, status, errors);
            //after frame properties called for concrete design
            readSapAreas(scales, status, errors);
            // One try covers decks, tendons and footings. A failure in decks skips tendons and
            // footings, and a failure in tendons skips footings.
            try
            {
                readSapDecks(scales, status);
                readSapTendons(scales, status);
                readSapFootings(scales, status);
            }
            catch (Exception exc)
            {
                errors.Add("ERROR: " + exc.Message);
            }
            // Always returns true, even when decks, tendons or footings failed and only a message
            // was recorded.
            return true;
        }
    }
}
