/*
 * Gives slug-style codes for royalty kinds, so callers refer to a field name while the stored
 * value stays a lower-case hyphenated string.
 */
namespace GALREVAN.NewsMng.Business.Constants;


public class RoyaltyTypeNameContanst
{
	public const string TypeVideo = "video";
	public const string TypePost = "bai";
	public const string TypeDesigner = "nguoi-thiet-ke";
	public const string TypeSupport = "ho-tro-tac-pham";
	public const string TypeArticlePhoto = "anh-bai-viet";
	public const string TypeArtwork = "anh-minh-hoa";
	public const string TypeNews = "tin";
	public const string TypeBase = "type-scoring";
}
