/*
 * Maps each adapter identifier to a fixed integer code. The codes sit in numbered groups with gaps
 * between them. Because every value is explicit, a stored number always maps to the same member
 * whatever the declaration order. The numbers must therefore stay as they are, and
 * IAdapterInformation.AdapterID holds one of them.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum AdapterID
    {
        /// <summary>
        /// Zero is the default of an unset AdapterID field, so such a field reads as
        /// PROBE_NO_PROBE.
        /// </summary>
        PROBE_NO_PROBE = 0,
        PROBE_CAT_6A_CHANNEL = 1,
        PROBE_CAT6A_LINK = 2,
        PROBE_TERA_CHANNEL = 3,
        PROBE_TERA_LINK = 4,
        PROBE_GG45_CHANNEL = 5,
        PROBE_GG45_LINK = 6,
        PROBE_EC7_CHANNEL = 7,
        PROBE_EC7_LINK = 8,
        PROBE_CAT8_1_CHANNEL = 9,
        PROBE_CAT8_1_LINK = 10,
        PROBE_CAT8_2_CHANNEL = 11,
        PROBE_CAT8_2_LINK = 12,
        PROBE_M12D_CHANNEL = 13,
        PROBE_M12D_LINK = 14,
        PROBE_M12X_CHANNEL = 15,
        PROBE_M12X_LINK = 16,
        PROBE_SPE = 17,
        PROBE_CAT6A_LINK_NEW = 18,
        PROBE_SPE_SHORT = 19,
        PROBE_BAREWIRE_1_PAIR = 20,
        PROBE_BAREWIRE_2_PAIR = 21,
        PROBE_BAREWIRE_4_PAIR = 22,
        PROBE_GIGABIX_LINK = 23,
        PROBE_110_BLOCK = 24,
        PROBE_CONN_HW = 25,
        PROBE_AUTOMOTIVE_1_PAIR = 26,
        PROBE_MVB_DB9 = 27,
        PROBE_AUTOMOTIVE_2_PAIR = 28,
        PROBE_AUTOMOTIVE_4_PAIR = 29,

        PROBE_CAT5E_PATCH_CORD = 30,
        PROBE_CAT6_PATCH_CORD = 31,
        PROBE_CAT6A_PATCH_CORD = 32,
        PROBE_CAT7A_TERA_PATCH_CORD = 33,

        PROBE_CAT7A_GG45_PATCH_CORD = 34,

        PROBE_CAT8_1_PATCH_CORD = 35,
        PROBE_CAT8_2_PATCH_CORD = 36,

        /// <summary>
        /// Values 37 to 39 are unassigned between the patch cord group ending at 36 and this group.
        /// </summary>
        PROBE_COAX_75OHMS = 40,
        PROBE_COAX_50OHMS = 41,
        PROBE_Type_N = 42,
        PROBE_COAX_AUTOMOTIVE_50OHMS = 43,
        PROBE_SPECTRUM_ANALYZER = 44,

        PROBE_SPE_GG45 = 45,

        /// <summary>
        /// Values 46 to 50 are unassigned, and Enum.IsDefined returns false for any such cast
        /// number.
        /// </summary>
        PROBE_CAL_OPEN = 51,
        PROBE_CAL_SHORT = 52,
        PROBE_CAL_LOAD = 53,
        PROBE_CAL_THRU_AB_CD = 54,
        PROBE_CAL_THRU_AD_BC = 55,
        PROBE_CAL_THRU_AC_BD = 56,
        PROBE_CAL_THRU_AE = 57,

        PROBE_CAL_OPEN2 = 58,
        PROBE_CAL_SHORT2 = 59,
        PROBE_CAL_LOAD2 = 60,

        PROBE_CAL_DC_0 = 61,
        PROBE_CAL_DC_100 = 62,

        PROBE_FACTORY_SET_REF = 63,

        /// <summary>
        /// Values 64 to 69 are unassigned. In this group 76 is also skipped, between the DC members
        /// and the OTDR members.
        /// </summary>
        PROBE_FIBER_MM = 70,
        PROBE_FIBER_SM = 71,
        PROBE_FIBER_CCMB_MM = 72,
        PROBE_FIBER_CCMB_SM = 73,
        PROBE_FIBER_MM_DC = 74,
        PROBE_FIBER_SM_DC = 75,
        PROBE_OTDR_MM = 77,
        PROBE_OTDR_SM = 78,

        PROBE_MPO_SM = 80,
        PROBE_MPO_MM = 81,

        PROBE_VNA_SMA = 100,
        PROBE_VNA_MMCX = 101,

        /// <summary>
        /// This group starts at 200, so the highest value is 201 and the codes are not one
        /// contiguous range.
        /// </summary>
        PROBE_VALIDATOR_AQ_NBASE_T = 200,
        PROBE_VERIFIER_AQ_NBASE_T = 201
    };
}
