/*
 * Holds the string codes for the roles that take part in article handling, as constants, so that
 * every caller compares against one shared spelling rather than its own literal.
 */
namespace GALREVAN.NewsMng.Business.Constants;

/// <summary>
/// All members are const, so their values are compiled into the calling assemblies; changing one
/// means rebuilding those callers.
/// </summary>
public class ArticleRoleConstants{
	public const string PV = "PHONG_VIEN";
	public const string TPPV = "TP_PHONG_VIEN";
	public const string PVPKT = "PV_PHONG_KINHTE";
	public const string PTPPV = "PTP_PHONG_VIEN";
	public const string PTPTKTSBDT = "PTP_TKTS_BDT";
	public const string TPTkTSBDT = "TP_TKTS_BDT";
	public const string BTV = "BIEN_TAP_VIEN";
	public const string TPTKTSBI = "TP_TKTS_BI";
	public const string TPPVPCTBD = "TPPV_PHONG_CHINHTRI_BANDOC";
	public const string TPPVPHONGKT = "TPPV_PHONG_KINHTE";
	public const string PTBT = "PHO_TONG_BIEN_TAP";
	public const string TBT = "TONG_BIEN_TAP";
	public const string PVPCTBD = "PV_PHONG_CHINHTRI_BANDOC";
	public const string PVVX = "PV_PHONG_VANXA";
	public const string CTV = "CONG_TAC_VIEN";
	public const string PTP_TKTS_BI = "PTP_TKTS_BI";
	public const string TPPVPVX = "TPPV_PHONG_VANXA";
}
