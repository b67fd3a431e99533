// Stands in for the analysis program's API results (cSapModel.Results) and their output selection (Results.Setup): as no analysis engine is built, every results call gives zero rows.
namespace CSiAPIv1
{
    /// <summary>
    /// Each call gives zero rows with empty arrays. A call for a named object gives 1 when the object (or, by group, the group)
    /// is not in the model.
    /// </summary>
    public class cAnalysisResults : ModelPart
    {
        internal cAnalysisResults(cSapModel model) : base(model) { Setup = new cAnalysisResultsSetup(model); }

        public cAnalysisResultsSetup Setup { get; }

        /// <summary>
        /// For SelectionElm this stub still looks Name up in the object table, so a call by
        /// selection gives 1 unless Name is an object of that kind. The program ignores Name for
        /// SelectionElm. For ElementElm, Name is also looked up as an object name here, not as an
        /// analysis element name.
        /// </summary>
        int Known(string name, eItemTypeElm itemType, string kind) => Code(itemType == eItemTypeElm.GroupElm ? Model.GroupExists(name) : Model.Table(kind)[name] != null);

        static T[] None<T>() => new T[0];

        public int JointDispl(string Name, eItemTypeElm ItemTypeElm, ref int NumberResults, ref string[] Obj, ref string[] Elm, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] U1, ref double[] U2, ref double[] U3, ref double[] R1, ref double[] R2, ref double[] R3)
        {
            NumberResults = 0;
            Obj = Elm = LoadCase = StepType = None<string>();
            StepNum = U1 = U2 = U3 = R1 = R2 = R3 = None<double>();
            return Known(Name, ItemTypeElm, "Point");
        }

        public int JointVel(string Name, eItemTypeElm ItemTypeElm, ref int NumberResults, ref string[] Obj, ref string[] Elm, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] U1, ref double[] U2, ref double[] U3, ref double[] R1, ref double[] R2, ref double[] R3)
            => JointDispl(Name, ItemTypeElm, ref NumberResults, ref Obj, ref Elm, ref LoadCase, ref StepType, ref StepNum, ref U1, ref U2, ref U3, ref R1, ref R2, ref R3);

        public int JointAcc(string Name, eItemTypeElm ItemTypeElm, ref int NumberResults, ref string[] Obj, ref string[] Elm, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] U1, ref double[] U2, ref double[] U3, ref double[] R1, ref double[] R2, ref double[] R3)
            => JointDispl(Name, ItemTypeElm, ref NumberResults, ref Obj, ref Elm, ref LoadCase, ref StepType, ref StepNum, ref U1, ref U2, ref U3, ref R1, ref R2, ref R3);

        public int JointReact(string Name, eItemTypeElm ItemTypeElm, ref int NumberResults, ref string[] Obj, ref string[] Elm, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] F1, ref double[] F2, ref double[] F3, ref double[] M1, ref double[] M2, ref double[] M3)
            => JointDispl(Name, ItemTypeElm, ref NumberResults, ref Obj, ref Elm, ref LoadCase, ref StepType, ref StepNum, ref F1, ref F2, ref F3, ref M1, ref M2, ref M3);

        public int ModeShape(string Name, eItemTypeElm ItemTypeElm, ref int NumberResults, ref string[] Obj, ref string[] Elm, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] U1, ref double[] U2, ref double[] U3, ref double[] R1, ref double[] R2, ref double[] R3)
            => JointDispl(Name, ItemTypeElm, ref NumberResults, ref Obj, ref Elm, ref LoadCase, ref StepType, ref StepNum, ref U1, ref U2, ref U3, ref R1, ref R2, ref R3);

        public int FrameForce(string Name, eItemTypeElm ItemTypeElm, ref int NumberResults, ref string[] Obj, ref double[] ObjSta, ref string[] Elm, ref double[] ElmSta, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] P, ref double[] V2, ref double[] V3, ref double[] T, ref double[] M2, ref double[] M3)
        {
            NumberResults = 0;
            Obj = Elm = LoadCase = StepType = None<string>();
            ObjSta = ElmSta = StepNum = P = V2 = V3 = T = M2 = M3 = None<double>();
            return Known(Name, ItemTypeElm, "Frame");
        }

        public int AreaForceShell(string Name, eItemTypeElm ItemTypeElm, ref int NumberResults, ref string[] Obj, ref string[] Elm, ref string[] PointElm, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum,
            ref double[] F11, ref double[] F22, ref double[] F12, ref double[] FMax, ref double[] FMin, ref double[] FAngle, ref double[] FVM, ref double[] M11, ref double[] M22, ref double[] M12, ref double[] MMax, ref double[] MMin, ref double[] MAngle, ref double[] V13, ref double[] V23, ref double[] VMax, ref double[] VAngle)
        {
            NumberResults = 0;
            Obj = Elm = PointElm = LoadCase = StepType = None<string>();
            StepNum = F11 = F22 = F12 = FMax = FMin = FAngle = FVM = M11 = M22 = M12 = MMax = MMin = MAngle = V13 = V23 = VMax = VAngle = None<double>();
            return Known(Name, ItemTypeElm, "Area");
        }

        public int AreaStressShell(string Name, eItemTypeElm ItemTypeElm, ref int NumberResults, ref string[] Obj, ref string[] Elm, ref string[] PointElm, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum,
            ref double[] S11Top, ref double[] S22Top, ref double[] S12Top, ref double[] SMaxTop, ref double[] SMinTop, ref double[] SAngleTop, ref double[] SVMTop, ref double[] S11Bot, ref double[] S22Bot, ref double[] S12Bot,
            ref double[] SMaxBot, ref double[] SMinBot, ref double[] SAngleBot, ref double[] SVMBot, ref double[] S13Avg, ref double[] S23Avg, ref double[] SMaxAvg, ref double[] SAngleAvg)
        {
            NumberResults = 0;
            Obj = Elm = PointElm = LoadCase = StepType = None<string>();
            StepNum = S11Top = S22Top = S12Top = SMaxTop = SMinTop = SAngleTop = SVMTop = S11Bot = S22Bot = S12Bot = SMaxBot = SMinBot = SAngleBot = SVMBot = S13Avg = S23Avg = SMaxAvg = SAngleAvg = None<double>();
            return Known(Name, ItemTypeElm, "Area");
        }

        public int AreaStrainShell(string Name, eItemTypeElm ItemTypeElm, ref int NumberResults, ref string[] Obj, ref string[] Elm, ref string[] PointElm, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum,
            ref double[] E11Top, ref double[] E22Top, ref double[] G12Top, ref double[] EMaxTop, ref double[] EMinTop, ref double[] EAngleTop, ref double[] EVMTop, ref double[] E11Bot, ref double[] E22Bot, ref double[] G12Bot,
            ref double[] EMaxBot, ref double[] EMinBot, ref double[] EAngleBot, ref double[] EVMBot, ref double[] G13Avg, ref double[] G23Avg, ref double[] GMaxAvg, ref double[] GAngleAvg)
            => AreaStressShell(Name, ItemTypeElm, ref NumberResults, ref Obj, ref Elm, ref PointElm, ref LoadCase, ref StepType, ref StepNum, ref E11Top, ref E22Top, ref G12Top, ref EMaxTop, ref EMinTop, ref EAngleTop, ref EVMTop,
                ref E11Bot, ref E22Bot, ref G12Bot, ref EMaxBot, ref EMinBot, ref EAngleBot, ref EVMBot, ref G13Avg, ref G23Avg, ref GMaxAvg, ref GAngleAvg);

        public int BaseReact(ref int NumberResults, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] FX, ref double[] FY, ref double[] FZ, ref double[] MX, ref double[] MY, ref double[] MZ, ref double GX, ref double GY, ref double GZ)
        {
            NumberResults = 0;
            LoadCase = StepType = None<string>();
            StepNum = FX = FY = FZ = MX = MY = MZ = None<double>();
            GX = GY = GZ = 0;
            return 0;
        }

        public int ModalPeriod(ref int NumberResults, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] Period, ref double[] Frequency, ref double[] CircFreq, ref double[] EigenValue)
        {
            NumberResults = 0;
            LoadCase = StepType = None<string>();
            StepNum = Period = Frequency = CircFreq = EigenValue = None<double>();
            return 0;
        }

        public int ModalParticipatingMassRatios(ref int NumberResults, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] Period, ref double[] UX, ref double[] UY, ref double[] UZ,
            ref double[] SumUX, ref double[] SumUY, ref double[] SumUZ, ref double[] RX, ref double[] RY, ref double[] RZ, ref double[] SumRX, ref double[] SumRY, ref double[] SumRZ)
        {
            NumberResults = 0;
            LoadCase = StepType = None<string>();
            StepNum = Period = UX = UY = UZ = SumUX = SumUY = SumUZ = RX = RY = RZ = SumRX = SumRY = SumRZ = None<double>();
            return 0;
        }

        public int ModalParticipationFactors(ref int NumberResults, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] Period, ref double[] UX, ref double[] UY, ref double[] UZ,
            ref double[] RX, ref double[] RY, ref double[] RZ, ref double[] ModalMass, ref double[] ModalStiff)
        {
            NumberResults = 0;
            LoadCase = StepType = None<string>();
            StepNum = Period = UX = UY = UZ = RX = RY = RZ = ModalMass = ModalStiff = None<double>();
            return 0;
        }

        public int SectionCutAnalysis(ref int NumberResults, ref string[] SCut, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] F1, ref double[] F2, ref double[] F3, ref double[] M1, ref double[] M2, ref double[] M3)
        {
            NumberResults = 0;
            SCut = LoadCase = StepType = None<string>();
            StepNum = F1 = F2 = F3 = M1 = M2 = M3 = None<double>();
            return 0;
        }

        public int SectionCutDesign(ref int NumberResults, ref string[] SCut, ref string[] LoadCase, ref string[] StepType, ref double[] StepNum, ref double[] P, ref double[] V2, ref double[] V3, ref double[] T, ref double[] M2, ref double[] M3)
            => SectionCutAnalysis(ref NumberResults, ref SCut, ref LoadCase, ref StepType, ref StepNum, ref P, ref V2, ref V3, ref T, ref M2, ref M3);
    }

    /// <summary>The output selection: a flag on each case, combination and section cut of the model.</summary>
    public class cAnalysisResultsSetup : ModelPart
    {
        internal cAnalysisResultsSetup(cSapModel model) : base(model) { }

        /// <summary>
        /// The flag is stored on the item, but no results call in this stub reads it. In the
        /// program, it decides which cases and combinations the results calls return.
        /// </summary>
        int Select(string kind, string name, bool selected)
        {
            ModelItem item = Model.Table(kind)[name];
            item?.Set("SelectedForOutput", selected);
            return Code(item != null);
        }

        void SelectAll(string kind, bool selected)
        {
            foreach (ModelItem item in Model.Table(kind).Items)
                item.Set("SelectedForOutput", selected);
        }

        public int DeselectAllCasesAndCombosForOutput()
        {
            SelectAll("LoadCase", false);
            SelectAll("Combo", false);
            return 0;
        }

        public int SetCaseSelectedForOutput(string Name, bool Selected = true) => Select("LoadCase", Name, Selected);

        public int SetComboSelectedForOutput(string Name, bool Selected = true) => Select("Combo", Name, Selected);

        public int SelectAllSectionCutsForOutput(bool Selected)
        {
            SelectAll("SectCut", Selected);
            return 0;
        }

        public int SetSectionCutSelectedForOutput(string Name, bool Selected) => Select("SectCut", Name, Selected);

        public int SetOptionModeShape(double FirstMode, double LastMode)
        {
            Model.Table("ResultsSetup").Add("Options").Set("ModeShape", FirstMode, LastMode);
            return 0;
        }
    }
}
