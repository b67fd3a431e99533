// Stands in for the analysis program's API enums for item addressing, units, materials and frame and link property types.
namespace CSiAPIv1
{
    public enum eItemType { Objects, Group, SelectedObjects }

    public enum eUnits
    {
        lb_in_F = 1, lb_ft_F, kip_in_F, kip_ft_F, kN_mm_C, kN_m_C, kgf_mm_C, kgf_m_C, N_mm_C, N_m_C, Ton_mm_C, Ton_m_C, kN_cm_C, kgf_cm_C, N_cm_C, Ton_cm_C
    }

    public enum eMatType { Steel = 1, Concrete, NoDesign, Aluminum, ColdFormed, Rebar, Tendon }

    public enum eFramePropType
    {
        I = 1, Channel, T, Angle, DblAngle, Box, Pipe, Rectangular, Circle, General, DbChannel, Auto, SD, Variable, Joist,
        Cold_C, Cold_Z, Cold_L
    }

    public enum eLinkPropType { Linear = 1, Gap, Hook, MultiLinearElastic, MultiLinearPlastic }
}
