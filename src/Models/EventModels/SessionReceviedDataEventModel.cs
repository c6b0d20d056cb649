/*
 * Event carrying one received command code in Cmd and its JSON body, still as a string, in Json.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels
{
    public class SessionReceviedDataEventModel
    {
        public SessionReceviedDataEventModel(string cmd,string json)
        {
            this.Cmd = cmd;
            this.Json = json;
        }
        public string Cmd { get; set; }
        public string Json { get; set; }
    }
}
