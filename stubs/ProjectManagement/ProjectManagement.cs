// Stand-in for the project-management module (GALREVAN.ProjectManagement.Entities.Enums): the
// priority enum, of which the news module names no value.
namespace GALREVAN.ProjectManagement.Entities.Enums
{
    public enum PriorityEnums
    {
    }
}
