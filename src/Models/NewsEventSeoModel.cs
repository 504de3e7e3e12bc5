/*
 * Declares a news-event SEO type that inherits CategorySeoModel and adds no members.
 */
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;
using GALREVAN.WidgetMng.Entities;

namespace GALREVAN.NewsMng.Business.Models
{
    public class NewsEventSeoModel : CategorySeoModel, IIdEntity, ISeoEntity
    {
    }
}
