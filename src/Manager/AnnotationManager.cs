using ZaldeTix.GroupTeaching.Models;
using System.Collections.Generic;

namespace ZaldeTix.GroupTeaching.Manager
{
    public class AnnotationManager
    {
        public const string SubjectKid = "Subject";
        private static AnnotationManager _instance;

        private AnnotationManager()
        {
        }
        public static AnnotationManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new AnnotationManager();
                return _instance;
            }
        }

        private static Dictionary<string, SessionCanvasRecord> _records = new Dictionary<string, SessionCanvasRecord>();

        public void AddOrUpdate(string kid, SessionCanvasRecord record)
        {
            var temp = new SessionCanvasRecord(kid, 0);
            foreach (var item in record.Records)
            {
                temp.Records.Add(item.Key, item.Value);
            }
            foreach (var item in record.RevokeStack)
            {
                temp.RevokeStack.Push(item);
            }
            if (!_records.ContainsKey(kid))
            {
                _records.Add(kid, temp);
                return;
            }
            _records[kid] = temp;
        }

        public SessionCanvasRecord GetRecord(string kid)
        {
            if (_records.ContainsKey(kid))
                return _records[kid];
            return null;
        }

        public void Clear(string kid)
        {
            if (_records.ContainsKey(kid))
                _records.Remove(kid);
        }
    }
}
