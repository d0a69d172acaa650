using Microsoft.Win32;
using MouseComboDevice360King.MvvM.Model;
using MouseComboDevice360King.MvvM.VM;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Reflection;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Documents;
using static System.Net.Mime.MediaTypeNames;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Input;
using System.Security.Policy;

namespace MouseComboDevice360King
{
    public class AssemblyInfoHelpBase
    {
        public static string Version
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public static string LocalData
        {
            get
            {
                return "MouseComboDevice360King-360File";
            }
        }

        public static string Title
        {
            get
            {
                return "全方位鼠标连点器(360专版)";
            }
        }

        public static string OfficialWebsite
        {
            get
            {
                return "http://www.vendor.example";
            }
        }

        //本机当前程序所在路径
        public static string BaseDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static string AppExeName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);

        public static string LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        public static string Ptype = "20";
        //设备ID
        public static string DeviceCode = DeviceInfoHelperBase.GetMNum();

        //获取我的文档的路径
        public static string MyDocuments = setMyDocuments();
        //获取桌面的路径
        public static string DesktopPath = setDesktopPath();

        public const string Qfwlzsuffix = ".qfwlz";
        public const string Qfwjbsuffix = ".qfwjb";

        //文件保存的路径
        public static string SavePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        /// <summary>
        /// 自定义创建目录
        /// </summary>
        /// <returns></returns>
        static string setMyDocuments()
        {
            try
            {
                var Dirpath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Title);
                if (!System.IO.Directory.Exists(Dirpath))
                {
                    System.IO.Directory.CreateDirectory(Dirpath);
                }
                return Dirpath;
            }
            catch (Exception ex)
            {
                LogHelpBase.LogException(ex, "error_log");
                return string.Empty;
            }
        }

        /// <summary>
        /// 设置桌面路径
        /// </summary>
        /// <returns></returns>
        public static string setDesktopPath()
        {
            var dirpath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), Title);
            try
            {
               
                if (!System.IO.Directory.Exists(dirpath))
                {
                    System.IO.Directory.CreateDirectory(dirpath);
                }
            }
            catch
            {

            }
            return dirpath;

        }
        /// <summary>
        /// 用户本地数据缓存文件夹
        /// </summary>
        /// <returns></returns>
        static string _setRegionalImagePath()
        {
            try
            {
                var Dirpath = System.IO.Path.Combine(LocalApplicationData, LocalData);
                if (!System.IO.Directory.Exists(Dirpath))
                {
                    System.IO.Directory.CreateDirectory(Dirpath);
                }
                Dirpath = System.IO.Path.Combine(Dirpath, "Temp");
                if(!System.IO.Directory.Exists(Dirpath))
                {
                    System.IO.Directory.CreateDirectory(Dirpath);
                }
                return Dirpath;
            }
            catch
            {
                return System.IO.Path.GetTempPath();
            }
        }

        public static string RegionalImagePath = _setRegionalImagePath();

        /// <summary>
        /// 设置录制脚本路径
        /// </summary>
        /// <returns></returns>
        public static string SetRecordScriptFilePath()
        {
            try
            {
                var Dirpath = System.IO.Path.Combine(DesktopPath, "鼠标录制");
                if (!System.IO.Directory.Exists(Dirpath))
                {
                    System.IO.Directory.CreateDirectory(Dirpath);
                }
                return Dirpath;
            }
            catch
            {
                return System.IO.Path.GetTempPath();
            }
        }
        public static  string DefaultRecordScriptFilePath =SetRecordScriptFilePath();

        //设置宏文件路径
        public static string SetMouseMacroFilePath()
        {
            try
            {
                var Dirpath = System.IO.Path.Combine(DesktopPath, "鼠标宏");
                if (!System.IO.Directory.Exists(Dirpath))
                {
                    System.IO.Directory.CreateDirectory(Dirpath);
                }
                return Dirpath;
            }
            catch
            {
                return System.IO.Path.GetTempPath();
            }
        }
        public static string DefaultMouseMacroFilePath = SetMouseMacroFilePath();

        //保存快捷键
        static string SetHotKeysPath()
        {
            try
            {
                var Dirpath = System.IO.Path.Combine(LocalApplicationData, LocalData);
                if (!System.IO.Directory.Exists(Dirpath))
                {
                    System.IO.Directory.CreateDirectory(Dirpath);
                }
                Dirpath = System.IO.Path.Combine(Dirpath, "Hotkeys.json");
                return Dirpath;
            }
            catch
            {
                return System.IO.Path.GetTempPath();
            }
        }
        //保存快捷键
        public static string HotKeysPath = SetHotKeysPath();

        public static HotkeyManagerHelpBase HelpBase { get; set; } = new HotkeyManagerHelpBase();

        /// <summary>
        /// 自定义间隔/固定时长间隔
        /// </summary>
        /// <returns></returns>
        static List<GlobalComboBox> SetListClickIntervalArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>()
            {
               new GlobalComboBox(0,"高速模式(每秒10次点击)","100"),
               new GlobalComboBox(1,"极速模式(每秒100次点击)","10"),
               new GlobalComboBox(2,"自定间隔(1s=1000ms)","222"),
            };
            return list;
        }
        public static List<GlobalComboBox> ListClickIntervalArray = SetListClickIntervalArray();
        /// <summary>
        /// 自定义次数
        /// </summary>
        /// <returns></returns>
        static List<GlobalComboBox> SetListStopTypeArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>()
            {
                new GlobalComboBox(0,"手动停止","1"),
               new GlobalComboBox(1,"自定义次数","5"),
               new GlobalComboBox(2,"自定义时长","100"),
            };
            return list;
        }
        public static List<GlobalComboBox> ListStopTypeArray = SetListStopTypeArray();
        /// <summary>
        /// 自定义次数
        /// </summary>
        /// <returns></returns>
        static List<GlobalComboBox> SetListRunTypeArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>()
            {
                new GlobalComboBox(0,"重复运行","1"),
               new GlobalComboBox(1,"自定义次数","5"),
               new GlobalComboBox(2,"自定义时长","100"),
            };
            return list;
        }
        public static List<GlobalComboBox> ListRunTypeArray = SetListRunTypeArray();


        //声明一个区域
        public static int ClickSequenceID = 0;
        public static List<MouseComboDevice360King.MvvM.VM.RegionModel> RegionModelsArray { get; set; } = new List<MouseComboDevice360King.MvvM.VM.RegionModel>();


        //是否开始录制
        public static bool IsStartRecording = false;
        public static bool IsLayBack = false;

     

        /// <summary>
        /// 是否开始宏窗口中的点击
        /// </summary>
        public static bool IsStartMouseMacro = false;


        //是否开始键盘按下
        public static bool IsKeyBoardRecording = false;

        #region 顺序连点模式的参数
        static List<GlobalComboBox> _setListClickSequenceArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>();
            try
            {
                list.Add(new GlobalComboBox(0, "随机连点", "1"));
                list.Add(new GlobalComboBox(1, "顺序连点", "1"));
                return list;
            }
            catch
            {
            }
            return list;
        }
        public static List<GlobalComboBox> ListClickSequenceArray = _setListClickSequenceArray();
        
        #endregion

        /// <summary>
        /// 鼠标按键
        /// </summary>
        /// <returns></returns>
        static List<GlobalComboBox> _setListMouseButtonArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>();
            try
            {
                list.Add(new GlobalComboBox(0, "鼠标左键", "0"));
                list.Add(new GlobalComboBox(2, "鼠标中键", "2"));
                list.Add(new GlobalComboBox(1, "鼠标右键", "1"));

                return list;
            }
            catch
            {
            }
            return list;
        }
        /// <summary>
        /// 鼠标按键动作
        /// </summary>
        /// <returns></returns>
        static List<GlobalComboBox> _setListMouseButtonClickMovementArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>();
            try
            {
                list.Add(new GlobalComboBox(0, "单击(按下+松开)", "0"));
                list.Add(new GlobalComboBox(1, "按下", "1"));
                list.Add(new GlobalComboBox(2, "松开", "2"));
                list.Add(new GlobalComboBox(3, "双击", "3"));
                return list;
            }
            catch
            {
            }
            return list;
        }
        public static List<GlobalComboBox> ListMouseButtonArray = _setListMouseButtonArray();
        public static List<GlobalComboBox> ListMouseButtonClickMovementArray = _setListMouseButtonClickMovementArray();


        #region 鼠标滚轮设置
        /// <summary>
        /// 鼠标滚轮类别  垂直/横向
        /// </summary>
        /// <returns></returns>
        public static List<GlobalComboBox> _setListRollerTypeArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>();
            try
            {
                list.Add(new GlobalComboBox(0, "垂直", "0"));
                list.Add(new GlobalComboBox(1, "水平", "1"));
                return list;
            }
            catch
            {
            }
            return list;
        }
        /// <summary>
        /// 垂直滚动方向设置
        /// </summary>
        /// <returns></returns>
        public static List<GlobalComboBox> _setListRollingDirectionArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>();
            try
            {
                list.Add(new GlobalComboBox(0, "向下", "0"));
                list.Add(new GlobalComboBox(1, "向上", "1"));
                return list;
            }
            catch
            {
            }
            return list;
        }
        /// <summary>
        /// 横向滚动方向设置
        /// </summary>
        /// <returns></returns>
        public static List<GlobalComboBox> _set_ListRollingDirection2Array()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>();
            try
            {
                list.Add(new GlobalComboBox(0, "向右", "0"));
                list.Add(new GlobalComboBox(1, "向左", "1"));
                return list;
            }
            catch
            {
            }
            return list;
        }

        
        public static List<GlobalComboBox> ListRollerTypeArray = _setListRollerTypeArray();
        public static List<GlobalComboBox> ListRollingDirectionArray = _setListRollingDirectionArray();
        public static List<GlobalComboBox> _ListRollingDirection2Array = _set_ListRollingDirection2Array();
        #endregion

        #region 键盘左边快捷键
        public static List<GlobalComboBox> _setShortcutButtonArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>();
            try
            {
                list.Add(new GlobalComboBox(0, "Ctrl+C(复制)", "0"));
                list.Add(new GlobalComboBox(1, "Ctrl+V(粘贴)", "1"));
                list.Add(new GlobalComboBox(2, "Ctrl+X(剪切)", "2"));
                list.Add(new GlobalComboBox(3, "Ctrl+A(全选)", "3"));
                list.Add(new GlobalComboBox(4, "Ctrl+S(保存)", "4"));
                list.Add(new GlobalComboBox(5, "Ctrl+F(查找)", "5"));
                list.Add(new GlobalComboBox(6, "Win+D(显示桌面)", "6"));
                return list;
            }
            catch
            {
            }
            return list;
        }

        public static List<GlobalComboBox> ShortcutButtonArray = _setShortcutButtonArray();
        #endregion


        #region 电脑任务列表
        public static List<GlobalComboBox> _setComputerTaskArray()
        {
            List<GlobalComboBox> list = new List<GlobalComboBox>();
            try
            {
                list.Add(new GlobalComboBox(0, "关机", "0"));
                list.Add(new GlobalComboBox(1, "重启", "1"));
                list.Add(new GlobalComboBox(2, "休眠", "2"));
                return list;
            }
            catch
            {
            }
            return list;
        }
        public static List<GlobalComboBox> ComputerTaskArray = _setComputerTaskArray();
        #endregion 电脑任务列表


        #region ==查找/创建配置文件==
        //配置文件存放路径
        static string SetConfigurationIniPath()
        {
            try
            {
                
                var file = Path.Combine(MyDocuments, "Configuration.ini");
                if (!File.Exists(file)&& File.Exists(Path.Combine(BaseDirectory, "Configuration.ini")))
                {
                    File.Copy(Path.Combine(BaseDirectory, "Configuration.ini"), file);
                }
                return file;
            }
            catch (Exception ex)
            {
                LogHelpBase.LogException(ex, "error_log");

            }
            return string.Empty;
        }
        public static string ConfigurationIniPath = SetConfigurationIniPath();

        static Ini_ConfigHelperBase GetConfigHelperIni()
        {
            Ini_ConfigHelperBase result = null;
            try
            {
                if (!File.Exists(ConfigurationIniPath))
                {
                    if (File.Exists(Path.Combine(BaseDirectory, "Configuration.ini")))
                    {
                        File.Copy(Path.Combine(BaseDirectory, "Configuration.ini"), ConfigurationIniPath);
                        return new Ini_ConfigHelperBase(ConfigurationIniPath);
                    }
                    // 没有可复制的配置文件时，按默认值新建
                    result = new Ini_ConfigHelperBase(ConfigurationIniPath);
                    result.Write_ini("by", "15", "Node");
                }
                else
                {
                    return new Ini_ConfigHelperBase(ConfigurationIniPath);
                }
            }
            catch (Exception)
            {
                result = new Ini_ConfigHelperBase("Configuration.ini");
                result.Write_ini("by", "15", "Node");

            }
            return result;
        }

        public static Ini_ConfigHelperBase ConfigurationIni = GetConfigHelperIni();
        public static Ini_ConfigHelperBase2 Ini_ConfigHelperBase2 = new Ini_ConfigHelperBase2("Setting.ini");
        #endregion



        #region 用户登陆帐号信息
        public static MouseComboDevice360King.MvvM.Model.UserConfingModel UserConfig = GetUserInfigText();
        public static MouseComboDevice360King.MvvM.Model.UserConfingModel GetUserInfigText()
        {
            try
            {
                var UserInfoData = UserConfigHelperBase.GetUserData();
                if (UserInfoData != null)
                {
                    var jsonData = EncryptionHelperBase.Decrypt(UserInfoData.ToString());
                    if (!string.IsNullOrWhiteSpace(jsonData))
                    {
                        return JsonConvert.DeserializeObject<MouseComboDevice360King.MvvM.Model.UserConfingModel>(jsonData);

                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 请求账号接口
        /// </summary>
        /// <param name="username"></param>
        /// <param name="logintype"></param>
        public static MouseComboDevice360King.MvvM.Model.LoginStateModel GetUserInfo(string openid, string username, string logintype)
        {
           
            string by= ConfigurationIni.Read_ini("by", "Node");
            if (string.IsNullOrWhiteSpace(DeviceCode))
            {
                DeviceCode = DeviceInfoHelperBase.GetMNum();
            }
            var postData = HttpHelper.ToFormUrlEncodedString(new Dictionary<string, string>
            {
                {
                    "openid",openid
                 },
                {
                    "code",DeviceCode
                 },
                {
                    "username", username
                },
                {
                    "logintype", logintype
                },
                {
                    "key", "YOUR_USERS_API_KEY"
                },
                {
                    "by",by
                },
                {
                     "ptype",Ptype
                }

            });
            var result = HttpHelper.PostFormUrlEncoded("http://www.vendor.example/newproject/users.ashx", postData, null);
            var dataModel = JsonConvert.DeserializeObject<MouseComboDevice360King.MvvM.Model.LoginStateModel>(result);
            return dataModel;
        }
        #endregion

        #region 全局唯一按键
        public static Key GlobalKey { get; set; }
        public static int GlobalKeyId { get; set; }
        #endregion

        #region 是否开通会员
        /// <summary>
        /// 请求会员状态接口
        /// </summary>
        /// <param name="openid"></param>
        public static MouseComboDevice360King.MvvM.Model.LoginStateModel GetIsVIP(string openid)
        {
            var postData = HttpHelper.ToFormUrlEncodedString(new Dictionary<string, string>
            {
                {
                    "openid",openid
                 },
                
                {
                    "key", "YOUR_VIP_API_KEY"
                },
                 {
                    "ptype",Ptype
                }
            }) ;
            var result = HttpHelper.PostFormUrlEncoded("http://www.vendor.example/newproject/vip.ashx", postData, null);
            MouseComboDevice360King.MvvM.Model.LoginStateModel dataModel = null;
            try
            {
                dataModel = JsonConvert.DeserializeObject<MouseComboDevice360King.MvvM.Model.LoginStateModel>(result);
            }
            catch
            {

            }
            return dataModel;
        }
        public static  bool  GetUserVIPAndSetUserData()
        {
            bool result = false;
            lock (AssemblyInfoHelpBase.ObjFilelock)
            {
                if (AssemblyInfoHelpBase.UserConfig!=null&&AssemblyInfoHelpBase.UserConfig.isreg!= 1)
                {
                    try
                    {
                        var openid = AssemblyInfoHelpBase.UserConfig.openid;
                        if (string.IsNullOrWhiteSpace(openid))
                        {
                            openid = AssemblyInfoHelpBase.GlobaOpenVipGuid;
                        }
                        var dataModel = AssemblyInfoHelpBase.GetIsVIP(openid);
                        if (dataModel != null && dataModel?.isreg == 1)
                        {
                            result = true;
                            if (string.IsNullOrWhiteSpace(AssemblyInfoHelpBase.UserConfig.openid))
                            {
                                AssemblyInfoHelpBase.UserConfig = new MouseComboDevice360King.MvvM.Model.UserConfingModel()
                                {
                                    code = AssemblyInfoHelpBase.DeviceCode,
                                    isreg = 1,
                                    expiretime = dataModel.expiretime,
                                    username = openid,//账号
                                    openid = openid,//完成注册回到openid
                                    logintype = "4",//登陆类型 qq微信
                                    ptype=AssemblyInfoHelpBase.Ptype//厂家ID
                                };
                                
                            }
                            else
                            {

                                AssemblyInfoHelpBase.UserConfig.isreg = 1;
                                AssemblyInfoHelpBase.UserConfig.expiretime = dataModel.expiretime;
                            }
                            SettingsDefaultHelpBase.IsLogin = true;
                            UserConfigHelperBase.SetUserData(EncryptionHelperBase.Encrypt(JsonConvert.SerializeObject(AssemblyInfoHelpBase.UserConfig)));

                            MainWindow.Pub_Initialize.SetLoginUIViewItem();
                        }
                    }
                    catch
                    {
                    }
                }
                else if (AssemblyInfoHelpBase.UserConfig?.isreg == 1)//是VIP
                {
                    result = true;
                }
               
            }
            return result;
        }

        #endregion

        #region 免费次数接口
        public static FreeTimesHelperBase FreeTimesConfig = new FreeTimesHelperBase();
        #endregion 免费次数接口
        #region 共享文件锁
        public static Object ObjFilelock { get; set; } = new Object();
        #endregion 共享文件锁

        public static string GlobaOpenVipGuid = NoLoginHelperBase.GetGlobaOpenVipGuidData();
    }
}
