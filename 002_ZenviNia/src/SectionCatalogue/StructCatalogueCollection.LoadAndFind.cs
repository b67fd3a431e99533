/*
 * Loads structural section catalogues from a folder into mCollection, a dictionary of
 * StructRegCollection regions keyed by title, and answers section lookups against it. IFC library
 * files are read first, then 3dm drawings, whose curve or brep outlines become user-curve
 * sections. FindSection rewrites a free-form designation into a canonical name and type prefix,
 * then hands it to GetCatalogueSection. That method searches every region, retries with rewritten
 * suffixes and, when nothing matches, builds parametric RHS, CHS or angle properties. GetRegion,
 * GetCatalogueSection and FindMatchingSection fill mCollection through fillCatalogueCollection
 * when it is null, but FindSections reads it directly, so the catalogue must be loaded before
 * calling it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Rhino.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.SectionCatalogue
{
/// <summary>Represents a collection of StructRegCollection.</summary>
public partial class StructCatalogueCollection
{
   /// <summary>
   /// Builds a path under the roaming application-data folder from two resource-supplied folder
   /// names. LoadCatalogueDirectory falls back to this path when it is given no folder.
   /// </summary>
   public static string getUserProfDir()
   {
       return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), global::StringResources.Get(371905), global::StringResources.Get(371933));
   }

   /// <summary>
   /// Reads every library file and then every drawing file in the folder into mCollection. Regions with the
   /// same title are replaced, so the last file read wins and drawing files overwrite library files
   /// of the same title.
   /// </summary>
   internal bool LoadCatalogueDirectory(string strDir)
   {
       // A null or empty strDir selects the profile folder. A folder that does not exist returns
       // false before mCollection is touched.
       string directory = string.IsNullOrEmpty(strDir) ? getUserProfDir() : strDir;
       if (!System.IO.Directory.Exists(directory))
           return false;
       DirectoryInfo directoryInfo = new DirectoryInfo(directory);
       // First pass: each file matching the resource pattern is parsed as an IFC database. Each
       // file runs inside a try, so a file that throws is skipped silently, but any region it
       // already stored at the library step stays in mCollection.
       foreach (FileInfo file in directoryInfo.GetFiles(global::StringResources.Get(371882)))
       {
           string filePath = System.IO.Path.Combine(directory, file.Name);
           string fileTitle = System.IO.Path.GetFileNameWithoutExtension(file.Name);
           try
           {
               ZenviNia.Ifc.DatabaseIfc ifc = new ZenviNia.Ifc.DatabaseIfc(filePath);
               ZenviNia.Ifc.IfcProjectLibrary library = ifc.Context as ZenviNia.Ifc.IfcProjectLibrary;
               StructRegCollection region = null;
               string regionTitle = file.Name;
               bool typedSectionsFound = false;
               List<ZenviNia.Ifc.IfcElementType> source = new List<ZenviNia.Ifc.IfcElementType>();
               // Only element types declared through the project library's IfcRelDeclares count
               // here. A file whose context is not an IfcProjectLibrary, or which declares no
               // element types, goes straight to the raw profile scan below.
               if (library != null)
                   source.AddRange(library.Declares.SelectMany(x => x.RelatedDefinitions).OfType<ZenviNia.Ifc.IfcElementType>());
               if (source.Count > 0)
               {
                   // A typed library file is keyed by library.Name rather than by the file title,
                   // and it replaces any region already stored under that name.
                   region = new StructRegCollection(library.Name);
                   this.mCollection[region.mStrTitle] = region;
                   foreach (ZenviNia.Ifc.IfcRelDeclares declare in library.Declares)
                   {
                       foreach (ZenviNia.Ifc.IfcElementType relatedDefinition1 in declare.RelatedDefinitions.OfType<ZenviNia.Ifc.IfcElementType>())
                       {
                           // An element type that nests others gets its own profile collection,
                           // named after the type, which holds the nested types' sections. Types
                           // without nesting all go into one collection named after the library.
                           if (relatedDefinition1.IsNestedBy.Count() > 0)
                           {
                               foreach (ZenviNia.Ifc.IfcRelNests relNests in relatedDefinition1.IsNestedBy)
                               {
                                   // Looking the collection up again for every IfcRelNests lets
                                   // several nest relations of the same type share one collection
                                   // instead of creating duplicates.
                                   StructPropCollection profileCollection = region.GetCollection(relatedDefinition1.Name);
                                   if (profileCollection == null)
                                   {
                                       profileCollection = new StructPropCollection(relatedDefinition1.Name, "");
                                       region.AddCollection(profileCollection);
                                   }
                                   foreach (ZenviNia.Ifc.IfcElementType relatedObject in relNests.RelatedObjects.OfType<ZenviNia.Ifc.IfcElementType>())
                                   {
                                       ZenviNia.Ifc.IfcMaterialProfile materialProfile = relatedObject.MaterialSelect as ZenviNia.Ifc.IfcMaterialProfile;
                                       if (materialProfile != null)
                                       {
                                           // Set as soon as any material profile is found, even
                                           // when GetBaseProperties gives no properties; the file then counts as
                                           // a typed library and the raw profile scan is skipped.
                                           typedSectionsFound = true;
                                           // GetBaseProperties can return null for a profile it
                                           // cannot convert, and such profiles are dropped without
                                           // a message. mIsCatalogue marks the section as coming
                                           // from the catalogue.
                                           ZenviNia.Structure.Props.StructBaseProperties steelProperties = ZenviNia.Structure.Props.StructBaseProperties.GetBaseProperties(materialProfile.Profile);
                                           if (steelProperties != null)
                                           {
                                               steelProperties.mIsCatalogue = true;
                                               profileCollection.AddSection(steelProperties);
                                           }
                                       }
                                   }
                               }
                           }
                           else
                           {
                               ZenviNia.Ifc.IfcMaterialProfile materialProfile = relatedDefinition1.MaterialSelect as ZenviNia.Ifc.IfcMaterialProfile;
                               if (materialProfile != null)
                               {
                                   typedSectionsFound = true;
                                   ZenviNia.Structure.Props.StructBaseProperties steelProperties = ZenviNia.Structure.Props.StructBaseProperties.GetBaseProperties(materialProfile.Profile);
                                   if (steelProperties != null)
                                   {
                                       StructPropCollection profileCollection = region.GetCollection(library.Name);
                                       if (profileCollection == null)
                                       {
                                           profileCollection = new StructPropCollection(library.Name, "");
                                           region.AddCollection(profileCollection);
                                       }
                                       steelProperties.mIsCatalogue = true;
                                       profileCollection.AddSection(steelProperties);
                                   }
                               }
                           }
                       }
                   }
               }
               // Any material profile found in the typed pass ends work on this file. Otherwise,
               // even for a library with no material profiles, every IfcProfileDef in the whole
               // database is read.
               if (typedSectionsFound)
                   continue;
               // ToList takes a snapshot of the profile definitions before the loop adds regions
               // and sections.
               foreach (ZenviNia.Ifc.IfcProfileDef definition in ifc.OfType<ZenviNia.Ifc.IfcProfileDef>().ToList<ZenviNia.Ifc.IfcProfileDef>())
               {
                   // Region and collection default to the file title. A profile with a
                   // classification reference goes to the region named by the reference and the
                   // collection named by its Sort. If the reference is not a classification, the
                   // collection takes the name of the reference's own first external reference,
                   // when there is one.
                   regionTitle = fileTitle;
                   string collectionKey = fileTitle;
                   if (definition.HasExternalReference.Count > 0)
                   {
                       ZenviNia.Ifc.IfcExternalReference relatingReference = definition.HasExternalReference.First<ZenviNia.Ifc.IfcExternalReferenceRelationship>().RelatingReference;
                       if (relatingReference != null)
                       {
                           regionTitle = relatingReference.Name;
                           if (relatingReference is ZenviNia.Ifc.IfcClassificationReference classificationReference)
                               collectionKey = classificationReference.Sort;
                           else if (relatingReference.HasExternalReference.Count > 0)
                           {
                               ZenviNia.Ifc.IfcExternalReference relatingReference1 = relatingReference.HasExternalReference.First<ZenviNia.Ifc.IfcExternalReferenceRelationship>().RelatingReference;
                               if (relatingReference1 != null)
                                   collectionKey = relatingReference1.Name;
                           }
                       }
                   }
                   // Unlike the typed path, this reuses a region already stored by an earlier file
                   // or profile, so raw-scan files merge their sections into existing regions
                   // instead of replacing them.
                   if (!this.mCollection.TryGetValue(regionTitle, out region))
                   {
                       region = new StructRegCollection(regionTitle);
                       this.mCollection[regionTitle] = region;
                   }
                   StructPropCollection profileCollection = region.GetCollection(collectionKey);
                   if (profileCollection == null)
                   {
                       profileCollection = new StructPropCollection(collectionKey, "");
                       // The collection is written straight into profileList under collectionKey
                       // rather than through AddCollection, so the same key finds it on the next
                       // GetCollection call.
                       region.profileList[collectionKey] = profileCollection;
                   }
                   ZenviNia.Structure.Props.StructBaseProperties steelProperties = ZenviNia.Structure.Props.StructBaseProperties.GetBaseProperties(definition);
                   if (steelProperties != null)
                   {
                       steelProperties.mIsCatalogue = true;
                       profileCollection.AddSection(steelProperties);
                   }
               }
           }
           catch (Exception)
           {
           }
       }
       // Second pass: drawing files are read with Rhino's File3dm. A file for which Read returns
       // null is skipped.
       foreach (FileInfo file in directoryInfo.GetFiles(global::StringResources.Get(371873)))
       {
           // The region key is the file name with its last four characters removed.
           string key = file.Name.Substring(0, file.Name.Length - 4);
           Rhino.FileIO.File3dm file3dm = Rhino.FileIO.File3dm.Read(Path.Combine(directory, file.Name));
           if (file3dm == null)
               continue;
           // Geometry is scaled from the model's unit system to metres. For example, a millimetre
           // model gives 0.001, so a 200 mm outline ends up 0.2 long.
           double unitScale = Rhino.RhinoMath.UnitScale(file3dm.Settings.ModelUnitSystem, Rhino.UnitSystem.Meters);
           Transform xform = Rhino.Geometry.Transform.Scale(Plane.WorldXY, unitScale, unitScale, unitScale);
           // The region is built fresh for each drawing and stored only at the end, so a drawing
           // with no objects leaves any earlier region of the same title in place.
           StructRegCollection region = new StructRegCollection(key);
           // plane is shared by all objects in the file, and each successful TryGetPlane
           // overwrites it.
           Plane plane = Plane.Unset;
           foreach (Rhino.FileIO.File3dmObject file3dmObject in file3dm.Objects)
           {
               // Each layer of the drawing becomes one profile collection in the region; objects
               // on the same layer share the collection found by GetCollection.
               string name = file3dm.Layers[file3dmObject.Attributes.LayerIndex].Name;
               StructPropCollection profileCollection = region.GetCollection(name);
               if (profileCollection == null)
               {
                   string collectionName = name.Replace(global::StringResources.Get(371879), global::StringResources.Get(371897));
                   profileCollection = new StructPropCollection(collectionName, collectionName);
                   region.AddCollection(profileCollection);
               }
               // Underscores become spaces and percent signs become hyphens, so an object named
               // "AB_12%3" yields the section name "AB 12-3".
               string objectName = file3dmObject.Attributes.Name.Replace('_', ' ');
               string sectionName = objectName.Replace('%', '-');
               // An unnamed object is reported through valleBex.printMessage with its layer and
               // region key and is then skipped. Its layer's collection has already been created,
               // though.
               if (sectionName == "")
               {
                   valleBex.printMessage(global::StringResources.Get(371899) + name + global::StringResources.Get(371857) + key + global::StringResources.Get(371819));
               }
               else
               {
                   if (file3dmObject.Geometry is Rhino.Geometry.Curve curve)
                   {
                       // The curve is duplicated so that the transforms below change only the
                       // copy, not the geometry held by file3dm.
                       curve = curve.DuplicateCurve();
                       if (!curve.IsPlanar())
                           valleBex.printMessage(global::StringResources.Get(371789) + sectionName + global::StringResources.Get(371793) + file.Name + global::StringResources.Get(371798));
                       else
                       {
                           if (curve.TryGetPlane(out plane))
                           {
                               // IsParallelTo returns a non-zero value for both parallel and
                               // antiparallel vectors. So a curve lying in any plane whose normal
                               // is world Z is remapped by the change of basis between WorldXY and
                               // WorldYZ. Curves in other planes are only scaled.
                               if (plane.ZAxis.IsParallelTo(Vector3d.ZAxis) != 0)
                                   curve.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldYZ, Plane.WorldXY));
                           }
                           // The scale is applied after any reorientation. A curve that is not
                           // planar never reaches this point and adds no section.
                           curve.Transform(xform);
                           ZenviNia.Structure.Props.StructUserCurveProperties curveProperties = new ZenviNia.Structure.Props.StructUserCurveProperties(sectionName, new List<Rhino.Geometry.Curve> { curve });
                           if (curveProperties != null)
                               profileCollection.AddSection(curveProperties);
                       }
                   }
                   else if (file3dmObject.Geometry is Brep brep)
                   {
                       // Unlike the curve branch, the brep is scaled before its borders are taken.
                       // The borders are then already in metres when they are reoriented.
                       brep = brep.DuplicateBrep();
                       brep.Transform(xform);
                       // A null result from duplicateBrepBorders skips the object with no message.
                       // Planarity and orientation are judged from the first border alone.
                       List<Rhino.Geometry.Curve> borders = ZenviNia.SolviFen.SolviFen.duplicateBrepBorders(brep);
                       if (borders != null)
                       {
                           Rhino.Geometry.Curve borderCurve = borders[0];
                           if (!borderCurve.IsPlanar())
                               valleBex.printMessage(global::StringResources.Get(371766) + sectionName + global::StringResources.Get(371793) + file.Name + global::StringResources.Get(371798));
                           else
                           {
                               // When the first border's plane normal is world Z, every border is
                               // remapped, so the outer and inner borders stay together in one
                               // plane.
                               if (borderCurve.TryGetPlane(out plane) && plane.ZAxis.IsParallelTo(Vector3d.ZAxis) != 0)
                               {
                                   for (int index = 0; index < borders.Count; ++index)
                                       borders[index].Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldYZ, Plane.WorldXY));
                               }
                               ZenviNia.Structure.Props.StructUserCurveProperties curveProperties = new ZenviNia.Structure.Props.StructUserCurveProperties(sectionName, borders);
                               if (curveProperties != null)
                                   profileCollection.AddSection(curveProperties);
                           }
                       }
                   }
               }
           }
           // Collections are created even when all of a layer's objects are rejected. A region
           // with only empty collections therefore still counts and replaces an earlier region of
           // the same title.
           if (region.profileList.Count > 0)
               this.mCollection[region.mStrTitle] = region;
       }
       return true;
   }

   internal StructRegCollection GetRegion(string regionTitle)
   {
       // A null or empty title returns null. Any other title is rewritten by a resource
       // replacement before the dictionary lookup, and the catalogue is filled on first use.
       if (string.IsNullOrEmpty(regionTitle))
           return null;
       string key = regionTitle.Replace(global::StringResources.Get(371740), global::StringResources.Get(371742));
       if (this.mCollection == null)
           this.fillCatalogueCollection();
       StructRegCollection structRegCollection = null;
       return !this.mCollection.TryGetValue(key, out structRegCollection) ? null : structRegCollection;
   }

    internal List<ZenviNia.Structure.Props.StructBaseProperties> FindSections(string regionTitle, string pattern)
    {
        // The pattern is converted by valleBex.RegexPattern and matched case-insensitively.
        Regex regex = new Regex(valleBex.RegexPattern(pattern), RegexOptions.IgnoreCase);
        List<ZenviNia.Structure.Props.StructBaseProperties> structBasePropertiesList = new List<ZenviNia.Structure.Props.StructBaseProperties>();
        // An empty title gathers matches from all regions in dictionary order. An unknown title
        // throws an exception carrying the title rather than returning an empty list.
        if (string.IsNullOrEmpty(regionTitle))
        {
            foreach (StructRegCollection structRegCollection in this.mCollection.Values)
                structBasePropertiesList.AddRange(structRegCollection.FindSections(regex));
        }
        else
        {
            if (!this.mCollection.TryGetValue(regionTitle, out StructRegCollection structRegCollection))
                throw new Exception(global::StringResources.Get(371728) + regionTitle);
            structBasePropertiesList.AddRange(structRegCollection.FindSections(regex));
        }
        return structBasePropertiesList;
    }

   /// <summary>
   /// Names shorter than two characters return null, which also protects the designation[1] check below.
   /// </summary>
   internal ZenviNia.Structure.Props.StructBaseProperties FindSection(string name)
   {
       if (name == "")
           return null;
       if (name.Length < 2)
           return null;
       string designation = name;
       // Only the first matching rewrite applies. The suffix branches prepend the matched marker
       // and drop the last three characters. The 'U' branch replaces the U with a resource prefix.
       // The three StartsWith branches drop the first three characters and wrap the rest between a
       // shared prefix and a branch-specific suffix.
       if (designation.EndsWith(global::StringResources.Get(372210)))
           designation = global::StringResources.Get(372210) + designation.Substring(0, designation.Length - 3);
       else if (designation.EndsWith(global::StringResources.Get(372214)))
           designation = global::StringResources.Get(372214) + designation.Substring(0, designation.Length - 3);
       else if (designation.EndsWith(global::StringResources.Get(372170)))
           designation = global::StringResources.Get(372170) + designation.Substring(0, designation.Length - 3);
       else if (designation[0] == 'U' && char.IsDigit(designation[1]))
           designation = global::StringResources.Get(372174) + designation.Substring(1);
       else if (designation.StartsWith(global::StringResources.Get(372162)))
           designation = global::StringResources.Get(372166) + designation.Substring(3) + global::StringResources.Get(372185);
       else if (designation.StartsWith(global::StringResources.Get(372187)))
           designation = global::StringResources.Get(372166) + designation.Substring(3) + global::StringResources.Get(372191);
       else if (designation.StartsWith(global::StringResources.Get(372177)))
           designation = global::StringResources.Get(372166) + designation.Substring(3) + global::StringResources.Get(372181);
       // typePrefix is either a known prefix or the letters after any leading
       // digits, up to the first following digit.
       string typePrefix = "";
       if (designation.StartsWith(global::StringResources.Get(372183)))
           typePrefix = global::StringResources.Get(372183);
       else if (designation.StartsWith(global::StringResources.Get(372139)))
           typePrefix = global::StringResources.Get(372139);
       else
       {
           // For example, "12AB34" gives typeStart 2 and typeEnd 4, so typePrefix is "AB". An
           // all-digit designation stops at its end, so typePrefix is "". A single leading digit
           // followed by a letter gives typeStart 1.
           int typeStart = 0;
           if (char.IsDigit(designation[0]))
           {
               typeStart = 1;
               while (char.IsDigit(designation[typeStart]))
               {
                   typeStart++;
                   if (typeStart == designation.Length)
                       break;
               }
           }
           int typeEnd;
           for (typeEnd = typeStart; typeEnd < designation.Length; ++typeEnd)
               if (char.IsDigit(designation[typeEnd]))
                   break;
           typePrefix = designation.Substring(typeStart, typeEnd - typeStart);
       }
       // Two special prefixes are tried before the general lookup. A hit here is returned without
       // its Title being reset to the caller's name, unlike the general hit below.
       if (designation.StartsWith(global::StringResources.Get(372142)))
       {
           ZenviNia.Structure.Props.StructBaseProperties structBaseProperties = this.GetCatalogueSection(global::StringResources.Get(372142), designation);
           if (structBaseProperties != null)
               return structBaseProperties;
       }
       if (designation.StartsWith(global::StringResources.Get(372129)))
       {
           ZenviNia.Structure.Props.StructBaseProperties structBaseProperties = this.GetCatalogueSection(global::StringResources.Get(372133), designation.Substring(3) + global::StringResources.Get(372133));
           if (structBaseProperties != null)
               return structBaseProperties;
       }
       // Any exception thrown during the remaining lookups makes FindSection return null.
       try
       {
           ZenviNia.Structure.Props.StructBaseProperties structBaseProperties = this.GetCatalogueSection(typePrefix, designation);
           if (structBaseProperties != null)
           {
               structBaseProperties.Title = name;
               return structBaseProperties;
           }
           // One fixed designation, compared case-insensitively, is redirected through a recursive
           // FindSection call on another fixed name.
           if (string.Compare(designation, global::StringResources.Get(372155), true) == 0)
               return this.FindSection(global::StringResources.Get(372149));
           // For four prefixes, the first two characters P are split off and the rest is split on
           // the separator characters. With exactly two parts A and B, the lookup uses the type
           // formed from a resource constant plus P and the section name A+P+B.
           if (designation.StartsWith(global::StringResources.Get(372111)) || designation.StartsWith(global::StringResources.Get(372098)) || designation.StartsWith(global::StringResources.Get(372101)) || designation.StartsWith(global::StringResources.Get(372120)))
           {
               string prefix = designation.Substring(0, 2);
               string[] parts = designation.Substring(2).Split(global::StringResources.Get(372123).ToCharArray());
               if (parts.Length == 2)
               {
                   structBaseProperties = this.GetCatalogueSection(global::StringResources.Get(372125) + prefix, parts[0] + prefix + parts[1]);
                   if (structBaseProperties != null)
                       return structBaseProperties;
               }
           }
           // The last attempt prefixes the derived typePrefix with the same resource constant used
           // for the split designations above.
           ZenviNia.Structure.Props.StructBaseProperties structBaseProperties1 = this.GetCatalogueSection(global::StringResources.Get(372125) + typePrefix, designation);
           if (structBaseProperties1 != null)
               return structBaseProperties1;
       }
       catch (Exception)
       {
       }
       return null;
   }

    internal ZenviNia.Structure.Props.StructBaseProperties GetCatalogueSection(string typeName, string sectionName)
    {
        // For one type name, the call recurses with a different fixed type. If the upper-cased
        // name starts with the matched marker, its first three characters are dropped; otherwise
        // its last three are. The new marker is then put in front.
        if (typeName == global::StringResources.Get(372112))
            return this.GetCatalogueSection(global::StringResources.Get(372116), global::StringResources.Get(372116) + (sectionName.ToUpper().StartsWith(global::StringResources.Get(372112)) ? sectionName.Substring(3) : sectionName.Substring(0, sectionName.Length - 3)));
        // The type and the section name go through the same replacement so that they compare in
        // the form the regions store them in.
        string steelType = typeName.Replace(global::StringResources.Get(372119), global::StringResources.Get(372073));
        if (steelType == global::StringResources.Get(372075))
            steelType = global::StringResources.Get(372065);
        string normalizedName = sectionName.Replace(global::StringResources.Get(372119), global::StringResources.Get(372073));
        if (this.mCollection == null)
            this.fillCatalogueCollection();
        if (steelType == global::StringResources.Get(372071))
        {
            // For one type, the section name's shape picks the type searched for: splitting on the
            // resource characters into exactly two parts selects one type, and any other count
            // selects another.
            string[] strArray = sectionName.Split(global::StringResources.Get(372091).ToCharArray());
            if (strArray != null)
            {
                if (strArray.Length == 2)
                    steelType = global::StringResources.Get(372093);
                else
                    steelType = global::StringResources.Get(372065);
            }
        }
        // The first region in dictionary enumeration order that holds a match wins, and the
        // returned section is flagged as a catalogue section.
        foreach (StructRegCollection structRegCollection in this.mCollection.Values)
        {
            ZenviNia.Structure.Props.StructBaseProperties structBaseProperties = structRegCollection.FindSection(steelType, normalizedName);
            if (structBaseProperties != null)
            {
                structBaseProperties.mIsCatalogue = true;
                return structBaseProperties;
            }
        }
        // Fallback for one steel type. The lower-cased name has a trailing suffix swapped by the
        // first matching rule of the first group, then again by the first matching rule of the
        // second group, so both swaps can apply. It is then upper-cased and searched again, and a
        // hit keeps the caller's sectionName as its Title.
        if (string.Compare(steelType, global::StringResources.Get(372065), true) == 0)
        {
            string lower = normalizedName.ToLower();
            if (lower.EndsWith(global::StringResources.Get(372083)))
                lower = lower.Substring(0, lower.Length - 5) + global::StringResources.Get(372041);
            else if (lower.EndsWith(global::StringResources.Get(372045)))
                lower = lower.Substring(0, lower.Length - 6) + global::StringResources.Get(372036);
            else if (lower.EndsWith(global::StringResources.Get(372057)))
                lower = lower.Substring(0, lower.Length - 4) + global::StringResources.Get(372062);
            else if (lower.EndsWith(global::StringResources.Get(372050)))
                lower = lower.Substring(0, lower.Length - 6) + global::StringResources.Get(372009);
            else if (lower.EndsWith(global::StringResources.Get(372014)))
                lower = lower.Substring(0, lower.Length - 5) + global::StringResources.Get(372004);
            else if (lower.EndsWith(global::StringResources.Get(372024)))
                lower = lower.Substring(0, lower.Length - 3) + global::StringResources.Get(372028);
            else if (lower.EndsWith(global::StringResources.Get(372016)))
                lower = lower.Substring(0, lower.Length - 5) + global::StringResources.Get(372022);

            if (lower.EndsWith(global::StringResources.Get(371978)))
                lower = lower.Substring(0, lower.Length - 4) + global::StringResources.Get(372041);
            else if (lower.EndsWith(global::StringResources.Get(371968)))
                lower = lower.Substring(0, lower.Length - 4) + global::StringResources.Get(372036);
            else if (lower.EndsWith(global::StringResources.Get(371974)))
                lower = lower.Substring(0, lower.Length - 4) + global::StringResources.Get(372062);
            else if (lower.EndsWith(global::StringResources.Get(371996)))
                lower = lower.Substring(0, lower.Length - 4) + global::StringResources.Get(372009);
            else if (lower.EndsWith(global::StringResources.Get(371986)))
                lower = lower.Substring(0, lower.Length - 4) + global::StringResources.Get(372004);
            else if (lower.EndsWith(global::StringResources.Get(372456)))
                lower = lower.Substring(0, lower.Length - 4) + global::StringResources.Get(372028);
            else if (lower.EndsWith(global::StringResources.Get(372462)))
                lower = lower.Substring(0, lower.Length - 4) + global::StringResources.Get(372022);
            foreach (StructRegCollection structRegCollection in this.mCollection.Values)
            {
                ZenviNia.Structure.Props.StructBaseProperties structBaseProperties = structRegCollection.FindSection(steelType, lower.ToUpper());
                if (structBaseProperties != null)
                {
                    structBaseProperties.mIsCatalogue = true;
                    structBaseProperties.Title = sectionName;
                    return structBaseProperties;
                }
            }
        }
        // When no region matches, these type names build parametric StructRHSProperties from the
        // section name itself. The group below builds the same type for further type names.
        if (string.Compare(typeName, global::StringResources.Get(372452), true) == 0 || string.Compare(typeName, global::StringResources.Get(372472), true) == 0 || (string.Compare(typeName, global::StringResources.Get(372464), true) == 0 || string.Compare(typeName, global::StringResources.Get(372471), true) == 0) || (string.Compare(typeName, global::StringResources.Get(372431), true) == 0 || string.Compare(typeName, global::StringResources.Get(372423), true) == 0 || string.Compare(typeName, global::StringResources.Get(372432), true) == 0))
            return new ZenviNia.Structure.Props.StructRHSProperties(sectionName) { mIsCatalogue = true, Title = sectionName };
        if (string.Compare(typeName, global::StringResources.Get(372393), true) == 0 || string.Compare(typeName, global::StringResources.Get(372397), true) == 0 || (string.Compare(typeName, global::StringResources.Get(372388), true) == 0 || string.Compare(typeName, global::StringResources.Get(372413), true) == 0) || (string.Compare(typeName, global::StringResources.Get(372405), true) == 0 || string.Compare(typeName, global::StringResources.Get(372365), true) == 0))
            return new ZenviNia.Structure.Props.StructRHSProperties(sectionName) { mIsCatalogue = true, Title = sectionName };
        // Because && binds tighter than ||, the check that sectionName differs from typeName
        // applies only to the first type name. The other three try a CHS parse whatever the
        // section name is. When TryParse returns null, the later checks still run.
        if (string.Compare(sectionName, typeName, true) != 0 && string.Compare(typeName, global::StringResources.Get(372358), true) == 0 || (string.Compare(typeName, global::StringResources.Get(372378), true) == 0 || string.Compare(typeName, global::StringResources.Get(372369), true) == 0 || string.Compare(typeName, global::StringResources.Get(372329), true) == 0))
        {
            ZenviNia.Structure.Props.StructCHSProperties chsProperties = ZenviNia.Structure.Props.StructCHSProperties.TryParse(sectionName);
            if (chsProperties != null)
            {
                chsProperties.mIsCatalogue = true;
                chsProperties.Title = sectionName;
                return chsProperties;
            }
        }
        // One type name builds parametric angle properties straight from the section name.
        if (string.Compare(typeName, global::StringResources.Get(372321), true) == 0)
            return new ZenviNia.Structure.Props.StructAngleProperties(sectionName) { mIsCatalogue = true, Title = sectionName };
        // For one type name, the first three characters of the section name are dropped, a fixed
        // suffix is appended, and the search is retried with an empty type name.
        if (string.Compare(typeName, global::StringResources.Get(372324), true) == 0)
            return this.GetCatalogueSection("", string.Concat(sectionName.Substring(3), global::StringResources.Get(372344)));
        // Any other non-empty type name gets one more search of every region with an empty type
        // name. An empty type name that reaches this line returns null, which ends the recursion.
        return string.IsNullOrEmpty(typeName) ? null : this.GetCatalogueSection("", sectionName);
    }

   internal string FindMatchingSection(ZenviNia.Structure.Props.StructIProperties iSteelPpts, double dTol, ZenviNia.SectionCatalogue.StructCatalogueCollection.Region region)
   {
       // Region.None or null properties give "". Region.All returns the first non-empty match,
       // taking the regions in dictionary enumeration order.
       if (region == ZenviNia.SectionCatalogue.StructCatalogueCollection.Region.None || iSteelPpts == null)
           return "";
       if (this.mCollection == null)
           this.fillCatalogueCollection();
       if (region == ZenviNia.SectionCatalogue.StructCatalogueCollection.Region.All)
       {
           foreach (StructRegCollection structRegCollection in this.mCollection.Values)
           {
               string s = structRegCollection.FindMatchingSection(iSteelPpts, dTol);
               if (s != "")
                   return s;
           }
           return "";
       }
       // Any other member is turned into a dictionary key from its enum name by a resource
       // replacement. A region missing from the catalogue gives "".
       string key = region.ToString().Replace(global::StringResources.Get(372350), global::StringResources.Get(372336));
       StructRegCollection structRegCollection1 = null;
       if (!this.mCollection.TryGetValue(key, out structRegCollection1))
           return "";
       string str = structRegCollection1.FindMatchingSection(iSteelPpts, dTol);
       if (str != "")
           return str;
       return "";
   }

   internal void AddRegionMenuItems(ToolStripMenuItem cb, EventHandler handler)
   {
       // Each region creates its own menu item wired to the shared handler, and all of them are
       // added to the drop-down in a single AddRange.
       List<ToolStripMenuItem> toolStripMenuItemList = new List<ToolStripMenuItem>();
       // Menu items and exports read Collection, which fills the catalogue on first use.
       foreach (StructRegCollection region in Collection.Values.ToList())
           toolStripMenuItemList.Add(region.CreateMenuItem(handler));
       cb.DropDownItems.AddRange(toolStripMenuItemList.ToArray());
   }

   internal void ExportToIfc(string directory)
   {
       // Each region is written to its own new IFC database, so no entities are shared between
       // files. The file name is the region title plus a resource suffix, in the given directory.
       foreach (StructRegCollection collection in Collection.Values)
       {
           ZenviNia.Ifc.DatabaseIfc database = new ZenviNia.Ifc.DatabaseIfc(false, ZenviNia.Ifc.ModelView.Ifc4NotAssigned);
           // One title is written in inches and every other region in millimetres; the 25.4 factor
           // passed to ExportToIfc matches that unit choice.
           ZenviNia.Ifc.IfcUnitAssignment.Length length = string.Compare(global::StringResources.Get(372338), collection.mStrTitle, true) == 0 ? ZenviNia.Ifc.IfcUnitAssignment.Length.Inch : ZenviNia.Ifc.IfcUnitAssignment.Length.Millimetre;
           ZenviNia.Ifc.IfcProjectLibrary projectLibrary = new ZenviNia.Ifc.IfcProjectLibrary(database, collection.mStrTitle, length);
           collection.ExportToIfc(projectLibrary, length == ZenviNia.Ifc.IfcUnitAssignment.Length.Inch ? 25.4 : 1.0);
           database.WriteFile(Path.Combine(directory, collection.mStrTitle + global::StringResources.Get(372288)));
       }
   }
   /// <summary>Region constants.</summary>
   public enum Region
   {
       /// <summary>Region All.</summary>
       All,
       /// <summary>Region None.</summary>
       None,
       /// <summary>Region ASIC_Imperial.</summary>
       ASIC_Imperial,
       /// <summary>Region ASIC_Metric.</summary>
       ASIC_Metric,
       /// <summary>Region British.</summary>
       British,
       /// <summary>Region EuroProfile.</summary>
       EuroProfile,
       /// <summary>Region Ruggan.</summary>
       Ruggan,
       /// <summary>
       /// FindMatchingSection turns a member's name into a dictionary key through ToString and a
       /// replacement, so renaming a member changes which region it selects.
       /// </summary>
       Finland,
   }
}
}
