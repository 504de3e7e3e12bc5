/*
 * Shapes a per-type breakdown of counts by workflow state; each Type carries its own list of state
 * and count pairs.
 */
namespace GALREVAN.NewsMng.Business.Models.Article;

public class WorkflowStatesCounts
{
    public string WorkflowState { get; set; }

    public int Count { get; set; }
}

public class ArticleTypeCountWorkflowStates
{
    public string Type { get; set; }

    public List<WorkflowStatesCounts> WorkflowStatesCounts { get; set; }
}
