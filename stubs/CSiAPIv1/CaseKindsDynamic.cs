// Stands in for the analysis program's API modal, spectrum, time-history, frequency-domain and moving-load case kinds (cSapModel.LoadCases.ModalEigen and the like).
namespace CSiAPIv1
{
    /// <summary>What the eigen and Ritz modal cases share; both are modal cases, told apart by subtype (1 eigen, 2 Ritz).</summary>
    public abstract class cModalCaseKind : cLoadCaseKind
    {
        internal cModalCaseKind(cSapModel model, int subType) : base(model, eLoadCaseType.Modal, subType) { }

        public int SetInitialCase(string Name, string InitialCase) { return PutCaseName(Name, "Initial", InitialCase); }

        public int GetInitialCase(string Name, ref string InitialCase) { return GetCaseName(Name, "Initial", ref InitialCase); }

        public int SetNumberModes(string Name, int MaxModes, int MinModes) { return Put(Name, nameof(SetNumberModes), MaxModes, MinModes); }

        public int GetNumberModes(string Name, ref int MaxModes, ref int MinModes)
        {
            object[] v;
            int ret = Read(Name, nameof(SetNumberModes), out v);
            if (ret == 0)
            {
                MaxModes = (int)v[0];
                MinModes = (int)v[1];
            }
            return ret;
        }
    }

    public class cCaseModalEigen : cModalCaseKind
    {
        internal cCaseModalEigen(cSapModel model) : base(model, 1) { }

        public int SetParameters(string Name, double EigenShiftFreq, double EigenCutOff, double EigenTolerance, int AllowAutoFreqShift)
        {
            return Put(Name, nameof(SetParameters), EigenShiftFreq, EigenCutOff, EigenTolerance, AllowAutoFreqShift);
        }

        public int GetParameters(string Name, ref double EigenShiftFreq, ref double EigenCutOff, ref double EigenTolerance, ref int AllowAutoFreqShift)
        {
            object[] v;
            int ret = Read(Name, nameof(SetParameters), out v);
            if (ret == 0)
            {
                EigenShiftFreq = (double)v[0]; EigenCutOff = (double)v[1]; EigenTolerance = (double)v[2]; AllowAutoFreqShift = (int)v[3];
            }
            return ret;
        }

        public int SetLoads(string Name, int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref double[] TargetPar, ref bool[] StaticCorrect)
        {
            return PutArrays(Name, "Loads", NumberLoads, LoadType, LoadName, TargetPar, StaticCorrect);
        }

        public int GetLoads(string Name, ref int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref double[] TargetPar, ref bool[] StaticCorrect)
            => ReadLoads(Name, ref NumberLoads, ref LoadType, ref LoadName, ref TargetPar, ref StaticCorrect);
    }

    public class cCaseModalRitz : cModalCaseKind
    {
        internal cCaseModalRitz(cSapModel model) : base(model, 2) { }

        public int SetLoads(string Name, int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref int[] RitzMaxCyc, ref double[] TargetPar)
        {
            return PutArrays(Name, "Loads", NumberLoads, LoadType, LoadName, RitzMaxCyc, TargetPar);
        }

        public int GetLoads(string Name, ref int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref int[] RitzMaxCyc, ref double[] TargetPar)
            => ReadLoads(Name, ref NumberLoads, ref LoadType, ref LoadName, ref RitzMaxCyc, ref TargetPar);
    }

    public class cCaseResponseSpectrum : cLoadCaseKind
    {
        internal cCaseResponseSpectrum(cSapModel model) : base(model, eLoadCaseType.ResponseSpectrum, 1) { }

        public int SetModalCase(string Name, string ModalCase) => Model.LoadCases.IsModal(ModalCase) ? Put(Name, "Modal", ModalCase) : 1;

        public int GetModalCase(string Name, ref string ModalCase) { return GetCaseName(Name, "Modal", ref ModalCase); }

        public int SetEccentricity(string Name, double Eccen) { return Put(Name, nameof(SetEccentricity), Eccen); }

        public int GetEccentricity(string Name, ref double Eccen)
        {
            object[] v;
            int ret = Read(Name, nameof(SetEccentricity), out v);
            if (ret == 0)
                Eccen = (double)v[0];
            return ret;
        }

        public int SetModalComb(string Name, int MyType, double F1, double F2, double Td) { return Put(Name, nameof(SetModalComb), MyType, F1, F2, Td); }

        public int GetModalComb(string Name, ref int MyType, ref double F1, ref double F2, ref double Td)
        {
            object[] v;
            int ret = Read(Name, nameof(SetModalComb), out v);
            if (ret == 0)
            {
                MyType = (int)v[0]; F1 = (double)v[1]; F2 = (double)v[2]; Td = (double)v[3];
            }
            return ret;
        }

        public int SetDirComb(string Name, int MyType, double SF) { return Put(Name, nameof(SetDirComb), MyType, SF); }

        public int GetDirComb(string Name, ref int MyType, ref double SF)
        {
            object[] v;
            int ret = Read(Name, nameof(SetDirComb), out v);
            if (ret == 0)
            {
                MyType = (int)v[0];
                SF = (double)v[1];
            }
            return ret;
        }

        public int SetDampConstant(string Name, double Damp) { return Put(Name, nameof(SetDampConstant), Damp); }

        public int GetDampConstant(string Name, ref double Damp)
        {
            object[] v;
            int ret = Read(Name, nameof(SetDampConstant), out v);
            if (ret == 0)
                Damp = (double)v[0];
            return ret;
        }

        public int SetLoads(string Name, int NumberLoads, ref string[] LoadName, ref string[] Func, ref double[] SF, ref string[] CSys, ref double[] Ang)
        {
            return PutArrays(Name, "Loads", NumberLoads, LoadName, Func, SF, CSys, Ang);
        }

        public int GetLoads(string Name, ref int NumberLoads, ref string[] LoadName, ref string[] Func, ref double[] SF, ref string[] CSys, ref double[] Ang)
        {
            object[] v;
            int ret = GetArrays(Name, "Loads", out v);
            if (ret == 0)
            {
                NumberLoads = Count(v);
                LoadName = Give<string>(v, 1);
                Func = Give<string>(v, 2);
                SF = Give<double>(v, 3);
                CSys = Give<string>(v, 4);
                Ang = Give<double>(v, 5);
            }
            return ret;
        }
    }

    /// <summary>
    /// Only Set methods are offered here, so values stored on a linear modal history case cannot be
    /// read back through this stub, unlike the real API, which has matching Get methods such as
    /// GetLoads and GetModalCase.
    /// </summary>
    public class cCaseModalHistoryLinear : cLoadCaseKind
    {
        internal cCaseModalHistoryLinear(cSapModel model) : base(model, eLoadCaseType.LinearHistory, 1) { }

        public int SetModalCase(string Name, string ModalCase) => Model.LoadCases.IsModal(ModalCase) ? Put(Name, "Modal", ModalCase) : 1;

        public int SetMotionType(string Name, int MotionType) { return Put(Name, nameof(SetMotionType), MotionType); }

        public int SetTimeStep(string Name, int nstep, double DT) { return Put(Name, nameof(SetTimeStep), nstep, DT); }

        public int SetDampConstant(string Name, double Damp) { return Put(Name, nameof(SetDampConstant), Damp); }

        public int SetDampInterpolated(string Name, int DampType, int NumberItems, ref double[] Time, ref double[] Damp)
        {
            return PutArrays(Name, nameof(SetDampInterpolated), NumberItems, Time, Damp) != 0 ? 1 : Put(Name, "DampType", DampType);
        }

        public int SetDampProportional(string Name, int DampType, double DampA, double DampB, double DampF1, double DampF2, double DampD1, double DampD2)
        {
            return Put(Name, nameof(SetDampProportional), DampType, DampA, DampB, DampF1, DampF2, DampD1, DampD2);
        }

        public int SetDampOverrides(string Name, int NumberItems, ref int[] Mode, ref double[] Damp)
        {
            return PutArrays(Name, nameof(SetDampOverrides), NumberItems, Mode, Damp);
        }

        public int SetLoads(string Name, int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref string[] Func, ref double[] SF, ref double[] TF, ref double[] AT, ref string[] CSys, ref double[] Ang)
        {
            return PutArrays(Name, "Loads", NumberLoads, LoadType, LoadName, Func, SF, TF, AT, CSys, Ang);
        }
    }

    /// <summary>What the steady-state and power-spectral-density cases share.</summary>
    public abstract class cFrequencyCaseKind : cLoadCaseKind
    {
        internal cFrequencyCaseKind(cSapModel model, eLoadCaseType type) : base(model, type, 1) { }

        public int SetInitialCase(string Name, string InitialCase) { return PutCaseName(Name, "Initial", InitialCase); }

        public int SetDampConstant(string Name, double HysConMassCoeff, double HysConStiffCoeff) { return Put(Name, nameof(SetDampConstant), HysConMassCoeff, HysConStiffCoeff); }

        public int SetDampInterpolated(string Name, int DampType, int NumberItems, ref double[] Frequency, ref double[] HysIntMassCoeff, ref double[] HysIntStiffCoeff)
        {
            return PutArrays(Name, nameof(SetDampInterpolated), NumberItems, Frequency, HysIntMassCoeff, HysIntStiffCoeff) != 0 ? 1 : Put(Name, "DampType", DampType);
        }

        public int SetFreqData(string Name, double FreqFirst, double FreqLast, int FreqNumIncs, bool FreqAddModal, bool FreqAddModalDev, bool FreqAddSpecified, string ModalCase, int NumberModalDev, ref double[] ModalDev, int NumberSpecified, ref double[] Specified)
        {
            if (Put(Name, nameof(SetFreqData), FreqFirst, FreqLast, FreqNumIncs, FreqAddModal, FreqAddModalDev, FreqAddSpecified, ModalCase) != 0)
                return 1;
            if (PutArrays(Name, "FreqModalDev", NumberModalDev, ModalDev) != 0)
                return 1;
            return PutArrays(Name, "FreqSpecified", NumberSpecified, Specified);
        }

        public int SetLoads(string Name, int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref string[] Func, ref double[] SF, ref double[] PhaseAngle, ref string[] CSys, ref double[] Ang)
        {
            return PutArrays(Name, "Loads", NumberLoads, LoadType, LoadName, Func, SF, PhaseAngle, CSys, Ang);
        }
    }

    /// <summary>
    /// This stub's steady-state case has only the Set methods inherited from cFrequencyCaseKind, so
    /// its loads, frequency data and initial case cannot be read back, unlike the real API, which
    /// also has Get methods such as GetLoads and GetFreqData.
    /// </summary>
    public class cCaseSteadyState : cFrequencyCaseKind
    {
        internal cCaseSteadyState(cSapModel model) : base(model, eLoadCaseType.SteadyState) { }
    }

    public class cCasePSD : cFrequencyCaseKind
    {
        internal cCasePSD(cSapModel model) : base(model, eLoadCaseType.PowerSpectralDensity) { }
    }

    /// <summary>
    /// This stub's moving load case offers only Set methods, so its loads cannot be read back,
    /// unlike the real API, which also has GetLoads on this case.
    /// </summary>
    public class cCaseMovingLoad : cLoadCaseKind
    {
        internal cCaseMovingLoad(cSapModel model) : base(model, eLoadCaseType.Moving, 1) { }

        public int SetLoads(string Name, int NumberLoads, ref string[] LoadName, ref double[] SF, ref double[] Min, ref double[] Max)
        {
            return PutArrays(Name, "Loads", NumberLoads, LoadName, SF, Min, Max);
        }

        public int SetMultiLaneSF(string Name, int NumberItems, ref double[] SF) { return PutArrays(Name, nameof(SetMultiLaneSF), NumberItems, SF); }

        /// <summary>Loads are numbered from 1 in the order SetLoads gave them.</summary>
        public int SetLanesLoaded(string Name, int LoadNumber, int NumberItems, ref string[] Lane)
        {
            object[] loads;
            if (GetArrays(Name, "Loads", out loads) != 0 || LoadNumber < 1 || LoadNumber > Count(loads))
                return 1;
            return PutArrays(Name, "Lanes" + LoadNumber, NumberItems, Lane);
        }
    }
}
