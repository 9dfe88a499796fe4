/*
 * Holds application-wide helpers: a fixed color palette, site address settings, and the base path
 * that the XML loaders prefix to their files. It also has a connectivity check through wininet, a
 * public IP lookup, and a parser for a semicolon-separated user record with a static slot for the
 * current user.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Runtime.InteropServices;

namespace CLine.Lib
{
    /// <summary>
    /// Fills a list of 37 colors in a fixed order, so a given index maps to the same color in every
    /// new instance.
    /// </summary>
    public class Colors:List<Color>
    {
        public Colors()
        {
            Add(Color.Firebrick);
            Add(Color.Purple);
            Add(Color.Magenta);
            Add(Color.Blue);
            Add(Color.Cyan);
            Add(Color.Green);
            Add(Color.OliveDrab);
            Add(Color.IndianRed);
            Add(Color.BlueViolet);
            Add(Color.RosyBrown);
            Add(Color.LightGreen);
            Add(Color.LightSkyBlue);
            Add(Color.OrangeRed);
            Add(Color.RoyalBlue);
            Add(Color.SeaGreen);
            Add(Color.YellowGreen);
            Add(Color.DarkRed);
            Add(Color.Tomato);
            Add(Color.Violet);
            Add(Color.Teal);
            Add(Color.SteelBlue);  
            Add(Color.SpringGreen);
            Add(Color.SkyBlue);
            Add(Color.PowderBlue);
            Add(Color.MediumPurple);
            Add(Color.Plum);
            Add(Color.DarkSeaGreen);
            Add(Color.MediumSpringGreen);
            Add(Color.Maroon);
            Add(Color.DarkOrange);
            Add(Color.LightSlateGray);
            Add(Color.LightCoral);
            Add(Color.DarkKhaki);
            Add(Color.DarkGray);
            Add(Color.Fuchsia);
            Add(Color.Beige);
            Add(Color.Turquoise);
        }
    }

    public class Utility
    {
        public static Colors colors = new Colors();
        public static string homePage = @"http://www.trendsite.example/";     //免费首页
        public static string xmlDataPage = @"http://www.trendsite.example/";  //数据
        public static string businessPage = @"http://www.salesdesk.example/";   //业务
        public static string memberPage = @"member/";    //vip/普通会员的相对地址
        public static string registerPage = @"member/register.aspx";    //注册地址 
        public static string getpassPage = @"member/getpass.aspx";    //找回密码地址   
        /// <summary>
        /// Computed once when Utility is first used, with isDebug false, so the application base
        /// directory applies. The loaders append relative paths by plain concatenation, so this
        /// prefix must end with a separator, as the debug value does.
        /// </summary>
        public static string mainPath = GetMapPath(false);
        public static string GetMapPath(bool isDebug)
        {
            if (isDebug)
            {
                return @"..\..\"; 
            }
            else
            {
                return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            }
        }

        const int INTERNET_CONNECTION_MODEM = 1;
        const int INTERNET_CONNECTION_LAN = 2;
        [DllImport("winInet.dll")]
        private static extern bool InternetGetConnectedState(
             ref int dwFlag,
             int dwReserved);

        /// <summary>
        /// Returns true only when the call succeeds and the modem bit (1) or the LAN bit (2) is
        /// set. For example, flags 2 gives true, while flags 4, with neither bit set, gives false.
        /// </summary>
        public static bool isOnline()
        {
            int flags = 0;
            if (!InternetGetConnectedState(ref flags, 0))
                return false;
            if ((flags & INTERNET_CONNECTION_MODEM) != 0)
                return true;
            if ((flags & INTERNET_CONNECTION_LAN) != 0)
            {
                return true;
            }
            return false;
        }

        public static string GetSelfIP()
        {
            try
            {
                using (System.Net.WebClient wc = new System.Net.WebClient())
                {
                    string page = wc.DownloadString("http://www.ip138.com/ip2city.asp");
                    string[] parts = page.Split(new char[] { '[', ']' });
                    return parts[1];
                }
            }
            catch
            {
                return "";
            }
        }
    }

    public class UserInfo
    {
        public UserInfo() { }
        /// <summary>
        /// The record needs at least eight fields, or indexing throws.
        /// </summary>
        public UserInfo(string str)
        {
            string[] userinfos = str.Split(';');    //昵称;编号;群组;当日在线累计时间;登录状态;账户锁定状态;CC值;会员到期日期   
            nickName = userinfos[0];
            tId = userinfos[1];
            // Group codes "1" and "2" map to the two member labels, and any other value, including
            // empty, becomes the third label.
            if (userinfos[2] =="1")
            {
               Group = "普通会员";
            }
            else if (userinfos[2]=="2")
            {
                Group = "VIP会员";
            }
            else
            {
                Group = "业务员"; 
            }
            // The timestamp must match this exact pattern with 24-hour time, otherwise ParseExact
            // throws FormatException.
            onLineDay = DateTime.ParseExact(userinfos[3], "yyyy-MM-dd HH:mm:ss", new System.Globalization.CultureInfo("zh-CN"));
            Status = userinfos[4];
            islocked = userinfos[5];
            // The value is parsed with the current culture's number format.
            CC = Convert.ToDecimal(userinfos[6]);
            YN = userinfos[7];
        }

        /// <summary>
        /// Static, so a single instance is shared across the whole process.
        /// </summary>
        public static UserInfo userinfo;
        public string nickName { get; set; }
        public string tId { get; set; }
        public string Group { get; set; }
        public DateTime  onLineDay { get; set; }
        public string Status { get; set; }
        public string islocked { get; set; }
        public decimal CC { get; set; }
        public string  YN { get; set; }
    }

}
