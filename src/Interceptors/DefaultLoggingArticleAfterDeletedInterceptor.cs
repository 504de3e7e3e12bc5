/*
 * Records an audit event when an article is deleted. Intercept passes straight to Interceptor,
 * which looks up a label for the article's type, builds a message around the stripped title and
 * sends a DELETE event for the node id to the logging service.
 */
namespace GALREVAN.NewsMng.Business.Interceptors;

using System;
using System.Threading.Tasks;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.NewsMng.Business.Helpers;
using GALREVAN.NewsMng.Business.Models;

public class DefaultLoggingArticleAfterDeletedInterceptor : IArticleAfterDeletedInterceptor{
	private readonly ILoggingService _loggingService;

	/// <summary>
	/// Order defaults to 10 and is settable.
	/// </summary>
	public int Order { get; set; } = 10;

	public DefaultLoggingArticleAfterDeletedInterceptor(ILoggingService loggingService)
	{
		_loggingService = loggingService;
	}

	public async Task Intercept(Guid applicationId, ArticleBaseModel deletedArticle, RequestUser actor)
	{
		await Interceptor(applicationId, deletedArticle, actor);
	}

	public async Task Interceptor(Guid applicationId, ArticleBaseModel deletedArticle, RequestUser actor)
	{
		// CheckNodeTypeLogging returns null for any type other than news-article and
		// newspaper-article. String interpolation turns that null into an empty string, so the log
		// type and the message still build, just without a label.
		string bodyMessage = NewsHelper.CheckNodeTypeLogging(deletedArticle.Type);
		var content = BuildLoggingMsg(deletedArticle, bodyMessage);
		string logType = $"Quản trị {bodyMessage}";
		// The entity name is given as nameof(NodeEntity), and the article Id serves as the key;
		// content is already a string, so ToString returns it as is.
		await _loggingService.TrackEventAsync(applicationId, actor, logType, ActionEvent.DELETE, nameof(NodeEntity), deletedArticle.Id.ToString(), content.ToString());
	}

	/// <summary>
	/// Declared virtual so that a subclass can change the message text while keeping the event call
	/// above.
	/// </summary>
	protected virtual string BuildLoggingMsg(ArticleBaseModel deletedArticle, string bodyMessage)
	{
		var msg = new System.Text.StringBuilder();
		// StripHtml applies the tag-removal call, trims the result and then HTML-decodes it, so an
		// entity such as &amp; shows as & inside the brackets.
		var nodeTitle = NewsHelper.StripHtml(deletedArticle.Title);
		msg.Append($"Xóa {bodyMessage} ["+ nodeTitle + "]");

		return msg.ToString();
	}
}
