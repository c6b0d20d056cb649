/*
 * Holds the two UDP exhibition ports, read from appSettings when the class is first used and
 * defaulting to 8091 and 8092. A configured non-numeric value makes int.Parse throw, so the type
 * fails to initialize.
 */
using System.Configuration;

namespace ZaldeTix.GroupTeaching.Models.Constants
{
    public class GlobalConfigConstant
    {
        public GlobalConfigConstant() { }
        /// <summary>
        /// 默认UDP综合展示端口
        /// </summary>
        public static int DefaultUdpExhibitionPort { get; set; } = int.Parse(ConfigurationManager.AppSettings["DefaultUDPExhibitionPort"]??"8091");
        /// <summary>
        ///附加端口
        /// </summary>
        public static int AdditionUDPExhibitionPort { get; set; } = int.Parse(ConfigurationManager.AppSettings["AdditionUDPExhibitionPort"]??"8092");
    }
}
