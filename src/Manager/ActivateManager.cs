using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Utilities;
using ZaldeTix.Utility;
using ZaldeTix.Utility.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZaldeTix.GroupTeaching.Manager
{
    public class ActivateManager
    {
        private static ActivateManager _instance;

        private const string rootFolder = ".SmartLessonConfig";

        //授权数据文件
        private const string dataFileName = "GroupTeaching.Data.record";

        //服务器验证过
        private const string serverVaildFileName = "GroupTeaching.Server.record";

        private ActivateManager()
        {
        }

        public static ActivateManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ActivateManager();
                return _instance;
            }
        }

        private string DataFullFilePath
        {
            get
            {
                return Path.Combine(Path.GetPathRoot(Environment.CurrentDirectory), rootFolder, dataFileName);
            }
        }

        private string ServerVaildFullFilePath
        {
            get
            {
                return Path.Combine(Path.GetPathRoot(Environment.CurrentDirectory), rootFolder, serverVaildFileName);
            }
        }

        #region 授权数据

        /// <summary>
        /// 获取授权信息
        /// </summary>
        public ActivateModel GetActivateInfo()
        {
            try
            {
                if (!File.Exists(DataFullFilePath)) return null;
                var jsonStr = AESHelper.DecryptAes(File.ReadAllText(DataFullFilePath));
                var model = JsonConvert.DeserializeObject<ActivateModel>(jsonStr);
                return model;
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error("ActivateManager:GetActivateInfo", ex);
                return null;
            }
        }

        /// <summary>
        /// 写入授权数据
        /// </summary>
        private void WriteActivateInfo(ActivateModel model)
        {
            CheckConfigFloder();
            var data = JsonConvert.SerializeObject(model);
            var encryData = AESHelper.EncryptAes(data);
            File.WriteAllText(DataFullFilePath, encryData);
        }

        #endregion 授权数据

        #region 激活记录

        /// <summary>
        /// 获取激活记录
        /// </summary>
        public ServerVaildRecordModel GetServerVaild()
        {
            try
            {
                if (!File.Exists(ServerVaildFullFilePath)) return null;

                var jsonStr = AESHelper.DecryptAes(File.ReadAllText(ServerVaildFullFilePath));

                var model = JsonConvert.DeserializeObject<ServerVaildRecordModel>(jsonStr);
                return model;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void WriteServerVaild(ServerVaildRecordModel model)
        {
            CheckConfigFloder();
            var data = JsonConvert.SerializeObject(model);
            var encryData = AESHelper.EncryptAes(data);
            File.WriteAllText(ServerVaildFullFilePath, encryData);
        }

        #endregion 激活记录

        #region 通用方法

        /// <summary>
        /// 检查配置所在文件夹是否存在
        /// </summary>
        private void CheckConfigFloder()
        {
            var dir = Path.Combine(Path.GetPathRoot(Environment.CurrentDirectory), rootFolder);

            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            var dirInfo = File.GetAttributes(dir);

            File.SetAttributes(dir, dirInfo | FileAttributes.System | FileAttributes.Hidden);
        }

        /// <summary>
        /// 从服务器获取授权数据
        /// </summary>
        private async Task<ServerVerifyResult> RequestActivateInfo(string code, string machineCode, string schoolCode, bool firstActive = true)
        {
            try
            {
                string jsonStr1;
                var ran = new Random();
                code = code.Trim();
                //加密
                var platformModel = new PlatformActivateRequestModel
                {
                    ActiveCode = code,
                    MachineCode = machineCode,
                    SchoolCode = schoolCode,
                    Code = ran.Next(1, 10000).ToString()
                };
                platformModel.Secret = RASHelper.RASEncryption(platformModel.Code,
                    "<RSAKeyValue><Modulus>y+NU43Jy2DxCgdxAhZhjNFz632TpBOrfq0fhztY9EiNvpbGRQDbTgNc/YbaHAW2Hc8qHN6Gcmr//VBgdRxWdfYXoUVB0b/nmqQRNi5hQMW+nwHZSkWDj5ZntDIb/ZPdtTLK9tFITjb8AUetNmi6AkcucoNdkT0raYQFsGIKmy3wVtgyhHEh+E5cX+Sn1DYMM6qkKASEcpnBad3AeHo2dIGbBUVR0oHGGcXGLrLZRCaCkYPfNe/9CjwKpWrP5mZl/8XKDo2XTHmrdwzuvObYulZ+9OwSpI9rqbrDHpugvEGhVZGXWfWK7nLbG0HDFSyyFogSt/7wL3XUN6i14DnKWAw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
                var jsonStr = JsonConvert.SerializeObject(platformModel);
                var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "macinfo", jsonStr } });
                jsonStr1 = await HttpClientHelper.Post(Address.SoftwareBindUrl, content);
                var activeResult = JsonConvert.DeserializeObject<PlatformActivateModel>(jsonStr1);

                if (activeResult == null)
                {
                    return new ServerVerifyResult(ServerVerifyResult.ErrorType.Network, false, "平台验证发生错误");
                }

                //非首次激活 结果为不通过
                if (!firstActive && !activeResult.IsValid)
                {
                    return new ServerVerifyResult(ServerVerifyResult.ErrorType.Network, false, activeResult.ErrorMsg);
                }

                //激活通过 但是服务器未返回过期时间
                if (activeResult.Data != null && string.IsNullOrWhiteSpace(activeResult.Data.ExpiredDate))
                {
                    LoggerManager.LogInstance.Debug(jsonStr1);
                    return new ServerVerifyResult(ServerVerifyResult.ErrorType.Network, false, "平台未返回过期时间");
                }

                //激活通过 并 激活码未作废
                if (activeResult.IsValid && activeResult.Data != null)
                {
                    var data = new ActivateModel();
                    data.SchoolCode = activeResult.Data.SchoolCode;
                    data.MachineCode = machineCode;
                    data.ActiveCode = code;
                    data.Level = (ActivateModel.ProductLevel)activeResult.Data.Mode;
                    data.ExpirationDate = TimeUtils.ConvertUnixToDataTime(activeResult.Data.ExpiredDate);
                    WriteActivateInfo(data);
                }

                //记录服务器检查结果
                WriteServerVaild(new ServerVaildRecordModel()
                {
                    IsVaild = activeResult.IsValid,
                    ErrorMsg = activeResult.ErrorMsg
                });

                return new ServerVerifyResult(ServerVerifyResult.ErrorType.None, activeResult.IsValid, activeResult.ErrorMsg);
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error("ActivateManager:RequestActivateInfo", ex);
                return new ServerVerifyResult(ServerVerifyResult.ErrorType.Network, false, "网络异常,授权失败");
            }
        }

        #endregion 通用方法

        public PadActivateModel EventHandle(PadActivateModel evt)
        {
            Task.Factory.StartNew(() =>
            {
                Verify(evt);
            });
            return evt;
        }

        /// <summary>
        /// 验证有效性
        /// </summary>
        private void Verify(PadActivateModel padModel)
        {
            try
            {
                var data = GetActivateInfo();
                var result = GetServerVaild();
                if (data != null)
                {
                    Console.WriteLine(data.ExpirationDate);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error("验证权限是发生异常", ex);
            }
        }

        /// <summary>
        /// 更新授权信息
        /// </summary>
        public async Task<ServerVerifyResult> UpdateActiveInfo()
        {
            var activate = new ActivateModel();
            string machineCode = string.Empty;
            string code;
            try
            {
                activate = GetActivateInfo();
                if (activate == null)
                {
                    LoggerManager.LogInstance.Info("获取本地激活码数据失败");
                    return new ServerVerifyResult(ServerVerifyResult.ErrorType.Local, false, "获取激活信息失败");
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error("获取本地数据失败，本地数据疑似被篡改", ex);
                return new ServerVerifyResult(ServerVerifyResult.ErrorType.Local, false, "获取本地数据失败，本地数据疑似被篡改");
            }

            code = activate.ActiveCode;
            machineCode = activate.MachineCode;
            return await RequestActivateInfo(code, machineCode, string.Empty, true);
        }

        /// <summary>
        /// 激活
        /// </summary>
        public async Task<ServerVerifyResult> Activate(string code, string schoolCode)
        {
            var activate = GetActivateInfo();
            string machineCode = string.Empty;

            if (activate == null || string.IsNullOrWhiteSpace(activate.MachineCode))
            {
                machineCode = MachineCodeHelper.Instance.GetMachineCode();
            }
            else
            {
                machineCode = activate.MachineCode;
            }
            return await RequestActivateInfo(code, machineCode, schoolCode, activate == null ? true : false);
        }

        public NofifyExpiredTimeModel NofifyExpiredTime()
        {
            try
            {
                var data = GetActivateInfo();
                var result = GetServerVaild();

                if (data == null || result == null)
                {
                    return new NofifyExpiredTimeModel { IsVaild = true, Msg = string.Empty };
                }

                var msg = string.Empty;

                var isVaild = true;

                if (!result.IsVaild)
                {
                    msg = "激活码已作废/已过期";
                    isVaild = false;
                    return new NofifyExpiredTimeModel { IsVaild = isVaild, Msg = msg };
                }

                if (data.ExpirationDate.HasValue)
                {
                    var offset = (int)(data.ExpirationDate.Value - DateTime.Now).TotalDays;
                    if (offset >= 0 && offset <= 30) //判断是否在30天内
                    {
                        msg = offset == 0 ? "软件明天到期" : $"还有{offset}天到期";
                    }
                    else if (offset < 0)//是否已经过期
                    {
                        msg = "智慧课堂已到期";
                        isVaild = false;
                    }
                }

                return new NofifyExpiredTimeModel { IsVaild = isVaild, Msg = msg };
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error(ex);
                return new NofifyExpiredTimeModel { IsVaild = false, Msg = "验证失败请查看日志" };
            }
        }

        public class NofifyExpiredTimeModel
        {
            public bool IsVaild { get; set; }
            public string Msg { get; set; }
        }
    }
}
