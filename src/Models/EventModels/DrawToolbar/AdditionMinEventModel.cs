/*
 * Empty marker payload that carries no data, only its type.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class AdditionMinEventModel
    {
    }
}
