/*
 * An event SEO request with no members of its own; it takes every field from
 * CategorySeoRequestModel.
 */
namespace GALREVAN.NewsMng.Business.Models;

using GALREVAN.WidgetMng.Entities;

public class NewsEventSeoRequestModel : CategorySeoRequestModel
{
}
