/*
 * UI enums; EVehicles uses explicit ids 11 and 12, not zero-based values.
 */
namespace UI
{
    public enum EGarageScreenState
    {
        eMAIN,
        eGARAGE,
        eARSENAL
    }

    public enum ESalePackType
    {
        eStarterPlusVehicle,
        eFreedom
    }

    public enum EVehicles
    {
        eSU_85 = 11,
        eST_I = 12
    }
}
