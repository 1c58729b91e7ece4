/*
 * Probe identifiers with fixed hex codes, shown through their Description text. The codes form
 * blocks with gaps between them: copper probes 0x01 to 0x24, coax and related probes 0x28 to 0x2D,
 * calibration probes 0x33 to 0x3F, fiber probes 0x46 to 0x4B, MPO 0x50 and 0x51, VNA 0x64 and
 * 0x65, and two final entries at 0xC8 and 0xC9. New members need an explicit code, because every
 * value here is given rather than implied by position.
 */
using Twilight.Infrastructure.Converters;
using System.ComponentModel;

namespace Twilight.Module.Core.Models
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<ProbeID>))]
    public enum ProbeID 
    {
        /// <summary>
        /// Code 0 is PROBE_NO_PROBE, so an unset ProbeID field reads as no probe.
        /// </summary>
        [Description("NO PROBE")]
        PROBE_NO_PROBE = 0x00,
        /// <summary>
        /// From 0x01 to 0x10, each connector comes as a pair of codes: the odd code is the channel
        /// probe and the next even code is the link probe. For example, TERA is 0x03 and 0x04.
        /// </summary>
        [Description("PROBE CAT 6A CHANNEL")]
        PROBE_CAT_6A_CHANNEL = 0x01,
        [Description("PROBE CAT 6A LINK")]
        PROBE_CAT6A_LINK = 0x02,
        [Description("PROBE TERA CHANNEL")]
        PROBE_TERA_CHANNEL = 0x03,
        [Description("PROBE TERA LINK")]
        PROBE_TERA_LINK = 0x04,
        [Description("PROBE GG45 CHANNEL")]
        PROBE_GG45_CHANNEL = 0x05,
        [Description("PROBE GG45 LINK")]
        PROBE_GG45_LINK = 0x06,
        [Description("PROBE EC7 CHANNEL")]
        PROBE_EC7_CHANNEL = 0x07,
        [Description("PROBE EC7 LINK")]
        PROBE_EC7_LINK = 0x08,
        [Description("PROBE CAT 8.1 CHANNEL")]
        PROBE_CAT8_1_CHANNEL = 0x09,
        [Description("PROBE CAT 8.1 LINK")]
        PROBE_CAT8_1_LINK = 0x0a,
        [Description("PROBE CAT 8.2 CHANNEL")]
        PROBE_CAT8_2_CHANNEL = 0x0b,
        [Description("PROBE CAT 8.2 LINK")]
        PROBE_CAT8_2_LINK = 0x0c,
        [Description("PROBE M12D CHANNEL")]
        PROBE_M12D_CHANNEL = 0x0d,
        [Description("PROBE M12D LINK")]
        PROBE_M12D_LINK = 0x0e,
        [Description("PROBE M12X CHANNEL")]
        PROBE_M12X_CHANNEL = 0x0f,
        [Description("PROBE M12X LINK")]
        PROBE_M12X_LINK = 0x10,
        [Description("PROBE SPE")]
        PROBE_SPE = 0x11,
        /// <summary>
        /// Shares its Description with PROBE_CAT6A_LINK at 0x02, so the displayed text alone cannot
        /// tell the two codes apart. PROBE_SPE and PROBE_SPE_SHORT, and both coax probes, also
        /// share their text.
        /// </summary>
        [Description("PROBE CAT 6A LINK")]
        PROBE_CAT6A_LINK_NEW = 0x12,
        [Description("PROBE SPE")]
        PROBE_SPE_SHORT = 0x13,
        /// <summary>
        /// Bare-wire probes take three consecutive codes, 0x14 to 0x16, for one, two and four
        /// pairs.
        /// </summary>
        [Description("PROBE BAREWIRE 1 PAIR")]
        PROBE_BAREWIRE_1_PAIR = 0x14,
        [Description("PROBE BAREWIRE 2 PAIR")]
        PROBE_BAREWIRE_2_PAIR = 0x15,
        [Description("PROBE BAREWIRE 4 PAIR")]
        PROBE_BAREWIRE_4_PAIR = 0x16,
        [Description("PROBE GIGABIX LINK")]
        PROBE_GIGABIX_LINK = 0x17,
        [Description("PROBE 110 BLOCK")]
        PROBE_110_BLOCK = 0x18,
        [Description("PROBE CONN HW")]
        PROBE_CONN_HW = 0x19,
        [Description("PROBE AUTOMOTIVE 1 PAIR")]
        PROBE_AUTOMOTIVE_1_PAIR = 0x1a,
        [Description("PROBE MVB DB9")]
        PROBE_MVB_DB9 = 0x1b,
        [Description("PROBE AUTOMOTIVE 2 PAIR")]
        PROBE_AUTOMOTIVE_2_PAIR = 0x1c,
        [Description("PROBE AUTOMOTIVE 4 PAIR")]
        PROBE_AUTOMOTIVE_4_PAIR = 0x1d,
        /// <summary>
        /// Patch cord probes run consecutively from 0x1e to 0x24, ending the copper block.
        /// </summary>
        [Description("PROBE CAT 5E PATCH CORD")]
        PROBE_CAT5E_PATCH_CORD = 0x1e,
        [Description("PROBE CAT 6 PATCH CORD")]
        PROBE_CAT6_PATCH_CORD = 0x1f,
        [Description("PROBE CAT 6A PATCH CORD")]
        PROBE_CAT6A_PATCH_CORD = 0x20,
        [Description("PROBE CAT 7A TERA PATCH CORD")]
        PROBE_CAT7A_TERA_PATCH_CORD = 0x21,
        [Description("PROBE CAT 7A GG45 PATCH CORD")]
        PROBE_CAT7A_GG45_PATCH_CORD = 0x22, 
        [Description("PROBE CAT 8.1 PATCH CORD")]
        PROBE_CAT8_1_PATCH_CORD = 0x23,
        [Description("PROBE CAT 8.2 PATCH CORD")]
        PROBE_CAT8_2_PATCH_CORD = 0x24,

        /// <summary>
        /// The coax block starts at 0x28, leaving 0x25 to 0x27 unnamed; both coax codes show PROBE
        /// COAX.
        /// </summary>
        [Description("PROBE COAX")]
        PROBE_COAX_75OHMS = 0x28,
        [Description("PROBE COAX")]
        PROBE_COAX_50OHMS = 0x29,
        [Description("PROBE TYPE N")]
        PROBE_Type_N = 0x2A,
        [Description("PROBE COAX AUTOMOTIVE")]
        PROBE_COAX_AUTOMOTIVE_50OHMS = 0x2B,
        [Description("PROBE SPECTRUM ANALYZER")]
        PROBE_SPECTRUM_ANALYZER = 0x2C,
        [Description("PROBE SPE GG45")]
        PROBE_SPE_GG45 = 0x2D,

        /// <summary>
        /// Calibration probes fill 0x33 to 0x3f with no gaps, ending with the factory reference
        /// code.
        /// </summary>
        [Description("PROBE CAL OPEN")]
        PROBE_CAL_OPEN = 0x33,
        [Description("PROBE CAL SHORT")]
        PROBE_CAL_SHORT = 0x34,
        [Description("PROBE CAL LOAD")]
        PROBE_CAL_LOAD = 0x35,
        [Description("PROBE CAL THRU AB-CD")]
        PROBE_CAL_THRU_AB_CD = 0x36,
        [Description("PROBE CAL THRU AD-BC")]
        PROBE_CAL_THRU_AD_BC = 0x37,
        [Description("PROBE CAL THRU AC-BD")]
        PROBE_CAL_THRU_AC_BD = 0x38,
        [Description("PROBE CAL THRU AE")]
        PROBE_CAL_THRU_AE = 0x39,
        [Description("PROBE CAL OPEN 2")]
        PROBE_CAL_OPEN2 = 0x3a,
        [Description("PROBE CAL SHORT 2")]
        PROBE_CAL_SHORT2 = 0x3b,
        [Description("PROBE CAL LOAD 2")]
        PROBE_CAL_LOAD2 = 0x3c,
        [Description("PROBE CAL DC 0")]
        PROBE_CAL_DC_0 = 0x3d,
        [Description("PROBE CAL DC 100")]
        PROBE_CAL_DC_100 = 0x3e,
        [Description("PROBE FACTORY SET REF")]
        PROBE_FACTORY_SET_REF = 0x3f,

        /// <summary>
        /// Fiber probes alternate multimode and singlemode, with MM on the even code: 0x46/0x47,
        /// 0x48/0x49 and 0x4A/0x4B.
        /// </summary>
        [Description("PROBE FIBER MM")]
        PROBE_FIBER_MM = 0x46,
        [Description("PROBE FIBER SM")]
        PROBE_FIBER_SM = 0x47,
        [Description("PROBE FIBER MM CCMB")]
        PROBE_FIBER_CCMB_MM = 0x48,
        [Description("PROBE FIBER SM CCMB")]
        PROBE_FIBER_CCMB_SM = 0x49,
        /// <summary>
        /// Shown as Hybrid even though the member names end in DC.
        /// </summary>
        [Description("PROBE FIBER Hybrid MM")]
        PROBE_FIBER_MM_DC = 0x4A,
        [Description("PROBE FIBER Hybrid SM")]
        PROBE_FIBER_SM_DC = 0x4B,

        /// <summary>
        /// In the MPO pair the order flips: singlemode takes 0x50 and multimode takes 0x51.
        /// </summary>
        [Description("PROBE MPO SM")]
        PROBE_MPO_SM = 0x50,
        [Description("PROBE MPO MM")]
        PROBE_MPO_MM = 0x51,

        [Description("PROBE VNA SMA")]
        PROBE_VNA_SMA = 0x64,
        [Description("PROBE VNA MMCX")]
        PROBE_VNA_MMCX = 0x65,

        /// <summary>
        /// These two codes show Descriptions without the PROBE prefix used elsewhere.
        /// </summary>
        [Description("Channel & Multi-Gig/POE")]
        PROBE_VALIDATOR_AQ_NBASE_T = 0xC8,
        [Description("AD-NSA")]
        PROBE_VERIFIER_AQ_NBASE_T = 0xC9
    
    }
}
