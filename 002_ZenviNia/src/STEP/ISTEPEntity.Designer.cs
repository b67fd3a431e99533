namespace ZenviNia.STEP {
    public interface ISTEPEntity {
        int StepId {
            get;
        }

        string StepClassName {
            get;
        }
    }
}
