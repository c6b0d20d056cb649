/*
 * Selection event for the session list, built in one of two forms. The one-argument constructor
 * builds the fixed subject entry, with Kid "Subject" and Type 0. The three-argument constructor
 * describes a named session with Type 1. IsSelected comes from the caller in both cases.
 */
using System;

namespace ZaldeTix.GroupTeaching.Models.EventModels
{
    public class ListBoxSessionSelectedEventModel
    {
        public ListBoxSessionSelectedEventModel(bool isSelected)
        {
            this.Kid = "Subject";
            this.Type = 0;
            this.Name = "主题";
            this.IsSelected = isSelected;
        }
        public ListBoxSessionSelectedEventModel(string kid,string name,bool isSelected)
        {
            this.Kid = kid;
            this.Name = name;
            this.Type = 1;
            this.IsSelected = isSelected;
        }
        public int Type { get; set; }
        public string Kid { get; set; }
        public string Name { get; set; }
        public bool IsSelected { get; set; }
    }
}
