/*
 * Records an audit event after an article is saved. Intercept passes to Interceptor, which picks
 * the label from the saved article's type, builds a message and calls the logging service. The
 * message opens with one of two verbs, chosen by whether an earlier version of the article was
 * passed in.
 */
namespace GALREVAN.NewsMng.Business.Interceptors;

using System;
using System.Text;
using System.Threading.Tasks;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.NewsMng.Business.Helpers;
using GALREVAN.NewsMng.Business.Models;

public class DefaultLoggingArticleAfterSavedInterceptor : IArticleAfterSavedInterceptor{
	private readonly ILoggingService _loggingService;

	public int Order { get; set; } = 5;

	public DefaultLoggingArticleAfterSavedInterceptor(ILoggingService loggingService)
	{
		_loggingService = loggingService;
	}

	public async Task Intercept(Guid applicationId, ArticleBaseModel oldArticle, ArticleBaseModel savedArticle, RequestUser actor)
	{
		await Interceptor(applicationId, oldArticle, savedArticle, actor);
	}

	public async Task Interceptor(Guid applicationId, ArticleBaseModel oldArticle, ArticleBaseModel savedArticle, RequestUser actor)
	{
		// The label comes from savedArticle, so the old article's Type plays no part.
		string bodyMessage = NewsHelper.CheckNodeTypeLogging(savedArticle.Type);
		var content = BuildLoggingMsg(oldArticle, savedArticle, bodyMessage);
		string logType = $"Quản trị {bodyMessage}";
		// The event is always logged as UPDATE, even for a first save; only the message text tells
		// a creation from an update.
		await _loggingService.TrackEventAsync(applicationId, actor, logType, ActionEvent.UPDATE, nameof(NodeEntity), savedArticle.Id.ToString(), content.ToString());
	}

	protected virtual string BuildLoggingMsg(ArticleBaseModel oldEntity, ArticleBaseModel newEntity, string bodyMessage)
	{
		var msg = new System.Text.StringBuilder();
		// The title is taken from the saved article, so the log shows its name after the save.
		var nodeTitle = NewsHelper.StripHtml(newEntity.Title);
		// A null oldEntity means there is no earlier version: a first save logs "Thêm mới", and
		// any later save logs "Cập nhật".
		if (oldEntity == null)
		{
			msg.Append($"Thêm mới {bodyMessage} [" + nodeTitle + "]");
		}
		else
		{
			msg.Append($"Cập nhật {bodyMessage} [" + nodeTitle + "]");
		}

		return msg.ToString();
	}
}
