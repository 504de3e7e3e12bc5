/*
 * An event SEO response with no members of its own; it takes every field from
 * CategorySeoResponseModel.
 */
namespace GALREVAN.NewsMng.Business.Models;


public  class NewsEventSeoResponseModel : CategorySeoResponseModel
{
}
