/*
 * Base class for steel, concrete and cold-formed design setups that prepare a model's design step
 * through the CSiAPIv1 interface. Subclasses pass their material to the constructor, and their
 * initialize override calls baseInit, which uses that material to pick which design interface
 * receives the groups and load combinations held in a SAPDesignInputs.
 */
using CSiAPIv1;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.StructLists;
using System.Collections.Generic;

namespace ZenviNia.Structure.Design
{
    public abstract class SAPDesignCode
    {
        public enum Material { Steel, ConcreteFrame, CompositeBeam, CompositeColumn, ConcreteSlab, ConcreteShearWall, ColdFormed, ConcreteShell}

        internal Material mMaterial;
        /// <summary>
        /// The material is fixed here and only read by baseInit to choose a branch.
        /// </summary>
        internal SAPDesignCode(Material m)
        {
            mMaterial = m;
        }

        /// <summary>
        /// CompositeBeam, CompositeColumn, ConcreteSlab and ConcreteShearWall make no calls here.
        /// Empty input lists mean no groups or combinations are flagged.
        /// </summary>
        protected void baseInit(cSapModel model, SAPDesignInputs inputs)
        { 
            if (mMaterial == Material.Steel)
            {
                foreach (StructList s in inputs.DesignGroups)
                    model.DesignSteel.SetGroup(s.Name, true);
                // Combination auto-generation is switched off before the listed combinations are
                // flagged.
                model.DesignSteel.SetComboAutoGenerate(false);
                foreach (StructLoadCaseCombination c in inputs.DeflectionCombinations)
                    model.DesignSteel.SetComboDeflection(c.Name, true);
                foreach (StructLoadCaseCombination c in inputs.StrengthCombinations)
                    model.DesignSteel.SetComboStrength(c.Name, true);
            }
            else if (mMaterial == Material.ConcreteFrame)
            {
                // Concrete frame and shell branches flag no design groups or deflection
                // combinations, only strength combinations.
                model.DesignConcrete.SetComboAutoGenerate(false);
                foreach (StructLoadCaseCombination c in inputs.StrengthCombinations)
                    model.DesignConcrete.SetComboStrength(c.Name, true);
            }
            else if (mMaterial == Material.ConcreteShell)
            {
                model.DesignConcrete.SetComboAutoGenerate(false);
                foreach (StructLoadCaseCombination c in inputs.StrengthCombinations)
                    model.DesignConcrete.SetComboStrength(c.Name, true);
            }
            else if (mMaterial == Material.CompositeBeam)
            {
            }
            else if (mMaterial == Material.ColdFormed)
            {
                foreach (StructList s in inputs.DesignGroups)
                    model.DesignColdFormed.SetGroup(s.Name, true);
                model.DesignColdFormed.SetComboAutoGenerate(false);
                foreach (StructLoadCaseCombination c in inputs.DeflectionCombinations)
                    model.DesignColdFormed.SetComboDeflection(c.Name, true);
                foreach (StructLoadCaseCombination c in inputs.StrengthCombinations)
                    model.DesignColdFormed.SetComboStrength(c.Name, true);
            }
        }
        /// <summary>
        /// Each property returns the live list, so callers fill it with Add before initialize. The
        /// lists can be filled but never replaced.
        /// </summary>
        public class SAPDesignInputs
        {
            public List<StructList> DesignGroups {  get { return mDesignGroups; } }

            private readonly List<StructList> mDesignGroups = new List<StructList>();

            public List<StructLoadCaseCombination> DeflectionCombinations { get { return mDeflectionCombinations; } }
            private readonly List<StructLoadCaseCombination> mDeflectionCombinations = new List<StructLoadCaseCombination>();
            public List<StructLoadCaseCombination> StrengthCombinations { get { return mStrengthCombinations; } }
            private readonly List<StructLoadCaseCombination> mStrengthCombinations = new List<StructLoadCaseCombination>();
        }
        /// <summary>
        /// Overrides call baseInit and then apply their code-specific settings.
        /// </summary>
        internal abstract void initialize(cSapModel model, SAPDesignInputs inputs);
    }
}
