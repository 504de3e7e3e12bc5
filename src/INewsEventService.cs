/*
 * News events reuse the whole category service contract and add a not-found message key.
 */
using GALREVAN.NewsMng.Business.Constants;
using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

public interface INewsEventService: ICategoryService
{
    public const string Message_NewsEventNotFound = "NewsEventNotFound";
}
