namespace GALREVAN.NewsMng.Business.Helpers;

using System;
using System.Net;
using GALREVAN.Framework.Common;

/// <summary>
/// Shared helpers for article text and audit logging.
/// </summary>
public static class NewsHelper
{
    /// <summary>
    /// Removes tags and trims first, then decodes entities, so for example "&lt;b&gt;A &amp;amp;
    /// B&lt;/b&gt;" becomes "A &amp; B".
    /// </summary>
    public static string StripHtml(string html)
    {
        return WebUtility.HtmlDecode(StringUtils.RemoveHtmlTags(html).Trim());
    }
	/// <summary>
	/// Returns a six-digit string from 000001 to 999999; it is not unique across calls.
	/// </summary>
	public static string GenerateRandomNumber()
	{
		// Tạo số ngẫu nhiên từ 1 đến 999999
		Random random = new Random();
		// The upper bound is exclusive, so the value is never 0 and never above 999999.
		int randomNumber = random.Next(1, 1000000);

		// Chuyển số thành chuỗi và đảm bảo có đủ 6 ký tự
		return randomNumber.ToString("D6");
	}
	/// <summary>
	/// Maps an article type to its log label; any other type, including null, yields null.
	/// </summary>
	public static string CheckNodeTypeLogging(string type)
	{
		return type switch
		{
			"news-article" => "tin bài báo điện tử",
			"newspaper-article" => "tin bài báo in",
			_ => null
		};
	}
}
