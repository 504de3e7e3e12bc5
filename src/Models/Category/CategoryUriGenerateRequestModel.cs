/*
 * A request whose single Code property satisfies ICodeEntity, given as input for a category URI.
 */
using GALREVAN.Framework.Entities.Interfaces;

namespace GALREVAN.NewsMng.Business.Models.Category
{
    public class CategoryUriGenerateRequestModel : ICodeEntity
    {
        public string Code { get; set; }
    }
}
