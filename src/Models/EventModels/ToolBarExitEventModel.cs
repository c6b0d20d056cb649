/*
 * Empty marker event that carries no data, only its type.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels
{
    public class ToolBarExitEventModel {
    }
}
