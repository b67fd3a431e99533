/*
 * Gathers string constants for the point and area load components, mostly grouped as name,
 * nickname and description triples, several of them also with an _OLD variant. Every value comes
 * from nameof, so each equals its identifier; for instance, LOAD_POINT_NAME holds
 * "LOAD_POINT_NAME". Identifiers in a class are unique, so no two constants share a value, and
 * renaming one changes the string every caller receives.
 */
namespace ZenviNia.GH
{
    /// <summary>
    /// Names, nicknames and descriptions of the point and area load components and their inputs.
    /// Their text is not part of the source: each gives its own name.
    /// </summary>
    internal static class ggGHAENames
    {
        /// <summary>
        /// FORCE_ and FORCE_UNIT_ are separate triples, and only FORCE_ has _OLD counterparts.
        /// </summary>
        internal const string FORCE_DESCRIPTION = nameof(FORCE_DESCRIPTION);
        internal const string FORCE_DESCRIPTION_OLD = nameof(FORCE_DESCRIPTION_OLD);
        internal const string FORCE_NAME = nameof(FORCE_NAME);
        internal const string FORCE_NAME_OLD = nameof(FORCE_NAME_OLD);
        internal const string FORCE_NICKNAME = nameof(FORCE_NICKNAME);
        internal const string FORCE_NICKNAME_OLD = nameof(FORCE_NICKNAME_OLD);
        internal const string FORCE_UNIT_DESCRIPTION = nameof(FORCE_UNIT_DESCRIPTION);
        internal const string FORCE_UNIT_NAME = nameof(FORCE_UNIT_NAME);
        internal const string FORCE_UNIT_NICKNAME = nameof(FORCE_UNIT_NICKNAME);
        /// <summary>
        /// GLOBAL_LOCAL_ has a description and a nickname but no name constant, while GLOBAL_ has
        /// all three.
        /// </summary>
        internal const string GLOBAL_DESCRIPTION = nameof(GLOBAL_DESCRIPTION);
        internal const string GLOBAL_LOCAL_DESCRIPTION = nameof(GLOBAL_LOCAL_DESCRIPTION);
        internal const string GLOBAL_LOCAL_NICKNAME = nameof(GLOBAL_LOCAL_NICKNAME);
        internal const string GLOBAL_NAME = nameof(GLOBAL_NAME);
        internal const string GLOBAL_NICKNAME = nameof(GLOBAL_NICKNAME);
        /// <summary>
        /// INPUT_NODE and its _OLD partner hold "INPUT_NODE" and "INPUT_NODE_OLD", so code that
        /// compares against one does not match the other.
        /// </summary>
        internal const string INPUT_NODE = nameof(INPUT_NODE);
        internal const string INPUT_NODE_OLD = nameof(INPUT_NODE_OLD);
        /// <summary>
        /// LIST_POINT is the bare name of its group, with no _NAME suffix, while its nickname and
        /// description carry suffixes, each with an _OLD variant.
        /// </summary>
        internal const string LIST_POINT = nameof(LIST_POINT);
        internal const string LIST_POINT_DESCRIPTION = nameof(LIST_POINT_DESCRIPTION);
        internal const string LIST_POINT_DESCRIPTION_OLD = nameof(LIST_POINT_DESCRIPTION_OLD);
        internal const string LIST_POINT_NICKNAME = nameof(LIST_POINT_NICKNAME);
        internal const string LIST_POINT_NICKNAME_OLD = nameof(LIST_POINT_NICKNAME_OLD);
        internal const string LIST_POINT_OLD = nameof(LIST_POINT_OLD);
        /// <summary>
        /// LIST_SURFACES follows the same bare-name pattern, but has no _OLD variants.
        /// </summary>
        internal const string LIST_SURFACES = nameof(LIST_SURFACES);
        internal const string LIST_SURFACES_DESCRIPTION = nameof(LIST_SURFACES_DESCRIPTION);
        internal const string LIST_SURFACES_NICKNAME = nameof(LIST_SURFACES_NICKNAME);
        /// <summary>
        /// LOADS_AREA_UNIFORM and LOAD_AREA_UNIFORM differ by one letter and hold different
        /// strings; so do LOADS_POINT and LOAD_POINT.
        /// </summary>
        internal const string LOADS_AREA_UNIFORM = nameof(LOADS_AREA_UNIFORM);
        internal const string LOADS_POINT = nameof(LOADS_POINT);
        internal const string LOAD_AREA_UNIFORM = nameof(LOAD_AREA_UNIFORM);
        internal const string LOAD_AREA_UNIFORM_DESCRIPTION = nameof(LOAD_AREA_UNIFORM_DESCRIPTION);
        internal const string LOAD_AREA_UNIFORM_NAME = nameof(LOAD_AREA_UNIFORM_NAME);
        internal const string LOAD_CASE_DESCRIPTION = nameof(LOAD_CASE_DESCRIPTION);
        internal const string LOAD_CASE_DESCRIPTION_OLD = nameof(LOAD_CASE_DESCRIPTION_OLD);
        internal const string LOAD_CASE_NAME = nameof(LOAD_CASE_NAME);
        internal const string LOAD_CASE_NAME_OLD = nameof(LOAD_CASE_NAME_OLD);
        internal const string LOAD_CASE_NICKNAME = nameof(LOAD_CASE_NICKNAME);
        internal const string LOAD_CASE_NICKNAME_OLD = nameof(LOAD_CASE_NICKNAME_OLD);
        internal const string LOAD_DESCRIPTION = nameof(LOAD_DESCRIPTION);
        internal const string LOAD_DESCRIPTION_OLD = nameof(LOAD_DESCRIPTION_OLD);
        internal const string LOAD_NAME = nameof(LOAD_NAME);
        internal const string LOAD_NAME_OLD = nameof(LOAD_NAME_OLD);
        internal const string LOAD_NICKNAME = nameof(LOAD_NICKNAME);
        internal const string LOAD_NICKNAME_OLD = nameof(LOAD_NICKNAME_OLD);
        /// <summary>
        /// The point load group has both LOAD_POINT_OLD and LOAD_POINT_OLD_NAME, which are two
        /// distinct values.
        /// </summary>
        internal const string LOAD_POINT = nameof(LOAD_POINT);
        internal const string LOAD_POINT_DESCRIPTION = nameof(LOAD_POINT_DESCRIPTION);
        internal const string LOAD_POINT_NAME = nameof(LOAD_POINT_NAME);
        internal const string LOAD_POINT_OLD = nameof(LOAD_POINT_OLD);
        internal const string LOAD_POINT_OLD_NAME = nameof(LOAD_POINT_OLD_NAME);
        internal const string MOMENT_DESCRIPTION = nameof(MOMENT_DESCRIPTION);
        internal const string MOMENT_DESCRIPTION_OLD = nameof(MOMENT_DESCRIPTION_OLD);
        internal const string MOMENT_NAME = nameof(MOMENT_NAME);
        internal const string MOMENT_NAME_OLD = nameof(MOMENT_NAME_OLD);
        internal const string MOMENT_NICKNAME = nameof(MOMENT_NICKNAME);
        internal const string MOMENT_NICKNAME_OLD = nameof(MOMENT_NICKNAME_OLD);
        /// <summary>
        /// NO_INPUT stands alone, with only an _OLD partner and no nickname or description.
        /// </summary>
        internal const string NO_INPUT = nameof(NO_INPUT);
        internal const string NO_INPUT_OLD = nameof(NO_INPUT_OLD);
        /// <summary>
        /// OPENING_ and PROJECTED_ each have a name, a nickname and a description, but no _OLD
        /// variants.
        /// </summary>
        internal const string OPENING_DESCRIPTION = nameof(OPENING_DESCRIPTION);
        internal const string OPENING_NAME = nameof(OPENING_NAME);
        internal const string OPENING_NICKNAME = nameof(OPENING_NICKNAME);
        internal const string PROJECTED_DESCRIPTION = nameof(PROJECTED_DESCRIPTION);
        internal const string PROJECTED_NAME = nameof(PROJECTED_NAME);
        internal const string PROJECTED_NICKNAME = nameof(PROJECTED_NICKNAME);
        /// <summary>
        /// UNITFORCE_ is a separate group from FORCE_UNIT_ above, and the two spellings give
        /// different strings.
        /// </summary>
        internal const string UNITFORCE_DESCRIPTION = nameof(UNITFORCE_DESCRIPTION);
        internal const string UNITFORCE_DESCRIPTION_OLD = nameof(UNITFORCE_DESCRIPTION_OLD);
        internal const string UNITFORCE_NAME = nameof(UNITFORCE_NAME);
        internal const string UNITFORCE_NAME_OLD = nameof(UNITFORCE_NAME_OLD);
        internal const string UNITFORCE_NICKNAME = nameof(UNITFORCE_NICKNAME);
        internal const string UNITFORCE_NICKNAME_OLD = nameof(UNITFORCE_NICKNAME_OLD);
    }
}
