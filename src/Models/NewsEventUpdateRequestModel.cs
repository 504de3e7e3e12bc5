/*
 * A category update request whose Type defaults to CategoryTypes.EventType, so a new instance is
 * marked as a news event unless reassigned.
 */
namespace GALREVAN.NewsMng.Business.Models;

using GALREVAN.NewsMng.Business.Constants;

public class NewsEventUpdateRequestModel : CategoryUpdateRequestModel
{
	public override string Type
	{
		get; set;
	} = CategoryTypes.EventType;
}
