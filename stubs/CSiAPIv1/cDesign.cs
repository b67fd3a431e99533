// Stands in for the analysis program's API frame and shell design (cSapModel.DesignSteel, DesignConcrete, DesignConcreteShell, DesignColdFormed): settings are kept, and a design run leaves no results, as no design engine is built.
using System.Collections.Generic;
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>
    /// One kind of design. Its settings are kept on the item of its kind ("Steel", "Concrete"...) in the model's "Design" table;
    /// a frame's design section and overwrites are kept on the frame. Summary results give 1 with zero rows: there are none.
    /// </summary>
    public abstract class cDesignPart : SettingsPart
    {
        internal readonly string Kind;

        internal cDesignPart(cSapModel model, string kind) : base(model) { Kind = kind; }

        internal ModelItem Settings => Model.Table("Design").Add(Kind);

        /// <summary>The frames addressed by name, group or selection; null when the name is not there.</summary>
        internal List<ModelItem> Frames(string name, eItemType itemType)
        {
            ModelTable frames = Model.Table("Frame");
            if (itemType == eItemType.Objects)
                return frames[name] == null ? null : new List<ModelItem> { frames[name] };
            if (itemType == eItemType.Group && !Model.GroupExists(name))
                return null;
            return frames.Items.Where(f => itemType == eItemType.Group ? Model.InGroup(f, name) : f.Selected).ToList();
        }

        public int SetCode(string CodeName)
        {
            if (string.IsNullOrEmpty(CodeName))
                return 1;
            Settings.Set("Code", CodeName);
            return 0;
        }

        /// <summary>Adds the name to (or takes it off) one of the kind's lists; the name must be in the table given.</summary>
        internal int Choose(string list, string name, bool selected, bool exists)
        {
            if (!exists)
                return 1;
            IEnumerable<string> names = Settings.Value(list, 0, new string[0]).Where(n => !string.Equals(n, name, System.StringComparison.OrdinalIgnoreCase));
            Settings.Set(list, (object)(selected ? names.Concat(new[] { name }) : names).ToArray());
            return 0;
        }

        internal int ComboAutoGenerate(bool autoGenerate)
        {
            Settings.Set("ComboAutoGenerate", autoGenerate);
            return 0;
        }

        internal int ComboStrength(string name, bool selected) => Choose("ComboStrength", name, selected, Model.Table("Combo")[name] != null);

        internal int ComboDeflection(string name, bool selected) => Choose("ComboDeflection", name, selected, Model.Table("Combo")[name] != null);

        internal int Group(string name, bool selected) => Choose("Groups", name, selected, Model.GroupExists(name));

        /// <summary>With LastAnalysis the design section goes back to the analysis section.</summary>
        internal int DesignSection(string name, string propName, bool lastAnalysis, eItemType itemType)
        {
            List<ModelItem> frames = Frames(name, itemType);
            if (frames == null || (!lastAnalysis && !Model.PropFrame.Usable(propName)))
                return 1;
            foreach (ModelItem frame in frames)
                if (lastAnalysis)
                    frame.Values.Remove("DesignSection" + Kind);
                else
                    frame.Set("DesignSection" + Kind, propName);
            return 0;
        }

        /// <summary>The design section given to the frame, or else its analysis section.</summary>
        internal int DesignSectionOf(string name, ref string propName)
        {
            ModelItem frame = Model.Table("Frame")[name];
            if (frame != null)
                propName = frame.Value("DesignSection" + Kind, 0, frame.Value("Property", 0, ""));
            return Code(frame != null);
        }

        /// <summary>Zero rows and 1: there are no design results.</summary>
        internal static int NoResults(ref int numberItems)
        {
            numberItems = 0;
            return 1;
        }

        internal static int NoSummary(ref int numberItems, ref string[] frameName, ref double[] ratio, ref int[] ratioType, ref double[] location, ref string[] comboName, ref string[] errorSummary, ref string[] warningSummary)
        {
            frameName = comboName = errorSummary = warningSummary = new string[0];
            ratio = location = new double[0];
            ratioType = new int[0];
            return NoResults(ref numberItems);
        }
    }

    /// <summary>One design code's preferences (kept on the kind's settings) and overwrites (kept on the frames).</summary>
    public abstract class cDesignCodePart : SettingsPart
    {
        readonly cDesignPart design;
        readonly string code;

        internal cDesignCodePart(cSapModel model, cDesignPart design, string code) : base(model)
        {
            this.design = design;
            this.code = code;
        }

        public int SetPreference(int Item, double Value)
        {
            design.Settings.Set("Preference." + code + "." + Item, Value);
            return 0;
        }

        public int SetOverwrite(string Name, int Item, double Value, eItemType ItemType)
        {
            List<ModelItem> frames = design.Frames(Name, ItemType);
            frames?.ForEach(f => f.Set("Overwrite." + code + "." + Item, Value));
            return Code(frames != null);
        }
    }

    public class cDesignSteel : cDesignPart
    {
        internal cDesignSteel(cSapModel model) : base(model, "Steel")
        {
            AISC360_05_IBC2006 = new cDStAISC360_05_IBC2006(model, this);
            AISC360_10 = new cDStAISC360_10(model, this);
            Australian_AS4100_98 = new cDStAustralian_AS4100_98(model, this);
            Canadian_S16_09 = new cDStCanadian_S16_09(model, this);
            Eurocode_3_2005 = new cDStEurocode_3_2005(model, this);
            NewZealand_NZS3404_97 = new cDStNewZealand_NZS3404_97(model, this);
        }

        public cDStAISC360_05_IBC2006 AISC360_05_IBC2006 { get; }
        public cDStAISC360_10 AISC360_10 { get; }
        public cDStAustralian_AS4100_98 Australian_AS4100_98 { get; }
        public cDStCanadian_S16_09 Canadian_S16_09 { get; }
        public cDStEurocode_3_2005 Eurocode_3_2005 { get; }
        public cDStNewZealand_NZS3404_97 NewZealand_NZS3404_97 { get; }

        public int GetCode(ref string CodeName)
        {
            CodeName = Settings.Value("Code", 0, "");
            return 0;
        }

        public int SetComboAutoGenerate(bool AutoGenerate) => ComboAutoGenerate(AutoGenerate);
        public int SetComboStrength(string Name, bool Selected) => ComboStrength(Name, Selected);
        public int SetComboDeflection(string Name, bool Selected) => ComboDeflection(Name, Selected);
        public int SetGroup(string Name, bool Selected) => Group(Name, Selected);
        public int SetDesignSection(string Name, string PropName, bool LastAnalysis, eItemType ItemType) => DesignSection(Name, PropName, LastAnalysis, ItemType);
        public int GetDesignSection(string Name, ref string PropName) => DesignSectionOf(Name, ref PropName);

        /// <summary>Period targets for modes of a modal case; the case must be modal and the arrays as long as the count.</summary>
        public int SetTargetPeriod(int NumberItems, string ModalCase, ref int[] Mode, ref double[] Period, bool All)
        {
            if (!Model.LoadCases.IsModal(ModalCase))
                return 1;
            return PutArrays(Settings, "TargetPeriod." + ModalCase, NumberItems, Mode, Period);
        }

        public int SetTargetDispl(int NumberItems, ref string[] LoadCase, ref string[] Point, ref double[] Displ, bool All)
        {
            return PutArrays(Settings, "TargetDispl", NumberItems, LoadCase, Point, Displ);
        }

        /// <summary>Succeeds without making results.</summary>
        public int StartDesign() => 0;

        /// <summary>
        /// Reports no frames and zero counts whatever has been designed, unlike the analysis
        /// program, which names the frames that did not pass the design check or were not checked.
        /// </summary>
        public int VerifyPassed(ref int NumberItems, ref int n1, ref int n2, ref string[] MyName)
        {
            NumberItems = n1 = n2 = 0;
            MyName = new string[0];
            return 0;
        }

        /// <summary>
        /// Always reports no frames, even after SetDesignSection has given a frame a design section
        /// other than its analysis section, whereas the analysis program lists the frames whose
        /// analysis and design sections differ.
        /// </summary>
        public int VerifySections(ref int NumberItems, ref string[] MyName)
        {
            NumberItems = 0;
            MyName = new string[0];
            return 0;
        }

        /// <summary>
        /// Ignores Name and the current design, unlike the analysis program, which returns the
        /// frames' design ratios once a design has run.
        /// </summary>
        public int GetSummaryResults(string Name, ref int NumberItems, ref string[] FrameName, ref double[] Ratio, ref int[] RatioType, ref double[] Location, ref string[] ComboName, ref string[] ErrorSummary, ref string[] WarningSummary)
            => NoSummary(ref NumberItems, ref FrameName, ref Ratio, ref RatioType, ref Location, ref ComboName, ref ErrorSummary, ref WarningSummary);
    }

    public class cDesignColdFormed : cDesignPart
    {
        internal cDesignColdFormed(cSapModel model) : base(model, "ColdFormed") { EuroCold06 = new cDCfEuroCold06(model, this); }

        public cDCfEuroCold06 EuroCold06 { get; }

        public int SetComboAutoGenerate(bool AutoGenerate) => ComboAutoGenerate(AutoGenerate);
        public int SetComboStrength(string Name, bool Selected) => ComboStrength(Name, Selected);
        public int SetComboDeflection(string Name, bool Selected) => ComboDeflection(Name, Selected);
        public int SetGroup(string Name, bool Selected) => Group(Name, Selected);
        public int GetDesignSection(string Name, ref string PropName) => DesignSectionOf(Name, ref PropName);

        /// <summary>Succeeds without making results.</summary>
        public int StartDesign() => 0;

        public int GetSummaryResults(string Name, ref int NumberItems, ref string[] FrameName, ref double[] Ratio, ref int[] RatioType, ref double[] Location, ref string[] ComboName, ref string[] ErrorSummary, ref string[] WarningSummary)
            => NoSummary(ref NumberItems, ref FrameName, ref Ratio, ref RatioType, ref Location, ref ComboName, ref ErrorSummary, ref WarningSummary);
    }

    public class cDesignConcrete : cDesignPart
    {
        internal cDesignConcrete(cSapModel model) : base(model, "Concrete")
        {
            ACI318_08_IBC2009 = new cDCoACI318_08_IBC2009(model, this);
            ACI318_11 = new cDCoACI318_11(model, this);
            ACI318_19 = new cDCoACI318_19(model, this);
            CSA_A23_3_04 = new cDCoCSA_A23_3_04(model, this);
            Eurocode_2_2004 = new cDCoEurocode_2_2004(model, this);
        }

        public cDCoACI318_08_IBC2009 ACI318_08_IBC2009 { get; }
        public cDCoACI318_11 ACI318_11 { get; }
        public cDCoACI318_19 ACI318_19 { get; }
        public cDCoCSA_A23_3_04 CSA_A23_3_04 { get; }
        public cDCoEurocode_2_2004 Eurocode_2_2004 { get; }

        public int SetComboAutoGenerate(bool AutoGenerate) => ComboAutoGenerate(AutoGenerate);
        public int SetComboStrength(string Name, bool Selected) => ComboStrength(Name, Selected);
        public int SetDesignSection(string Name, string PropName, bool LastAnalysis, eItemType ItemType) => DesignSection(Name, PropName, LastAnalysis, ItemType);
        public int GetDesignSection(string Name, ref string PropName) => DesignSectionOf(Name, ref PropName);

        /// <summary>Succeeds without making results.</summary>
        public int StartDesign() => 0;

        /// <summary>
        /// A fixed false, even after StartDesign, whereas the analysis program gives true once
        /// concrete design results exist.
        /// </summary>
        public bool GetResultsAvailable() => false;

        public int GetSummaryResultsColumn(string Name, ref int NumberItems, ref string[] FrameName, ref int[] MyOption, ref double[] Location, ref string[] PMMCombo, ref double[] PMMArea, ref double[] PMMRatio,
            ref string[] VMajorCombo, ref double[] AVMajor, ref string[] VMinorCombo, ref double[] AVMinor, ref string[] ErrorSummary, ref string[] WarningSummary)
        {
            FrameName = PMMCombo = VMajorCombo = VMinorCombo = ErrorSummary = WarningSummary = new string[0];
            MyOption = new int[0];
            Location = PMMArea = PMMRatio = AVMajor = AVMinor = new double[0];
            return NoResults(ref NumberItems);
        }

        public int GetSummaryResultsBeam(string Name, ref int NumberItems, ref string[] FrameName, ref double[] Location, ref string[] TopCombo, ref double[] TopArea, ref string[] BotCombo, ref double[] BotArea,
            ref string[] VMajorCombo, ref double[] VMajorArea, ref string[] TLCombo, ref double[] TLArea, ref string[] TTCombo, ref double[] TTArea, ref string[] ErrorSummary, ref string[] WarningSummary)
        {
            FrameName = TopCombo = BotCombo = VMajorCombo = TLCombo = TTCombo = ErrorSummary = WarningSummary = new string[0];
            Location = TopArea = BotArea = VMajorArea = TLArea = TTArea = new double[0];
            return NoResults(ref NumberItems);
        }
    }

    public class cDesignConcreteShell : cDesignPart
    {
        internal cDesignConcreteShell(cSapModel model) : base(model, "ConcreteShell") { ACI350_20 = new cDConcShellACI350_20(model, this); }

        public cDConcShellACI350_20 ACI350_20 { get; }
    }

    public class cDStAISC360_05_IBC2006 : cDesignCodePart { internal cDStAISC360_05_IBC2006(cSapModel model, cDesignPart design) : base(model, design, "AISC360_05_IBC2006") { } }
    public class cDStAISC360_10 : cDesignCodePart { internal cDStAISC360_10(cSapModel model, cDesignPart design) : base(model, design, "AISC360_10") { } }
    public class cDStAustralian_AS4100_98 : cDesignCodePart { internal cDStAustralian_AS4100_98(cSapModel model, cDesignPart design) : base(model, design, "Australian_AS4100_98") { } }
    public class cDStCanadian_S16_09 : cDesignCodePart { internal cDStCanadian_S16_09(cSapModel model, cDesignPart design) : base(model, design, "Canadian_S16_09") { } }
    public class cDStEurocode_3_2005 : cDesignCodePart { internal cDStEurocode_3_2005(cSapModel model, cDesignPart design) : base(model, design, "Eurocode_3_2005") { } }
    public class cDStNewZealand_NZS3404_97 : cDesignCodePart { internal cDStNewZealand_NZS3404_97(cSapModel model, cDesignPart design) : base(model, design, "NewZealand_NZS3404_97") { } }
    public class cDCoACI318_08_IBC2009 : cDesignCodePart { internal cDCoACI318_08_IBC2009(cSapModel model, cDesignPart design) : base(model, design, "ACI318_08_IBC2009") { } }
    public class cDCoACI318_11 : cDesignCodePart { internal cDCoACI318_11(cSapModel model, cDesignPart design) : base(model, design, "ACI318_11") { } }
    public class cDCoACI318_19 : cDesignCodePart { internal cDCoACI318_19(cSapModel model, cDesignPart design) : base(model, design, "ACI318_19") { } }
    public class cDCoCSA_A23_3_04 : cDesignCodePart { internal cDCoCSA_A23_3_04(cSapModel model, cDesignPart design) : base(model, design, "CSA_A23_3_04") { } }
    public class cDCoEurocode_2_2004 : cDesignCodePart { internal cDCoEurocode_2_2004(cSapModel model, cDesignPart design) : base(model, design, "Eurocode_2_2004") { } }
    public class cDConcShellACI350_20 : cDesignCodePart { internal cDConcShellACI350_20(cSapModel model, cDesignPart design) : base(model, design, "ACI350_20") { } }
    public class cDCfEuroCold06 : cDesignCodePart { internal cDCfEuroCold06(cSapModel model, cDesignPart design) : base(model, design, "EuroCold06") { } }
}
