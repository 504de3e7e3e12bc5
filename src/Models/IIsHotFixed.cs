/*
 * Marks a model that carries a nullable IsHotFixed flag, so a null value stays distinct from
 * false.
 */
namespace GALREVAN.NewsMng.Business.Models;

public interface IIsHotFixed
{
    bool? IsHotFixed { get; set; }
}
