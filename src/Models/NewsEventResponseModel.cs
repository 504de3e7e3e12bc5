/*
 * A category response whose Type starts as CategoryTypes.EventType; callers may still assign
 * another value.
 */
namespace GALREVAN.NewsMng.Business.Models;

using GALREVAN.NewsMng.Business.Constants;

public class NewsEventResponseModel : CategoryResponseModel
{
	public override string Type
	{
		get; set;
	} = CategoryTypes.EventType;
}
