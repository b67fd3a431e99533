namespace ZenviNia.Structure.StructSections
{
    /// <summary>
    /// Definition of a section as a profile, which a section property may generate; none of the
    /// section types gives one yet.
    /// </summary>
    public class SectionDefinition
    {
    }
}
