/*
 * Payload reporting a screen's Id, its Name and its login state.
 */
namespace ZaldeTix.GroupTeaching.Models.CommandModels
{
    public class ScreenLoginModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool IsLogin { get; set; }
    }
}
