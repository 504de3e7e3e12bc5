/*
 * Defines the display text for each article workflow state as constants; the values carry
 * diacritics and punctuation, so any code matching a stored state must use exactly this spelling.
 */
namespace GALREVAN.NewsMng.Business.Constants;

public class ArticleStateConstants
{
	public const string DaxuatBan = "Đã xuất bản";
	public const string BiTPPTKTStraLaiChoPVCTV = "Bị TPP TKTS trả lại cho PV,CTV";
	public const string BiTPPTKTStraLaiChoTPPV = "Bị TPP TKTS trả lại cho TPPV";
	public const string BiPTBTTBTtraLai = "Bị PTBT,TBT trả lại";
	public const string BiTPPPVTraLaiChoPVCTV = "Bị TPP PV trả lại cho PV,CTV";
	public const string DangSoanThao = "Đang soạn thảo";
	public const string ChoTPPPVduyet = "Chờ TPP PV duyệt";
	public const string ChoTPPTKTSphanCongBienTap = "Chờ TPP TKTS phân công biên tập";
	public const string ChoBTVbienTap = "Chờ BTV biên tập";
	public const string ChoTPPTKTSduyet = "Chờ TPP TKTS duyệt";
	public const string ChoTBTduyet = "Chờ TBT duyệt";
	public const string ChoPTBTduyet = "Chờ PTBT duyệt";
	public const string BiGoXuatBan = "Bị gỡ xuất bản";

	/// <summary>
	/// The Group_ constants are separate from the single states above: each names a group label,
	/// and nothing here links a group to the states it covers.
	/// </summary>
	public const string Group_BiTraLai = "Bị Trả lại";
	public const string Group_ChoPTBT_TBTduyet = "Chờ PTBT, TBT duyệt";
	public const string Group_Chophancongbientap = "Chờ phân công biên tập";
}
