/*
 * Event reporting a student's login state, with IsLogin true for logged in, together with that
 * student's Kid and Name.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels
{
    public class StudentLoginStatusEventModel
    {
        public StudentLoginStatusEventModel(bool isLogin,string kid,string name)
        {
            this.IsLogin = isLogin;
            this.Kid = kid;
            this.Name = name;
        }
        public bool IsLogin { get; set; }
        public string Kid { get; set; }
        public string Name { get; set; }
    }
}
