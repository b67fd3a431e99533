namespace ZenviNia.Structure.Props
{
    /// <summary>
    /// Base of the sections described by a depth h and a width b.
    /// </summary>
    public class StructBasePropertiesTyp : StructBaseProperties
    {
        public double h { get { return mh; } }
        public double b { get { return mb; } }

        internal StructBasePropertiesTyp(string name) : base(name) { }
        protected StructBasePropertiesTyp(StructBasePropertiesTyp p) : base(p)
        {
            mh = p.mh;
            mb = p.mb;
        }
    }

    /// <summary>
    /// Base of the thin-walled sections: a depth and a width with a web thickness tw and a flange
    /// thickness tf.
    /// </summary>
    public class StructBasePropertiesTypPerim : StructBasePropertiesTyp
    {
        internal double mTW, mTF;
        public double tw { get { return mTW; } }
        public double tf { get { return mTF; } }

        internal StructBasePropertiesTypPerim(string name) : base(name) { }
        protected StructBasePropertiesTypPerim(StructBasePropertiesTypPerim p) : base(p)
        {
            mTW = p.mTW;
            mTF = p.mTF;
        }

        /// <summary>
        /// Extents of the section across its depth: the outer faces and the inner faces between
        /// them. Null when the section does not give them.
        /// </summary>
        internal virtual ji __nd22ac7780c3e6822dc147a2d()
        {
            return null;
        }
        /// <summary>
        /// Extents of the section across its width, as above.
        /// </summary>
        internal virtual ji __nf5f5dfa21fe4b9119a22ef64()
        {
            return null;
        }
    }
}
