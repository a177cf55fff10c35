/*
 * Holds the crest bitmaps of all clubs in a dictionary keyed by club ID, which SpielViewItem
 * indexes with the home and guest IDs of a match. Each entry pairs a small and a big bitmap from
 * the assembly resources with the resource name of the small one. The table is built on the first
 * read of Logos and then reused, so the bitmaps are loaded only once.
 */
using System.Collections.Generic;

using Bundesliga.Wpf.Infrastructure.Properties;

using static Bundesliga.Wpf.Infrastructure.Constants;

namespace Bundesliga.Wpf.Infrastructure
{
    /// <summary>
    /// Wappen aller Vereine, nach Vereins-ID.
    /// </summary>
    public static class VereinsWappen
    {
        /// <summary>
        /// <see cref="Bundesliga.Wpf.Infrastructure.Logo"/> je Vereins-ID.
        /// </summary>
        private static Dictionary<int, Logo>? _vereinsWappen;

        /// <summary>
        /// Logos je Vereins-ID, beim ersten Zugriff initialisiert.
        /// </summary>
        public static Dictionary<int, Logo> Logos
        {
            // Callers read only this property and never the field, so every path goes through the
            // null check below.
            get
            {
                // The field is null only before the first read; after Init it stays filled for the
                // lifetime of the process.
                if (_vereinsWappen == null)
                {
                    Init();
                }
                // Init always assigns a non-null dictionary, so the null-forgiving operator only
                // quiets the nullable warning here.
                return _vereinsWappen!;
            }
        }

        /// <summary>
        /// Initializes all club images from the resources.
        /// </summary>
        static void Init()
        {
            // A fresh dictionary is created, and the entries below are added one by one with Add,
            // which throws ArgumentException on a repeated key, so every ID may appear only once.
            _vereinsWappen = [];

            // Key 0 is Constants.ID_ALLE_VEREINE and uses the same resource image for both the
            // small and the big logo.
            _vereinsWappen.Add(ID_ALLE_VEREINE, new(Resources.Bundesliga, Resources.Bundesliga, "AlleVereine"));

            // From here on each club ID gets its numbered small resource, a second resource used
            // as the big logo, and a name string that mostly matches the small resource name
            // without its leading underscore.
            _vereinsWappen.Add(1, new(Resources._01_Werder, Resources.bremen_werder, "01_Werder"));
            _vereinsWappen.Add(2, new(Resources._02_FortunaDuesseldorf, Resources.duesseldorf_fortuna, "02_FortunaDuesseldorf"));
            _vereinsWappen.Add(3, new(Resources._03_BVB, Resources.dortmund_borussia, "03_BVB"));
            _vereinsWappen.Add(4, new(Resources._04_1FCK, Resources.kaiserslautern_1_fc, "04_1FCK"));
            _vereinsWappen.Add(5, new(Resources._05_VfB, Resources.stuttgart_vfb, "05_VfB"));
            _vereinsWappen.Add(6, new(Resources._06_Bayer05, Resources.uerdingen_kfc_05, "06_Bayer05"));
            _vereinsWappen.Add(7, new(Resources._07_SGEintracht, Resources.frankfurt_eintracht, "07_SGEintracht"));
            _vereinsWappen.Add(8, new(Resources._08_KSC, Resources.karlsruhe_sc, "08_KSC"));
            _vereinsWappen.Add(9, new(Resources._09_FCB, Resources.muenchen_bayern, "09_FCB"));
            _vereinsWappen.Add(10, new(Resources._10_HSV, Resources.hamburg_hsv, "10_HSV"));
            _vereinsWappen.Add(11, new(Resources._11_Koeln, Resources.koeln_1_fc, "11_Koeln"));
            _vereinsWappen.Add(12, new(Resources._12_S04, Resources.schalke_04, "12_S04"));
            _vereinsWappen.Add(13, new(Resources._13_Hansa, Resources.rostock_hansa_fc, "13_Hansa"));
            _vereinsWappen.Add(14, new(Resources._14_Bayer04, Resources.leverkusen_bayer, "14_Bayer04"));
            _vereinsWappen.Add(15, new(Resources._15_StPauli, Resources.sankt_pauli_fc, "15_StPauli"));
            _vereinsWappen.Add(16, new(Resources._16_1860, Resources.muenchen_tsv_1860, "16_1860"));
            _vereinsWappen.Add(17, new(Resources._17_Gladbach, Resources.moenchengladbach_borussia, "17_Gladbach"));
            _vereinsWappen.Add(18, new(Resources._18_SCF, Resources.freiburg_sc, "18_SCF"));
            _vereinsWappen.Add(19, new(Resources._19_Bielefeld, Resources.bielefeld_arminia, "19_Bielefeld"));
            _vereinsWappen.Add(20, new(Resources._20_Bochum, Resources.bochum_vfl, "20_Bochum"));
            _vereinsWappen.Add(21, new(Resources._21_MSV, Resources.duisburg_msv, "21_MSV"));
            _vereinsWappen.Add(22, new(Resources._22_Wolfsburg, Resources.wolfsburg_vfl, "22_Wolfsburg"));
            _vereinsWappen.Add(23, new(Resources._23_HerthaBSC, Resources.berlin_hertha, "23_HerthaBSC"));
            _vereinsWappen.Add(24, new(Resources._24_FCN, Resources.nuernberg_1_fc, "24_FCN"));
            // The IDs run without gaps, so any ID from 0 to 58 finds an entry, and any other ID
            // makes the Logos indexer throw KeyNotFoundException.
            _vereinsWappen.Add(25, new(Resources._25_Unterhaching, Resources.unterhaching_spvgg, "25_Unterhaching"));
            _vereinsWappen.Add(26, new(Resources._26_SSVUlm, Resources.ulm_ssv_1846, "26_SSVUlm"));
            _vereinsWappen.Add(27, new(Resources._27_Cottbus, Resources.cottbus_energie, "27_Cottbus"));
            _vereinsWappen.Add(28, new(Resources._28_H96, Resources.hannover_96, "28_H96"));
            _vereinsWappen.Add(29, new(Resources._29_Mainz05, Resources.mainz_fsv_05, "29_Mainz05"));
            _vereinsWappen.Add(30, new(Resources._30_Aachen, Resources.aachen_alemannia, "30_Aachen"));
            _vereinsWappen.Add(31, new(Resources._31_TasmaniaBerlin, Resources.berlin_tasmania_1900, "31_TasmaniaBerlin"));
            _vereinsWappen.Add(32, new(Resources._32_VfBLeibzig, Resources.leipzig_vfb, "32_VfBLeibzig"));
            _vereinsWappen.Add(33, new(Resources._33_BlauWeissBerlin, Resources.berlin_blau_weiss_90, "33_BlauWeissBerlin"));
            _vereinsWappen.Add(34, new(Resources._34_Preussen, Resources.muenster_preussen, "34_Preussen"));
            _vereinsWappen.Add(35, new(Resources._35_FortunaKoeln, Resources.koeln_fortuna, "35_FortunaKoeln"));
            _vereinsWappen.Add(36, new(Resources._36_TeBe, Resources.berlin_tennis_borussia, "36_TeBe"));
            _vereinsWappen.Add(37, new(Resources._37_Darmstadt98, Resources.darmstadt_98, "37_Darmstadt98"));
            _vereinsWappen.Add(38, new(Resources._38_SuttgarterKickers, Resources.stuttgart_kickers, "38_SuttgarterKickers"));
            _vereinsWappen.Add(39, new(Resources._39_Homburg, Resources.homburg_fc, "39_Homburg"));
            _vereinsWappen.Add(40, new(Resources._40_BorussiaNeunkirchen, Resources.neunkirchen_borussia, "40_BorussiaNeunkirchen"));
            _vereinsWappen.Add(41, new(Resources._41_WSV, Resources.wuppertal_sv, "41_WSV"));
            _vereinsWappen.Add(42, new(Resources._42_RWOberhausen, Resources.oberhausen_rot_weiss, "42_RWOberhausen"));
            _vereinsWappen.Add(43, new(Resources._43_1FCS, Resources.saarbruecken_1_fc, "43_1FCS"));
            _vereinsWappen.Add(44, new(Resources._44_Dresden, Resources.dresden_dynamo, "44_Dresden"));
            _vereinsWappen.Add(45, new(Resources._45_Wattenscheid, Resources.wattenscheid_sg_09, "45_Wattenscheid"));
            _vereinsWappen.Add(46, new(Resources._46_RWE, Resources.essen_rot_weiss, "46_RWE"));
            _vereinsWappen.Add(47, new(Resources._47_Offenbach, Resources.offenbach_kickers, "47_Offenbach"));
            _vereinsWappen.Add(48, new(Resources._48_Waldhof, Resources.mannheim_waldhof, "48_Waldhof"));
            _vereinsWappen.Add(49, new(Resources._49_Braunschweig, Resources.braunschweig_eintracht, "49_Braunschweig"));
            _vereinsWappen.Add(50, new(Resources._50_1899, Resources.hoffenheim_tsg, "50_1899"));
            _vereinsWappen.Add(51, new(Resources._51_FCA, Resources.augsburg_fc, "51_FCA"));
            _vereinsWappen.Add(52, new(Resources._52_GreutherFuerth, Resources.fuerth_greuther_spvgg, "52_GreutherFuerth"));
            _vereinsWappen.Add(53, new(Resources._53_Paderborn, Resources.paderborn_sc_07, "53_Paderborn"));
            _vereinsWappen.Add(54, new(Resources._54_Ingolstadt, Resources.ingolstadt_04_fc, "54_Ingolstadt"));
            _vereinsWappen.Add(55, new(Resources._55_RB_Leibzig, Resources.RB_Leipzig, "55_RB_Leibzig"));
            _vereinsWappen.Add(56, new(Resources._56_Union_Berlin, Resources.union_berlin, "56_Union_Berlin"));
            _vereinsWappen.Add(57, new(Resources._57_heidenheim, Resources.heidenheim, "57_Heidenheim"));
            // A new club needs a line here with the next free ID, plus its two bitmaps added to
            // the project resources, or lookups of that ID throw.
            _vereinsWappen.Add(58, new(Resources._58_Holstein_Kiel, Resources.holstein_kiel, "58_Holstein_Kiel"));
        }
    }
}
