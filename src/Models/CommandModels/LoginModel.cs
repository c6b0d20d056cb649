/*
 * Login command whose constructor presets the name, the MutliScreenApplication Kid and type "A",
 * so callers need set nothing before use.
 */
using ZaldeTix.GroupTeaching.Models.Constants;

namespace ZaldeTix.GroupTeaching.Models.CommandModels
{
    /// <summary>
    /// 登录命令
    /// </summary>
    public class LoginModel
    {
        public LoginModel()
        {
            this.Name = "多屏控制程序";
            this.Kid = MainKidConstants.MutliScreenApplication;
            this.Type = "A";
        }
        public string Name { get; set; }
        public string Kid { get; set; }
        public string Type { get; set; }
    }
}
